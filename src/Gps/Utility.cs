/*
 * Static GPS helpers: a compass-point name from a course in degrees, knots to km/h, and the NMEA
 * XOR checksum.
 */
using System;

namespace Gps
{
	/// <summary>
	/// GPSに関するUtility
	/// </summary>
	class Utility
	{
		/// <summary>
		/// Sixteen points clockwise from north; GetDirection uses this length as the sector count.
		/// </summary>
		public static string[] strDirection = {
							 "北",
							 "北北東",
							 "北東",
							 "東北東",
							 "東",
							 "東南東",
							 "南東",
							 "南南東",
							 "南",
							 "南南西",
							 "南西",
							 "西南西",
							 "西",
							 "西北西",
							 "北西",
							 "北北西",
                         };

		public static string GetStrDirection(int index)
		{
			string result = string.Empty;
			if((index >= 0) && (index < strDirection.Length))
			{
				result = strDirection[index];
			}
			return result;
		}
        /// <summary>
        /// Adds half a sector first, so each sector is centred on its point. With 16 points, "350"
        /// gives 361.25/22.5 = index 16, which wraps to 0. A null or empty course gives -1.
        /// </summary>
        public static int GetDirectionIndex(string course,int count)
        {
            int index = -1;

            double cse = BriveRel.Utility._ttof(course);
            if (!string.IsNullOrEmpty(course))
            {
                double add = (360.0f / (count * 2));
                index = (int)((cse + add) / (360.0f / count));
                index %= count;
            }
            return index;
        }
        public static string GetDirection(string course)
		{
			string result = string.Empty;
			int index;

            index = GetDirectionIndex(course, strDirection.Length);
            if (index != -1)
			{
				result = strDirection[index];
			}

			return result;
		}

		public static string Knot2Kmh(string speed)
		{
			string result = string.Empty;
			result = string.Format("{0}", (int)(1.852f * BriveRel.Utility._ttof(speed)));
			return result;
		}

		/// <summary>
		/// XORs the low byte of each character, skipping a leading '$' and a '*' placed three from
		/// the end. A whole sentence with its two-digit checksum can therefore be passed.
		/// </summary>
		public static byte CalcCrc(string s)
		{
			System.Byte nCrc = 0;

			if (s.Length > 0 && s[0] == '$')
			{
				s = s.Substring(1, s.Length -1);
			}
			if (s.Length >= 3 && s[s.Length - 3] == '*')
			{
				s = s.Substring(0, s.Length - 3);
			}

			for (int i = 0; i < s.Length; ++i)
			{
				nCrc ^= (System.Byte)s[i];
			}

			return nCrc;
		}
	}
}
