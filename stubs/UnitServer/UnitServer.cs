// Stand-in for the unit server, which can't be had here. It logs clients in over UDP port
// 24100 and relays the unit reports of a report file to them, one block a second.
// Usage: UnitServer.exe [address [name [password [reportfile]]]]
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

namespace UnitServer
{
    public class Server
    {
        UdpClient m_Udp;
        byte[] m_Hash;
        List<string> m_Reports = new List<string>();
        List<IPEndPoint> m_Clients = new List<IPEndPoint>();
        int m_Next = 0;
        Timer m_Timer;

        public Server(string address, string name, string password, string reportFile)
        {
            using (MD5 md5 = MD5.Create())
            {
                m_Hash = md5.ComputeHash(Encoding.UTF8.GetBytes(name + "@" + password));
            }
            // 空行で区切られた key=value の塊が1件の報告
            string block = "";
            foreach (string line in File.ReadAllLines(reportFile))
            {
                if (line.Trim().Length == 0)
                {
                    if (block.Length != 0)
                        m_Reports.Add(block);
                    block = "";
                }
                else
                {
                    block += line.Trim() + "\r\n";
                }
            }
            if (block.Length != 0)
                m_Reports.Add(block);

            m_Udp = new UdpClient();
            m_Udp.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            m_Udp.Client.Bind(new IPEndPoint(IPAddress.Parse(address), 24100));
        }

        public void Start()
        {
            m_Udp.BeginReceive(OnReceive, null);
            m_Timer = new Timer(OnTimer, null, 1000, 1000);
        }

        public void Stop()
        {
            m_Timer.Dispose();
            m_Udp.Close();
        }

        public static byte[] Frame(string lines)
        {
            byte[] body = Encoding.UTF8.GetBytes(lines);
            byte[] frame = new byte[body.Length + 2];
            frame[0] = (byte)(body.Length >> 8);
            frame[1] = (byte)body.Length;
            Buffer.BlockCopy(body, 0, frame, 2, body.Length);
            return frame;
        }

        void OnReceive(IAsyncResult ar)
        {
            IPEndPoint from = null;
            byte[] data;
            try
            {
                data = m_Udp.EndReceive(ar, ref from);
            }
            catch (ObjectDisposedException)
            {
                return;
            }
            catch (SocketException)
            {
                m_Udp.BeginReceive(OnReceive, null);
                return;
            }
            bool ok = data.SequenceEqual(m_Hash);
            if (ok)
            {
                lock (m_Clients)
                {
                    if (!m_Clients.Contains(from))
                    {
                        m_Clients.Add(from);
                        Console.WriteLine("login {0}", from);
                    }
                }
            }
            byte[] answer = Frame(ok ? "auth=ok\r\n" : "auth=ng\r\n");
            m_Udp.Send(answer, answer.Length, from);
            m_Udp.BeginReceive(OnReceive, null);
        }

        void OnTimer(object state)
        {
            if (m_Reports.Count == 0)
                return;
            string report = m_Reports[m_Next];
            m_Next = (m_Next + 1) % m_Reports.Count;
            byte[] frame = Frame(report);
            lock (m_Clients)
            {
                foreach (IPEndPoint client in m_Clients)
                {
                    try
                    {
                        m_Udp.Send(frame, frame.Length, client);
                    }
                    catch (ObjectDisposedException)
                    {
                        return;
                    }
                    Console.WriteLine("report to {0}: {1}", client, report.Replace("\r\n", " "));
                }
            }
        }

        static void Main(string[] args)
        {
            string address = args.Length > 0 ? args[0] : "127.0.0.2";
            string name = args.Length > 1 ? args[1] : "admin";
            string password = args.Length > 2 ? args[2] : "password";
            string file = args.Length > 3 ? args[3] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Reports.txt");

            Server server = new Server(address, name, password, file);
            ManualResetEvent quit = new ManualResetEvent(false);
            Console.CancelKeyPress += delegate(object sender, ConsoleCancelEventArgs e)
            {
                e.Cancel = true;
                quit.Set();
            };
            server.Start();
            Console.WriteLine("unit server on {0}:24100", address);
            quit.WaitOne();
            server.Stop();
        }
    }
}
