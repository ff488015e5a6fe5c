/*
 * Converts coordinates given in milliseconds of arc between the Tokyo datum on the Bessel
 * ellipsoid and the newer datum on GRS80. It uses a correction table read from a file, with a
 * geometric datum shift as a fallback. initialize loads the table and fills the ellipsoid
 * constants once into static fields that every instance shares; the constructor calls it, so
 * conversions need an instance first. A forward conversion turns milliseconds into degrees, finds
 * the point's mesh cell and its position inside that cell, and fetches the corrections for that
 * cell and three neighbours. It then blends them bilinearly and adds the result in seconds. When
 * the table has no entry, the Bessel→XYZ→shift→GRS80 chain is used instead. The reverse direction
 * repeats the lookup to find the Tokyo point whose shift lands on the input.
 */
using System;
using System.Collections.Generic;

namespace GpsTransform
{
    public class TKY2JGD
    {
        ///////////////////////////////////
        // パラメータ                    //
        ///////////////////////////////////

        //is_altalio_tky2jgd_parは、マップルに変換する時にはtrue、　それ以外の時はfalse
        static bool is_altalio_tky2jgd_par = true;

        // メッシュデータ
        private class CMeshData
        {
            /// <summary>
            /// One table entry, holding the per-cell correction in seconds of arc (callers pass it
            /// through sec2Deg); it is read from single-precision floats in the file.
            /// </summary>
            private double m_dLon;
            private double m_dLat;

            /// <summary>
            /// Used only as a placeholder in GetMeshData, where TryGetValue replaces it.
            /// </summary>
            public CMeshData()
            {
                m_dLon = 0;
                m_dLat = 0;
            }

            public CMeshData(double dLon, double dLat)
            {
                m_dLon = dLon;
                m_dLat = dLat;
            }

            public double GetLon()
            {
                return m_dLon;
            }

            public double GetLat()
            {
                return m_dLat;
            }
        }

        /// <summary>
        /// Keyed by the mesh code as stored in the file and filled once by LoadParam. While the
        /// flag is true, GetMeshData looks up codes with their last two digits removed.
        /// </summary>
        private static Dictionary<int, CMeshData> m_MeshDataMap = new Dictionary<int, CMeshData>();

        /// <summary>
        /// Set before the table is read, so a load that fails is not tried again for the life of
        /// the process.
        /// </summary>
        private static bool initialized = false;
        static double rad2deg = 180.0 / Math.PI;
        static double deg2rad = Math.PI / 180.0;
        /// <summary>
        /// Truncated constants used by XYZBLHcalc for quadrant fixing; they differ from Math.PI in
        /// the last digits.
        /// </summary>
        static double PI = 3.14159265358979;
        static double TWO_PI = 6.28318530717959;
        static double HAF_PI = 1.5707963267949;

        // 楕円体定数
        // m_EP[0]: 旧日本測地系で使用されるベッセル楕円体
        // m_EP[1]: 新日本測地系で使用されるGRS80楕円体
        private class CEllipPar
        {
            /// <summary>
            /// Despite its name, e is filled with the eccentricity squared (see initialize) and is
            /// used that way by both XYZ conversions.
            /// </summary>
            public double a, f1, f, e;// 長半径(a)、扁平率の逆数(f1)、扁平率(f)、離心率(e)
            public string namec;// 略称
        }

        /// <summary>
        /// Both slots stay null until initialize runs, so the geometric conversions must not run
        /// before it.
        /// </summary>
        private static CEllipPar[] m_EP = new CEllipPar[2];

        /*
         * テーブルの読み込み
         */
        static private void LoadParam()
        {
            string path;

            // Expected 16-byte file header; the file is used only if its first 16 bytes compare
            // equal to this.
            byte[] check_sum = { (byte)0x98, (byte)0xf2, (byte)0x73, (byte)0x35, (byte)0x2c, (byte)0xee, (byte)0x40, (byte)0xa0, (byte)0x8a, (byte)0x5b, (byte)0x11, (byte)0x90, (byte)0x79, (byte)0xa9, (byte)0xa7, (byte)0xad };
            byte[] dat = new byte[16];
            int nMeshCode = 0;
            double dLat = 0;
            double dLon = 0;

            //リソースパラメーター
            if (is_altalio_tky2jgd_par)
            {
                // The flag picks which table file to read, and either file is looked up in the
                // application's startup folder.
                path = System.Windows.Forms.Application.StartupPath + "\\Param.dat";
            }
            else
            {
                path = System.Windows.Forms.Application.StartupPath + "\\ParamFull.dat";
            }

            System.IO.FileStream r = null;
            try
            {
                r = new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read);

                // A file shorter than the header leaves the map empty without any error, so every
                // lookup later fails and the conversions fall back to the geometric path.
                if (r.Read(dat, 0, 16) != 16)
                {
                    return;
                }

                // On a header mismatch nothing is loaded.
                if (!BriveRel.Utility.IsEqual(dat, check_sum))
                {
                    return;
                }


                // The file body is a run of 12-byte records: an Int32 mesh code, then a Single for
                // latitude and a Single for longitude, in BitConverter byte order. The first short
                // read ends the loop, so a trailing partial record is ignored.
                while (true)
                {
                    if (r.Read(dat, 0, 12) != 12)
                    {
                        break;
                    }
                    nMeshCode = BitConverter.ToInt32(dat, 0);
                    dLat = BitConverter.ToSingle(dat, 4);
                    dLon = BitConverter.ToSingle(dat, 8);

                    // Add throws on a duplicate mesh code. The catch below then ends loading, and
                    // the records added before it stay in the map.
                    m_MeshDataMap.Add(nMeshCode, new CMeshData(dLon, dLat));
                }
            }
            catch
            {
                // Any failure, such as a missing file, is swallowed here. Conversions that need
                // missing entries then use the geometric fallback.
                return;
            }
            finally
            {
                if (r != null)
                {
                    r.Close();
                }
            }
        }

