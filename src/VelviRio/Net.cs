/*
 * Keeps a session with a set of servers: it sends an MD5 hash of the admin name and password to
 * port 24100 of each server, queues packets that arrive from those servers, and turns them into
 * per-unit records on a background thread. SetData must come before Start, since Start needs at
 * least one server and non-empty credentials, and Stop empties the server list again. Packets pass
 * from the network callback into Received; ParseThread splits them into length-prefixed frames,
 * and Parse turns each frame's key=value text into a UserData in Users. ServerDict maps each
 * server address to a counter that SendHash raises, an auth reply resets and IsConnecting reads.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using System.Collections.Generic;
using KTNet;

namespace VelviRio
{
	using BriveRel;
	using Gps;
	using Utility = BriveRel.Utility;

	internal class Net
	{
        /// <summary>
        /// Counter value a server gets when SetData adds or re-adds it; at 10 it is above the
        /// IsConnecting limit of 3, so a new server counts as connected only after an auth reply
        /// resets it.
        /// </summary>
        static int DefaultCount = 10;

        /// <summary>
        /// Unit records keyed as "uid@address@port", written by the parse thread and read by
        /// callers, so every access locks it.
        /// </summary>
        Dictionary<string, UserData> Users = new Dictionary<string, UserData>();
        /// <summary>
        /// Server address to counter: the number of hash sends since the last successful auth
        /// reply.
        /// </summary>
        Dictionary<string, int> ServerDict = new Dictionary<string, int>();

		string strAdmin = string.Empty;
		string strPass = string.Empty;

		KTNet.KTNet kt;

		class RecvData
		{
			public string strAddr;
			public string strPort;
			public byte[] data;
			public int len;

			public RecvData(string addr, string port, byte[] dataByte, int length)
			{
				strAddr = addr;
				strPort = port;
				data = dataByte;
				len = length;
			}
		};
		/// <summary>
		/// Queue of raw packets, filled by the network callback and drained front-first by
		/// ParseThread; lock it for every access.
		/// </summary>
		ArrayList Received = new ArrayList();

		/// <summary>
		/// Hash of "admin@pass" sent to the servers as the login; null until SetData runs.
		/// </summary>
		byte[] md5Hash;
		public void SetData(string ip, string admin, string pass)
		{
            if (ip != "")
            {
                lock (ServerDict)
                {
                    if (ServerDict.ContainsKey(ip))
                    {
                        ServerDict[ip] = DefaultCount;
                    }
                    else
                    {
                        ServerDict.Add(ip, DefaultCount);
                    }
                }
            }
			strAdmin = admin;
			strPass= pass;

			// Example: admin "a" and pass "b" give the UTF-8 bytes of "a@b", and their 16-byte MD5
			// is sent as is.
			string strBase = string.Format("{0}@{1}", strAdmin, strPass);
			byte[] msg = System.Text.Encoding.UTF8.GetBytes(strBase);
			MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
			md5Hash = md5.ComputeHash(msg);
			md5.Clear();
			DBG.MSG("\n");
		}

		public string[] GetData()
		{
			string[] results = new string[3];
			string IP = string.Empty;
			lock (ServerDict)
			{
				foreach (KeyValuePair<string, int> Ser in ServerDict)
				{
					if (IP.Length != 0)
					{
						IP += ",";
					}
					IP += Ser.Key;
				}
			}
			results[0] = strAdmin;
			results[1] = strPass;
			results[2] = IP;
			return results;
		}
		public int SendHash()
		{
			int nRet = -1;
			if (kt == null)
			{
				return nRet;
			}
			if (md5Hash == null)
			{
				return nRet;
			}
			lock (ServerDict)
			{
                if (ServerDict.Count == 0) { return nRet; }
                string[] keyList = new string[ServerDict.Count];
                ServerDict.Keys.CopyTo(keyList, 0);

                // Each send raises the server's counter by one; once it reaches 3 without an auth
                // reply, IsConnecting stops counting that server.
                for (int i = 0; i < ServerDict.Count; i++)
                {
                    string Server = keyList[i];
                    ServerDict[Server] = ServerDict[Server] + 1;
                    kt.Send(Server, 24100, md5Hash, md5Hash.Length, true);
                }
			}
			nRet = 0;
			return nRet;
		}

		public int Start(Control main)
		{
			int nRet = 0;
			fStop = false;
			IsConnect = false;

            lock (ServerDict)
            {
                // strAdmin and strPass are set only by SetData, which also computes md5Hash, so
                // passing these checks means the hash exists.
                if (ServerDict.Count == 0) { return -1; }
                if (strAdmin == string.Empty) { return -1; }
                if (strPass == string.Empty) { return -1; }

                // A running instance is stopped first so that only one listener holds port 24100.
                if (kt != null)
                {
                    kt.Stop();
                }

                KTNet.KTNet.ToMainFormEventHandler handler = new KTNet.KTNet.ToMainFormEventHandler(OnEventSubThread);
                kt = new KTNet.KTNet(main, handler, false, "0", "24100");

                if (kt.Start() < 0)
                {
                    MessageBox.Show("ネットワーク設定が不正です。\r\n\r\nネットワーク設定を見直して再起動してください。");
                    DBG.MSG("ネットワークスタートエラー\n");
                    kt.Stop();
                    nRet = -1;
                }
                else
                {
                    // The parse thread runs until Stop sets fStop; the queue is cleared before the
                    // first hash goes out so no earlier packets get parsed.
                    Thread ThrParse = new Thread(ParseThread);
                    ThrParse.Start();
                    Received.Clear();
                    foreach (KeyValuePair<string, int> Ser in ServerDict)
                    {
                        kt.Send(Ser.Key, 24100, md5Hash, md5Hash.Length, true);
                    }
                }
            }
			return nRet;
		}
		/// <summary>
		/// Empties the server list, so SetData must be called again before the next Start.
		/// </summary>
		public void Stop()
		{
			fStop = true;
			IsConnect = false;
			lock (ServerDict)
			{
				ServerDict.Clear();
			}
			lock (Users)
			{
				Users.Clear();
			}

			lock (Received)
			{
				Received.Clear();
			}
			if (kt != null)
			{
				kt.Stop();
			}
		}

		/// <summary>
		/// Packets from addresses that are not in ServerDict are dropped here, before they are
		/// queued.
		/// </summary>
		private void OnEventSubThread(string strRcvAddr, string strRcvPort, byte[] sender, int Length)
		{
			lock (ServerDict)
			{
				if (!ServerDict.ContainsKey(strRcvAddr))
				{
					return;
				}
			}
			OnReceive(strRcvAddr, strRcvPort, sender, Length);
		}

		private void OnReceive(string strRcvAddr, string strRcvPort, byte[] data, int len)
		{
			// Two bytes or fewer cannot hold a length prefix plus any content.
			if (len <= 2)
			{
				return;
			}
			RecvData recvData = new RecvData(strRcvAddr, strRcvPort, data, len);

			lock (Received)
			{
				Received.Add(recvData);
			}
		}
		bool fStop;
		bool IsConnect;
		/// <summary>
		/// Polls the queue every 100 ms and, for each packet, reads frames of a 2-byte length
		/// followed by that many bytes, passing each to Parse.
		/// </summary>
		void ParseThread()
		{
			while (true)
			{
				int nPos = 0;
				if (fStop)
				{
					break;
				}
				RecvData recvData;

				lock (Received)
				{
					if (Received.Count <= 0)
					{
						recvData = null;
					}
					else
					{
						recvData = (RecvData)Received[0];
						Received.RemoveAt(0);
					}
				}

				if (recvData == null)
				{
					Thread.Sleep(100);
					continue;
				}
				int count = recvData.len;
				byte[] byteData = recvData.data;
				string strAddr = recvData.strAddr;
				string strPort = recvData.strPort;

				while (nPos < count)
				{
					int nRecvLen = 0;
					byte[] byteLen = new byte[2];
					// The length is big-endian: bytes 00 0A are reversed to 0A 00, which
					// BitConverter on a little-endian machine reads as 10.
					Buffer.BlockCopy(byteData, nPos, byteLen, 0, 2);
					Array.Reverse(byteLen);
					nRecvLen = BitConverter.ToInt16(byteLen, 0);
					nPos += 2;
					// 受信の長さの確認 失敗の場合ループを抜ける
					if (nRecvLen < 0 || ((count - nPos) < nRecvLen))
					{
						// A negative length or one longer than the bytes left ends this packet;
						// the rest of it is discarded.
						break;
					}
					byte[] byteStr = new byte[nRecvLen];
					Buffer.BlockCopy(byteData, nPos, byteStr, 0, nRecvLen);
					Parse(strAddr, strPort, byteStr, nRecvLen);
					nPos += nRecvLen;
				}
			}
		}

		/// <summary>
		/// Splits the text on "=" and CRLF and pairs the pieces, so "uid=5\r\nlat=35\r\n" gives
		/// uid→5 and lat→35; an unpaired last piece is ignored.
		/// </summary>
		private void Parse(string strRcvAddr, string strRcvPort, byte[] data, int len)
		{
			string strRecv = System.Text.Encoding.UTF8.GetString(data);
            string[] strRcvLine = strRecv.Split(new string[] { "=", "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
			string strItem;
			string strValue;

			// キーと値をディクショナリに入れる
			Dictionary<string, string> Outkvp = new Dictionary<string, string>();
			int i;
			for (i = 0; i < strRcvLine.Length / 2; i++)
			{
				strItem = strRcvLine[2 * i];
				strValue = strRcvLine[(2 * i) + 1];
				//
				// 認証の確認
				//
				if (strItem.Contains("auth"))
				{
					// An auth reply ends the parse of this frame: without "ok" nothing happens,
					// with "ok" every server's counter goes back to 0 and IsConnect is set.
					if (!strValue.Contains("ok"))
					{
						break;
					}
					lock (ServerDict)
					{
                        string[] keyList = new string[ServerDict.Count];
                        ServerDict.Keys.CopyTo(keyList, 0);

                        for (int j = 0; j < ServerDict.Count; j++)
                        {
                            string Server = keyList[j];
                            ServerDict[Server] = 0;
                        }
					}
					IsConnect = true;
					break;
				}
				// Until an auth reply has arrived, data frames are ignored.
				if (!IsConnect)
				{
					break;
				}
				//
				// 位置情報のデコード
				//
				if (strItem.Contains("gps"))
				{
					// Fields decoded from the gps value are added only where the key is still
					// missing, and later items in the frame overwrite them.
					GpsDecorder gdec = new GpsDecorder(strValue);
					Dictionary<string, string> gpsInfoDict = gdec.GetGpsInfoDict();

					foreach (KeyValuePair<string, string> info in gpsInfoDict)
					{
						if (!Outkvp.ContainsKey(info.Key))
						{
							Outkvp.Add(info.Key, info.Value);
						}
					}
				}
				//
				// データの追加
				//
				Outkvp[strItem] = strValue;
			}
			//
			//データの更新 : 該当するデータが見つからない場合は新規データの追加
			//
			if (Outkvp.Count == 0)
			{
				return;
			}
			// Without a uid no key can be built, so the frame is dropped.
			if (!Outkvp.ContainsKey("uid"))
			{
				return;
			}

			string UnitNo = string.Format("{0}@{1}@{2}", Outkvp["uid"], strRcvAddr, strRcvPort);
			lock (Users)
			{
				//
				//過去に登録されているので何もしない
				//
				if (Users.ContainsKey(UnitNo))
				{
					// A unit that is already stored keeps its first record; delete it to take in
					// newer data.
					return;
				}
			}
			string strX, strY;
			if (Outkvp.ContainsKey("lot") && Outkvp.ContainsKey("lat"))
			{
				// 世界系の座標をとっておく
				strX = Outkvp["lot"];
				strY = Outkvp["lat"];
				int nX, nY;
		
				nX = Utility._ttoi(strX);
				nY = Utility._ttoi(strY);

				Point p = new Point(nX, nY);

				// The incoming coordinates stay under lot_world and lat_world, while lot and lat
				// may be replaced below.
				Outkvp["lot_world"] = strX;
				Outkvp["lat_world"] = strY;

				// A 0,0 position is stored as "0" without conversion.
				if (nX == 0 && nY == 0)
				{
					Outkvp["lot"] ="0";
					Outkvp["lat"] ="0";
				}
				else
				{
					try
					{
						// With no converter set, lot and lat keep their original text.
						if (m_Tky2Jgd != null)
						{
							p = m_Tky2Jgd.ToTky(p);

							Outkvp["lot"] = string.Format("{0}", p.X);
							Outkvp["lat"] = string.Format("{0}", p.Y);
						}
					}
					catch (System.Exception)
					{
						// A failed conversion stores "0" for both coordinates.
						Outkvp["lot"] = "0";
						Outkvp["lat"] = "0";
					}
				}
			}
			int UnitId = Utility._ttoi(Outkvp["uid"]);
			// データの作成
			UserData Info = new UserData(strRcvAddr, strRcvPort, UnitId, Outkvp);
			lock (Users)
			{
				if (Users.ContainsKey(UnitNo))
				{
					Users[UnitNo] = Info;
				}
				else
				{
					Users.Add(UnitNo, Info);
				}
			}
		}
		public void DeleteUsersAll()
		{
			lock (Users)
			{
				Users.Clear();
			}
		}
		public void DeleteUser(string key)
		{
			lock (Users)
			{
				Users.Remove(key);
			}
		}
		/// <summary>
		/// Returns the shared dictionary itself, not a copy; the parse thread keeps writing to it,
		/// so callers should lock on it while reading.
		/// </summary>
		public Dictionary<string, UserData> GetUserData()
		{
			Dictionary<string,UserData> dictUsers;
			lock (Users)
			{
				dictUsers = Users;
			}
			return dictUsers;
		}
		/// <summary>
		/// True when any server's counter is below 3, i.e. fewer than three hash sends since its
		/// last auth reply; it also overwrites IsConnect.
		/// </summary>
		public bool IsConnecting()
		{
			IsConnect = false;
			lock(ServerDict)
			{
				foreach (KeyValuePair<string, int> Ser in ServerDict)
				{
					if (Ser.Value < 3)
					{
						IsConnect = true;
					}
				}
			}
			return IsConnect;
		}
		public int GetReceiveCount()
		{
			int n = 0;
			lock (Received)
			{
				n = Received.Count;
			}
			return n;
		}
		private GpsTransform.TKY2JGD m_Tky2Jgd;
		public void SetTky2Jgd(GpsTransform.TKY2JGD obj)
		{
			m_Tky2Jgd = obj;
		}
		/// <summary>
		/// One unit's last accepted key/value set plus the address and port it came from; the
		/// getters return an empty string for missing keys.
		/// </summary>
		public class UserData
		{
			int UnitId;
			string strRcvAddr = string.Empty;
			string strRcvPort = string.Empty;
			Dictionary<string, string> Data;
			public UserData(string strAddr, string strPort, int Id, Dictionary<string,string> Datas)
			{
				strRcvAddr = strAddr;
				strRcvPort = strPort;
				UnitId = Id;
				Data = Datas;
			}
			public void UpdateData(Dictionary<string, string> Datas)
			{
				Data = Datas;
			}

			public string GetstrRcvAddr()
			{
				return strRcvAddr;
			}
			public string GetstrRcvPort()
			{
				return strRcvPort;
			}
			public int GetUnitId()
			{
				return UnitId;
			}
			public string GetstrUnitId()
			{
				string SResult = string.Empty;
				if (Data.ContainsKey("uid"))
				{
					SResult = Data["uid"];
				}
				return SResult;
			}
			public string GetLatitude()
			{
				string SResult = string.Empty;
				if (Data.ContainsKey("lat"))
				{
					SResult = Data["lat"];
				}
				return SResult;
			}
			public string GetstrSignal()
			{
				string SResult = string.Empty;
				if (Data.ContainsKey("ant"))
				{
					SResult = Data["ant"];
				}
				return SResult;
			}
			public string GetLongitude()
			{
				string SResult = string.Empty;
				if (Data.ContainsKey("lot"))
				{
					SResult = Data["lot"];
				}
				return SResult;
			}
			public string GetDatas(string strKey)
			{
				string SResult = string.Empty;
				if (Data.ContainsKey(strKey))
				{
					SResult = Data[strKey];
				}
				return SResult;
			}
		}
	}
}
