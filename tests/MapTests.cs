/*
 * Drives MapObject through adding, changing, expiring and deleting units, emergency tracking,
 * presence lookup, trajectories and list switching. MapObject keeps one list of unit rows and one
 * of drawable text objects, both keyed by unit ID. A second class checks the map utility's
 * screen/map conversions and icon hit test on a 400 by 300 map control. xUnit creates a new class
 * instance for each test, so every test starts from fresh fields.
 */
using System.Collections;
using System.Drawing;
using MpgCustom;
using SuperAltalioSdk;
using Xunit;

namespace Tests
{
    public class MapObjectTests
    {
        MapObject m_Map = new MapObject();
        Bitmap m_Icon = new Bitmap(32, 32);

        bool Add(string id, string name = "A", string pre = "1", int x = 503170442, int y = 128432138,
            long counter = 1000, int reg = 1, int machine = 1, bool group = true)
        {
            return m_Map.AddObject(id + "@host", id, name, pre, 2, x, y, 503158800, 128443800, "23", "90.0",
                m_Icon, Pens.Red, counter, reg, "2026/12/13 12:00:00", machine, group, 1);
        }

        MapObject.ItemInfo Item(int i)
        {
            // Rows come back in insertion order, so index 0 is the first unit added.
            return (MapObject.ItemInfo)m_Map.GetListData()[i];
        }

        [Fact]
        public void AddObjectReportsNewAndChangedItemsOnly()
        {
            Assert.True(Add("101"));
            // Repeating identical data returns false; only a new unit or a changed field returns
            // true.
            Assert.False(Add("101"));
            Assert.True(Add("101", name: "B"));
            Assert.True(Add("101", name: "B", x: 503170443));
            MapObject.ItemInfo item = Item(0);
            Assert.Equal("接続", item.strReg);
            Assert.Equal("中", item.strSignal);
            // The text is built from the second coordinate pair: 503158800 ms is 139 degrees, 45
            // minutes and 58.8 seconds, shown truncated as 58. The course 90.0 becomes the east
            // point, and the speed "23" is shown in Km/h.
            Assert.Equal("東経 139度45分58秒, 北緯 35度40分43秒, 東, 23 Km/h", item.strGps);
            Assert.Equal("101", item.TextObj.Title);
            Assert.Equal("B", item.TextObj.Comment);
            // The row and the object list hold the same TextObject instance, not a copy.
            Assert.Same(item.TextObj, m_Map.GetObjData()[0]);
        }

        [Fact]
        public void UnregisteredItemLosesItsPositionAndPresence()
        {
            // Presence numbers index this list from 1, so pre "1" picks this entry.
            m_Map.GetPresenceList().Add(new Presence { m_strPresence = "会議中" });
            Add("101");
            Assert.Equal("会議中", Item(0).strPresence);
            Assert.True(Add("101", reg: 0));
            MapObject.ItemInfo item = Item(0);
            Assert.Equal("未接続", item.strReg);
            Assert.Equal("", item.strGps);
            Assert.Equal("", item.strPresence);
            // An unregistered unit keeps its row, but its map point is zeroed.
            Assert.Equal(0, item.TextObj.Point.X);
            Assert.Equal(0, item.TextObj.Point.Y);
        }

        [Fact]
        public void EmergencyRangeSetsAndClearsTheEmergencyUnit()
        {
            // 109 is just below the emergency range, so nothing is flagged.
            Add("101", pre: "109");
            Assert.Equal("", m_Map.m_strEmergencyUid);
            Assert.True(Add("102", pre: "110", machine: 0));
            Assert.Equal("102", m_Map.m_strEmergencyUid);
            // The emergency position is the first coordinate pair passed to AddObject, not the
            // second.
            Assert.Equal(new Point(503170442, 128432138), m_Map.m_EmergencyPos);
            Assert.Equal(2, m_Map.GetObjData().Count);
            Assert.Equal("緊急", Item(1).strPresence);

            Add("103", pre: "119");
            // Another unit in the range doesn't take over from the unit already flagged.
            Assert.Equal("102", m_Map.m_strEmergencyUid);
            Assert.True(Add("102", pre: "120", machine: 0));
            // Leaving the range at 120 clears both the flagged ID and the position.
            Assert.Equal("", m_Map.m_strEmergencyUid);
            Assert.Equal(Point.Empty, m_Map.m_EmergencyPos);
        }

        [Fact]
        public void CheckLastUpdateDropsItemsPastTheirLifetime()
        {
            Add("101", counter: 1000);
            Add("102", counter: 1001);
            // Lifetime is 180 counts: at 1180, 1180 - 1000 = 180 keeps unit 101. At 1181, 1181 -
            // 1000 = 181 drops it, while 1181 - 1001 = 180 keeps 102. The result tells whether
            // anything was removed.
            Assert.False(m_Map.CheckLastUpdate(1180));
            Assert.True(m_Map.CheckLastUpdate(1181));
            Assert.Single(m_Map.GetListData());
            Assert.Equal("102", Item(0).strID);
            Assert.Single(m_Map.GetObjData());
            Assert.Equal("102@host", ((TextObject)m_Map.GetObjData()[0]).ID);
        }