        /*-------------------------------------------------------------------------
         * 初期化
         *-------------------------------------------------------------------------*/
        public static void initialize()
        {
            // The table and ellipsoid constants are static, so only the first call does any work.
            if (initialized)
            {
                return;
            }

            initialized = true;

            // テーブルを読み込む
            LoadParam();

            //ベッセル楕円
            m_EP[0] = new CEllipPar();
            m_EP[0].a = 6377397.155;
            m_EP[0].f1 = 299.152813;
            m_EP[0].namec = "Bessel";
            m_EP[0].f = 1.0 / m_EP[0].f1;
            // (2·f1−1)/f1² equals 2f−f², the eccentricity squared. For GRS80, f = 1/298.257222101
            // ≈ 0.0033528, so e ≈ 0.0067044 − 0.0000112 ≈ 0.0066944.
            m_EP[0].e = ((2 * m_EP[0].f1) - 1) / m_EP[0].f1 / m_EP[0].f1;

            //WGS84 GRS80 GPSの元になる楕円
            m_EP[1] = new CEllipPar();
            m_EP[1].a = 6378137.000;
            m_EP[1].f1 = 298.257222101;
            m_EP[1].namec = "GRS-80";
            m_EP[1].f = 1.0 / m_EP[1].f1;
            m_EP[1].e = ((2 * m_EP[1].f1) - 1) / m_EP[1].f1 / m_EP[1].f1;
        }

        /// <summary>
        /// Milliseconds of arc to degrees. For example, 503,999,000 / 3,600,000 ≈ 139.999722.
        /// </summary>
        private static double ms2Deg(double val)
        {
            double ret = val;
            ret /= 3600000;

            return (ret);
        }

        /// <summary>
        /// Seconds of arc to degrees, so 12 gives 0.0033333.
        /// </summary>
        private static double sec2Deg(double val)
        {
            double ret = val;
            ret /= 60;
            ret /= 60;

            return (ret);
        }

