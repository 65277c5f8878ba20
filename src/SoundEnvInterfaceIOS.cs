using UnityEngine;

/// <summary>
/// iOS twin of SoundEnvInterfaceAndroid: holds the audio session while the app runs and lets it
/// go on pause.
/// </summary>
public class SoundEnvInterfaceIOS : MonoBehaviour
{
	void Start()
	{
		if (Application.platform != RuntimePlatform.IPhonePlayer)
		{
			return;
		}
		Device.Audio.Focus = true;
	}

	public void OnApplicationPauseAdd(bool pause)
	{
		if (Application.platform != RuntimePlatform.IPhonePlayer)
		{
			return;
		}
		Device.Audio.Focus = !pause;
	}
}
