/*
 * Runs a horizontally wrapping carousel of m_SelectMax achievement nodes, built in Awake. Dragging
 * sets a velocity from each frame's swipe, and that velocity then decays every frame. Afterwards,
 * a timed force phase shaped by m_ForceCurve pulls the node nearest the centre into place. Each
 * frame the node nearest the origin becomes the selection and is reported to AchievementManager;
 * once motion settles, an unlocked node is sent to GameManager along with its sound.
 * SelectNode(int) can instead start a release show that steps through m_ReleaseEventID while input
 * is locked.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace oblera
{
    public class ScrollController : MonoBehaviour
    {
        // 移動開始判定（ドラッグ中）
        private bool m_IsTouch;

        // 移動中
        [SerializeField]
        private bool m_IsScroll;

        // スクロール後、選択状態に移る
        [SerializeField]
        private bool m_IsSelect;

        // 決定済み
        private bool m_IsEnter;

        // 移動しているか
        [SerializeField]
        private bool m_IsMove;

        private RectTransform m_RectTransform;

        // 子要素
        private List<RectTransform> m_Children = new List<RectTransform>();

        // 選択数
        [SerializeField]
        private int m_SelectMax = 5;

        // 選択オブジェクト
        [Space(10)]
        [SerializeField]
        private GameObject m_SelectObjectPrefab;

        // 選択オブジェクト : ID
        [SerializeField]
        private int m_SelectID;

        // 選択オブジェクト : 中央の実数
        private RectTransform m_SelectObject;

        // 幅
        private float m_ScaleLength = 500.0f;

        // 要素のデフォルトサイズ
        [SerializeField]
        private Vector2 m_DefaultScale = new Vector2(128, 128);

        /// <summary>
        /// Maps a node's normalised closeness to the centre (1 at the centre, 0 at half the width)
        /// to the size passed to AchiveNode.UpdateSize.
        /// </summary>
        [Space(10)]
        [SerializeField]
        private AnimationCurve m_ScaleCurve;

        // 速度での位置移動
        private Vector2 m_Velocity = Vector2.zero;

        // 減速
        [SerializeField, Space(10), Range(0.0f, 1.0f)]
        private float m_DecelerationRate = 0.135f;

        // 停止速度
        [SerializeField, Range(0.0f, 100.0f)]
        private float m_StopSpeed = 0.2f;

        // 最高最低速度
        [SerializeField, Range(0.0f, 100.0f)]
        private float m_MaxVelocity = 100.0f;

        // 加速の決定
        [Space(10)]
        [SerializeField]
        private AnimationCurve m_ForceCurve;

        // 加速の時間
        private GameTimer m_ForceTimer;

        // 加速度の時間
        [SerializeField, Range(0.0f, 10.0f)]
        private float m_ForceTime = 0.1f;

        // ========== 演出 ==========

        // 演出中
        private bool m_IsReleaseEvent;

        // 獲得演出の間隔
        [Space(10)]
        [Range(0.0f, 100.0f)]
        [SerializeField]
        private float m_ReleaseEventTime = 1.0f;

        // 獲得演出のタイマー
        private GameTimer m_ReleaseEventTimer;

        // 獲得演出カウント
        private int m_ReleaseEventCount;

        // 随時演出の間隔
        [Space(10)]
        [Range(0.0f, 100.0f)]
        [SerializeField]
        private float m_RandomEventTime = 0.5f;

        // 随時演出のタイマー
        private GameTimer m_RandomEventTimer;

        // 随時演出中
        private bool m_IsRandomEvent;

        // 獲得演出用保存
        private List<int> m_ReleaseEventID = new List<int>();

        /// <summary>
        /// Holds per-node sprites and sounds, indexed by node ID; loaded from Resources in Awake.
        /// </summary>
        private GeneTable m_GeneTable;

        private Vector2 m_OldPos;

        void Awake()
        {
            m_GeneTable = Resources.Load<GeneTable>("oblera/Scripts/GeneTable");

            // 演出用変数の初期化
            m_ReleaseEventID.Clear();
            // The three timers take their serialized durations once, here; changing those fields
            // later has no effect on them.
            m_ReleaseEventTimer = new GameTimer(m_ReleaseEventTime);
            m_RandomEventTimer = new GameTimer(m_RandomEventTime);

            // 加速の時間を取得
            m_ForceTimer = new GameTimer(m_ForceTime);

            // ボタンスクロールの作成 : このオブジェクト
            m_RectTransform = this.transform as RectTransform;

            // 幅の取得
            m_ScaleLength = m_RectTransform.sizeDelta.x;

            // 選択オブジェクトの作成
            for (int i = 0; i < m_SelectMax; i++)
            {
                // オブジェクトを作成
                var obj = Instantiate(m_SelectObjectPrefab) as GameObject;
                // SetParent keeps the world transform, so rotation and scale are reset here;
                // position is set afterwards by ResetPosition.
                obj.transform.SetParent(this.transform);
                obj.transform.localRotation = Quaternion.identity;
                // obj is declared inside the loop, so each listener added below captures its own
                // node.
                obj.transform.localScale = Vector3.one;

                // イベントを作成 : ボタン
                obj.GetComponent<Button>().onClick.AddListener(() =>
                {
                    // 選択処理
                    SelectNode(obj.transform as RectTransform);
                });

                // イベントを作成 : イベント
                var eventTrigger = obj.GetComponent<EventTrigger>();

                // PointerDown and PointerUp on any node toggle m_IsTouch, which gates dragging in
                // UpdateInput and the force phase in UpdateForce.
                var downEntry = new EventTrigger.Entry();
                var downCallback = new EventTrigger.TriggerEvent();
                downCallback.AddListener((eventData) =>
                {
                    // 移動処理
                    TouchDown();
                });
                downEntry.callback = downCallback;
                downEntry.eventID = EventTriggerType.PointerDown;
                eventTrigger.delegates.Add(downEntry);

                var upEntry = new EventTrigger.Entry();
                var upCallback = new EventTrigger.TriggerEvent();
                upCallback.AddListener((eventData) =>
                {
                    // 移動処理
                    TouchUp();
                });
                upEntry.callback = upCallback;
                upEntry.eventID = EventTriggerType.PointerUp;
                eventTrigger.delegates.Add(upEntry);

                // 子要素に登録
                m_Children.Add(obj.transform as RectTransform);
            }

            // 初期位置設定
            ResetPosition();

            // GUIの色管理開始
            GUIColorManager.I.ChangeColor(true);
        }

        // Update is called once per frame
        void Update()
        {
            // During the release show the drag, inertia and force steps are skipped. Selection,
            // scaling and wrapping still run every frame.
            if (m_IsReleaseEvent)
            {
                UpdateReleaseEvent();
            }
            else
            {
                // 操作
                UpdateInput();

                // 移動更新
                UpdateMove();

                // 加速の更新
                UpdateForce();
            }

            // 選択「番号」の更新
            UpdateSelect();

            // 大きさの更新
            UpdateScale();

            // 移動をしている場合は、越えた分を反対に浮かせる
            UpdateLoop();
        }

        /// <summary>
        /// 入力の取得
        /// </summary>
        private void UpdateInput()
        {
            // タッチ中
            if (m_IsTouch && InputManager.I.isTouch(false))
            {
                // Dragging clears m_IsEnter, so the selection is applied again once motion
                // settles.
                m_IsScroll = true;
                m_IsEnter = false;

                // オブジェクトのスワイプを速度に足す
                int id = 0;
                // Velocity is replaced each frame by that frame's horizontal swipe, clamped to
                // plus or minus m_MaxVelocity. Inertia after release therefore starts from the
                // last frame's swipe.
                float speed = Mathf.Clamp(InputManager.I.getFrameSwipe(id).x, -m_MaxVelocity, m_MaxVelocity);
                m_Velocity = new Vector2(speed, 0);

                // 移動量があれば、移動中へ
                if (m_Velocity.x != 0.0f) m_IsMove = true;
            }
            else if (m_IsSelect == false && m_IsScroll == false)
            {
                // While idle, this runs again each time a force phase ends, so the nearest node
                // keeps being pulled back to the centre.
                ForceScroll();
            }
        }

        /// <summary>
        /// 更新
        /// </summary>
        private void UpdateMove()
        {
            // 移動
            if (m_IsScroll)
            {
                // 子要素の位置移動（親は移動しない）
                foreach (var child in m_Children)
                {
                    // 親じゃなかったら、移動
                    if (child != m_RectTransform) child.anchoredPosition += m_Velocity;
                }

                // 速度を減速させて、移動量を減らしていく
                m_Velocity *= (1 - m_DecelerationRate);

                // 速度がある程度遅くなったら、移動を終了させる
                if (m_Velocity.x <= m_StopSpeed && m_Velocity.x >= -m_StopSpeed)
                {
                    // Example with the defaults: a velocity of 100 shrinks by 13.5% per frame
                    // (100, 86.5, 74.8, ...) and reaches 0.2 or less after 43 frames. At that
                    // point the carousel hands over to the force phase with zero velocity.
                    m_IsScroll = false;
                    m_IsSelect = true;
                    m_Velocity = Vector2.zero;
                }
            }
        }

        /// <summary>
        /// 選択位置の更新
        /// </summary>
        private void UpdateSelect()
        {
            RectTransform target = null;
            // min starts at 0, but the target == null test lets the first node win. Later nodes
            // replace it on an equal distance, so ties go to the last one.
            float min = 0.0f;

            // 原点に一番近いものを取得
            foreach (var child in m_Children)
            {
                // 距離の計算
                var length = Vector3.Distance(Vector2.zero, child.anchoredPosition);

                // 原点に近いかどうか
                if (min >= length || target == null)
                {
                    min = length;
                    target = child;
                }
            }

            // 選択オブジェクトに原点の近いものが代入されていなかったら、入れ替える
            if (m_SelectObject != target)
            {
                // m_SelectID comes from the node's own ID and is then used to index m_Children and
                // NodeData, so every ID must match its node's position in m_Children.
                m_SelectID = target.GetComponent<AchiveNode>().ID;
                m_SelectObject = target;
                ChangeSelect();
            }

            // 移動が終了し、選択しているなら
            if (m_Velocity.x == 0.0f &&             // 速度が終了していたら
                m_IsEnter == false &&               // エントランス処理がまだ終わっていなかったら
               (m_IsTouch == false))                // タッチしていなかったら

            {
                // エントランスした感じにして、
                m_IsEnter = true;
                // This block runs once per settle. It needs velocity to be exactly zero, which the
                // scroll and force phases and SelectNode(int) set, and m_IsEnter stays true until
                // a new drag clears it.
                m_IsMove = false;

                // ロック状態ならゲームノードに代入しない
                if (!m_Children[m_SelectID].GetComponent<AchiveNode>().IsLock())
                {
                    // A locked node is still selected and reported to AchievementManager, but it
                    // is not handed to GameManager and plays no sound.
                    GameManager.I.setNodeSet(m_SelectID);

                    Sound.Play(m_GeneTable.NodeData[m_SelectID].NodeSound);

                    // 速度を０
                    m_Velocity = Vector2.zero;
                }
            }
        }

        // 大きさの更新
        private void UpdateScale()
        {
            // スケールの更新
            foreach (var child in m_Children)
            {
                // 親でなかったら
                if (child != m_RectTransform)
                {
                    // 原点からの距離
                    var dist = Vector2.Distance(Vector2.zero, child.anchoredPosition);

                    // 幅の半分を取得
                    var half = (m_ScaleLength * 0.5f);
                    // rate is 1 at the centre, 0 at half the width and negative beyond that. With
                    // a strip 500 wide, a node 128 from the centre gets (250 - 128) / 250 = 0.488.
                    float rate = (half - dist) / half;

                    // サイズの変更
                    child.GetComponent<AchiveNode>().UpdateSize(m_ScaleCurve.Evaluate(rate));
                }
            }
        }

        // 位置のループ処理
        private void UpdateLoop()
        {
            // With the defaults the strip spans 5 × 128 = 640, so fMax is 320. A node pushed to x
            // 330 moves to -310, and one at -330 moves to 310, which keeps the 128 spacing across
            // the seam.
            foreach (var child in m_Children)
            {
                // 親でなかったら
                if (child != m_RectTransform)
                {
                    // 原点からの距離
                    var dist = Vector2.Distance(Vector2.zero, child.anchoredPosition);

                    // 全要素の幅の半分
                    var fMax = m_DefaultScale.x * m_SelectMax * 0.5f;

                    // 距離が越えて(端に近づいたら)
                    if (dist > fMax)
                    {
                        // 右端を越えたら
                        if (child.anchoredPosition.x >= 0.0f)
                        {
                            // 越えた部位を求める
                            var over = child.anchoredPosition.x - fMax;

                            // 左端に戻す（スタート位置 + 越えた部位）
                            child.anchoredPosition = new Vector2(-fMax + over, 0.0f);
                        }
                        // 左端を越えたら
                        else
                        {
                            // 越えた部位を求める
                            var over = child.anchoredPosition.x + fMax;

                            // 右端に戻す（スタート位置 - 越えた部位）
                            child.anchoredPosition = new Vector2(fMax + over, 0.0f);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 加速の処理
        /// </summary>
        private void UpdateForce()
        {
            // The force phase runs only while m_IsSelect is set, inertia has ended and no node is
            // being touched.
            if (m_IsSelect && !m_IsScroll && !m_IsTouch)
            {
                // 加速おわり
                if (m_ForceTimer.update())
                {
                    m_IsSelect = false;
                    // Clearing m_IsSelect lets UpdateInput start the next ForceScroll while idle.
                    m_Velocity = Vector2.zero;
                }
                else
                {
                    // アニメーションカーブを参照して速度を計算する
                    Vector2 speed = m_Velocity * m_ForceCurve.Evaluate(m_ForceTimer.mTimeRate);
                    // m_Velocity itself is not changed here. Each frame moves the nodes by it,
                    // scaled by the curve at the timer's rate, so the curve shapes the pull over
                    // m_ForceTime.
                    foreach (var child in m_Children)
                    {
                        child.anchoredPosition += speed;
                    }
                }
            }
        }

        /// <summary>
        /// 演出の更新
        /// </summary>
        private void UpdateReleaseEvent()
        {
            // 随時演出のタイマー
            if (m_RandomEventTimer.update())
            {
                // まだ随時演出が始まってなかったら始める
                if (!m_IsRandomEvent)
                {
                    // Each entry of m_ReleaseEventID gets one cycle. The nodes slide at m_Velocity
                    // until m_RandomEventTimer.update() returns true; then this step centres and
                    // animates that entry, once only, as m_IsRandomEvent guards it.
                    ReleaseEventSelect();
                }

                // 演出で設定した回数を超えたらストップ
                if (m_ReleaseEventTimer.update())
                {
                    // When m_ReleaseEventTimer.update() also returns true, both timers restart,
                    // the next entry is prepared and sliding resumes at m_MaxVelocity.
                    m_ReleaseEventTimer.reset();
                    m_ReleaseEventCount++;
                    m_RandomEventTimer.reset();
                    m_IsRandomEvent = false;

                    // 速度を上げる
                    m_Velocity = new Vector2(m_MaxVelocity, 0);

                    // Example: with three IDs queued, the count reaches 3 after the third cycle
                    // and the show ends, so ReleaseEventSelect never reads past the list.
                    if (m_ReleaseEventCount >= m_ReleaseEventID.Count)
                    {
                        EndReleaseEvent();
                    }
                }
            }
            else
            {
                foreach (var child in m_Children)
                {
                    child.anchoredPosition += m_Velocity;
                }
            }
        }

        /// <summary>
        /// 選択オブジェクトの変更
        /// </summary>
        private void ChangeSelect()
        {
            // 実績を変更
            AchievementManager.I.Change(m_SelectID);

            Sound.Play(SE.GUINodeSelect);
        }

        /// <summary>
        /// ノードの選択
        /// </summary>
        public void SelectNode(RectTransform rt)
        {
            // This is set first, so UpdateInput does not start its own ForceScroll and the force
            // phase can use the velocity set below.
            m_IsSelect = true;
            // 選んでいるものと、選択したものが一致 または 移動しているならば
            if ((m_SelectObject.transform as RectTransform) == rt || m_IsMove)
            {
                // ロック状態ならゲームノードに代入しない
                if (!m_Children[m_SelectID].GetComponent<AchiveNode>().IsLock())
                {
                    // Tapping the centred node, or tapping while the carousel is still marked as
                    // moving, confirms the current selection rather than the tapped node.
                    GameManager.I.setNodeSet(m_SelectID);
                    Sound.Play(m_GeneTable.NodeData[m_SelectID].NodeSound);
                }
            }
            // そうでないなら、引っ張っている感じの演出
            else
            {
                // Tapping any other node aims m_Velocity from that node towards this object's
                // world position, and restarting m_ForceTimer lets UpdateForce pull it in.
                m_Velocity = this.transform.position - rt.transform.position;
                m_ForceTimer.reset();
            }
        }

        /// <summary>
        /// 外部からのノード選択
        /// </summary>
        public void SelectNode(int number)
        {
            // 選択している状態に
            m_IsSelect = true;
            // Setting m_IsEnter keeps UpdateSelect from confirming the node a second time when
            // motion settles.
            m_IsEnter = true;

            // 番号の取得
            m_SelectID = number;

            // 速度０
            m_Velocity = Vector2.zero;

            // ノード切り替え
            AchievementManager.I.Change(m_SelectID);

            // 実績獲得演出開始
            StartReleaseEvent();
        }

        /// <summary>
        /// 強制スクロール
        /// </summary>
        private void ForceScroll()
        {
            this.m_IsSelect = true;

            // 原点に近いオブジェクトを引きつける
            float tempDist = -1;
            // tempDist of -1 marks that there is no candidate yet. The first node takes its place,
            // and only a strictly closer node replaces it, so ties keep the earlier node. Velocity
            // is the centre's world position minus the node's.
            foreach (var child in m_Children)
            {
                // 距離の計算
                var length = Vector3.Distance(this.m_RectTransform.position, child.position);

                // どっちが近いかどうか
                if (tempDist == -1 || tempDist > length)
                {
                    // 必ず近づく必要があるから、速度を引きつける
                    tempDist = length;

                    // 位置関係を逆にする（引き戻すから）
                    this.m_Velocity = this.m_RectTransform.position - child.position;
                }
            }
            // Restarting the timer begins the force phase in UpdateForce.
            m_ForceTimer.reset();
        }

        /// <summary>
        /// 演出開始
        /// </summary>
        private void StartReleaseEvent()
        {
            // 演出のデータはあるかどうか
            if (m_ReleaseEventID.Count > 0)
            {
                // The show starts only if IDs are queued. It begins sliding at m_MaxVelocity with
                // InputManager disabled, the docks locked and the node buttons switched off until
                // EndReleaseEvent.
                m_IsReleaseEvent = true;
                m_Velocity = new Vector2(m_MaxVelocity, 0);

                // 演出開始
                // 操作ストップ
                InputManager.I.isEnabled = false;

                // インプットをストップ
                DockManager.I.AllLock();

                // 移動ボタンストップ
                foreach (var child in m_Children)
                {
                    child.GetComponent<Button>().interactable = false;
                }

                Debug.Log("Start");
            }
        }

        /// <summary>
        /// 演出終了
        /// </summary>
        private void EndReleaseEvent()
        {
            // 演出関連のデータをクリア
            m_ReleaseEventCount = 0;
            m_IsReleaseEvent = false;
            // Because the list is cleared here, IDs must be queued again before the next
            // SelectNode(int) can start a show.
            m_ReleaseEventID.Clear();
            m_Velocity = Vector2.zero;

            // 操作開始
            InputManager.I.isEnabled = true;

            // インプットを開放
            DockManager.I.AllUnLock();

            // 移動ボタンを開放
            foreach (var child in m_Children)
            {
                child.GetComponent<Button>().interactable = true;
            }
        }

        /// <summary>
        /// 演出で使うデータを設定
        /// </summary>
        private void ReleaseEventSelect()
        {
            // The count is always below the list size here, because UpdateReleaseEvent ends the
            // show as soon as the count reaches it.
            m_SelectID = m_ReleaseEventID[m_ReleaseEventCount];

            // 初期位置に戻す
            ResetPosition();

            m_IsRandomEvent = true;
            // ランダム演出開始
            m_Children[m_SelectID].GetComponent<AchiveNode>().StartAnimation();
            Sound.Play(m_GeneTable.NodeData[m_SelectID].NodeSound);
        }

        /// <summary>
        /// タッチ開始
        /// </summary>
        public void TouchDown()
        {
            // 移動できるようにする
            this.m_IsTouch = true;
        }

        /// <summary>
        /// タッチ終了
        /// </summary>
        public void TouchUp()
        {
            // 移動できるのを止める
            m_IsTouch = false;
        }

        /// <summary>
        /// すべての実績ノードを返す
        /// </summary>
        /// <returns></returns>
        public List<AchiveNode> GetAchievements()
        {
            // A new list is built on each call, in the order the nodes were created.
            List<AchiveNode> Nodes = new List<AchiveNode>();
            for (int i = 0; i < m_Children.Count; i++)
            {
                Nodes.Add(m_Children[i].GetComponent<AchiveNode>());
            }
            return Nodes;
        }

        /// <summary>
        /// ノードの初期位置設定
        /// </summary>
        public void ResetPosition()
        {
            // NodeData is indexed by child position, so it needs at least m_Children.Count
            // entries.
            var nodeSet = m_GeneTable.NodeData;

            // 実績オブジェクトの長さ
            var length = m_DefaultScale.x * m_SelectMax;

            // 選択位置を中央にするための位置決め
            var pos = -(length / m_SelectMax) * m_SelectID;
            // Spacing is length / m_SelectMax, which equals m_DefaultScale.x. With 128 and
            // m_SelectID 2, the nodes start at -256, putting node 2 at 0. With ID 0 they run from
            // 0 to 512, and UpdateLoop then wraps 384 and 512 to -256 and -128.
            var startPos = new Vector3(pos, 0.0f);

            // 実績を配置する
            for (int i = 0; i < m_Children.Count; i++)
            {
                // 実績ノードの初期位置を配置し直す
                m_Children[i].localPosition = startPos;

                // 実績ノードの更新
                m_Children[i].GetComponent<AchiveNode>().SetSprite(nodeSet[i].NodeSprite);

                // 次の位置計算
                startPos.x += length / m_SelectMax;
            }
        }

        /// <summary>
        /// 演出用変数
        /// </summary>
        /// <returns></returns>
        public List<int> ReleaseEventID()
        {
            // Returns the field itself, so items added to the returned list are what
            // StartReleaseEvent and UpdateReleaseEvent read.
            return m_ReleaseEventID;
        }
    }
}