        [Fact]
        public void DelObjectAndDelAllObjectRemoveFromBothLists()
        {
            Add("101");
            Add("102", pre: "112");
            m_Map.DelObject("101@host");
            Assert.Single(m_Map.GetListData());
            Assert.Single(m_Map.GetObjData());
            // After deletion the same ID counts as new again.
            Assert.True(Add("101"));
            m_Map.DelAllObject();
            Assert.Empty(m_Map.GetListData());
            Assert.Empty(m_Map.GetObjData());
            // Deleting all units also clears the emergency flag.
            Assert.Equal("", m_Map.m_strEmergencyUid);
        }

        [Fact]
        public void PresenceNamesNumbersAndBrushesComeFromThePresenceList()
        {
            Presence named = new Presence { m_strPresence = "会議中" };
            named.SetColor(Color.Blue);
            m_Map.GetPresenceList().Add(named);
            m_Map.GetPresenceList().Add(new Presence());
            Assert.Equal("会議中", m_Map.GetPresence(1, true));
            // An entry without a name is shown as its number in brackets when the flag is true,
            // and as empty otherwise.
            Assert.Equal("[2]", m_Map.GetPresence(2, true));
            Assert.Equal("", m_Map.GetPresence(2, false));
            // A number past the end of the list gives an empty name.
            Assert.Equal("", m_Map.GetPresence(3, true));
            // 115 lies in the emergency range and gets its name without any list entry.
            Assert.Equal("緊急", m_Map.GetPresence(115, false));
            Assert.Same(named.m_Brush, m_Map.GetPresenceBrush(1));
            Assert.Equal(Color.Blue, m_Map.GetPresenceColor(1));
            // Unknown numbers fall back to the brush of 0, whose colour is white at alpha 128.
            Assert.Same(m_Map.GetPresenceBrush(0), m_Map.GetPresenceBrush(3));
            Assert.Equal(Color.FromArgb(128, Color.White), m_Map.GetPresenceColor(3));
            Add("101", pre: "1");
            // Adding a unit paints its text object with the brush of its presence.
            Assert.Same(named.m_Brush, Item(0).TextObj.brush);
        }

        [Fact]
        public void UpdateTracksDataMakesOneTrackFromTheFirstPlacedItem()
        {
            m_Map.UpdateTracksData("");
            Assert.Empty(m_Map.GetTrajectoryList());
            // This unit is unregistered, so tracks come from the next unit, which has a position.
            Add("100", reg: 0);
            Add("101");
            m_Map.UpdateTracksData("");
            ArrayList tracks = m_Map.GetTrajectoryList();
            // One call fills 200 entries, starting from the placed unit's first coordinate pair.
            Assert.Equal(200, tracks.Count);
            MapObject.TrajectoryInfo first = (MapObject.TrajectoryInfo)tracks[0];
            Assert.Equal(503170442, first.GeoPosition[0].X);
            Assert.Equal(128432138, first.GeoPosition[0].Y);
            m_Map.UpdateTracksData("");
            // Calling again keeps the count at 200 rather than appending.
            Assert.Equal(200, tracks.Count);
            m_Map.ClearTrajectoryList();
            m_Map.UpdateTracksData("");
            // The list reference taken earlier still shows 200 entries after clearing and
            // rebuilding.
            Assert.Equal(200, tracks.Count);
        }

        [Fact]
        public void SetModeSwitchesToTheDummyList()
        {
            Add("101");
            ArrayList dummy = new ArrayList();
            m_Map.SetDummyList(dummy);
            m_Map.SetMode(1);
            // Mode 1 hands back the dummy list object itself.
            Assert.Same(dummy, m_Map.GetListData());
            m_Map.SetMode(0);
            // Mode 0 returns to the real rows.
            Assert.Single(m_Map.GetListData());
        }
    }

    public class MapUtilityTests
    {
        MpgMap.MpgMap m_Control = new MpgMap.MpgMap();
        SuperAltalioSdk.Utility m_Utility = new SuperAltalioSdk.Utility();

        public MapUtilityTests()
        {
            m_Control.Size = new Size(400, 300);
            // The tests below treat (200, 150) as the centre of this 400 by 300 control.
            m_Utility.Initialize(m_Control);
        }

        [Fact]
        public void ScreenAndMapConversionsUndoEachOther()
        {
            Point screen = new Point(37, 251);
            Point map = m_Utility.ConvertScreenToMap(screen);
            // Converting a screen point to the map and back must return the same pixel.
            Assert.Equal(screen, m_Utility.ConvertMapToScreen(map));
            // A point higher on the screen has a larger map Y, so the map's Y axis runs opposite
            // to the screen's.
            Assert.True(m_Utility.ConvertScreenToMap(new Point(37, 10)).Y > map.Y);
        }

        [Fact]
        public void PtInIconHitsTheIconUnderThePointer()
        {
            MapObject.ItemInfo item = new MapObject.ItemInfo();
            item.TextObj.Icon = new Bitmap(32, 32);
            // The icon is placed at the map point under the screen centre.
            Point map = m_Utility.ConvertScreenToMap(new Point(200, 150));
            item.TextObj.Point.X = map.X;
            item.TextObj.Point.Y = map.Y;
            // A point 5 right and 10 up of the centre lies on the 32-pixel icon; 20 right or 20
            // down lies off it.
            Assert.True(m_Utility.PtInIcon(item, new Point(205, 140)));
            Assert.False(m_Utility.PtInIcon(item, new Point(220, 150)));
            Assert.False(m_Utility.PtInIcon(item, new Point(200, 170)));
            // A null item never counts as a hit.
            Assert.False(m_Utility.PtInIcon(null, new Point(200, 150)));
        }
    }
}
