/*
 * Runs the UDP client Net against a local Server or against hand-made datagrams on port 24100, the
 * main window against the server, and KTNet over a loopback TCP connection. Net and KTNet are
 * started with a form, so the tests create its handle and pump the message loop with TestUtil.Pump
 * while waiting for results. The Net tests share the "Udp24100" collection. Each instance stops
 * Net, any server and the form in Dispose, so the port is free for the next test.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using GpsTransform;
using PMIP500.Properties;
using UnitServer;
using VelviRio;
using Xunit;

namespace Tests
{
    [Collection("Udp24100")]
    public class NetTests : IDisposable
    {
        Form m_Form = new Form();
        Net m_Net = new Net();
        Server m_Server;

        public NetTests()
        {
            // Reading Handle forces the form's window to be created before Net.Start receives the
            // form.
            IntPtr handle = m_Form.Handle;
        }

        public void Dispose()
        {
            m_Net.Stop();
            // Only some tests start a server.
            if (m_Server != null)
                m_Server.Stop();
            m_Form.Dispose();
        }

        void StartServer()
        {
            // Address, login and password come from the application's settings, so client and
            // server agree on them.
            m_Server = new Server(Settings.Default.ServerAddress, Settings.Default.LoginName, Settings.Default.Password, TestUtil.ReportFile);
            m_Server.Start();
        }

        Net.UserData FindUnit(int uid)
        {
            Dictionary<string, Net.UserData> users = m_Net.GetUserData();
            // Locks the dictionary while scanning its values; the result is null when no user has
            // that unit ID.
            lock (users)
            {
                return users.Values.FirstOrDefault(u => u.GetUnitId() == uid);
            }
        }

        [Fact]
        public void LogsInAndReceivesUnitsInTokyoDatum()
        {
            StartServer();
            TKY2JGD tky = new TKY2JGD();
            m_Net.SetTky2Jgd(tky);
            m_Net.SetData(Settings.Default.ServerAddress, Settings.Default.LoginName, Settings.Default.Password);
            // Start returns 0 once it has started; the login completes afterwards, which is why
            // the test then waits.
            Assert.Equal(0, m_Net.Start(m_Form));

            Assert.True(TestUtil.Pump(() => FindUnit(101) != null, 10));
            Assert.True(m_Net.IsConnecting());
            Net.UserData unit = FindUnit(101);
            Point tokyo = tky.ToTky(new Point(503158800, 128443800));
            Assert.Equal("503158800", unit.GetDatas("lot_world"));
            Assert.Equal("128443800", unit.GetDatas("lat_world"));
            // The "_world" values stay in JGD, while the longitude and latitude getters give the
            // Tokyo-datum point, computed here with the same converter.
            Assert.Equal(tokyo.X.ToString(), unit.GetLongitude());
            Assert.Equal(tokyo.Y.ToString(), unit.GetLatitude());
            Assert.Equal("23", unit.GetDatas("speed_n"));
            Assert.Equal("3", unit.GetstrSignal());
        }

        [Fact]
        public void WrongPasswordStaysUnconnected()
        {
            StartServer();
            m_Net.SetData(Settings.Default.ServerAddress, Settings.Default.LoginName, "wrong");
            // Start still returns 0 with a bad password, because the rejection only shows later.
            Assert.Equal(0, m_Net.Start(m_Form));
            // Pumps for the full three seconds, since the condition never holds.
            TestUtil.Pump(() => false, 3);
            Assert.False(m_Net.IsConnecting());
            Assert.Empty(m_Net.GetUserData());
        }

        [Fact]
        public void ParsesEveryFrameOfADatagramAndStopsAtALengthPastTheEnd()
        {
            m_Net.SetData(Settings.Default.ServerAddress, Settings.Default.LoginName, Settings.Default.Password);
            Assert.Equal(0, m_Net.Start(m_Form));
            // No Server runs here; this client binds to the server address on a free port and
            // sends the frames itself.
            using (UdpClient server = new UdpClient(new IPEndPoint(IPAddress.Parse(Settings.Default.ServerAddress), 0)))
            {
                IPEndPoint program = new IPEndPoint(IPAddress.Loopback, 24100);
                // A single datagram holds three frames, and unit 2 gets "ant" twice, so the later
                // value must win.
                byte[] first = Server.Frame("auth=ok\r\n").Concat(Server.Frame("uid=1\r\nant=1\r\n")).Concat(Server.Frame("uid=2\r\nant=0\r\nant=2\r\n")).ToArray();
                server.Send(first, first.Length, program);
                byte[] body = System.Text.Encoding.UTF8.GetBytes("uid=4\r\n");
                // After a normal frame, two hand-written length bytes precede the body, but they
                // claim more than the seven bytes that follow.
                byte[] second = Server.Frame("uid=3\r\n").Concat(new byte[] { 0x01, 0xF4 }).Concat(body).ToArray();
                server.Send(second, second.Length, program);

                Assert.True(TestUtil.Pump(() => FindUnit(3) != null, 5));
            }
            // The auth=ok frame alone marks the client as connected.
            Assert.True(m_Net.IsConnecting());
            Assert.Equal("1", FindUnit(1).GetstrSignal());
            Assert.Equal("2", FindUnit(2).GetstrSignal());
            // Unit 3, before the bad length, is read; unit 4, after it, is not.
            Assert.Null(FindUnit(4));
        }

        [Fact]
        public void MainWindowListsTheServersUnits()
        {
            StartServer();
            using (PMIP500.MainForm form = new PMIP500.MainForm())
            {
                form.Show();
                ListView list = (ListView)form.Controls["listView1"];
                ToolStripItem status = ((StatusStrip)form.Controls["statusStrip1"]).Items[0];
                // Waits up to twenty seconds for four rows and the connected status text.
                bool filled = TestUtil.Pump(() => list.Items.Count == 4 && status.Text == "接続", 20);
                form.Close();
                Assert.True(filled);
                // Unit 102 must be listed with the emergency presence in its third column.
                Assert.Contains(list.Items.Cast<ListViewItem>(), i => i.SubItems[1].Text == "102" && i.SubItems[2].Text == "緊急");
            }
        }
    }

    public class KTNetTests
    {
        [Fact]
        public void TcpConnectsSendsAndDeliversTheBurst()
        {
            // Port 0 lets the system pick a free port, which is read back from LocalEndpoint.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            byte[] received = null;
            using (Form form = new Form())
            {
                IntPtr handle = form.Handle;
                // The callback keeps only the first len bytes of each buffer, and each call
                // replaces the previous result.
                KTNet.KTNet kt = new KTNet.KTNet(form, (addr, p, data, len) => { received = data.Take(len).ToArray(); },
                    true, IPAddress.Loopback.ToString(), port.ToString());
                Assert.Equal(0, kt.Start());
                // AcceptTcpClient blocks until KTNet has connected.
                using (TcpClient peer = listener.AcceptTcpClient())
                {
                    NetworkStream stream = peer.GetStream();
                    Assert.Equal(0, kt.Send(IPAddress.Loopback.ToString(), port, new byte[] { 1, 2, 3 }, 3, false));
                    byte[] buf = new byte[3];
                    // Bounds the blocking read, so a lost send fails the test instead of hanging
                    // it.
                    stream.ReadTimeout = 5000;
                    Assert.Equal(3, stream.Read(buf, 0, 3));
                    Assert.Equal(new byte[] { 1, 2, 3 }, buf);

                    // Longer than one 4096-byte read.
                    byte[] burst = Enumerable.Range(0, 5000).Select(i => (byte)i).ToArray();
                    stream.Write(burst, 0, burst.Length);
                    Assert.True(TestUtil.Pump(() => received != null, 5));
                    // Each callback replaces received, so this passes only if all 5000 bytes came
                    // in one delivery.
                    Assert.Equal(burst, received);
                }
                // Stops KTNet before the form and the listener go away.
                kt.Stop();
            }
            listener.Stop();
        }
    }
}
