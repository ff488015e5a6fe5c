/*
 * Turns one comma-separated GPS sentence into a dictionary of named string fields. The constructor
 * decodes at once. DoDecode stores every field under a positional key (name0, name1, …) and then
 * picks a decoder by the first field. Each decoder replaces the positional keys it reads with
 * named ones such as lat, lot, time or fix_mode. After the $GPRMC and $GPGGA decoders,
 * ChangeLocalTime adds a local time, and GetGpsInfoDict hands back the same dictionary instance.
 */
using System;
using System.Collections.Generic;

namespace Gps
{
	/// <summary>
	/// GPS decorder.
	/// </summary>
	class GpsDecorder
	{
		 /// <summary>
		 /// Created by DoDecode. It stays null when the constructor gets an empty sentence, and it
		 /// keeps nameN keys for any field no decoder consumed.
		 /// </summary>
		 private Dictionary<string, string> m_DataDct;
		 private string             m_DefSnt = string.Empty;

		/// <summary>
		/// Decoding happens here, so the full sentence must be passed at construction; only the
		/// empty string skips it.
		/// </summary>
		public GpsDecorder(string strSnt)
		{
			m_DefSnt = strSnt;
			if(m_DefSnt != string.Empty)
			{
				DoDecode();
			}
		}

		/// <summary>
		/// Returns null if no decode ran. If the tag has an empty decoder, or the sentence has too
		/// few fields, the dictionary still holds only the raw positional keys.
		/// </summary>
		public Dictionary<string, string> GetGpsInfoDict()
		{
			return m_DataDct;
		}

		private void DoDecode()
		{
			string strDefSnt = m_DefSnt;
			int    count = 0;

			char[] delimiterChars = {','};
			string [] words;

			m_DataDct = new Dictionary<string, string>();

			// Splitting only on commas leaves any '*checksum' suffix inside the last field. Empty
			// fields stay as empty strings, so positions never shift. count ends as the field
			// total, and each decoder uses it as its length check.
			words = strDefSnt.Split(delimiterChars);
			foreach (string s in words)
			{
				string strName = string.Format("name{0}", count);
				m_DataDct.Add(strName, s);
				count++;
			}

			// Any tag not listed goes to DecodeKddi. ChangeLocalTime runs only for RMC and GGA,
			// the decoders that add hour/min/sec; DecodeKddi writes its own localtime.
			switch(m_DataDct["name0"])
			{
				case "$GPRMC":
					DecodeGprmc(count);
					ChangeLocalTime();
					break;
				case "$GPGGA":
					DecodeGpgga(count);
					ChangeLocalTime();
					break;
				case "$GPGSA":
					DecodeGpgsa(count);
					break;
				case "$GPGSV":
					DecodeGpgsv(count);
					break;
				case "$GPVTG":
					DecodeGpvtg(count);
					break;
				default:
					DecodeKddi(count);
					break;
			}

		}
		/// <summary>
		/// Returns early when the time field was under six characters, because then hour/min/sec
		/// were never added. When year exists (only RMC adds it), the time is converted through the
		/// machine's time zone, and year through sec are overwritten with unpadded numbers, so "08"
		/// becomes "8".
		/// </summary>
		private void ChangeLocalTime()
		{
			if(!m_DataDct.ContainsKey("hour") || !m_DataDct.ContainsKey("min") || !m_DataDct.ContainsKey("sec"))
			{
				return;
			}

			string hour = m_DataDct["hour"];
			string mini = m_DataDct["min"];
			string secd = m_DataDct["sec"];

			if(m_DataDct.ContainsKey("year"))
			{
				string year = m_DataDct["year"];
				string mnth = m_DataDct["month"];
				string day  = m_DataDct["day"];

				DateTime utc = new DateTime(
						BriveRel.Utility._ttoi(year),
						BriveRel.Utility._ttoi(mnth),
						BriveRel.Utility._ttoi(day),
						BriveRel.Utility._ttoi(hour),
						BriveRel.Utility._ttoi(mini),
						BriveRel.Utility._ttoi(secd),
						DateTimeKind.Utc);

				DateTime local = utc.ToLocalTime();
				m_DataDct["year"]  = local.Year.ToString();
				m_DataDct["month"] = local.Month.ToString();
				m_DataDct["day"]   = local.Day.ToString();
				m_DataDct["hour"]  = local.Hour.ToString();
				m_DataDct["min"]   = local.Minute.ToString();
				m_DataDct["sec"]   = local.Second.ToString();
				m_DataDct.Add("localtime",local.ToString());
			}
			else
			{
				string str = "----/--/-- ";          // GPSの時刻を取得できていない場合は日付が決められないのであり得ない日付("----/--/--")を設定しておく
				// Without a date, only the hour shifts, by a fixed nine hours wrapped at 24. For
				// example, UTC hour "20" gives 29, then 5, shown as "05". Minutes and seconds keep
				// their text, and the day does not roll.
				int thour = BriveRel.Utility._ttoi(hour) + 9;
				if(thour >= 24)
				{
					thour -= 24;
				}
				str += string.Format("{0:00}:{1}:{2}", thour, mini, secd);
				m_DataDct.Add("localtime",str);
			}
		}

