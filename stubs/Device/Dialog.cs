// A plain stand-in for the device: the native dialog; it stays open until the host presses a button.
namespace Device
{
	public static class Dialog
	{
		public static bool IsOpen;
		public static string Title;
		public static string Message;
		public static string[] Buttons;
		public static int Answer = -1;	// index of the pressed button, -1 while none

		public static void Open(string title, string message, params string[] buttons)
		{
			Title = title;
			Message = message;
			Buttons = buttons;
			Answer = -1;
			IsOpen = true;
		}

		public static void Press(int button)
		{
			if (!IsOpen) { return; }
			Answer = button;
			IsOpen = false;
		}
	}
}
