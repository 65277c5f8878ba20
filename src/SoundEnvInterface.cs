/*
 * Reads and sets the _GetAdminMute/_SetAdminMute flag of the "BGMManager" and "SEManager" sound
 * groups, and forwards app pause events to the platform component on the same object. Each sound
 * call first tests Singleton<SoundManager>.I: when it is absent the getters report muted and the
 * setters do nothing.
 */
using UnityEngine;

using oblera;

public class SoundEnvInterface : MonoBehaviour
{
    public SoundEnvInterface()
    {

    }

    public bool GetBGMMute()
    {
        if (Singleton<SoundManager>.I)
        {
            return Sound.Controller.GetSoundGroup("BGMManager")._GetAdminMute();
        }
        return true;
    }

    public bool GetSEMute()
    {
        if (Singleton<SoundManager>.I)
        {
            return Sound.Controller.GetSoundGroup("SEManager")._GetAdminMute();
        }
        return true;
    }

    public void SoundBGMMute(bool mute)
    {
        if (Singleton<SoundManager>.I)
        {
            // BGM mute on/off
            Sound.Controller.GetSoundGroup("BGMManager")._SetAdminMute(mute);
        }
    }

    public void SoundSEMute(bool mute)
    {
        if (Singleton<SoundManager>.I)
        {
            // SE mute on/off
            Sound.Controller.GetSoundGroup("SEManager")._SetAdminMute(mute);
        }
    }

    /// <summary>
    /// Sets both groups to the same flag, BGM first and then SE.
    /// </summary>
    public void SoundAllMute(bool mute)
    {
        SoundBGMMute(mute);
        SoundSEMute(mute);
    }

    public void OnApplicationPauseAdd(bool pause)
    {
        // On iOS or Android the matching SoundEnvInterfaceIOS or SoundEnvInterfaceAndroid
        // component is expected on this GameObject; other platforms do nothing here.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            gameObject.GetComponent<SoundEnvInterfaceIOS>().OnApplicationPauseAdd(pause);
        }

        if (Application.platform == RuntimePlatform.Android)
        {
            gameObject.GetComponent<SoundEnvInterfaceAndroid>().OnApplicationPauseAdd(pause);
        }
    }
}
