/*
 * Shows a level number using a fixed pool of child slots under this object. PlayGuide takes the
 * first free slot from SearchPool and activates it. It then puts the sprite for the current level
 * (GeneGenerator level minus m_LevelOffset) on the slot's first child. Reset deactivates every
 * slot. A slot counts as free when its first child is inactive in the hierarchy.
 */
using UnityEngine;

namespace oblera
{
    public class LevelGuideManager : Singleton<LevelGuideManager>
    {

        [Header("数字スプライト"), SerializeField]
        private Sprite[] m_NumSprites;
        [Header("レベルガイド表示オフセット"), SerializeField]
        private int m_LevelOffset = 1;


        void Awake()
        {
            if (this != LevelGuideManager.I)
            {
                Debug.Log("LevelGuideManager.cs Awake() : LevelGuideManager is already instantiated.");
                Destroy(this.gameObject);
                return;
            }
        }

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }

        public void PlayGuide()
        {
            int EmptySet = SearchPool();
            // With the default offset of 1, level 3 selects m_NumSprites[2].
            int LevelSet = GeneGenerator.I.getLevel() - m_LevelOffset;

            // 表示数オーバーしていれば終了
            if(EmptySet < 0){
                Debug.Log("LevelGuide : DispOver");
                return;
            }

            //親オブジェクト表示
            transform.GetChild(EmptySet).transform.gameObject.SetActive(true);

            //レベル表示
            transform.GetChild(EmptySet).transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = m_NumSprites[LevelSet];
        }

        private int SearchPool()
        {
            int i = 0;
            int ChildCount = transform.childCount;

            for (i = 0; i < ChildCount; i++)
            {
                // アニメーションしているオブジェクトが非アクティブ　= 使用可能なプール 
                if (!transform.GetChild(i).transform.GetChild(0).gameObject.activeInHierarchy)
                {
                    return i;
                }
            }
            // -1 means every slot's first child is still active.
            return -1;
        }

        public void Reset(){
            int Count = transform.childCount;
            GameObject obj = null;
            for(int i = 0;i < Count; i++ ){

                // Reset switches off the slot parent rather than its animated child, which is
                // enough for SearchPool to treat the slot as free.
                obj = transform.GetChild(i).transform.gameObject;
                if(obj.activeInHierarchy){
                    //非アクティブにする
                    obj.SetActive(false);
                }
            }

        }
    }
}
