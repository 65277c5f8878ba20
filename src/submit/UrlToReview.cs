/*
 * Static text for the review popup: PopupWindow.Start picks the standard set or the iOS6 set, and
 * url is opened when the user agrees.
 */
using UnityEngine;


/// <summary>
/// ポップアップウインドウの表示用文字列設定クラス
/// </summary>
namespace submit
{
	public class UrlToReview
	{
		//標準のポップアップ
		public static string title = "【つくれん】";
		public static string yes = "記録する";
		public static string late = "後で";
		public static string no_forever = "記録しない";
		/// <summary>
		/// Passed to Application.OpenURL on the yes answer.
		/// </summary>
		public static string url = "market://details?id=jp.co.fennefen.android.genegene";
		public static string mes = "ゾーンに入れましたか？\n日々の成長を記録しよう！";


		//iOS6用
		public static string ios6Title = "ゾーンに入れましたか？\n日々の成長を記録しよう！";

		public static string ios6Mes = string.Empty;	//メッセージなし

		public static string ios6Yes = "記録する";
		public static string ios6late = "後で";
		public static string ios6no_forever = "記録しない";
	}



}
