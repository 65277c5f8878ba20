/*
 * Toggles a mute setting for one button and shows it on two child Images, Volume and Speaker.
 * Start restores the state from PlayerPrefs under PrefKeys.TeamName plus this object's name, so
 * each switch keeps its own value. Switch flips the state, repaints both icons, calls
 * OptionManager.I.CheckSound and saves the new value.
 */
using UnityEngine;
using UnityEngine.UI;

namespace oblera
{
    [RequireComponent(typeof(Button))]
    [RequireComponent(typeof(Image))]
    public class SoundSwitch : MonoBehaviour
    {
        [SerializeField]
        private Sprite m_On;

        [SerializeField]
        private Sprite m_Off;

        private bool m_IsMute = false;

        private Image m_VolumeObj, m_SpeakerObj;


        [SerializeField]
        private Color m_InactiveColor = Color.red;

        void Start()
        {
            m_VolumeObj = transform.FindChild("Volume").GetComponent<Image>();
            m_SpeakerObj = transform.FindChild("Speaker").GetComponent<Image>();

            // A missing key reads as 0, and only a stored value equal to PrefKeys.IntTrue counts
            // as muted.
            m_IsMute = PlayerPrefs.GetInt(PrefKeys.TeamName + gameObject.name) == PrefKeys.IntTrue ? true : false;

            if (m_IsMute)
            {
                m_VolumeObj.sprite = m_Off;
                m_VolumeObj.color = m_InactiveColor;
                m_VolumeObj.preserveAspect = false;

                m_SpeakerObj.color = m_InactiveColor;
                m_SpeakerObj.preserveAspect = false;
            }
            else
            {
                // Unmuted icons take this object's own Image colour and keep their aspect ratio.
                // Muted ones use m_InactiveColor and the m_Off sprite, and may stretch.
                Color color = GetComponent<Image>().color;

                m_VolumeObj.sprite = m_On;
                m_VolumeObj.color = color;
                m_VolumeObj.preserveAspect = true;

                m_SpeakerObj.color = color;
                m_SpeakerObj.preserveAspect = true;
            }
        }

        /// <summary>
        /// SE切替
        /// </summary>
        public void Switch()
        {
            m_IsMute = !m_IsMute;

            if (m_IsMute)
            {
                m_VolumeObj.sprite = m_Off;
                m_VolumeObj.color = m_InactiveColor;
                m_VolumeObj.preserveAspect = false;

                m_SpeakerObj.color = m_InactiveColor;
                m_SpeakerObj.preserveAspect = false;
            }
            else
            {
                Color color = GetComponent<Image>().color;

                m_VolumeObj.sprite = m_On;
                m_VolumeObj.color = color;
                m_VolumeObj.preserveAspect = true;

                m_SpeakerObj.color = color;
                m_SpeakerObj.preserveAspect = true;
            }

            // This is called after m_IsMute is flipped, so IsMute already reports the new state
            // during the call; the value is written to PlayerPrefs only afterwards.
            OptionManager.I.CheckSound();

            PlayerPrefs.SetInt(PrefKeys.TeamName + gameObject.name, m_IsMute ? PrefKeys.IntTrue : PrefKeys.IntFalse);
        }

        public bool IsMute { get { return m_IsMute; } }
    }
}
