/*
 * Opens the device's three-button dialog and reads the answer, which is WAIT until a button is
 * pressed.
 */
namespace submit
{
	//端末の3択ダイアログ（はい・後で・もう表示しない）
	public static class PopupUtility
	{
		//選ばれたボタン 選ばれるまではWAIT
		public enum RESULT {
			/// <summary>
			/// getResult converts by value, so this order must match the order of the buttons
			/// passed to Open.
			/// </summary>
			WAIT,
			YES,
			LATE,
			NOFOREVER
		}

		//ダイアログを開く
		public static void OpenPopupWindow(string title, string mes, string yes, string late, string noForever)
		{
			Device.Dialog.Open(title, mes, yes, late, noForever);
		}

		//ダイアログの結果を取得（押されたボタン番号0～2をYES～NOFOREVERに、未選択-1をWAITに）
		public static RESULT getResult()
		{
			return (RESULT)(Device.Dialog.Answer + 1);
		}
	}
}
