using UnityEngine;

/// <summary>
/// Bridge to the Android side: audio focus, and the object that receives its headphone and volume
/// button events.
/// </summary>
public class AndroidInterface : MonoBehaviour
{
	// Javaの受け手はAndroid端末にしかない
	static bool IsDevice { get { return Application.platform == RuntimePlatform.Android; } }

	void Start()
	{
		StartWait();
	}

	// オーディオフォーカスを取る
	public static void SetAudioForcus()
	{
		if (!IsDevice) { return; }
		Device.Audio.Focus = true;
	}

	// オーディオフォーカスを他のアプリに返す
	public static void RestoreAudioForcus()
	{
		if (!IsDevice) { return; }
		Device.Audio.Focus = false;
	}

	// ネイティブ側の受け手を破棄
	public static void DeleteJavaInstatns()
	{
		if (!IsDevice) { return; }
		Device.Audio.Receiver = null;
	}

	// ヘッドホン・音量ボタンの通知をこのオブジェクトで待つ
	public void StartWait()
	{
		if (!IsDevice) { return; }
		Device.Audio.Receiver = gameObject.name;
	}
}