        // tonari mesh code ka wo  motomeru.
        private static int[] TonariMeshCode2(int MeshCode)
        {
            // Returns the codes of the east [0], north [1] and north-east [2] neighbours of
            // MeshCode, in the same digit layout that GetMeshCode builds.
            int[] TMeshCode = { 0, 0, 0 };

            // Splits the code into digits. For example, 53394644 gives Lat_Mesh_100 53,
            // Lon_Mesh_100 39, Lat_Mesh 4, Lon_Mesh_10 6, k 4 and l 4.
            int Lat_Mesh_100 = MeshCode / 1000000;
            int Lon_Mesh_100 = (MeshCode / 10000) % 100;
            int Lat_Mesh;
            int Lon_Mesh_10;
            int k;
            Lat_Mesh = (MeshCode / 1000) % 10;
            Lon_Mesh_10 = (MeshCode / 100) % 10;
            k = (MeshCode / 10) % 10;
            int l = MeshCode % 10;

            int Lat_Mesh_100_tmp = Lat_Mesh_100;
            int Lon_Mesh_100_tmp = Lon_Mesh_100;
            int Lat_Mesh_tmp = Lat_Mesh;
            int Lon_Mesh_10_tmp = Lon_Mesh_10;
            int k_tmp = k;
            int l_tmp = l;

            //メッシュの隣接メッシュコードを抽出する
            // 1-(1)----
            if (!is_altalio_tky2jgd_par && (l != 9))
            {
                l_tmp = l + 1;
            }
            else if (Lon_Mesh_10 != 7)
            {
                // While the flag is true, the step is taken on the second-level column. Column 7
                // wraps to 0 in the next first-level cell, so 53394744 becomes 53404044. The k and
                // l digits are carried over unchanged, and GetMeshData drops them.
                Lon_Mesh_10_tmp = Lon_Mesh_10 + 1;
            }
            else
            {
                Lon_Mesh_10_tmp = 0; Lon_Mesh_100_tmp = Lon_Mesh_100 + 1;
            }

            // Rebuilds the code in the GetMeshCode layout: two-digit pairs for the first level,
            // second level and third level.
            int Mesh_100 = Lat_Mesh_100_tmp * 100 + Lon_Mesh_100_tmp;
            int Mesh_10 = Lat_Mesh_tmp * 10 + Lon_Mesh_10_tmp;
            int Mesh_1 = k_tmp * 10 + l_tmp;

            TMeshCode[0] = Mesh_100 * 10000 + Mesh_10 * 100 + Mesh_1;

            //1-(2)|
            Lat_Mesh_100_tmp = Lat_Mesh_100;
            Lon_Mesh_100_tmp = Lon_Mesh_100;
            Lat_Mesh_tmp = Lat_Mesh;
            Lon_Mesh_10_tmp = Lon_Mesh_10;
            k_tmp = k;
            l_tmp = l;

            if (!is_altalio_tky2jgd_par && k != 9)
            {
                k_tmp = k + 1;
            }
            else if (Lat_Mesh != 7)
            {
                // Same rule for the north neighbour, applied to the latitude digits. Row 7 wraps
                // to row 0 of the next first-level row.
                Lat_Mesh_tmp = Lat_Mesh + 1;
            }
            else
            {
                Lat_Mesh_tmp = 0; Lat_Mesh_100_tmp = Lat_Mesh_100 + 1;
            }

            Mesh_100 = Lat_Mesh_100_tmp * 100 + Lon_Mesh_100_tmp;
            Mesh_10 = Lat_Mesh_tmp * 10 + Lon_Mesh_10_tmp;
            Mesh_1 = k_tmp * 10 + l_tmp;

            TMeshCode[1] = Mesh_100 * 10000 + Mesh_10 * 100 + Mesh_1;

            //1-(3)|_
            Lat_Mesh_100_tmp = Lat_Mesh_100;
            Lon_Mesh_100_tmp = Lon_Mesh_100;
            Lat_Mesh_tmp = Lat_Mesh;
            Lon_Mesh_10_tmp = Lon_Mesh_10;
            k_tmp = k;
            l_tmp = l;

            if (!is_altalio_tky2jgd_par && (l != 9))
            {
                l_tmp = l + 1;
            }
            else if (Lon_Mesh_10 != 7)
            {
                Lon_Mesh_10_tmp = Lon_Mesh_10 + 1;
            }
            else
            {
                Lon_Mesh_10_tmp = 0; Lon_Mesh_100_tmp = Lon_Mesh_100 + 1;
            }

            // The north-east neighbour applies the east step and then the north step to the same
            // working copy.
            if (!is_altalio_tky2jgd_par && (k != 9))
            {
                k_tmp = k + 1;
            }
            else if (Lat_Mesh != 7)
            {
                Lat_Mesh_tmp = Lat_Mesh + 1;
            }
            else
            {
                Lat_Mesh_tmp = 0; Lat_Mesh_100_tmp = Lat_Mesh_100 + 1;
            }

            Mesh_100 = Lat_Mesh_100_tmp * 100 + Lon_Mesh_100_tmp;
            Mesh_10 = Lat_Mesh_tmp * 10 + Lon_Mesh_10_tmp;
            Mesh_1 = k_tmp * 10 + l_tmp;

            TMeshCode[2] = Mesh_100 * 10000 + Mesh_10 * 100 + Mesh_1;

            return TMeshCode;
        }

        /// <summary>
        /// Returns the mesh code for a point in degrees, and through ModLon/ModLat its fractional
        /// position inside the cell. The arithmetic makes a first-level row 2/3° of latitude and a
        /// column 1° of longitude; the second level splits each by 8 and the third by 10. For lat
        /// 35.7 and lon 139.8 it gives 53, 39, 4, 6, k=4 and i=4, so the code is 53394644, with
        /// ModLat 0.4 and ModLon 0.4 while the flag is true.
        /// </summary>
        private static int GetMeshCode(double lon, double lat, out double ModLon, out double ModLat)
        {
            int Lat_Mesh_100;
            int Lon_Mesh_100;
            int Lat_Mesh;
            int Lon_Mesh_10;
            int k;
            int i;
            int MeshCode;

            Lat_Mesh_100 = (int)(lat * 1.5);
            Lon_Mesh_100 = (int)(lon) - 100;
            Lat_Mesh = (int)(8 * (1.5 * lat - Lat_Mesh_100));
            Lon_Mesh_10 = (int)(8 * (lon - (Lon_Mesh_100 + 100)));
            // The tiny addend keeps values such as 3.99999999999 from truncating to 3 when the
            // exact result is 4.
            k = (int)(10 * (12 * lat - 8 * Lat_Mesh_100 - Lat_Mesh) + 0.00000000001);
            i = (int)(10 * (8 * (lon - (Lon_Mesh_100 + 100)) - Lon_Mesh_10) + 0.00000000001);

            // If that nudge pushes k or i to 10, the digit wraps to 0 and carries into the next
            // level, which wraps again at 8. The fractions below use the carried digits and can
            // come out slightly negative.
            if (k == 10)
            {
                Lat_Mesh = Lat_Mesh + 1;
                k = 0;
                if (Lat_Mesh == 8)
                {
                    Lat_Mesh_100 = Lat_Mesh_100 + 1; Lat_Mesh = 0;
                }
            }

            if (i == 10)
            {
                Lon_Mesh_10 = Lon_Mesh_10 + 1;
                i = 0;
                if (Lon_Mesh_10 == 8)
                {
                    Lon_Mesh_100 = Lon_Mesh_100 + 1;
                    Lon_Mesh_10 = 0;
                }
            }

            // While the flag is true the fractions are measured inside the second-level cell,
            // otherwise inside the third-level cell. They become the x and y weights of interpol1.
            if (is_altalio_tky2jgd_par)
            {
                ModLat = (12 * lat) - (8 * Lat_Mesh_100) - Lat_Mesh;
                ModLon = (8 * (lon - (Lon_Mesh_100 + 100))) - Lon_Mesh_10;
            }
            else
            {
                ModLat = (120 * lat) - (80 * Lat_Mesh_100) - (10 * Lat_Mesh) - k;
                ModLon = (80 * (lon - (Lon_Mesh_100 + 100))) - (10 * Lon_Mesh_10) - i;
            }

            // Digits outside their ranges produce code 0. Callers still look 0 up like any other
            // code.
            if ((Lat_Mesh < 0 || Lat_Mesh > 7) ||
                (Lon_Mesh_10 < 0 || Lon_Mesh_10 > 7) ||
                (k < 0 || k > 9) ||
                (i < 0 || i > 9))
            {
                MeshCode = 0;
            }
            else
            {
                int Mesh_100 = Lat_Mesh_100 * 100 + Lon_Mesh_100;
                int Mesh_10 = Lat_Mesh * 10 + Lon_Mesh_10;
                int Mesh_1 = k * 10 + i;

                MeshCode = Mesh_100 * 10000 + Mesh_10 * 100 + Mesh_1;
            }

            return (MeshCode);
        }

