// A plain stand-in for the device: the OS audio side (focus or session, and where its events go).
namespace Device
{
	public static class Audio
	{
		public static bool Focus;		// the game holds the audio (Android focus, iOS session)
		public static string Receiver;	// object the native side sends headphone/volume events to; null when none
	}
}
