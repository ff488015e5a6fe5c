/*
 * Runs one UDP or TCP socket for a WinForms caller and passes each received payload to the
 * CallbackMainForm event on the form's UI thread. The constructor stores the endpoint and mode.
 * Start opens the socket and starts the receive thread. Send writes data either inline or on a new
 * thread. Stop sets fStop, clears MainForm, closes the socket and waits for the receive side to
 * set fIsStop. Those two flags and MainForm are shared between the caller's thread and the receive
 * threads or callbacks.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using System.Threading;
using System.IO;
using BriveRel;

namespace KTNet
{
	class KTNet
	{
		private String BindIp = String.Empty;

		int BindPort;

		private String ServerIp = String.Empty;
		int ServerPort;

		/// <summary>
		/// Windows socket control code. Passing four zero bytes with it turns off reporting of
		/// connection resets on the UDP socket; if the call fails, that is ignored.
		/// </summary>
		const int SIO_UDP_CONNRESET = -1744830452;
		Thread RecvThread;

		private bool fStop = false;
		/// <summary>
		/// Starts true, so calling Stop before Start does not wait.
		/// </summary>
		private bool fIsStop = true;
		Control MainForm = null;
		bool UseTcp = false;

		TcpClient tcp = null;

		UdpClient udp = null;
		int WriteTimeout = Timeout.Infinite;
		Int32 ReadTimeout = Timeout.Infinite;

        public delegate void ToMainFormEventHandler(String strRcvAddr, String strRcvPort, Byte[] sender, int Length);
        public event ToMainFormEventHandler CallbackMainForm;

		/// <summary>
		/// In TCP mode strIp and strPort name the server to connect to; in UDP mode they name the
		/// local address to bind. Int32.Parse throws on a port that is not numeric.
		/// </summary>
		public KTNet(Control main, ToMainFormEventHandler CallBack, bool IsTcp, String strIp, String strPort)
		{
			MainForm = main;
			UseTcp = IsTcp;
			if (UseTcp)
			{
				ServerIp = strIp;
				ServerPort = Int32.Parse(strPort);
			}
			else
			{
				BindIp = strIp;
				BindPort = Int32.Parse(strPort);
			}
      CallbackMainForm += CallBack;
    }

		public Int32 Start()
		{
			fStop = false;
			try
			{
				if (UseTcp)
				{
					// Returns −1 without connecting when no server address or port is set.
					if (String.Compare(ServerIp, String.Empty) == 0 || ServerPort == 0)
						return -1;
					// This constructor connects at once; a refused connection throws and is turned
					// into −1 below.
					tcp = new TcpClient(ServerIp, ServerPort);
					DBG.MSG("サーバー({0}:{1})と接続しました({2}:{3})。\n", ((IPEndPoint)tcp.Client.RemoteEndPoint).Address, ((IPEndPoint)tcp.Client.RemoteEndPoint).Port, ((IPEndPoint)tcp.Client.LocalEndPoint).Address, ((IPEndPoint)tcp.Client.LocalEndPoint).Port);
					RecvThread = new Thread(new ThreadStart(this.RecvTcpThread));
				}
				else
				{
					IPAddress LocalAddr = IPAddress.Parse(BindIp);
					IPEndPoint localEP = new IPEndPoint(LocalAddr, BindPort);
					udp = new UdpClient(localEP);

					Socket socket = udp.Client;
					Byte[] justFalse = new Byte[4];
					try { socket.IOControl(SIO_UDP_CONNRESET, justFalse, null); }
					catch (SocketException) { }

				
					RecvThread = new Thread(new ThreadStart(this.RecvUdpThread));
					
				}
			}
			catch (Exception e)
			{
				return -1;
			}
			// The thread starts only after the socket was created. fIsStop is cleared only then,
			// so a failed Start leaves Stop with nothing to wait for.
			RecvThread.Start();
			fIsStop = false;
			DBG.MSG("ソケット作成成功\n");

			return 0;
		}
		public Int32 Stop()
		{
			// fStop is set first, so a callback already running drops its data. MainForm is
			// cleared so no further UI calls start. Closing the UDP client ends the pending
			// receive through ObjectDisposedException. For TCP the thread is aborted and marked
			// stopped here; for UDP the loop waits until RecvUdpThread notices fStop.
			fStop = true;

			MainForm = null;
			if (udp != null)
				udp.Close();
			if (tcp != null)
			{
				tcp.Close();
				RecvThread.Abort();
				fIsStop = true;
			}
			while (!fIsStop)
				Thread.Sleep(50);

			return 0;
		}


		/// <summary>
		/// With CreateThread the method returns 0 at once, and any send error on the worker thread
		/// is lost.
		/// </summary>
		public int Send(String strDst, int dstPort, Byte[] data, int len, bool CreateThread)
		{
			Int32 ret = 0;
			if (CreateThread)
			{
				Thread th = new Thread(new ParameterizedThreadStart(this.Send));
				object[] param = {
						     strDst,
						     dstPort,
						     data,
						     len
						 };
				th.Start(param);
			}
			else
				ret = Send(strDst, dstPort, data, len);
			return ret;

		}
		/// <summary>
		/// Unlike the inline Send, this resolves strDst through DNS and sends to the first address
		/// returned; an empty result throws and is swallowed below.
		/// </summary>
		void Send(object obj)
		{
			object[] param = (object[])obj;
			String strDst = (String)param[0];
			Int32 dstPort = (Int32)param[1];
			Byte[] data = (Byte[])param[2];
			Int32 len = (Int32)param[3];

			try
			{
				IPAddress[] addresses;
				addresses = Dns.GetHostAddresses(strDst);
				strDst = addresses[0].ToString();
				if (udp != null)
				{
					udp.Send(data, len, strDst, dstPort);
				}
				else if (tcp != null)
				{
					NetworkStream stream = tcp.GetStream();
					if (stream.CanWrite == false)
						return;
					stream.Write(data, 0, len);
				}
			}
			catch (Exception e)
			{
			}
			return;
		}

		/// <summary>
		/// Returns 0 only when UDP reports all len bytes sent or the TCP write does not throw, and
		/// −1 when neither socket exists.
		/// </summary>
		int Send(String strDst, int dstPort, Byte[] data, int len)
		{
			try
			{
				if (udp != null)
				{
					Int32 nSend = udp.Send(data, len, strDst, dstPort);
					if (nSend == len)
						return 0;
					else
						return -1;
				}
				else if (tcp != null)
				{
					NetworkStream stream = tcp.GetStream();
					if (stream.CanWrite == false)
						return -1;
					stream.Write(data, 0, len);
					return 0;
				}
			}
			catch (Exception e)
			{
				return -1;
			}
			return -1;
		}

		const int RCV_BUF_SZ = 4096;

		/// <summary>
		/// Starts one asynchronous receive chain, then only polls fStop every 50 ms. The actual
		/// receiving happens in ReceiveCallback.
		/// </summary>
		private void RecvUdpThread()
		{
			if (udp != null)
				udp.BeginReceive(new AsyncCallback(ReceiveCallback), udp);
			while (!fStop)
				Thread.Sleep(50);
      fIsStop = true;
      DBG.MSG("RecvUdpThread Finished {0}\n",fIsStop);
   }

		/// <summary>
		/// Completes one UDP receive and arms the next one only after handing the data to the form.
		/// After a socket error, a disposed socket or a stop, no new receive is started and the
		/// chain ends.
		/// </summary>
		private void ReceiveCallback(IAsyncResult ar)
		{
			UdpClient u = (UdpClient)ar.AsyncState;
			if (fStop)
				return;

			IPEndPoint e = null;

			Byte[] receiveBytes = null;
			try
			{
				receiveBytes = u.EndReceive(ar, ref e);
			}
			catch (SocketException ex)
			{
				DBG.MSG("受信エラー({0}/{1})\n", ex.Message, ex.ErrorCode);
				return;
			}
			catch (ObjectDisposedException)
			{
				DBG.MSG("Socketは閉じられています。\n");
				return;
			}

			String strRcvAddr = e.Address.ToString();
			String strRcvPort = String.Format("{0}", e.Port);
			// Stop may clear MainForm at any moment, so it is read once.
			Control form = MainForm;
			if (!fStop && form != null)
			{
				// BeginInvoke queues the event on the UI thread and does not wait, so the next
				// receive is armed at once.
				form.BeginInvoke(CallbackMainForm, strRcvAddr, strRcvPort, receiveBytes, receiveBytes.Length);
				u.BeginReceive(new AsyncCallback(ReceiveCallback), u);
			}
		}

		/// <summary>
		/// Reads whatever is available in one burst, hex-dumps it, hands the whole burst to the main
		/// form, and then the thread ends.
		/// </summary>
		private void RecvTcpThread()
		{
			// Both timeouts default to Infinite, so Read blocks until data arrives or the server
			// closes.
			NetworkStream stream = tcp.GetStream();
			stream.ReadTimeout = ReadTimeout;
			stream.WriteTimeout = WriteTimeout;

			MemoryStream ms = new MemoryStream();
			Byte[] readBytes = new Byte[RCV_BUF_SZ];
			Int32 readLength = 0;
			// Keeps reading while more bytes are already buffered, so a message split across reads
			// is merged; bytes that arrive after the loop ends are not read.
			do
			{
				readLength = stream.Read(readBytes, 0, readBytes.Length);
				if (readLength == 0)
				{
					DBG.MSG("サーバーが切断しました。\n");
					break;
				}
				else
				{
					ms.Write(readBytes, 0, readLength);
				}
			} while (stream.DataAvailable);

			string strBuf = String.Empty;

			// Each byte becomes two hex digits and a space, so 0x01 0xAB gives "01 AB ".
			for (Int32 i = 0; i < ms.Length; i++)
				strBuf += string.Format("{0:X2} ", ms.GetBuffer()[i]);

			DBG.MSG("{0}", strBuf);
			DBG.MSG("\n");

			Control form = MainForm;
			if (form != null)
			{
				IPEndPoint remote = (IPEndPoint)tcp.Client.RemoteEndPoint;
				// Invoke waits for the UI thread to run the handler. ms.ToArray copies only the
				// bytes written, unlike GetBuffer above.
				form.Invoke(CallbackMainForm, remote.Address.ToString(), String.Format("{0}", remote.Port), ms.ToArray(), (Int32)ms.Length);
			}

			ms.Close();
      fIsStop = true;
    }
	}
}