		/// <summary>
		/// Needs at least 13 fields, or it returns at once and leaves the positional keys in place.
		/// A field past index 13 is only logged.
		/// </summary>
		private void DecodeGprmc(int count)
		{
			string strTitle = string.Empty;

			if(count < 13)
			{
				return;
			}
			for(int i = 0;i < count;i++)
			{
				string strName = string.Format("name{0}", i);
				switch(i)
				{
					case 0: // $GPRMC
						strTitle = "_gps_name_";
						m_DataDct.Add(strTitle, m_DataDct[strName]);
						break;
					case 1: // time
						strTitle = "time";
						string str;
						string hour = string.Empty,
						       sec  = string.Empty,
						       min  = string.Empty;
						str = string.Empty;
						// Only the first six characters of hhmmss(.sss) are used. A shorter field
						// adds no time keys, which makes ChangeLocalTime return early.
						if(m_DataDct[strName].Length >= 6)
						{
							hour = m_DataDct[strName].Substring(0, 2);
							min  = m_DataDct[strName].Substring(2, 2);
							sec  = m_DataDct[strName].Substring(4, 2);
							m_DataDct.Add("hour", hour);
							m_DataDct.Add("min", min);
							m_DataDct.Add("sec", sec);
							str = string.Format("{0}:{1}:{2}", hour, min, sec);
							m_DataDct.Add(strTitle, str);
						}
						break;
					case 2: // status
						strTitle = "status";
						m_DataDct.Add(strTitle, m_DataDct[strName]);
						break;
					case 3:// Lat
						strTitle = "lat";
						string lat = m_DataDct[strName];
						string strlatval;
						if(lat.Length <= 0)
						{
							strlatval = "0";
						}
						else
						{
							// Converts ddmm.mmmm to an integer count of milliarcseconds. Integer
							// division by 100 gives whole degrees, and the remainder is minutes.
							// For "3539.1234": 35 degrees gives 126000000, and 39.1234 minutes ×
							// 60000 gives 2347404, for a total of 128347404. The hemisphere stays
							// separate, in NorS.
							double dLat = BriveRel.Utility._ttof(lat);
							double result = ((int)dLat/100);
							double dfrac = dLat - (result * 100);
							dfrac *= 1000 * 60;
							result *=(1000 * 3600);
							int iresult = (int)(result + dfrac);
							strlatval = string.Format("{0}", iresult);
						}
						m_DataDct.Add(strTitle, strlatval);
						break;
					case 4: // N|S
						strTitle = "NorS";
						m_DataDct.Add(strTitle, m_DataDct[strName]);
						break;
					case 5: // Lon
						strTitle = "lot";
						string lon = m_DataDct[strName];
						string strlonval;
						if(lon.Length <= 0)
						{
							strlonval = "0";
						}
						else
						{
							// Same conversion for dddmm.mmmm: "13945.6789" gives 500400000 +
							// 2740734 = 503140734, and the sign stays in EorW.
							double dLon = BriveRel.Utility._ttof(lon);
							double result = ((int)dLon/100);
							double dfrac = dLon - (result * 100);
							dfrac *= 60000;
							result *=(1000 * 3600);
							int iresult = (int)(result + dfrac);
							strlonval = string.Format("{0}", iresult);
						}
						m_DataDct.Add(strTitle, strlonval);
						break;
					case 6: // E|W
						strTitle = "EorW";
						m_DataDct.Add(strTitle, m_DataDct[strName]);
						break;
					case 7: // Speed
						strTitle = "speed_n";
						// Stored as whole km/h, so "10.0" knots becomes "18".
						m_DataDct.Add(strTitle, Utility.Knot2Kmh(m_DataDct[strName]));
						break;
					case 8: // Course
						strTitle = "course_t";
						m_DataDct.Add(strTitle, m_DataDct[strName]);
						break;
					case 9: // Date
						strTitle = "date";
						string date = string.Empty;
						string str_day = string.Empty;
						string str_month = string.Empty;
						string str_year  = string.Empty;
						// The ddmmyy field gets a fixed "20" century. ChangeLocalTime checks the
						// year key to choose the time-zone path, so a short field sends it to the
						// nine-hour path.
						if(m_DataDct[strName].Length >= 6)
						{
							str_day   = m_DataDct[strName].Substring(0, 2);
							str_month = m_DataDct[strName].Substring(2, 2);

							str_year  = "20";
							str_year  += m_DataDct[strName].Substring(4, 2);

							m_DataDct.Add("year", str_year);
							m_DataDct.Add("month", str_month);
							m_DataDct.Add("day", str_day);

							date = string.Format("{0}/{1}/{2}", str_year, str_month, str_day);
							m_DataDct.Add(strTitle, date);
						}
						break;
					case 10: // Magnetic variation
						strTitle = "mag_var";
						m_DataDct.Add(strTitle, m_DataDct[strName]);
						break;
					case 11: // Magnetic variation L|W
						strTitle = "mag_var2";
						m_DataDct.Add(strTitle, m_DataDct[strName]);
						break;
					case 12: // Mode
						strTitle = "fix_mode";
						m_DataDct.Add(strTitle, m_DataDct[strName]);
						break;
					case 13: // CheckSum
						strTitle = "checksum";
						m_DataDct.Add(strTitle, m_DataDct[strName]);
						break;
					default:
						BriveRel.DBG.MSG("GPS Decode Default Param {0} {1}\n", i, m_DataDct[strName]);
						break;
				}
				// Every positional key is removed after its case, including keys that were only
				// logged, so a full decode leaves only named keys.
				m_DataDct.Remove(strName);
			}
		}