        // Bilinear Transformation
        private static double interpol1(double u1, double u2, double u3, double u4, double ModLon, double ModLat)
        {
            // u1 is the value at the cell's origin, u2 at its east corner, u3 at its north corner
            // and u4 at its north-east corner. With 10, 12, 14, 20 and both fractions 0.5, the
            // result is 10 + 1 + 2 + 4·0.25 = 14, the mean of the corners.
            double u1_2 = u2 - u1;
            double u1_3 = u3 - u1;
            double u2_3_u1 = u4 - u2 - u3 + u1;

            double temp = u1 + (u1_2 * ModLon) + (u1_3 * ModLat) + (u2_3_u1 * ModLon * ModLat);
            return temp;
        }

        /// <summary>
        /// Returns false and zeroes both outputs when the code is not in the table.
        /// </summary>
        private static bool GetMeshData(int mesh_code, out double dLon, out double dLat)
        {
            bool ret;
            CMeshData md = new CMeshData();

            if (is_altalio_tky2jgd_par)
            {
                // Removes the k and i digits, so that 53394644 is looked up as 533946.
                mesh_code /= 100;   // 11桁から９桁へ
            }

            ret = m_MeshDataMap.TryGetValue(mesh_code, out md);

            dLon = 0.0;
            dLat = 0.0;

            if (!ret)
            {
                return ret;
            }
            dLon = md.GetLon();
            dLat = md.GetLat();

            return ret;
        }

        /// <summary>
        /// Converts a geodetic position in radians and height H into earth-centred XYZ on ellipsoid
        /// EP. N = a/√(1−e²sin²B), X = (N+H)cosB cosL, Y = (N+H)cosB sinL and Z = (N(1−e²)+H)sinB,
        /// where s holds e².
        /// </summary>
        private static void BLHXYZcalc(double Brad, double ALrad, double H,
                out double X, out double Y, out double Z, CEllipPar EP)
        {
            double a, b, e, f, g, m;
            double a1 = EP.a;
            double s = EP.e;
            a = Math.Cos(Brad);
            e = Math.Sin(Brad);
            b = Math.Cos(ALrad);
            f = Math.Sin(ALrad);
            g = Math.Sqrt(1.0 - s * e * e);
            m = a1 / g;
            X = (m + H) * a * b;
            Y = (m + H) * a * f;
            Z = (m * (1.0 - s) + H) * e;
        }

        /// <summary>
        /// Converts XYZ back to latitude, longitude and height on EP with a closed-form,
        /// non-iterative formula.
        /// </summary>
        private static void XYZBLHcalc(double X, double Y, double Z, out double Brad,
                        out double ALrad, out double H, CEllipPar EP)
        {
            double a, b, e, f, g, m;
            double a2 = EP.a;
            double f1 = EP.f1;
            double s = EP.e;

            a = (X) * (X) + (Y) * (Y);
            b = Math.Sqrt(a);

            if (X == 0.0)
            {
                ALrad = HAF_PI;
            }
            else
            {
                // Math.Atan covers only (−π/2, π/2). Adding PI when X<0 and then subtracting 2π
                // above PI maps the result into the full circle. For example, X<0 and Y<0 give
                // atan ≈ 0.5, then 3.64, then −2.64.
                ALrad = Math.Atan((Y) / (X));
            }
            if (X < 0.0)
            {
                ALrad = ALrad + PI;
            }

            if (ALrad > PI)
            {
                ALrad = ALrad - TWO_PI;
            }

            e = Math.Sqrt(a + (Z) * (Z));
            // f is an auxiliary angle. Its sin³ and cos³ terms correct the plain atan(Z/p) toward
            // the geodetic latitude in a single step.
            f = Math.Atan(Z / b * (1 - 1 / f1 + s * a2 / e));
            g = Math.Sin(f);
            g = g * g * g;
            m = Math.Cos(f);
            m = m * m * m;

            Brad = Math.Atan((Z * (1 - 1 / f1) + s * a2 * g) / ((1 - 1 / f1) * (b - s * a2 * m)));
            H = b * Math.Cos(Brad) + Z * Math.Sin(Brad)
                - a2 * Math.Sqrt(1 - s * Math.Sin(Brad) * Math.Sin(Brad));
        }

