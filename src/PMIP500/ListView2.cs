using System.Windows.Forms;

namespace PMIP500
{
	/// <summary>
	/// A ListView with double buffering turned on, which reduces flicker when the unit rows are
	/// refreshed often.
	/// </summary>
	public class Listview2 : ListView
	{
		public enum Column
		{
			No,     // No
			ID,     // ユニットID
			Presence, // 在圏
			Reg,    // 登録
			Signal, // 強弱
			LastRcvDate,	// 最終受信日時
			GpsType,
			GPS        // GPS
		}

		public Listview2()
		{
			DoubleBuffered = true;
		}
	}
}
