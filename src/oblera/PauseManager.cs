/*
 * Swaps between two sets of menu objects behind a slide animation. Change stores the wanted state
 * and plays "Out". Every frame, UpdateChange waits until the panel's anchored y reaches 200. It
 * then shows m_On and hides m_Off when paused, the reverse otherwise, and plays "In".
 */
using UnityEngine;

namespace oblera
{
    public class PauseManager : MonoBehaviour
    {

        [SerializeField]
        private GameObject[] m_On;
        [SerializeField]
        private GameObject[] m_Off;

        // 移動させるアンカー
        private RectTransform m_RectTrans;
        // 上下移動アニメーション
        private Animator m_Animator;

        //正：On
        //偽：Off
        private bool m_IsPause;

        // Use this for initialization
        void Start()
        {
            m_RectTrans = GetComponent<RectTransform>();
            m_Animator = GetComponent<Animator>();
        }

        // Update is called once per frame
        void Update()
        {
            UpdateChange();
        }

        public void Change(bool pause)
        {
            // Applied only when the panel next reaches the swap height, not immediately.
            m_IsPause = pause;
            //退場アニメーション：開始
            m_Animator.SetTrigger("Out");
        }

        /// <summary>
        /// MenuImageの位置に応じてアクティブを変更
        /// </summary>
        public void UpdateChange()
        {
            //位置判定
            if (m_RectTrans.anchoredPosition.y >= 200)
            {
                //描写アクティブ変更
                foreach (var item in m_On)
                {
                    item.SetActive(m_IsPause);
                }
                foreach (var item in m_Off)
                {
                    item.SetActive(!m_IsPause);
                }

                //入場アニメーション：開始
                m_Animator.SetTrigger("In");
            }
        }

    }
}
