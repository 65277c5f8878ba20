/*
 * Shows one child screen at a time, chosen by matching SceneManager.NowScene against each child's
 * name. Start collects the children and applies the current scene at once. During InGame,
 * AnimationCall switches immediately to the child with the given name. In every other scene it
 * fires the Animator's Roll trigger, and Update polls until the trigger is consumed, then applies
 * the scene through Change.
 */
using UnityEngine;

namespace oblera
{
    /// <summary>
    /// 画面の表示切替クラス
    /// </summary>
    public class ScreenChange : MonoBehaviour
    {
        /// <summary>
        /// 切替を管理する
        /// </summary>
        private GameObject[] m_ChangeScreens;

        /// <summary>
        /// アニメーション
        /// </summary>
        private Animator m_Animator;

        /// <summary>
        /// アニメーションしているか
        /// </summary>
        private bool m_IsAnimation;

        void Start()
        {
            // 画面を切り替える配列の取得
            m_Animator = GetComponent<Animator>();
            m_ChangeScreens = GameObjectExtensions.GetChildren(this.gameObject, true);

            // 画面切替の反映
            Change();
        }

        void Update()
        {
            if (m_IsAnimation)
            {
                ScreenRollChange();
            }
        }

        /// <summary>
        /// アニメーション開始
        /// </summary>
        public void AnimationCall(string str)
        {
            // Calls are ignored before Start has run, or when there is no Animator.
            if (m_Animator == null)
                return;

            // ゲーム中は、アニメーション無しで切替
            if (SceneManager.NowScene == SceneManager.eSceneName.InGame)
            {
                // 要素の数だけ調べる
                foreach (var obj in m_ChangeScreens)
                {
                    // 名前が一致してたら表示
                    if (str == obj.name)
                    {
                        obj.SetActive(true);
                    }
                    // それ以外は非表示
                    else
                    {
                        obj.SetActive(false);
                    }
                }
            }
            // 他には、WallのScaleを切り替える
            else
            {
                // The str argument is not used on this path; the screen shown afterwards comes
                // from NowScene.
                m_Animator.SetTrigger("Roll");  // ロールフラグをオン
                m_IsAnimation = true;
            }
        }

        /// <summary>
        /// アニメーション途中 : TriggerでON, ループでOFF
        /// </summary>
        private void ScreenRollChange()
        {
            // A trigger reads true until the Animator consumes it in a transition, so the screen
            // swap waits until the roll has begun.
            if (m_Animator.GetBool("Roll") == false)
            {
                // アニメーションの始まってないものに合わせて設定する
                Change();
                m_IsAnimation = false;
            }
        }

        /// <summary>
        /// 画面切替処理
        /// </summary>
        private void Change()
        {
            string NowScene = SceneManager.NowScene.ToString();

            // 要素の数だけ調べる
            foreach (var obj in m_ChangeScreens)
            {
                // 名前が一致してたら表示
                if (NowScene == obj.name)
                {
                    // The matching screen is also restored to full scale, undoing a zero scale it
                    // may have been given as Option.
                    obj.GetComponent<RectTransform>().localScale = Vector3.one;
                    obj.SetActive(true);
                }
                // オプション画面なら
                else if (obj.name == "Option")
                {
                    // 非表示にせず、Scaleを0
                    obj.GetComponent<RectTransform>().localScale = Vector3.zero;
                }
                // それ以外は非表示
                else
                {
                    obj.SetActive(false);
                }

                // This check runs after the branches above, so TitleDockFilter is re-enabled in
                // the Ranking scene even though the else branch just hid it.
                if (obj.name == "TitleDockFilter" && NowScene == "Ranking")
                {
                    Debug.Log("dock filter true");
                    obj.SetActive(true);
                }
            }
        }

        public bool IsAnimation { get { return m_IsAnimation; } }
    }
}
