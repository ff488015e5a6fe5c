using System.Text;

namespace BriveRel
{
	/// <summary>
	/// Hooks for debug output. All three methods have empty bodies, so calling them has no effect.
	/// </summary>
	class DBG
	{
        // Debug用にコードから出力する際に使用する機能を入れる。
		#region	核メソッド等
		/// <summary>
		/// DebugMsg:string.Formatで整形を行い、メッセージを出力ウィンドウに表示する
		/// </summary>
		/// <param name="format"></param>
		/// <param name="args"></param>
		public static void MSG( string format, params object[] args ){
		}
		/// <summary>
		/// DebugMsg:StringBuilder版
		/// </summary>
		/// <param name="args"></param>
		public static void MSG( StringBuilder stringb ){
		}
		/// <summary>
		/// byte列をダンプする(未実装)
		/// </summary>
		/// <param name="sender"></param>
		public static void DUMP( byte[] sender ){
		}

        #endregion
	}
}
