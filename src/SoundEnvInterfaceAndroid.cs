/*
 * Handles Android audio focus and headphone events. It asks for audio focus at Start and on
 * resume, and gives it back on pause. It mutes all sound through SoundEnvInterface when headphones
 * are pulled out and unmutes when they go in.
 */
using UnityEngine;

public class SoundEnvInterfaceAndroid : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        AndroidInterface.SetAudioForcus();
    }

    public void OnApplicationPauseAdd(bool pause)
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }
        if (!pause)
        {
            AndroidInterface.SetAudioForcus();
            // Resume and both headphone callbacks call StartWait on an AndroidInterface component
            // that must sit on this object.
            this.GetComponent<AndroidInterface>().StartWait();
        }
        else
        {
            AndroidInterface.RestoreAudioForcus();
        }
    }

    // Callback on Android Headphone Plugged OUT
    public void OnHeadPhonePluggedOut()
    {
        gameObject.GetComponent<SoundEnvInterface>().SoundAllMute(true);
        this.GetComponent<AndroidInterface>().StartWait();
    }

    // Callback on Android Headphone Plugged IN
    public void OnHeadPhonePluggedIn()
    {
        gameObject.GetComponent<SoundEnvInterface>().SoundAllMute(false);
        this.GetComponent<AndroidInterface>().StartWait();
    }

    // Callback on Android Volume_Control button pressed
    public void OnVolumeButtonPressed()
    {
        // Volume buttons only unmute and, unlike the headphone callbacks, do not call StartWait.
        gameObject.GetComponent<SoundEnvInterface>().SoundAllMute(false);
    }

    void OnDestroy()
    {
        AndroidInterface.DeleteJavaInstatns();
    }
}
