/*
 * Passes option-screen state on to other systems. CheckSound copies the BGM and SE switches' mute
 * flags onto the sound groups named "BGMManager" and "SEManager". The remaining methods forward
 * locking and keyboard queries to the NameInput.
 */
using UnityEngine;

namespace oblera
{
    public class OptionManager : Singleton<OptionManager>
    {

        [SerializeField]
        private SoundSwitch m_BGM;
        [SerializeField]
        private SoundSwitch m_SE;
        [SerializeField]
        private NameInput m_NameInput;

        public void CheckSound()
        {
            Sound.Controller.GetSoundGroup("BGMManager").Mute = m_BGM.IsMute;
            Sound.Controller.GetSoundGroup("SEManager").Mute = m_SE.IsMute;
        }

        public void NameInputLock(bool isLock)
        {
            m_NameInput.Lock(isLock);
        }

        public bool IsLock()
        {
            return m_NameInput.IsLock();
        }

        public bool IsKeyboardOpened()
        {
            return m_NameInput.IsKeyboardOpened();
        }

        public void CloseKeyboard()
        {
            m_NameInput.CloseKeyboard();
        }

    }

}
