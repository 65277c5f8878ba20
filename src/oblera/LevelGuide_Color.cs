/*
 * Fades a level guide with an alpha curve and switches itself off when its timer ends. Start
 * caches the number sprite (child 0) and the five Component_Lv sprites (children of child 1).
 * Update writes the curve alpha to all six each frame. On enable the object returns to local zero
 * and restarts its timer. On disable, each child's LevelGuide is moved back to its start position
 * and the five Component_Lv objects are hidden.
 */
using UnityEngine;

namespace oblera
{
    public class LevelGuide_Color : MonoBehaviour
    {

        [SerializeField]
        private float m_AnimationTime = 0.75f;

        [SerializeField]
        private AnimationCurve AlphaAnimation;

        private SpriteRenderer[] Component_Lv;
        private SpriteRenderer Component_Num;

        private GameTimer Timer;


        // Use this for initialization
        void Start()
        {
            Init();

            //子コンポーネント初期化
            Component_Lv = new SpriteRenderer[5];
            // Assumes child 1 has at least five children, each with a SpriteRenderer and, for
            // OnDisable, a LevelGuide.
            for (int i = 0; i < 5; i++)
            {
                Component_Lv[i] = transform.GetChild(1).transform.GetChild(i).transform.gameObject.GetComponent<SpriteRenderer>();
            }
            Component_Num = transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>();

        }

        // Update is called once per frame
        void Update()
        {

            //α値取得
            Color color = Component_Num.color;
            color.a = AlphaAnimation.Evaluate(Timer.getTimeRate());
            if (!Timer.update())
            {
                //α値更新
                Component_Num.color = color;
                for (int i = 0; i < 5; i++)
                {
                    Component_Lv[i].color = color;
                }
            }
            else
            {
                //タイマー終了で非アクティブ
                gameObject.SetActive(false);
            }

        }

        private void Init()
        {
            Timer = new GameTimer(m_AnimationTime);
        }

        public void OnEnable()
        {
            // Each use starts from the parent's origin, however far the previous run moved it.
            transform.localPosition = Vector3.zero;
            Init();
        }

        public void OnDisable()
        {
            // Component_Lv is filled in Start, so this relies on Start having run before the first
            // disable.
            for (int i = 0; i < 5; i++)
            {
                Component_Lv[i].gameObject.GetComponent<LevelGuide>().PosReset();
                Component_Lv[i].gameObject.SetActive(false);
            }
            Component_Num.gameObject.GetComponent<LevelGuide>().PosReset();
        }
    }
}
