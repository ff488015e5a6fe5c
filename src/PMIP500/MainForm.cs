/*
 * Runs the main window: on load it sets up m_Net from the saved settings and starts it, and if the
 * start returns 0 it shows a modal search dialog until the timer sees a connection or its counter
 * reaches 10. A one-second timer does the rest: every tenth tick it calls SendHash, and each tick
 * it shows the connection state, snapshots the received unit reports, hands each one with its
 * address-book entry to m_MapObject and deletes it from m_Net. When m_MapObject reports a change,
 * the list view is rebuilt and the map gets new objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SuperAltalioSdk;
using VelviRio;

namespace PMIP500
{
    public partial class MainForm : Form
    {
        Net m_Net = new Net();
        MapObject m_MapObject = new MapObject();
        SuperAltalioSdk.Utility m_MapUtility = new SuperAltalioSdk.Utility();
        /// <summary>
        /// Counts timer1 ticks at a 1000 ms interval, so 10 is about ten seconds; it is also the
        /// stamp passed to AddObject and CheckLastUpdate.
        /// </summary>
        long m_nCounter = 0;
        /// <summary>
        /// Result of m_Net.Start; stays -1 until MainForm_Load runs, and only 0 makes
        /// MainForm_Shown open the search dialog.
        /// </summary>
        int m_nStart = -1;
        /// <summary>
        /// Non-null only while the search dialog is open, which is how timer1_Tick knows there is
        /// one to close.
        /// </summary>
        SearchForm m_SearchForm = null;

        /// <summary>
        /// アドレス帳(100件)。CSVのインポートとエクスポートで読み書きする。
        /// </summary>
        public ArrayList BookList = new ArrayList();

        public MainForm()
        {
            InitializeComponent();
            // Must follow InitializeComponent, which creates mpgMap1.
            m_MapUtility.Initialize(mpgMap1);
            for (int i = 0; i < 100; i++)
            {
                BookList.Add(new AddrBook());
            }
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            m_Net.SetTky2Jgd(new GpsTransform.TKY2JGD());
            m_Net.SetData(Properties.Settings.Default.ServerAddress, Properties.Settings.Default.LoginName, Properties.Settings.Default.Password);
            m_nStart = m_Net.Start(this);
        }

        private void MainForm_Shown(object sender, EventArgs e)
        {
            // サーバーの応答を待つ間、検索中を表示する
            if (m_nStart == 0)
            {
                m_SearchForm = new SearchForm();
                // ShowDialog blocks here, but timer1 keeps ticking because the modal loop still
                // dispatches messages on this thread, and its Tick handler is what closes the
                // dialog.
                m_SearchForm.ShowDialog(this);
                m_SearchForm.Dispose();
                m_SearchForm = null;
            }
        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The timer is stopped first so no later tick calls into m_Net once it is stopped.
            timer1.Stop();
            m_Net.Stop();
        }

        private AddrBook FindBook(int uid)
        {
            // Linear scan in list order: the first entry whose non-empty strID converts to uid
            // wins, so a duplicate ID shadows later entries.
            foreach (AddrBook book in BookList)
            {
                if (!string.IsNullOrEmpty(book.strID) && BriveRel.Utility._ttoi(book.strID) == uid)
                {
                    return book;
                }
            }
            // A unit with no entry gets a new default one that is not stored in BookList: empty
            // name, type IP500H, group "1", red frame.
            return new AddrBook();
        }

        private int Type2Machine(string type)
        {
            // アドレス帳のアイコンの並び(非表示, ハンディ機, モービル機)
            switch (type)
            {
                case "非表示":
                    return 0;
                case "IP500M":
                    return 2;
                // Any other string, IP500H included, maps to the handheld slot.
                default:
                    return 1;
            }
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            m_nCounter++;
            // True on ticks 10, 20, 30 and so on, so SendHash goes out about every ten seconds.
            if ((m_nCounter % 10) == 0)
            {
                m_Net.SendHash();
            }
            bool connected = m_Net.IsConnecting();
            StatusLabel.Text = connected ? Properties.Resources.StringConnected : Properties.Resources.StringDisconnect;
            if ((m_SearchForm != null) && (connected || m_nCounter >= 10))
            {
                m_SearchForm.Close();
            }

            Dictionary<string, Net.UserData> users = m_Net.GetUserData();
            Dictionary<string, Net.UserData> copy;
            // The dictionary is copied under its own lock, so the loop below works on a snapshot
            // and can delete entries from the original as it goes.
            lock (users)
            {
                copy = new Dictionary<string, Net.UserData>(users);
            }

            bool bChanged = false;
            foreach (KeyValuePair<string, Net.UserData> user in copy)
            {
                Net.UserData data = user.Value;
                AddrBook book = FindBook(data.GetUnitId());
                // The |= still calls AddObject for every user after a change is seen; type IP500M
                // picks m_RadioIcon2 and anything else m_RadioIcon, and the group flag is just
                // whether m_strGroup is non-empty.
                bChanged |= m_MapObject.AddObject(user.Key, data.GetstrUnitId(), book.strName, data.GetDatas("pre"),
                    BriveRel.Utility._ttoi(data.GetstrSignal()),
                    BriveRel.Utility._ttoi(data.GetLongitude()), BriveRel.Utility._ttoi(data.GetLatitude()),
                    BriveRel.Utility._ttoi(data.GetDatas("lot_world")), BriveRel.Utility._ttoi(data.GetDatas("lat_world")),
                    data.GetDatas("speed_n"), data.GetDatas("course_t"),
                    book.strType == "IP500M" ? Properties.Resources.m_RadioIcon2 : Properties.Resources.m_RadioIcon,
                    new Pen(book.GetFrameColor(), 2), m_nCounter,
                    BriveRel.Utility._ttoi(data.GetDatas("reg")), data.GetDatas("localtime"),
                    Type2Machine(book.strType), !string.IsNullOrEmpty(book.m_strGroup),
                    (byte)BriveRel.Utility._ttoi(data.GetDatas("gpstype")));
                // 保持中の報告があると次の報告が無視されるので消す
                m_Net.DeleteUser(user.Key);
            }
            // Lets CheckLastUpdate force a refresh from the counter alone, even on a tick with no
            // reports.
            bChanged |= m_MapObject.CheckLastUpdate(m_nCounter);

            if (bChanged)
            {
                listView1.BeginUpdate();
                // The first column is the 1-based position in GetListData, not a stored number.
                listView1.Items.Clear();
                ArrayList list = m_MapObject.GetListData();
                for (int i = 0; i < list.Count; i++)
                {
                    MapObject.ItemInfo item = (MapObject.ItemInfo)list[i];
                    listView1.Items.Add(new ListViewItem(new string[] {
                        string.Format("{0}", i + 1), item.strID, item.strPresence, item.strReg,
                        item.strSignal, item.strLastDate, string.Format("{0}", item.GpsType), item.strGps }));
                }
                listView1.EndUpdate();
                mpgMap1.SetObjects(m_MapObject.GetObjData());
            }
        }

        private void MenuItemAddrBook_Click(object sender, EventArgs e)
        {
            AddrBookForm form = new AddrBookForm();
            // The dialog gets this same ArrayList, so whatever it writes into the entries is seen
            // by the next FindBook.
            form.BookList = BookList;
            form.ShowDialog(this);
            // Needed because a form shown with ShowDialog is hidden, not disposed, when it closes.
            form.Dispose();
        }

        private void MenuItemAbout_Click(object sender, EventArgs e)
        {
            AboutForm form = new AboutForm();
            form.ShowDialog(this);
            form.Dispose();
        }

        private void MenuItemExit_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
