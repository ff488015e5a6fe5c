/*
 * Holds the state behind a map display of items. Utility converts between client and map
 * coordinates through an MpgMap that Initialize supplies, and MapObject keeps the items. AddObject
 * inserts or updates an item by string key, keeping a dictionary, an ordered list and a list of
 * drawable text objects in step. It also reports whether anything shown changed. CheckLastUpdate,
 * DelObject and DelAllObject remove items from those collections and clear the emergency selection
 * when its item goes. Presence numbers index a presence list for labels and brushes, and
 * UpdateTracksData fills the trajectory list with generated points.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using MpgCommon;
using MpgCustom;
using MpgMap;

namespace SuperAltalioSdk
{
    internal class Utility
    {
        /// <summary>
        /// Set only by Initialize. Before that, the two Convert methods fall into their catch and
        /// yield (0,0), while PointToClient and PointToScreen dereference it directly.
        /// </summary>
        MpgMap.MpgMap m_MpgMap;
        /// <summary>
        /// Ascending table handed out by GetScaleTable; no method here reads it.
        /// </summary>
        int[] m_scaleTbl = {
			1000,    1050,    1100,    1150,    1200,    1250,    1300,    1350,    1400,    1450,
			1500,    1550,    1600,    1650,    1700,    1750,    1800,    1850,    1900,    1950,
			2000,    2050,    2100,    2150,    2200,    2250,    2300,    2350,    2400,    2450,
			2500,    2550,    2600,    2650,    2700,    2750,    2800,    2850,    2900,    2950,
			3000,    3100,    3200,    3300,    3400,    3500,    3600,    3700,    3800,    3900,
			4000,    4100,    4200,    4300,    4400,    4500,    4600,    4700,    4800,    4900,
			5000,    5200,    5400,    5600,    5800,    6000,    6200,    6400,    6600,    6800,
			7000,    7100,    7200,    7300,    7400,    7500,    7600,    7700,    7800,    7900,
			8000,    8200,    8400,    8600,    8800,    9000,    9200,    9400,    9600,    9800,
			10000,   10500,   11000,   11500,   12000,   12500,   13000,   13500,   14000,   14500,
			15000,   15500,   16000,   16500,   17000,   17500,   18000,   18500,   19000,   19500,
			20000,   20500,   21000,   21500,   22000,   22500,   23000,   23500,   24000,   24500,
			25000,   25500,   26000,   26500,   27000,   27500,   28000,   28500,   29000,   29500,
			30000,   31000,   32000,   33000,   34000,   35000,   36000,   37000,   38000,   39000,
			40000,   41000,   42000,   43000,   44000,   45000,   46000,   47000,   48000,   49000,
			50000,   52000,   54000,   56000,   58000,   60000,   62000,   64000,   66000,   68000,
			70000,   71000,   72000,   73000,   74000,   75000,   76000,   77000,   78000,   79000,
			80000,   82000,   84000,   86000,   88000,   90000,   92000,   94000,   96000,   98000,
			100000,  105000,  110000,  115000,  120000,  125000,  130000,  135000,  140000,  145000,
			150000,  155000,  160000,  165000,  170000,  175000,  180000,  185000,  190000,  195000,
			200000,  205000,  210000,  215000,  220000,  225000,  230000,  235000,  240000,  245000,
			250000,  255000,  260000,  265000,  270000,  275000,  280000,  285000,  290000,  295000,
			300000,  310000,  320000,  330000,  340000,  350000,  360000,  370000,  380000,  390000,
			400000,  410000,  420000,  430000,  440000,  450000,  460000,  470000,  480000,  490000,
			500000,  520000,  540000,  560000,  580000,  600000,  620000,  640000,  660000,  680000,
			700000,  710000,  720000,  730000,  740000,  750000,  760000,  770000,  780000,  790000,
			800000,  820000,  840000,  860000,  880000,  900000,  920000,  940000,  960000,  980000,
			1000000, 1050000, 1100000, 1150000, 1200000, 1250000, 1300000, 1350000, 1400000, 1450000,
			1500000, 1550000, 1600000, 1650000, 1700000, 1750000, 1800000, 1850000, 1900000, 1950000,
			2000000, 2050000, 2100000, 2150000, 2200000, 2250000, 2300000, 2350000, 2400000, 2450000,
			2500000, 2550000, 2600000, 2650000, 2700000, 2750000, 2800000, 2850000, 2900000, 2950000,
			3000000, 3100000, 3200000, 3300000, 3400000, 3500000, 3600000, 3700000, 3800000, 3900000,
			4000000, 4100000, 4200000, 4300000, 4400000, 4500000, 4600000, 4700000, 4800000, 4900000,
			5000000, };

        /// <summary>
        /// Returns the field itself, not a copy, so a caller writing into the array changes the
        /// table for every later caller.
        /// </summary>
        public int[] GetScaleTable() { return m_scaleTbl; }

        public void Initialize(MpgMap.MpgMap Map)
        {
            m_MpgMap = Map;
        }

        //----------------------------------------------------------------------
        // 座標変換
        //----------------------------------------------------------------------

        /// <summary>
        /// クライアント座標を地図座標に変換
        /// </summary>
        /// <param name="Pos">クライアント座標</param>
        /// <returns>地図座標</returns>
        public Point ConvertScreenToMap(Point Pos)
        {
            Point[] SrcPoint = { Pos, };
            PointLL[] DstGeoPoint = null;

            try
            {
                // Any exception, including one from a map never supplied, is swallowed and the
                // result becomes (0,0), so callers cannot tell a failure from a real (0,0).
                DstGeoPoint = m_MpgMap.Convert(SrcPoint);
            }
            catch (Exception)
            {
            }

            if (DstGeoPoint == null)
            {
                DstGeoPoint = new PointLL[1];
                DstGeoPoint[0].X = 0;
                DstGeoPoint[0].Y = 0;
            }
            // Narrows the single map point to a Point through the explicit conversion that PointLL
            // provides.
            return (Point)DstGeoPoint[0];
        }

        /// <summary>
        /// 地図座標をクライアント座標に変換
        /// </summary>
        /// <param name="Pos">地図座標</param>
        /// <returns>クライアント座標</returns>
        public Point ConvertMapToScreen(Point Pos)
        {
            PointLL[] SrcPoint = { (PointLL)Pos, };
            Point[] DstGeoPoint = null;

            try
            {
                // Same fallback as ConvertScreenToMap: a failed conversion returns client point
                // (0,0).
                DstGeoPoint = m_MpgMap.Convert(SrcPoint);
            }
            catch (Exception)
            {
            }

            if (DstGeoPoint == null)
            {
                DstGeoPoint = new Point[1];
                DstGeoPoint[0].X = 0;
                DstGeoPoint[0].Y = 0;
            }
            return DstGeoPoint[0];
        }


        //----------------------------------------------------------------------
        // ポインタ変換
        //----------------------------------------------------------------------

        /// <summary>
        /// スクリーン座標をクライアント座標に変換。
        /// </summary>
        /// <param name="Pos">スクリーン座標</param>
        /// <returns>クライアント座標</returns>
        public Point PointToClient(Point Pos)
        {
            // Unlike the conversions above, this throws if Initialize has not been called.
            return this.m_MpgMap.PointToClient(Pos);
        }

        /// <summary>
        /// クライアント座標をスクリーン座標に変換。
        /// </summary>
        /// <param name="Pos">クライアント座標</param>
        /// <returns>スクリーン座標</returns>
        public Point PointToScreen(Point Pos)
        {
            return this.m_MpgMap.PointToScreen(Pos);
        }

        //----------------------------------------------------------------------
        // アイコン位置
        //----------------------------------------------------------------------

        /// <summary>
        /// アイコンの位置にポインタがあるかチェック
        /// </summary>
        /// <param name="Pos">ポインタの位置</param>
        /// <returns>結果</returns>
        public bool PtInIcon(MapObject.ItemInfo ItemInfo, Point Pos)
        {
            bool bRet = false;
            if (ItemInfo != null)
            {
                // Builds a box the size of the item's icon, centred on the pointer, and converts
                // its corners to map coordinates. The hit test then runs in map units at the
                // current zoom.
                Point LeftTop = this.ConvertScreenToMap(new Point(Pos.X - ItemInfo.TextObj.Icon.Width / 2, Pos.Y - ItemInfo.TextObj.Icon.Height / 2));
                Point RightBottom = this.ConvertScreenToMap(new Point(Pos.X + ItemInfo.TextObj.Icon.Width / 2, Pos.Y + ItemInfo.TextObj.Icon.Height / 2));
                // The item's map point must lie strictly inside the box. The Y tests are reversed
                // from the X tests, so a hit needs the top corner's map Y to exceed the bottom's.
                // A point exactly on an edge misses.
                if( (LeftTop.X < ItemInfo.TextObj.Point.X) &&
                    (RightBottom.X > ItemInfo.TextObj.Point.X) &&
                    (LeftTop.Y > ItemInfo.TextObj.Point.Y) &&
                    (RightBottom.Y < ItemInfo.TextObj.Point.Y) )
                {
                    bRet = true;
                }
            }
            return bRet;
        }
    }

    public class Presence
    {
        public string m_strPresence = "";
        private Color m_Color = Color.FromArgb(128, Color.White);
        /// <summary>
        /// Starts matching m_Color. SetColor replaces both together, so the drawing brush and the
        /// colour from GetColor stay in step.
        /// </summary>
        public Brush m_Brush = new SolidBrush(Color.FromArgb(128, Color.White));
        public Color GetColor() { return m_Color; }
        public void SetColor(Color col)
        {
            m_Color = col;
            m_Brush = new SolidBrush(col);
        }
    }

    public class MapObject
    {
        /// <summary>
        /// Indexed by signal level 0 to 3 in AddObject; a level of 4 or more leaves strSignal
        /// unchanged.
        /// </summary>
        public static String[] strSignals = { "圏外", "弱", "中", "強", };

        public class TrajectoryInfo
        {
            public PointLL[] GeoPosition;
            public String strTooltip;
            public String strText;
            public Color TextCol = Color.FromArgb(255, Color.Black);
            public Pen FramePen = new Pen(Color.FromArgb(255, Color.Red), 2);
            public Color BkCol = Color.FromArgb(128, Color.White);

            /// <summary>
            /// GeoPosition starts with one default point, so UpdateTracksData can write its X and Y
            /// straight away.
            /// </summary>
            public TrajectoryInfo()
            {
                GeoPosition = new PointLL[1];
                GeoPosition[0] = new PointLL();
                strTooltip = "";
                strText = "";
            }
        }

        public class ItemInfo
        {
            public String strName;
            public int Presence;
            public String strPresence;
            public String strPresence2;
            public String strID;
            public String strComment;
            public String strSignal;
            public String strGps;
            public long LifeTime;
            public String strLastDate;
            public string strReg;
            public string strSpeed;   // 速度(km/h)
            public string strCourse;  // コース(度)
            public int Signal;  // レベル(0-3)
            public int IsRegist;//登録の有無
            public int MachineType;
            public byte GpsType;
            public TextObject TextObj;

            public ItemInfo()
            {
                TextObj = new TextObject();
                TextObj.Point = new PointLL(0, 0);
                // Clear leaves strSpeed, strCourse and strPresence2 null. AddObject fills them on
                // the item's first update.
                Clear();
            }

            private void Clear()
            {
                strName = string.Empty;
                strPresence = string.Empty;
                strID = string.Empty;
                Presence = 0;
                strComment = string.Empty;
                strSignal = string.Empty;
                strGps = string.Empty;
                LifeTime = 0;
                strLastDate = string.Empty;
                strReg = string.Empty;
                Signal = 0;
                // -1 differs from the 0 that AddObject treats as unregistered; UpdatePresence
                // counts any non-zero value, this one included, as registered.
                IsRegist = -1;
                MachineType = 0;
                GpsType = 0;
            }
        }
        /// <summary>
        /// m_ListData and m_Map hold the same ItemInfo objects, one per key. m_ObjData holds only
        /// the TextObject of items chosen for drawing when they were created.
        /// </summary>
        ArrayList m_ListData = new ArrayList();
        ArrayList m_ListDummy = new ArrayList();
        ArrayList m_ObjData = new ArrayList();
        ArrayList m_PresenceList = new ArrayList();
        ArrayList m_TrajectoryList = new ArrayList();
        /// <summary>
        /// Lets AddObject find the existing entry for a key and update it in place, instead of
        /// searching m_ListData.
        /// </summary>
        private Dictionary<string, ItemInfo> m_Map = new Dictionary<string, ItemInfo>();
        SolidBrush m_Brush = new SolidBrush(Color.FromArgb(128, Color.White));
        SolidBrush m_BrushEmergency = new SolidBrush(Color.FromArgb(200, Color.Red));
        Point m_Offset = new Point(0, 0);
        Font m_TitleFont = new Font("MS UI Gothic", 16, FontStyle.Bold, GraphicsUnit.Pixel);
        Font m_CommentFont = new Font("MS UI Gothic", 13, FontStyle.Bold, GraphicsUnit.Pixel);
        /// <summary>
        /// m_strEmergencyDetectedUid names the first item seen in the emergency range.
        /// m_strEmergencyUid with m_EmergencyPos names the first such item that also has a
        /// position. Both are matched against strID, not the dictionary key.
        /// </summary>
        public string m_strEmergencyUid = "";
        public string m_strEmergencyDetectedUid = "";
        public Point m_EmergencyPos = new Point(0,0);
        /// <summary>
        /// 0 selects the live list in GetListData; any other value selects the list given to
        /// SetDummyList.
        /// </summary>
        private int m_Mode;

        public ArrayList GetListData()
        {
            return m_Mode == 0 ? m_ListData : m_ListDummy;
        }
        public ArrayList GetObjData() { return m_ObjData; }
        public ArrayList GetPresenceList() { return m_PresenceList; }
        public ArrayList GetTrajectoryList() { return m_TrajectoryList; }

        /// <summary>
        /// Presence numbers are 1-based into m_PresenceList, and 0 means none; for example,
        /// presence 3 reads entry 2. Zero, negatives and numbers past the list fall back to the
        /// half-transparent white brush.
        /// </summary>
        public Brush GetPresenceBrush(int iPresence)
        {
            Brush br = m_Brush;
            if (iPresence != 0)
            { // プレゼンスあり
                iPresence--;
                if(0<=iPresence && iPresence<m_PresenceList.Count)
                {
                    Presence presence = (Presence)m_PresenceList[iPresence];
                    br = presence.m_Brush;
                }
            }
            return br;
        }
        /// <summary>
        /// Same index rule and fallback as GetPresenceBrush, returning the colour instead of the
        /// brush.
        /// </summary>
        public Color GetPresenceColor(int iPresence)
        {
            Color col = Color.FromArgb(128, Color.White); 
            if (iPresence != 0)
            { // プレゼンスあり
                iPresence--;
                if (0 <= iPresence && iPresence < m_PresenceList.Count)
                {
                    Presence presence = (Presence)m_PresenceList[iPresence];
                    col = presence.GetColor();
                }
            }
            return col;
        }
        public String GetPresence(int iPresence, bool showNum)
        {
            string strPresence = "";
            if (iPresence != 0)
            { // プレゼンスあり
                // The range 110 to 119 takes priority over the presence list, so those numbers
                // never reach its lookup.
                if (IsEmergencyPresence(iPresence))
                {
                    strPresence = "緊急";
                }
                else
                {
                    iPresence--;
                    if (0 <= iPresence && iPresence < m_PresenceList.Count)
                    {
                        Presence presence = (Presence)m_PresenceList[iPresence];
                        strPresence = presence.m_strPresence;
                        if(showNum)
                        {
                            if (string.IsNullOrEmpty(strPresence))
                            {
                                // With showNum set, an entry without a label shows its 1-based
                                // number; for example, presence 5 with an empty label gives "[5]".
                                strPresence = string.Format("[{0}]", iPresence + 1);
                            }
                        }
                    }
                }
            }
            // Turns a null label taken from the list into an empty string.
            if (string.IsNullOrEmpty(strPresence))
            {
                strPresence = "";
            }
            return strPresence;
        }
        public void UpdateComment(ItemInfo text)
        {
            // Rebuilds the balloon text each time: the name, then on a second line the presence
            // label without the numeric fallback.
            text.TextObj.Comment = text.strName;
            if (!string.IsNullOrEmpty(text.strPresence2))
            {
                text.TextObj.Comment += string.Format("\n{0}", text.strPresence2);
            }
        }
        public void UpdatePresence(ItemInfo text, bool emergency)
        {
            // A registered item gets the red emergency brush when the caller flags an emergency,
            // otherwise its presence brush. An unregistered item only loses its labels and keeps
            // whatever brush it had.
            if (text.IsRegist != 0)
            {
                text.TextObj.brush = emergency ? m_BrushEmergency : GetPresenceBrush(text.Presence);
                text.strPresence = GetPresence(text.Presence, true);
                text.strPresence2 = GetPresence(text.Presence, false);
            }
            else
            {
                text.strPresence = "";
                text.strPresence2 = "";
            }
        }

        public Boolean IsEmergencyPresence(int Presence)
        {
            Boolean result = false;
            if (110 <= Presence && Presence <= 119)
            {
                result = true;
            }
            return result;
        }

        //----------------------------------------
        // アイテムの追加
        //----------------------------------------
        public bool AddObject(
            string key, string strID, string strName, string strPresence,
            int Signal, int x, int y, int x_world, int y_world,
            string speed, string course,
            Bitmap Icon, Pen pen, long counter,
            int IsRegist, string Date, int MachineType, bool view_group, byte GpsType
            )
        {
            ItemInfo text = null;
            bool bRet = false;

            // The presence arrives as text and is converted once here. Every presence and
            // emergency test below uses this number.
            int preNo = BriveRel.Utility._ttoi(strPresence);
            bool bEm = IsEmergencyPresence(preNo);

            if (m_Map.ContainsKey(key))
            { //見つかったとき
                text = m_Map[key];
                // 内容変更有無
                if ((text.strName != strName) ||
                    (text.Presence != preNo) ||
                    (text.Signal != Signal) ||
                    (text.TextObj.Point.X != x) ||
                    (text.TextObj.Point.Y != y) ||
                    (text.strSpeed != speed) ||
                    (text.strCourse != course) ||
                    (text.IsRegist != IsRegist) ||
                    (text.MachineType != MachineType) ||
                    (text.GpsType != GpsType) )
                {
                    // These comparisons read the stored values before the assignments below
                    // overwrite them, so they must stay ahead of those assignments. strID, Date,
                    // pen, Icon and the world coordinates are not compared, so changes to them
                    // alone do not set the flag here.
                    bRet = true;
                }
            }
            else
            { //見つからないとき
                bRet = true; // 新規追加アイテム
                text = new ItemInfo();
                text.TextObj.ID = key;

                m_ListData.Add(text);

                // An item joins the draw list only when it is created, either as a non-zero
                // machine type with view_group set or already in an emergency. Later updates never
                // add or remove it here.
                if ((MachineType != 0 && view_group) || bEm)
                {
                    m_ObjData.Add(text.TextObj);
                }
                m_Map[key] = text;
            }

            text.strID = strID;
            text.strName = strName;
            text.Presence = preNo;
            // CheckLastUpdate removes the item once its argument exceeds this value. For example,
            // counter 1000 keeps it through 1180 and removes it at 1181.
            text.LifeTime = counter + 180;
            text.strSpeed = speed;
            text.strCourse = course;
            text.IsRegist = IsRegist;
            text.Signal = Signal;
            text.MachineType = MachineType;
            text.GpsType = GpsType;

            // プレゼンス
            UpdatePresence(text, bEm);

            // Point (0,0) marks no position: it hides the icon and keeps the item out of the
            // m_strEmergencyUid selection and out of UpdateTracksData.
            if (IsRegist == 0)
            { // 未登録
                text.strReg = "未接続";
                text.strGps = ""; // 空にする
                text.strLastDate = ""; // 空にする
                text.TextObj.Point.X = 0; // アイコンを非表示
                text.TextObj.Point.Y = 0;
            }
            else
            { // 登録済
                text.strReg = "接続";
                // A registered item whose new x or y is 0 keeps its previous point, strGps and
                // strLastDate.
                if (x != 0 && y != 0)
                { // GPS取れている
                    // Resets the text before appending. x_world and y_world count thousandths of
                    // an arcsecond: 3600000 per degree, 60000 per minute and 1000 per second, with
                    // remainders truncated. For example, 503187000 gives 139 degrees 46 minutes 27
                    // seconds.
                    text.strGps = "";
                    //ここでXの経度Yの緯度を変換する


                    int deg1 = x_world / 3600000;
                    int min1 = (x_world - deg1 * 3600000) / 60000;
                    int sec1 = (x_world - deg1 * 3600000 - min1 * 60000) / 1000;
                    int deg2 = y_world / 3600000;
                    int min2 = (y_world - deg2 * 3600000) / 60000;
                    int sec2 = (y_world - deg2 * 3600000 - min2 * 60000) / 1000;

                    // The labels are always east longitude and north latitude, whatever the sign
                    // of the values.
                    text.strGps += "東経 " + deg1.ToString("0") + "度" + min1.ToString("00") + "分" + sec1.ToString("00") + "秒";
                    text.strGps += ", 北緯 " + deg2.ToString("0") + "度" + min2.ToString("00") + "分" + sec2.ToString("00") + "秒";
                    if (!string.IsNullOrEmpty(speed) && !string.IsNullOrEmpty(course))
                    {
                        // Speed and course are added only when both are present. Course goes
                        // through Gps.Utility.GetDirection; speed is shown as given.
                        text.strGps += string.Format(", {0}, {1} Km/h", Gps.Utility.GetDirection(course), speed);
                    }
                    if (!string.IsNullOrEmpty(Date))
                    {
                        text.strLastDate = Date;
                    }
                    else
                    {
                        // Without a date from the caller, the local time of this update is stored,
                        // formatted by the current culture.
                        text.strLastDate = DateTime.Now.ToString();
                    }
                    text.TextObj.Point.X = x;
                    text.TextObj.Point.Y = y;
                }
            }

			// 緊急状態認識
			if(m_strEmergencyDetectedUid == strID)
			{
				// The selection clears when its item leaves the emergency range. While it is set,
				// other items in emergency are not selected. After it clears, another item is
				// picked only on that item's own next update.
				if(IsEmergencyPresence(preNo) == false)
				{
					m_strEmergencyDetectedUid = "";
				}
			}
			else
			{
				if(m_strEmergencyDetectedUid == "" && IsEmergencyPresence(preNo))
				{
					m_strEmergencyDetectedUid = strID;
				}
			}
			// 緊急状態の追加変更消去
			if(m_strEmergencyUid == strID)
			{
				// Leaving the emergency range, or losing the position, drops the selection and
				// returns true.
				if(IsEmergencyPresence(preNo) == false)
				{
					bRet = true;
					m_strEmergencyUid = "";
					m_EmergencyPos.X = 0;
					m_EmergencyPos.Y = 0;
				}
				else
				{
					if(text.TextObj.Point.X == 0 || text.TextObj.Point.Y == 0)
					{
						bRet = true;
						m_strEmergencyUid = "";
						m_EmergencyPos.X = 0;
						m_EmergencyPos.Y = 0;
					}
					else
					{
                        // A moving emergency item reports a change only when its point differs
                        // from the stored one.
                        if(m_EmergencyPos.X != text.TextObj.Point.X || 
                            m_EmergencyPos.Y != text.TextObj.Point.Y)
                        {
							bRet = true;
                            m_EmergencyPos.X = text.TextObj.Point.X;
                            m_EmergencyPos.Y = text.TextObj.Point.Y;
                        }
					}
				}
			}
			else
			{
				// A new emergency item is selected only when none is selected and it already has a
				// position. Without a position, it waits for a later update.
				if(m_strEmergencyUid == "" && IsEmergencyPresence(preNo))
				{
                    if (text.TextObj.Point.X != 0 && text.TextObj.Point.Y != 0)
                    {
						bRet = true;
						m_strEmergencyUid = strID;
                        m_EmergencyPos.X = text.TextObj.Point.X;
                        m_EmergencyPos.Y = text.TextObj.Point.Y;
                    }
				}
			}

            // 信号レベル設定
            if (Signal < strSignals.Length)
            {
                text.strSignal = strSignals[Signal];
            }

            text.TextObj.OriginStyle = MpgCustomEnum.OriginStyleEnum.CENTER;
            text.TextObj.pen = pen;
            // Display properties are set on each call, so the pen, icon and title follow the
            // latest arguments.
            text.TextObj.Offset = m_Offset;
            text.TextObj.Title = strID;
            // Runs after UpdatePresence, so the comment uses the freshly computed strPresence2.
            UpdateComment(text);
            text.TextObj.TitleFont = m_TitleFont;
            text.TextObj.CommentFont = m_CommentFont;
            text.TextObj.TextColor = Color.FromName("Black");
            text.TextObj.BallonStyle = MpgCustomEnum.BallonStyleEnum.RESIZE;
            text.TextObj.Icon = Icon;
            text.TextObj.IconZoom = MpgCustomEnum.IconZoomLevelEnum.MEDIUM;

			return bRet;
        }

        public bool CheckLastUpdate(long now)
        {
			bool bRet = false;
            ItemInfo item;
            Dictionary<string, string> map = new Dictionary<string,string>();
            // Walks backwards so that RemoveAt does not shift entries not yet visited.
            for (int i = m_ListData.Count - 1; 0<=i; --i)
            {
                item = (ItemInfo)m_ListData[i];
                if (now > item.LifeTime)
                {
					if(m_strEmergencyDetectedUid == item.strID)
					{
						m_strEmergencyDetectedUid = "";
					}
					if(m_strEmergencyUid == item.strID)
					{
						m_strEmergencyUid = "";
						m_EmergencyPos.X = 0;
						m_EmergencyPos.Y = 0;
					}
                    m_Map.Remove(item.TextObj.ID);
                    // Keys in m_ListData are unique, because AddObject appends only keys absent
                    // from m_Map. So this Add cannot meet a duplicate.
                    map.Add(item.TextObj.ID, item.TextObj.ID);
                    m_ListData.RemoveAt(i);
					bRet = true;
                }
            }

            // Removes the draw entries of expired items and stops once every expired key is found.
            // Keys never placed in m_ObjData stay in the set until the loop ends.
            for (int i = m_ObjData.Count - 1; 0 <= i; --i)
            {
                TextObject text = (TextObject)m_ObjData[i];
                if (map.Count == 0)
                {//これ以上オブジェクトリストを削除する必要はない
                    break;
                }
                if (map.ContainsKey(text.ID))
                {
                    m_ObjData.RemoveAt(i);
                    map.Remove(text.ID);
                }
            }
			return bRet;
        }

        //----------------------------------------
        // 特定アイテム消去
        //----------------------------------------
        public void DelObject(String key)
        {
            ItemInfo item;

            String SearchID = String.Empty;
            for (int i = 0; i < m_ListData.Count; ++i)
            {
                item = (ItemInfo)m_ListData[i];
                if (item.TextObj.ID == key)
                {
					if(m_strEmergencyDetectedUid == item.strID)
					{
						m_strEmergencyDetectedUid = "";
					}
					if(m_strEmergencyUid == item.strID)
					{
						m_strEmergencyUid = "";
						m_EmergencyPos.X = 0;
						m_EmergencyPos.Y = 0;
					}
                    m_Map.Remove(key);
                    SearchID = key;
                    m_ListData.RemoveAt(i);
                    break;
                }
            }
            // Only the first list entry with the key was removed. An unknown key leaves SearchID
            // empty and returns on the first pass. Otherwise the first matching draw entry,
            // searched from the end, is removed.
            for (int i = m_ObjData.Count - 1; 0 <= i; --i)
            {
                TextObject text = (TextObject)m_ObjData[i];
                if (SearchID == String.Empty)
                {//これ以上オブジェクトリストを削除する必要はない
                    return;
                }
                if (text.ID == SearchID)
                {
                    m_ObjData.RemoveAt(i);
                    return;
                }
            }
        }

        //----------------------------------------
        // 全アイテム消去
        //----------------------------------------
        public void DelAllObject()
        {
			// Resets the emergency selection and the three item collections; the presence,
			// trajectory and dummy lists are kept.
			m_strEmergencyDetectedUid = "";
			m_strEmergencyUid = "";
            m_EmergencyPos.X = 0;
            m_EmergencyPos.Y = 0;
            m_Map.Clear();
            m_ListData.Clear();
            m_ObjData.Clear();
        }

        public void ClearTrajectoryList()
        {
            ArrayList list = GetTrajectoryList();
            list.Clear();
        }

        public void UpdateTracksData(string key)
        {
            ArrayList list = GetTrajectoryList();
            ArrayList item_list = null;

            // 描画リストにデータがあるならやらない
            if (list.Count > 0)
            {
                // Existing points are kept, so ClearTrajectoryList must run before the trajectory
                // can be generated again.
                return;
            }

            // ダミーデータの作成
            if (GetListData().Count == 0)
            {
                return;
            }

            // Uses whichever list SetMode selected.
            item_list = GetListData();

            {
                for (int i = 0; i < item_list.Count; i++)
                {
                    ItemInfo item;
                    item = (ItemInfo)item_list[i];
                    // Only the first item with a position is used; the method returns after
                    // generating its 200 points.
                    if (item.TextObj.Point.X != 0 && item.TextObj.Point.Y != 0)
                    {
                        int X = item.TextObj.Point.X;
                        int Y = item.TextObj.Point.Y;
                        Random rnd = new Random();
                        // Random walk along one axis at a time: each step moves 0 to 990 in steps
                        // of 10. The first direction holds for 1 to 9 steps, and each later one,
                        // drawn when the counter runs out, for 1 to 3 steps.
                        int i_dir = rnd.Next(4);
                        int i_ten = rnd.Next(10);
                        for (int j = 0; j < 200; j++)
                        {
                            TrajectoryInfo p;
                            p = new TrajectoryInfo();
                            p.GeoPosition[0].X = X;
                            p.GeoPosition[0].Y = Y;
                            // Each point's tooltip is its step index, 0 to 199.
                            p.strTooltip = string.Format("{0}",j);
                            list.Add(p);

                            switch (i_dir)
                            {
                            case 0: X += rnd.Next(100) * 10; break;
                            case 1: X -= rnd.Next(100) * 10; break;
                            case 2: Y += rnd.Next(100) * 10; break;
                            case 3: Y -= rnd.Next(100) * 10; break;
                            }
                            i_ten--;
                            if (i_ten <= 0)
                            {
                                i_ten = rnd.Next(4);
                                i_dir = rnd.Next(4);
                            }
                        }
                        return;
                    }
                }
            }
        }

        //----------------------------------------
        // モード
        //----------------------------------------
        public void SetMode(int mode)
        {
            m_Mode = mode;
        }

        public void SetDummyList(ArrayList dummy)
        {
            // Stores the caller's list itself, so later changes to it show through GetListData
            // while the mode is non-zero.
            m_ListDummy = dummy;
        }
    }
}