        /// <summary>
        /// Applies only a fixed translation, with no rotation or scale. After the ×0.01 scaling it
        /// adds −146.414, 507.337 and 680.507 in the units of the ellipsoid radius.
        /// </summary>
        private static void xyz2xyz(double X1, double Y1, double Z1, out double X2, out double Y2, out double Z2)
        {
            double ax, by, cz, dX, dY, dZ;

            ax = -14641.4;
            by = 50733.7;
            cz = 68050.7;
            dX = ax * 0.01;
            dY = by * 0.01;
            dZ = cz * 0.01;

            X2 = X1 + dX;
            Y2 = Y1 + dY;
            Z2 = Z1 + dZ;
        }

        /// <summary>
        /// Exact negation of xyz2xyz, so applying both in turn returns the input.
        /// </summary>
        private static void xyz2xyzR(double X1, double Y1, double Z1, out double X2, out double Y2, out double Z2)
        {
            double ta, tb, tc, dX, dY, dZ;

            ta = 14641.4;
            tb = -50733.7;
            tc = -68050.7;
            dX = ta * 0.01;
            dY = tb * 0.01;
            dZ = tc * 0.01;

            X2 = X1 + dX;
            Y2 = Y1 + dY;
            Z2 = Z1 + dZ;
        }

        /// <summary>
        /// Integer wrapper of the geometric forward conversion. It works from milliseconds of arc
        /// and returns milliseconds of arc.
        /// </summary>
        public void Tokyo97toITRF94(int lon, int lat, out int lon1, out int lat1)
        {
            double dlat, dlon;

            dlon = lat;
            dlat = lon;

            dlon /= (3600 * 1000); // lon of unit is degree.
            dlat /= (3600 * 1000); // lat of unit is degree.

            double lonret, latret;
            Tokyo97toITRF94(dlon, dlat, out lonret, out latret);

            // Adding 0.5 before the int cast rounds to nearest for non-negative results and
            // truncates toward zero otherwise.
            lat1 = (int)(lonret * (3600 * 1000) + 0.5);
            lon1 = (int)(latret * (3600 * 1000) + 0.5);
        }

        //out:dLonDeg[deg],dLatDeg[deg]
        private static void Tokyo97toITRF94(double dLonDeg, double dLatDeg,
            out double dLonDeg2, out double dLatDeg2)
        {
            // Runs Bessel (height 0) → XYZ → translation → GRS80 and discards the resulting
            // height.
            double rLon = dLonDeg * deg2rad;
            double rLat = dLatDeg * deg2rad;
            double dH, X, Y, Z;

            // BLHtoXYZ;
            BLHXYZcalc(rLon, rLat, 0, out X, out Y, out Z, m_EP[0]);

            double X2, Y2, Z2;

            // xyz2xyz
            xyz2xyz(X, Y, Z, out X2, out Y2, out Z2);

            // XYZtoBH
            XYZBLHcalc(X2, Y2, Z2, out rLon, out rLat, out dH, m_EP[1]);

            // それぞれをdegree単位に戻す
            dLonDeg2 = rLon * rad2deg;
            dLatDeg2 = rLat * rad2deg;
        }

        /// <summary>
        /// Integer wrapper of the geometric reverse conversion, with the same rounding as the
        /// forward wrapper.
        /// </summary>
        public void ITRF94toTokyo97(int lon, int lat, out int lon1, out int lat1)
        {
            double dlat, dlon;
            double lonret, latret;

            dlon = lat;
            dlat = lon;

            dlon /= (3600 * 1000); // lon of unit is degree.
            dlat /= (3600 * 1000); // lat of unit is degree.

            ITRF94toTokyo97(dlon, dlat, out lonret, out latret);

            lat1 = (int)(lonret * (3600 * 1000) + 0.5);
            lon1 = (int)(latret * (3600 * 1000) + 0.5);
        }

        private static void ITRF94toTokyo97(double LonDeg, double LatDeg,
            out double OutLonDeg, out double OutLatDeg)
        {
            double dH2;
            double Lat2;
            double Lon2;

            // Runs two passes. The first finds the Bessel height dH2 that a zero-height GRS80
            // point ends up with. The second starts from height −dH2, so the Bessel result lies
            // near zero height, matching the zero height the forward conversion assumes.
            double LonR = LonDeg * deg2rad;
            double LatR = LatDeg * deg2rad;

            double X, Y, Z;
            BLHXYZcalc(LonR, LatR, 0, out X, out Y, out Z, m_EP[1]);

            double X2, Y2, Z2;
            xyz2xyzR(X, Y, Z, out X2, out Y2, out Z2);

            XYZBLHcalc(X2, Y2, Z2, out Lon2, out Lat2, out dH2, m_EP[0]);

            double emp;
            BLHXYZcalc(LonR, LatR, -dH2, out X, out Y, out Z, m_EP[1]);
            xyz2xyzR(X, Y, Z, out X2, out Y2, out Z2);

            // XYZtoBH
            XYZBLHcalc(X2, Y2, Z2, out Lat2, out Lon2, out emp, m_EP[0]);

            // それぞれをdegree単位に戻す
            OutLonDeg = Lat2 * rad2deg;
            OutLatDeg = Lon2 * rad2deg;
        }

