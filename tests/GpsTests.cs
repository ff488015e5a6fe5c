/*
 * Checks that GpsDecorder turns NMEA RMC and GGA sentences and a comma-separated "$ADAP" sentence
 * into a dictionary of strings, with coordinates in milliseconds of arc, and that TKY2JGD converts
 * points between the Tokyo and JGD datums in both directions. The decoder tests build a new
 * decoder for each sentence through Decode. The datum tests share one converter and reach its
 * private static mesh table through reflection, so any entries added there must be removed before
 * the test ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using Gps;
using GpsTransform;
using Xunit;

namespace Tests
{
    public class GpsDecorderTests
    {
        static Dictionary<string, string> Decode(string sentence)
        {
            return new GpsDecorder(sentence).GetGpsInfoDict();
        }

        [Fact]
        public void RmcGivesPositionSpeedDateAndLocalTime()
        {
            // Coordinates are ddmm.mmmm: 3540.7300 gives 35*3600000 + 40.73*60000 = 128443800 ms,
            // and 13945.9800 gives 500400000 + 2758800 = 503158800. A speed of 12.5 knots times
            // 1.852 is 23.15, kept as "23".
            var d = Decode("$GPRMC,031500.00,A,3540.7300,N,13945.9800,E,12.5,90.0,131226,,,A*5E");
            Assert.Equal("128443800", d["lat"]);
            Assert.Equal("503158800", d["lot"]);
            Assert.Equal("23", d["speed_n"]);
            Assert.Equal("90.0", d["course_t"]);
            Assert.Equal("2026/12/13", d["date"]);
            // The sentence's UTC date and time are converted with the machine's own time zone, so
            // the expected value is built the same way rather than fixed.
            Assert.Equal(new DateTime(2026, 12, 13, 3, 15, 0, DateTimeKind.Utc).ToLocalTime().ToString(), d["localtime"]);
            // No raw "nameN" fields are left once the sentence decodes fully.
            Assert.False(d.ContainsKey("name3"));
        }

        [Fact]
        public void GgaWithoutDateShiftsTheHourByNine()
        {
            var d = Decode("$GPGGA,201500.00,3539.5000,N,13944.5000,E,1,08,1.0,40.0,M,39.0,M,,*59");
            Assert.Equal("128370000", d["lat"]);
            Assert.Equal("503070000", d["lot"]);
            Assert.Equal("40.0", d["alt"]);
            // GGA carries no date, so the hour is moved by nine with no day to carry into: 20:15
            // becomes 05:15, and the date part is shown as "----/--/--".
            Assert.Equal("----/--/-- 05:15:00", d["localtime"]);
        }

        [Fact]
        public void CarrierSentenceGivesDegreesAsMillisecondsAndItsOwnTime()
        {
            // Here degrees come as decimals: 35.5 * 3600000 = 127800000 and 139.25 * 3600000 =
            // 501300000. The time field 20261213120000 is shown as it stands, not shifted.
            var d = Decode("$ADAP,1,+35.5,+139.25,N,20261213120000,E,1,1,1,1");
            Assert.Equal("127800000", d["lat"]);
            Assert.Equal("501300000", d["lot"]);
            Assert.Equal("2026/12/13 12:00:00", d["localtime"]);
            Assert.False(d.ContainsKey("name0"));
        }

        [Fact]
        public void TooFewFieldsLeaveTheRawFields()
        {
            // Each sentence stops before its position fields are complete.
            foreach (string s in new[] { "$GPRMC,031500.00,A,3540.7300", "$GPGGA,031500.00,3539.4500", "$ADAP,1,+35.5" })
            {
                var d = Decode(s);
                Assert.False(d.ContainsKey("lat"));
                // The fields stay keyed by index, so "name1" holds the second comma-separated
                // field.
                Assert.Equal(s.Split(',')[1], d["name1"]);
            }
        }
    }

    public class TKY2JGDTests
    {
        TKY2JGD m_Tky = new TKY2JGD();
        Point m_Jgd = new Point(503158800, 128443800);

        [Fact]
        public void ToTkyShiftsAbout11point6SecondsNearTokyoAndToJgdUndoesIt()
        {
            Point tky = m_Tky.ToTky(m_Jgd);
            // 11400 to 11900 ms is 11.4 to 11.9 seconds of arc, and the Tokyo point lies east and
            // south of the JGD one.
            Assert.InRange(tky.X - m_Jgd.X, 11400, 11900);
            Assert.InRange(m_Jgd.Y - tky.Y, 11400, 11900);
            // The reverse conversion must give back the exact integer point, not merely a close
            // one.
            Assert.Equal(m_Jgd, m_Tky.ToJgd(tky));
        }

        [Fact]
        public void IntOverloadsAgreeWithThePointWrappers()
        {
            Point tky = m_Tky.ToTky(m_Jgd);
            Point jgd = m_Tky.ToJgd(m_Jgd);
            int lon, lat;
            // The int overloads take longitude first and write longitude and latitude through out
            // parameters.
            m_Tky.ITRF94toTokyo97(m_Jgd.X, m_Jgd.Y, out lon, out lat);
            Assert.Equal(tky, new Point(lon, lat));
            m_Tky.ToTky1(m_Jgd.X, m_Jgd.Y, out lon, out lat);
            Assert.Equal(tky, new Point(lon, lat));
            m_Tky.Tokyo97toITRF94(m_Jgd.X, m_Jgd.Y, out lon, out lat);
            Assert.Equal(jgd, new Point(lon, lat));
            m_Tky.ToJgd1(m_Jgd.X, m_Jgd.Y, out lon, out lat);
            Assert.Equal(jgd, new Point(lon, lat));
        }

        [Fact]
        public void TableShiftsEachAxisByItsOwnValue()
        {
            // The four table cells around 43.04N 141.31E (keys as GetMeshData looks them up),
            // each shifting latitude by +11" and longitude by -9".
            IDictionary table = (IDictionary)typeof(TKY2JGD).GetField("m_MeshDataMap", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            // Each cell is made with a (longitude, latitude) shift in seconds, the order the
            // assertions below read them in.
            Type cell = typeof(TKY2JGD).GetNestedType("CMeshData", BindingFlags.NonPublic);
            int[] codes = { 644142, 644143, 644152, 644153 };
            foreach (int code in codes)
                table.Add(code, Activator.CreateInstance(cell, -9.0, 11.0));
            try
            {
                // 508716000 / 3600000 = 141.31 and 154944000 / 3600000 = 43.04, the point the four
                // cells surround.
                Point tky = new Point(508716000, 154944000);
                // Nine and eleven seconds are 9000 and 11000 ms.
                Point jgd = new Point(tky.X - 9000, tky.Y + 11000);
                int lon, lat;
                Assert.True(m_Tky.ToJgd1(tky.X, tky.Y, out lon, out lat));
                Assert.Equal(jgd, new Point(lon, lat));
                Assert.Equal(jgd, m_Tky.ToJgd(tky));
                Assert.True(m_Tky.ToTky1(jgd.X, jgd.Y, out lon, out lat));
                Assert.Equal(tky, new Point(lon, lat));
                Assert.Equal(tky, m_Tky.ToTky(jgd));
            }
            finally
            {
                // The table is static and shared by every converter, so the cells are removed even
                // when an assertion fails.
                foreach (int code in codes)
                    table.Remove(code);
            }
        }
    }
}
