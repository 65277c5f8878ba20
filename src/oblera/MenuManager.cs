/*
 * Drives the menu's screen transitions and button sounds. Change and In play the "Roll" animation
 * on the linked ScreenChange, and In and Out fire the matching Animator triggers. The sound
 * methods play GUI enter or cancel effects. Change and ButtonSound do nothing while the linked
 * TwitterButton reports m_IsReleased as true.
 */
using UnityEngine;
using UnityEngine.UI;

namespace oblera
{
    public class MenuManager : Singleton<MenuManager>
    {
        [SerializeField]
        private ScreenChange m_Screen;

        private Animator m_Animator;

        void Awake()
        {
            if (this != MenuManager.I)
            {
                Destroy(gameObject);
                return;
            }
        }

        // Use this for initialization
        void Start()
        {
            // In and Out use this cached Animator, so they need Start to have run.
            m_Animator = GetComponent<Animator>();
        }

        // Update is called once per frame
        void Update()
        {
        }

        /// <summary>
        /// The string argument is not read; every call plays the same roll animation and sound.
        /// </summary>
        public void Change(string str)
        {
            if (m_twitterButton != null)
            {
                if (m_twitterButton.m_IsReleased == true)
                {
                    return;
                }
            }

            m_Screen.AnimationCall("Roll");
            Sound.Play(SE.GUIEnter);
        }

        public void In()
        {
            m_Animator.SetTrigger("In");
            m_Screen.AnimationCall("Roll");
        }

        public void Out()
        {
            m_Animator.SetTrigger("Out");
        }

        public submit.TwitterButton m_twitterButton;
        public void ButtonSound()
        {
            if (m_twitterButton != null)
            {
                if (m_twitterButton.m_IsReleased == true)
                {
                    return;
                }
            }

            Sound.Play(SE.GUIEnter);
        }

        public void ButtonCancelSound()
        {
            Sound.Play(SE.GUICancel);
        }

    }
}