		/// <summary>
		/// Same scheme as DecodeGprmc, but for the GGA layout, with at least 15 fields. It adds no
		/// year, so ChangeLocalTime always takes the nine-hour path afterwards.
		/// </summary>
		private void DecodeGpgga(int count)
		{
			string strTitle = string.Empty;

			if(count < 15)
			{
				return;
			}
			for(int i = 0;i < count;i++)
			{
				string strName = string.Format("name{0}", i);
				switch(i)
				{
					case 0: // $GPGGA
						strTitle = "_gps_name_";
						m_DataDct.Add(strTitle, m_DataDct[strName]);
						break;
					case 1: // time
						strTitle = "time";
						string str;
						string hour = string.Empty,
						       min = string.Empty,
						       sec = string.Empty;
						str = string.Empty;
						if(m_DataDct[strName].Length >= 6)
						{
							hour = m_DataDct[strName].Substring(0, 2);
							min  = m_DataDct[strName].Substring(2, 2);
							sec  = m_DataDct[strName].Substring(4, 2);
							m_DataDct.Add("hour", hour);
							m_DataDct.Add("min", min);
							m_DataDct.Add("sec", sec);
							str = string.Format("{0}:{1}:{2}", hour, min, sec);
							m_DataDct.Add(strTitle, str);
						}
						break;
					case 2:// Lat
						strTitle = "lat";
						string lat = m_DataDct[strName];
						string strlatval;
						if(lat.Length <= 0)
						{
							strlatval = "0";
						}
						else
						{
						 double dLat = BriveRel.Utility._ttof(lat);
							double result = ((int)dLat/100);
							double dfrac = dLat - (result * 100);
							dfrac *= 1000 * 60;
							result *=(1000 * 3600);
							int iresult = (int)(result + dfrac);
							strlatval = string.Format("{0}", iresult);
						}
						m_DataDct.Add(strTitle, strlatval);
						break;
					case 3: // N|S
						strTitle = "NorS";
						m_DataDct.Add(strTitle, m_DataDct[strName]);
						break;
					case 4: // Lon
						strTitle = "lot";
						string lon = m_DataDct[strName];
						string strlonval;
						if(lon.Length <= 0)
						{
							strlonval = "0";
						}
						else
						{
						 double dLon = BriveRel.Utility._ttof(lon);
							double result = ((int)dLon/100);
							double dfrac = dLon - (result * 100);
							dfrac *= 60000;
							result *=(1000 * 3600);
							int iresult = (int)(result + dfrac);
							strlonval = string.Format("{0}", iresult);
						}
						m_DataDct.Add(strTitle, strlonval);
						break;
					case 5: // E|W
						strTitle = "EorW";
						m_DataDct.Add(strTitle, m_DataDct[strName]);
						break;
					// The GGA quality shares the fix_mode key with the RMC mode field.
					case 6: // Quality
						strTitle = "fix_mode";
						m_DataDct.Add(strTitle, m_DataDct[strName]);
						break;
					case 7: // Used Satellites Num
						strTitle = "used_sv_num";
						m_DataDct.Add(strTitle, m_DataDct[strName]);
						break;
					case 8: // HDOP
						strTitle = "HDOP";
						m_DataDct.Add(strTitle, m_DataDct[strName]);
						break;
					case 9: // Antenna height
						strTitle = "alt";
						m_DataDct.Add(strTitle, m_DataDct[strName]);
						break;
					case 10: // Antenna height unit
						strTitle = "alt_unit";
						m_DataDct.Add(strTitle, m_DataDct[strName]);
						break;
					case 11:
						strTitle = "geoid";
						m_DataDct.Add(strTitle, m_DataDct[strName]);
						break;
					case 12:
						strTitle = "geoid_unit";
						m_DataDct.Add(strTitle, m_DataDct[strName]);
						break;
					case 13:
						strTitle = "age";
						m_DataDct.Add(strTitle, m_DataDct[strName]);
						break;
					case 14:
						strTitle = "station_id";
						m_DataDct.Add(strTitle, m_DataDct[strName]);
						break;
					case 15: // CheckSum
						strTitle = "checksum";
						m_DataDct.Add(strTitle, m_DataDct[strName]);
						break;
					default:
						BriveRel.DBG.MSG("GPS Decode Default Param {0} {1}\n", i, m_DataDct[strName]);
						break;
				}
				m_DataDct.Remove(strName);
			}
		}