        /*-------------------------------------------------------------------------
         * コンストラクタ
         *-------------------------------------------------------------------------*/

        public TKY2JGD()
        {
            // Every instance triggers the shared one-time setup; later constructions do nothing
            // more.
            initialize();
        }

        /*-------------------------------------------------------------------------
         * ToJgd
         *-------------------------------------------------------------------------*/
        public bool ToJgd1(int src_lon_ms, int src_lat_ms, out int dst_lon_ms, out int dst_lat_ms)
        {
            // True only when the point's own cell is in the table. Neighbours that are missing
            // reuse the base cell's values, so the blend is flat along those sides; with all three
            // missing, the base shift applies across the whole cell.
            bool ret = false;

            double dlat, dlon;
            double Mod_dlat, Mod_dlon;

            //ミリ秒単位をdegreeに戻す
            dlon = ms2Deg(src_lon_ms);
            dlat = ms2Deg(src_lat_ms);

            // Bilinearで変換する
            // meshcode
            int meshCode;
            int[] tmeshCode;
            // Mod_dlon and Mod_dlat are the in-cell weights passed to interpol1 below.
            meshCode = GetMeshCode(dlon, dlat, out Mod_dlon, out Mod_dlat);

            tmeshCode = TonariMeshCode2(meshCode);  //隣接コードを探す

            //dLat_00, dLon_00を求める
            //dLat_01, dLon_01を求める
            //dLat_10, dLon_10を求める
            //dLat_11, dLon_11を求める
            double dLat_00, dLat_01, dLat_10, dLat_11;
            double dLon_00, dLon_01, dLon_10, dLon_11;
            double dLat_Sec = 0;
            double dLon_Sec = 0;

            if (GetMeshData(meshCode, out dLon_00, out dLat_00) == false)
            {
                // On this path dLat_Sec and dLon_Sec stay at 0, so only the geometric result is written
                // back out.
                Tokyo97toITRF94(dlat, dlon, out dlat, out dlon);
            }
            else
            {
                if (GetMeshData(tmeshCode[0], out dLon_01, out dLat_01) == false)
                {
                    dLon_01 = dLon_00;
                    dLat_01 = dLat_00;
                }

                if (GetMeshData(tmeshCode[1], out dLon_10, out dLat_10) == false)
                {
                    dLon_10 = dLon_00;
                    dLat_10 = dLat_00;
                }

                if (GetMeshData(tmeshCode[2], out dLon_11, out dLat_11) == false)
                {
                    dLon_11 = dLon_00;
                    dLat_11 = dLat_00;
                }

                // 緯度
                dLat_Sec = interpol1(dLat_00, dLat_01, dLat_10, dLat_11, Mod_dlon, Mod_dlat);
                // 経度
                dLon_Sec = interpol1(dLon_00, dLon_01, dLon_10, dLon_11, Mod_dlon, Mod_dlat);

                ret = true;
            }

            // Adds the interpolated shift in seconds to the degree position and rounds back to
            // milliseconds.
            dst_lat_ms = (int)((dlat + sec2Deg(dLat_Sec)) * (3600 * 1000) + 0.5);
            dst_lon_ms = (int)((dlon + sec2Deg(dLon_Sec)) * (3600 * 1000) + 0.5);

            return (ret);
        }

