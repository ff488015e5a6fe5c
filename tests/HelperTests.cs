/*
 * Covers the static helpers: CSV splitting and quote escaping, the lenient number parsers, hex
 * colour parsing and byte-array comparison, the GPS compass, knot and checksum helpers, and alpha
 * scaling of a bitmap copy. Each test calls the methods directly, and no state is shared between
 * tests.
 */
using System.Collections;
using System.Drawing;
using BriveRel;
using Xunit;

namespace Tests
{
    public class HelperTests
    {
        [Fact]
        public void CsvSplitsQuotedFieldsAndSavesQuotesDoubled()
        {
            // Inside quotes, commas stay in the field and a doubled quote becomes one.
            Assert.Equal(new ArrayList { "1", "a,b", "say \"hi\"", "x" }, CSV.SplitData("1,\"a,b\",\"say \"\"hi\"\"\",x"));
            // A quote that never closes takes the rest of the line.
            Assert.Equal(new ArrayList { "1", "open" }, CSV.SplitData("1,\"open"));
            // Spaces before an opening quote are skipped.
            Assert.Equal(new ArrayList { "1", "a,b" }, CSV.SplitData("1, \"a,b\""));
            Assert.Empty(CSV.SplitData(""));
            Assert.Equal("say \"\"hi\"\"", CSV.ConvertSaveString("say \"hi\""));
            Assert.Null(CSV.ConvertSaveString(null));
        }

        [Fact]
        public void LenientParsersTakeSignAndLeadingDigits()
        {
            // Leading spaces are skipped, then a sign and digits are read up to the first
            // non-digit.
            Assert.Equal(-12L, Utility._ttol(" -12ab"));
            Assert.Equal(7L, Utility._ttol("+7"));
            Assert.Equal(0L, Utility._ttol("abc"));
            Assert.Equal(0L, Utility._ttol("-"));
            // A value beyond the range of long gives 0 rather than a clipped number.
            Assert.Equal(0L, Utility._ttol("99999999999999999999"));
            // 4294967297 is 2^32 + 1, so keeping the low 32 bits leaves 1.
            Assert.Equal(1, Utility._ttoi("4294967297"));
            Assert.Equal(-1.5, Utility._ttof("-1.5km"));
            // A second decimal point makes the whole text count as unparseable, unlike the
            // trailing letters in "-1.5km".
            Assert.Equal(0.0, Utility._ttof("1.2.3"));
        }

        [Fact]
        public void HexColoursAndArrayEquality()
        {
            Color c = Utility.HexStr2ARGB("80FF0000");
            Assert.Equal(0x80, c.A);
            Assert.Equal(255, c.R);
            // With six hex digits the top byte, and so alpha, stays zero.
            Assert.Equal(0, Utility.HexStr2ARGB("FF0000").A);
            // The "0x" prefix isn't accepted, and the colour comes back as all zero.
            Assert.Equal(0, Utility.HexStr2ARGB("0x1F").ToArgb());
            byte[] a = { 1, 2 };
            Assert.True(Utility.IsEqual(a, a));
            Assert.True(Utility.IsEqual(a, new byte[] { 1, 2 }));
            Assert.False(Utility.IsEqual(a, new byte[] { 1, 3 }));
            Assert.False(Utility.IsEqual(a, new byte[] { 1, 2, 3 }));
            // Two nulls compare as unequal.
            Assert.False(Utility.IsEqual(null, null));
        }

        [Fact]
        public void GpsDirectionsSpeedAndChecksum()
        {
            // Each of the sixteen points covers 22.5 degrees, and north runs from 348.75 up to but
            // not including 11.25.
            Assert.Equal("北", Gps.Utility.GetDirection("348.75"));
            Assert.Equal("北北西", Gps.Utility.GetDirection("348.7"));
            Assert.Equal("北", Gps.Utility.GetDirection("11.2"));
            Assert.Equal("北北東", Gps.Utility.GetDirection("11.25"));
            Assert.Equal("南", Gps.Utility.GetDirection("180"));
            Assert.Equal("", Gps.Utility.GetDirection(""));
            // 10 knots is 18.52 km/h, and the fraction is dropped.
            Assert.Equal("18", Gps.Utility.Knot2Kmh("10"));
            Assert.Equal(0x5E, Gps.Utility.CalcCrc("$GPRMC,031500.00,A,3540.7300,N,13945.9800,E,12.5,90.0,131226,,,A*5E"));
            // The checksum covers only the text between "$" and "*", so both forms give 0x5E.
            Assert.Equal(0x5E, Gps.Utility.CalcCrc("GPRMC,031500.00,A,3540.7300,N,13945.9800,E,12.5,90.0,131226,,,A"));
        }

        [Fact]
        public void DuplicateBitmapScalesOnlyTheAlpha()
        {
            Bitmap src = new Bitmap(4, 4);
            using (Graphics g = Graphics.FromImage(src))
                g.Clear(Color.FromArgb(255, 200, 100, 50));
            Color half = ImageUtility.DuplicateBitmap(src, 50).GetPixel(2, 2);
            // 50 percent of 255 is 127.5 and may round either way, hence the range, while the
            // colour channels are kept.
            Assert.InRange(half.A, 126, 129);
            Assert.InRange(half.R, 198, 202);
            // 150 and -10 end at full and zero alpha, so the percentage is clamped.
            Assert.Equal(255, ImageUtility.DuplicateBitmap(src, 150).GetPixel(2, 2).A);
            Assert.Equal(0, ImageUtility.DuplicateBitmap(src, -10).GetPixel(2, 2).A);
            // The source bitmap itself is left unchanged.
            Assert.Equal(Color.FromArgb(255, 200, 100, 50), src.GetPixel(2, 2));
        }
    }
}