		/// <summary>
		/// Handles every unlisted tag, but only with exactly 11 fields. Only latitude, longitude
		/// and the date-time get named keys.
		/// </summary>
		private void DecodeKddi(int count)
		{
			string strTitle = string.Empty;

			if(count != 11)
			{
				return;
			}
			for(int i = 0;i < count;i++)
			{
				string strName = string.Format("name{0}", i);
				switch(i)
				{
					case 2:// Lat
						strTitle = "lat";
						string sLat;
						// A + or - anywhere in the text drops the first character, so the sign is
						// lost. The decimal degrees become milliarcseconds but stay a double, so
						// "+35.5" gives "127800000", and a fraction can remain.
						if(m_DataDct[strName].Contains("+") || m_DataDct[strName].Contains("-"))
						{
							sLat = m_DataDct[strName].Substring(1);
						}
						else
						{
							sLat = m_DataDct[strName];
						}
						double dLat = BriveRel.Utility._ttof(sLat);
						dLat *= 1000 * 3600;
						string strlatval = string.Format("{0}", dLat);
						m_DataDct.Add(strTitle, strlatval);
						break;

					case 3:// Lon
						strTitle = "lot";
						string sLon;
						if(m_DataDct[strName].Contains("+") || m_DataDct[strName].Contains("-"))
						{
							sLon = m_DataDct[strName].Substring(1);
						}
						else
						{
							sLon = m_DataDct[strName];
						}
						double dLong = BriveRel.Utility._ttof(sLon);
						dLong *= 1000 * 3600;
						string strlonval = string.Format("{0}", dLong);
						m_DataDct.Add(strTitle, strlonval);
						break;

					case 5:// date + time
						strTitle = "time";
						// Expects exactly yyyyMMddHHmmss. The time is kept as given, with no zone
						// change.
						if(m_DataDct[strName].Length == 14)
						{
							string year  = m_DataDct[strName].Substring(0, 4);
							string month = m_DataDct[strName].Substring(4, 2);
							string day   = m_DataDct[strName].Substring(6, 2);

							string hour  = m_DataDct[strName].Substring(8, 2);
							string min   = m_DataDct[strName].Substring(10, 2);
							string sec   = m_DataDct[strName].Substring(12, 2);

							string str = string.Format("{0}/{1}/{2} {3}:{4}:{5}", year, month, day, hour, min, sec);
							m_DataDct.Add("year", year);
							m_DataDct.Add("month", month);
							m_DataDct.Add("day", day);

							m_DataDct.Add("hour", hour);
							m_DataDct.Add("min", min);
							m_DataDct.Add("sec", sec);
							m_DataDct.Add("localtime", str);
						}
						break;

					// Unused fields, still removed below.
					case 0:      // $ADAP
					case 1:      // flag
					case 4:      // Lat NorS
					case 6:      // Lot EorW
					case 7:      // Tracking ID
					case 8:      // Type
					case 9:      // device
					case 10:     // icon
						break;
					default:
						BriveRel.DBG.MSG("GPS Decode Default Param {0} {1}\n", i, m_DataDct[strName]);
						break;
				}
				m_DataDct.Remove(strName);
			}
		}

		/// <summary>
		/// The GSV, GSA and VTG decoders are empty, so those sentences keep only positional keys.
		/// </summary>
		private void DecodeGpgsv(int count)
		{
		}

		private void DecodeGpgsa(int count)
		{

		}

		private void DecodeGpvtg(int count)
		{

		}
	}
}