        /// <summary>
        /// Reverse of ToJgd1. The table is indexed by the Tokyo-side position, which is not known
        /// yet. It therefore subtracts a guessed shift, looks up the cell there, and repeats the
        /// lookup once at the input minus the interpolated shift. The output is the input minus the
        /// second shift, and the method returns true only if that second lookup finds its base
        /// cell.
        /// </summary>
        public bool ToTky1(int src_lon_ms, int src_lat_ms, out int dst_lon_ms, out int dst_lat_ms)
        {
            bool ret = false;
            double dlat, dlon;

            //ミリ秒単位をdegreeに戻す
            dlon = ms2Deg(src_lon_ms);
            dlat = ms2Deg(src_lat_ms);

            // 番号で検索するメッシュを決める
            double plus_dLat_Sec, plus_dLon_Sec; // 初期値決める

            // The initial guess is 12 s of latitude and −12 s of longitude, i.e. 0.0033333° each
            // after sec2Deg.
            plus_dLat_Sec = 12.0;
            plus_dLon_Sec = -12.0;

            double dLatDgreePlus;
            double dLonDgreePlus;

            dLatDgreePlus = dlat - sec2Deg(plus_dLat_Sec);
            dLonDgreePlus = dlon - sec2Deg(plus_dLon_Sec);

            // 与えられた緯度、経度にバイリニアを適応して変換量を求める
            int meshCode;
            int[] tmeshCode;
            double mlat, mlon;

            meshCode = GetMeshCode(dLonDgreePlus, dLatDgreePlus, out mlon, out mlat);

            tmeshCode = TonariMeshCode2(meshCode);

            double dLat_00, dLon_00;
            double dLat_01, dLon_01;
            double dLat_10, dLon_10;
            double dLat_11, dLon_11;


            if (GetMeshData(meshCode, out dLon_00, out dLat_00) == false)
            {
                ITRF94toTokyo97(dlat, dlon, out dlat, out dlon);
                // The geometric result is already in dlat/dlon. Zeroing the shifts skips the
                // refinement and leaves the final subtraction with nothing to remove.
                plus_dLat_Sec = 0;
                plus_dLon_Sec = 0;
            }
            else
            {
                if ((GetMeshData(tmeshCode[0], out dLon_01, out dLat_01)) == false)
                {
                    dLon_01 = dLon_00;
                    dLat_01 = dLat_00;
                }

                if ((GetMeshData(tmeshCode[1], out dLon_10, out dLat_10)) == false)
                {
                    dLon_10 = dLon_00;
                    dLat_10 = dLat_00;
                }

                if ((GetMeshData(tmeshCode[2], out dLon_11, out dLat_11)) == false)
                {
                    dLon_11 = dLon_00;
                    dLat_11 = dLat_00;
                }

                // 緯度
                plus_dLat_Sec = interpol1(dLat_00, dLat_01, dLat_10, dLat_11, mlon, mlat);
                plus_dLon_Sec = interpol1(dLon_00, dLon_01, dLon_10, dLon_11, mlon, mlat);
            }

            // A zero shift, from the fallback or from the table itself, needs no second lookup.
            if ((plus_dLat_Sec != 0) || (plus_dLon_Sec != 0))
            {
                double mod_dLatDgree;
                double mod_dLonDgree;

                mod_dLatDgree = dlat - sec2Deg(plus_dLat_Sec);
                mod_dLonDgree = dlon - sec2Deg(plus_dLon_Sec);

                // The second cell is chosen from the estimate refined by the first shift, which
                // can lie in a different cell than the initial guess.
                meshCode = GetMeshCode(mod_dLonDgree, mod_dLatDgree, out mlon, out mlat);

                tmeshCode = TonariMeshCode2(meshCode);

                if ((GetMeshData(meshCode, out dLon_00, out dLat_00)) == false)
                {
                    ITRF94toTokyo97(dlat, dlon, out dlat, out dlon);
                    plus_dLat_Sec = 0;
                    plus_dLon_Sec = 0;
                }
                else
                {
                    if ((GetMeshData(tmeshCode[0], out dLon_01, out dLat_01)) == false)
                    {
                        dLon_01 = dLon_00;
                        dLat_01 = dLat_00;
                    }

                    if ((GetMeshData(tmeshCode[1], out dLon_10, out dLat_10)) == false)
                    {
                        dLon_10 = dLon_00;
                        dLat_10 = dLat_00;
                    }

                    if ((GetMeshData(tmeshCode[2], out dLon_11, out dLat_11)) == false)
                    {
                        dLon_11 = dLon_00;
                        dLat_11 = dLat_00;
                    }

                    // 線形補間
                    plus_dLat_Sec = interpol1(dLat_00, dLat_01, dLat_10, dLat_11, mlon, mlat);
                    plus_dLon_Sec = interpol1(dLon_00, dLon_01, dLon_10, dLon_11, mlon, mlat);

                    ret = true;
                }
            }

            // Subtracts the final shift in seconds and rounds to milliseconds as ToJgd1 does.
            dst_lat_ms = (int)((dlat - sec2Deg(plus_dLat_Sec)) * 3600 * (1000) + 0.5);
            dst_lon_ms = (int)((dlon - sec2Deg(plus_dLon_Sec)) * 3600 * (1000) + 0.5);
            return (ret);
        }

        /*-------------------------------------------------------------------------
         * バイリニア法で求めた緯度経度の変換量を計算する
         *-------------------------------------------------------------------------*/

        //out:dLatSec[deg],dLonSec[deg]の誤差量!
        private bool Bilinear1(double LonDeg, double LatDeg, out double LonDeg2, out double LatDeg2)
        {
            // Unlike ToJgd1, this needs all four corners. The || chain stops at the first missing
            // code and returns false with both outputs left at 0. On success, the outputs are the
            // interpolated shifts in seconds that the callers pass through sec2Deg.
            int meshCode;
            int[] tmeshCode;

            bool bRet = false;

            LonDeg2 = 0;
            LatDeg2 = 0;

            // 与えられた緯度、経度にバイリニアを適応して変換量を求める
            double dLatDeg2, dLonDeg2;
            meshCode = GetMeshCode(LonDeg, LatDeg, out dLonDeg2, out dLatDeg2);
            tmeshCode = TonariMeshCode2(meshCode);

            // dLat_00とdLon_00を求める
            // dLat_01とdLon_01を求める
            // dLat_10とdLon_10を求める
            // dLat_11とdLon_11を求める
            double dLat_00, dLat_01, dLat_10, dLat_11;
            double dLon_00, dLon_01, dLon_10, dLon_11;

            if ((GetMeshData(meshCode, out dLon_00, out dLat_00) == false) ||
                (GetMeshData(tmeshCode[0], out dLon_01, out dLat_01) == false) ||
                (GetMeshData(tmeshCode[1], out dLon_10, out dLat_10) == false) ||
                (GetMeshData(tmeshCode[2], out dLon_11, out dLat_11) == false))
            {
                return bRet;
            }

            // Here dLonDeg2 and dLatDeg2 hold the in-cell fractions from GetMeshCode, not degrees.
            LonDeg2 = interpol1(dLon_00, dLon_01, dLon_10, dLon_11, dLonDeg2, dLatDeg2);
            LatDeg2 = interpol1(dLat_00, dLat_01, dLat_10, dLat_11, dLonDeg2, dLatDeg2);

            bRet = true;

            return bRet;
        }

