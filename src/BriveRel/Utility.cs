/*
 * Lenient string-to-number converters, hex string parsers and an array comparer. The decimal
 * parsers skip leading whitespace, take an optional sign and read only the leading run of digits.
 * Every parser catches its parse exception and returns 0 instead, so bad text never throws to the
 * caller.
 */
using System;

namespace BriveRel
{
    internal class Utility
    {
        #region	変換メソッド
		//-----------------------------
		// 文字列変換
		//-----------------------------
        /// <summary>
        /// 文字列から数値に変換
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
		public static int _ttoi( string value ){
			// Narrows the result of _ttol; for example, " 42abc" yields 42.
			return (int)_ttol( value );
		}
        /// <summary>
        /// 文字列から数値に変換
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
		public static long _ttol( string value ){
			long	retVal = 0;
            string work = string.Empty;
			try
			{
                if (!string.IsNullOrEmpty(value))
                {
                    value = value.TrimStart();
                    if (!string.IsNullOrEmpty(value))
                    {
                        // A leading '-' is kept in work and a '+' is dropped, so "+12" reads as 12
                        // and "-7x" as -7.
                        if(value[0] == '-'){
                            work = "-";
                            value = value.Substring(1);
                        }else if (value[0] == '+')
                        {
                            value = value.Substring(1);
                        }
                        for(int i=0;i<value.Length;i++){
                            if((value[i]>='0') && (value[i]<='9')){
                                work += value[i];
                            }else{
                                break;
                            }
                        }
                        // A work string holding no digits, as for "", "-" or "abc", makes
                        // long.Parse throw, and the catch leaves the result at 0. The same happens
                        // for a digit run too long for a long.
                        retVal = long.Parse(work);
                    }
                }
			}
			catch(Exception){
			}
			return	retVal;
		}

        public static double _ttof(string value)
        {
            double retVal = 0;
            string work = string.Empty;
            try
            {
                if (!string.IsNullOrEmpty(value))
                {
                    value = value.TrimStart();
                    if (!string.IsNullOrEmpty(value))
                    {
                        if (value[0] == '-')
                        {
                            work = "-";
                            value = value.Substring(1);
                        }
                        else if (value[0] == '+')
                        {
                            value = value.Substring(1);
                        }
                        for (int i = 0; i < value.Length; i++)
                        {
                            // Dots are accepted anywhere in the run, so "3.5kg" gives 3.5, while
                            // "1.2.3" fails to parse and returns 0. The invariant culture keeps
                            // '.' as the decimal separator whatever the system locale.
                            if (((value[i] >= '0') && (value[i] <= '9')) || (value[i]=='.'))
                            {
                                work += value[i];
                            }
                            else
                            {
                                break;
                            }
                        }
                        retVal = double.Parse(work, System.Globalization.CultureInfo.InvariantCulture);
                    }
                }
            }
            catch (Exception)
            {
            }
            return retVal;
        }

		//-----------------------------
		// String->ARGB変換
		//-----------------------------
		public static long HexStr2Long( string val ){
			long	retVal = 0;
			try
			{
				// HexNumber takes bare hex digits with no "0x" prefix; unparsable or out-of-range
				// text returns 0.
				retVal = long.Parse( val, System.Globalization.NumberStyles.HexNumber );
			}
			catch(Exception){
			}
			return	retVal;
		}
		public static int HexStr2Int( string val ){
			int	retVal = 0;
			try
			{
				retVal = int.Parse( val, System.Globalization.NumberStyles.HexNumber );
			}
			catch(Exception){
			}
			return	retVal;
		}
		public static System.Drawing.Color HexStr2ARGB( string val ){
			// The parsed value is read as 0xAARRGGBB. A six-digit string such as "FF0000"
			// therefore has alpha 0 and comes back fully transparent, and callers needing an
			// opaque color rebuild it from R, G and B.
			return System.Drawing.Color.FromArgb( HexStr2Int( val ) );
		}
        #endregion

        #region	ユーティリティメソッド
        public static bool IsEqual( Array a1, Array a2 )
        {
            bool ret = true;
            // A null argument gives false, even when both are null. The same array instance gives
            // true without a scan.
            if ((a1 == null) || (a2 == null))
            {
                ret = false;
            }
            else if (!a1.Equals(a2))
            {
                if (a1.Length != a2.Length)
                {
                    ret = false;
                }
                else
                {
                    for (int i = 0; i < a1.Length; i++)
                    {
                        // Elements are compared with boxed Equals, so an int array and a long
                        // array holding the same numbers compare unequal.
                        if (!a1.GetValue(i).Equals(a2.GetValue(i)))
                        {
                            ret = false;
                            break;
                        }
                    }
                }
            }
            return ret;
        }

        private bool Is64()
        {
            return System.Runtime.InteropServices.Marshal.SizeOf(typeof(IntPtr)) == 8;
        }


        #endregion
    }
}
