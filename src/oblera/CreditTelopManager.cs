/*
 * Queues credit telops and shows them through a pool of child objects, each carrying a
 * TelopControl. AddTelop queues a number only in the Option scene. PlayTelop disables input and
 * the menu raycaster and starts playback. Update then activates one inactive child per frame as a
 * CREDIT telop and drops the head of the queue. Playback stops when the queue is empty, and the
 * raycaster comes back once child 0 is inactive again.
 */
using UnityEngine;
using System.Collections.Generic;


namespace oblera
{
    public class CreditTelopManager : Singleton<CreditTelopManager> 
    {
        private struct TelopData
        {
            public int Number;
        }
        
        /// <summary> テロップのデータリスト</summary>
	    private List<TelopData> m_Data;

        /// <summary>  テロップ再生フラグ</summary>
        private bool m_isPlay;

        /// <summary>メニュー用のRaycaster設定</summary>
        public UnityEngine.UI.GraphicRaycaster menuRaycaster;

        /// <summary>
        /// A second instance destroys its own GameObject and returns before allocating m_Data.
        /// </summary>
        void Awake()
        {
	        if( this != Singleton<CreditTelopManager>.I )
	        {
		
		        Debug.Log( "CreditTelopManager.cs Awake() : CreditTelopManager is already instantiated." ) ; 
                Destroy( gameObject ) ;
		        return ;
	        }
            m_Data = new List<TelopData>();
        }

        void Start()
        {
        
            Init();

        }
	    void Update () 
        {
            if (m_isPlay && m_Data.Count > 0)
            {
                // At most one telop starts per frame, and only when a pooled child is inactive;
                // otherwise the queue waits.
                int pool = SearchPool();
                if (pool >= 0)
                {
                    transform.GetChild(pool).transform.gameObject.SetActive(true);
                    transform.GetChild(pool).transform.gameObject.GetComponent<TelopControl>().setType(TelopControl.TelopType.CREDIT);
                    // The queued Number is not passed to the child; removing the entry only counts
                    // the telops down.
                    m_Data.RemoveAt(0);

                }

                
            }
	
            if( m_Data.Count == 0 )
            {
                m_isPlay = false;
            }

            // An inactive child 0 is read as playback having finished, and the menu raycaster is
            // re-enabled at that point.
            if (!menuRaycaster.enabled && !transform.GetChild(0).gameObject.activeSelf)
            {
                menuRaycaster.enabled = true;
            }
        }

        /// <summary>
        /// 初期化
        /// </summary>
        private void Init()
        {
            // Sends TelopOut to each child active in the hierarchy, then stops playback and
            // empties the queue; ClearTelop reuses this method.
            for (int i = 0, num = transform.childCount; i < num; ++i)
            {
                if (transform.GetChild(i).transform.gameObject.activeInHierarchy)
                {
                    transform.GetChild(i).GetComponent<TelopControl>().TelopOut();
                }
            }
            m_isPlay = false;

	        m_Data.Clear ();

        }

        /// <summary>
        ///  テロップ追加
        /// </summary>
        /// <param name="Num"></param>
        public void AddTelop(int Num)
        {
            if (SceneManager.NowScene != SceneManager.eSceneName.Option) return;
            // Adds the number only while child 0 is inactive, so nothing is queued while child 0
            // is showing or when every child is active.
            if (SearchPool() != 0) return;

            TelopData data = new TelopData();
            data.Number = Num;
            m_Data.Add(data);
        }

        public void ClearTelop()
        {
            Init();
        }

        /// <summary>
        /// テロップ再生
        /// </summary>
        public void PlayTelop()
        {
            if (SceneManager.NowScene != SceneManager.eSceneName.Option) return;
            InputManager.I.isEnabled = false;
            m_isPlay = true;
            menuRaycaster.enabled = false;

        }

        public void TelopOut()
        {

        }

        private int SearchPool()
        {
            // Returns the index of the first inactive child, or -1 when all children are active.
            for (int i = 0, num = transform.childCount; i < num; ++i)
            {
                if (!transform.GetChild(i).transform.gameObject.activeInHierarchy)
                {
                    return i;
                }
            }

            return -1;
        }

    }
}