        /*-------------------------------------------------------------------------
         * ToJgd Pointのラッパ(JGDデータ作成時使用)
         *-------------------------------------------------------------------------*/
        public System.Drawing.Point ToJgd(System.Drawing.Point src)
        {
            // X is taken as longitude and Y as latitude in milliseconds. The bool from ToJgd is
            // discarded, so a fallback result looks the same as a table result.
            int lon, lat;

            ToJgd(src.X, src.Y, out lon, out lat);

            return new System.Drawing.Point(lon, lat);
        }

        // dLat = y, dLon = x
        public bool ToJgd(int src_lon_ms, int src_lat_ms, out int dst_lon_ms, out int dst_lat_ms)
        {
            // Returns false when the geometric fallback was used, even though both outputs are
            // filled.
            bool bRet = false;

            // ミリ秒単位をdegreeに戻す
            double dLonDegree, dLatDegree;
            dLonDegree = ms2Deg(src_lon_ms);
            dLatDegree = ms2Deg(src_lat_ms);

            // Bilinearで変換する
            double dLat_Sec, dLon_Sec;

            if (Bilinear1(dLonDegree, dLatDegree, out dLon_Sec, out dLat_Sec) == false)
            {
                // バイリニアが失敗したらTokyo97toITRF94を使用する
                Tokyo97toITRF94(src_lon_ms, src_lat_ms, out dst_lon_ms, out dst_lat_ms);
            }
            else
            {
                dLonDegree = ms2Deg(src_lon_ms) + sec2Deg(dLon_Sec);
                dLatDegree = ms2Deg(src_lat_ms) + sec2Deg(dLat_Sec);

                // Rounds to milliseconds with +0.5, as the other converters do.
                dst_lon_ms = (int)((dLonDegree) * (3600 * (1000)) + 0.5);
                dst_lat_ms = (int)((dLatDegree) * (3600 * (1000)) + 0.5);
                bRet = true;
            }

            return bRet;
        }

        /*---------------------------------------------------------------------------
         * ToTky Pointのラッパ(グリッドJGDデータ作成時使用)
         *---------------------------------------------------------------------------*/
        public System.Drawing.Point ToTky(System.Drawing.Point src)
        {
            // Drops the bool from ToTky in the same way as the ToJgd wrapper.
            int lon, lat;

            ToTky(src.X, src.Y, out lon, out lat);

            return new System.Drawing.Point(lon, lat);
        }

        /*---------------------------------------------------------------------------
         * ToTky
         *---------------------------------------------------------------------------*/
        public bool ToTky(int src_lon_ms, int src_lat_ms, out int dst_lon_ms, out int dst_lat_ms)
        {
            // Same two-step inverse as ToTky1, but both steps go through Bilinear1 and need all
            // four corners. Failure at either step gives the geometric result and false.
            bool bRet = false;

            // (Lon-12秒 Lat12秒）相当を引き算して，日本測地系のデータへ変換する
            double dLonDegree, dLatDegree;
            // Subtracting sec2Deg(−12) adds 12 s to the longitude, and latitude loses 12 s, giving
            // a first guess at the Tokyo-side position.
            dLonDegree = ms2Deg(src_lon_ms) - sec2Deg(-12);
            dLatDegree = ms2Deg(src_lat_ms) - sec2Deg(12);

            // Bilinearで変換する
            double dLonSec, dLatSec;
            if (Bilinear1(dLonDegree, dLatDegree, out dLonSec, out dLatSec) == false)
            {
                ITRF94toTokyo97(src_lon_ms, src_lat_ms, out dst_lon_ms, out dst_lat_ms);
            }
            else
            {
                // Second estimate: the input minus the shift found at the first guess.
                dLonDegree = ms2Deg(src_lon_ms) - sec2Deg(dLonSec);
                dLatDegree = ms2Deg(src_lat_ms) - sec2Deg(dLatSec);

                if (Bilinear1(dLonDegree, dLatDegree, out dLonSec, out dLatSec) == false)
                {
                    ITRF94toTokyo97(src_lon_ms, src_lat_ms, out dst_lon_ms, out dst_lat_ms);
                }
                else
                {
                    // The final answer uses the shift looked up at the refined position, not at
                    // the first guess.
                    dLonDegree = ms2Deg(src_lon_ms) - sec2Deg(dLonSec);
                    dLatDegree = ms2Deg(src_lat_ms) - sec2Deg(dLatSec);

                    dst_lon_ms = (int)((dLonDegree) * (3600 * (1000)) + 0.5);
                    dst_lat_ms = (int)((dLatDegree) * (3600 * (1000)) + 0.5);
                    bRet = true;
                }
            }

            return bRet;
        }
    }
}
