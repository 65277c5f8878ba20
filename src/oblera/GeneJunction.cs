/*
 * Drives one tappable node of the chain. Awake caches colours and the tap radius from singletons
 * and skins the node from a GeneTable resource. setInitializeValues then marks the node active
 * with a starting colour and rotation, and setActivate makes it the node to tap next, raising its
 * sort order and scale. Each frame Update eases the colour toward a level-dependent goal and runs
 * the tap pass, and LateUpdate then runs a miss pass for active nodes. A hit on the next node in
 * game deactivates it and asks GeneGenerator for the next one, while setDelete starts a timed
 * shrink that ends in Destroy.
 */
namespace oblera
{
    using UnityEngine;


    public class GeneJunction : MonoBehaviour
    {
        /// <summary>
        /// Set by setInitializeValues and cleared by setInactive; while it is false, Update skips
        /// touches and LateUpdate returns early.
        /// </summary>
        private bool mIsActive;     // アクティブか
        /// <summary>
        /// True only from setActivate until setInactive or the next setInitializeValues; only a
        /// next node accepts a hit in the tap pass.
        /// </summary>
        private bool mIsNext;       // 次のノードか
        public bool isActive { get { return mIsActive; } }

        [SerializeField]
        [Header("ノード自体のオブジェクト")]
        private GameObject mNodeObject;
        [Header("ノード本体のスプライトレンダラ")]
        [SerializeField]
        private SpriteRenderer mNodeBody;
        [SerializeField]
        [Header("ラインエリアのスプライトレンダラ")]
        private SpriteRenderer mNodeLineArea;
        [Header("NEXTの場合にのみ表示するオブジェクト")]
        [SerializeField]
        private GameObject mNextObject;
        [Header("タップのガイドオブジェクト")]
        [SerializeField]
        private GameObject mTapGuideObject;
        [SerializeField]
        [Header("ノード番号を表示するテキストオブジェクト")]
        private SpriteNumberDisplay mNodeNum;
        [SerializeField]
        [Header("ライン番号を表示するテキストオブジェクト")]
        private SpriteNumberDisplay mLineNum;
        [Header("コンボオブジェクト")]
        [SerializeField]
        private GameObject mComboObject;

        /// <summary>
        /// Indexed by the generator level; any level at or past its length falls back to entry 0.
        /// </summary>
        private Color[] mGray;                              // レベルごとのグレー
        /// <summary>
        /// Snapshot taken in Awake before updateNodeSet builds the additive child, so that child
        /// gets its sort order set separately and never receives the colour.
        /// </summary>
        private SpriteRenderer[] mNodeSpriteRenderer;       // スプライトレンダラ
        /// <summary>
        /// Radius in screen pixels, replaced in Awake by the generator's TapArea.
        /// </summary>
        private float mTapArea = 100f;                      // タップ判定の範囲
        private GeneGenerator mGeneGenerator;
        /// <summary>
        /// Once set, Update only runs updateDelete and LateUpdate skips the touch checks.
        /// </summary>
        private bool mIsDelete = false;
        [Header("消去時の横スケール")]
        [SerializeField]
        private AnimationCurve mDeleteHorizontalScale;
        [SerializeField]
        [Header("消去時の縦スケール")]
        private AnimationCurve mDeleteVerticalScale;
        [Header("コンボオブジェクトを表示するコンボ数")]
        [SerializeField]
        private int mDispComboThreshold = 2;
        [Header("非アクティブなときのオーダー")]
        [SerializeField]
        private int mInactiveOrder;

        private Color mWhite = Color.white;
        private Color mBlack = Color.black;
        [SerializeField]
        [Header("色を反転するレベル")]
        private float mReverseColorLevel = 1f;              // この値を超えたら反転
        [SerializeField]
        [Header("色変更の速度")]
        private float mColorChangeSpeed = 5f;
        /// <summary>
        /// Carries the blended colour between frames so each Lerp starts from the previous result.
        /// </summary>
        private Color mNowColor = Color.white;

        [SerializeField]
        [Header("消去にかかる時間のタイマー")]
        private GameTimer mDeleteTimer = new GameTimer();
        [SerializeField]
        [Header("コンボエフェクトを出すZ位置")]
        private float mComboZDepth = 400f;
        [Header("ゴミにかける移動力")]
        [SerializeField]
        private float mGarbageVelocity = 300f;
        [Header("ゴミにかける回転力")]
        [SerializeField]
        private float mGarbageTorque = 300f;
        [Header("アクティブなときのオーダー")]
        [SerializeField]
        private int mActiveOrder = 1;
        [Header("アクティブなときのスケール")]
        [SerializeField]
        private Vector3 mActiveScale = Vector3.one * 1.5f;

        private GeneTable mNodeSet;
        private string mTapSound;
        /// <summary>
        /// Child built by updateNodeSet only when the current node set has an additive sprite.
        /// </summary>
        private GameObject mAdditiveSprite = null;

        //-----------------------------------------------------------
        // 初期化
        //-----------------------------------------------------------
        private void Awake()
        {
            mGeneGenerator = Singleton<GeneGenerator>.I;
            mNodeSpriteRenderer = gameObject.GetComponentsInChildren<SpriteRenderer>();
            
            mWhite = Singleton<GameManager>.I.mWhite;
            mBlack = Singleton<GameManager>.I.mBlack;
            mGray = Singleton<GameManager>.I.mGray;                     // reference
            // Runs while the node is still inactive: below mReverseColorLevel the goal is white,
            // at or above it black, and the renderers take one Lerp step toward it from the
            // initial white.
            this.updateColor();                                         // 色の計算攻めて　

            mTapArea = Singleton<GeneGenerator>.I.TapArea;
            // Loaded from Resources at this path on every Awake, and updateNodeSet reads it
            // straight away.
            mNodeSet = Resources.Load<GeneTable>("oblera/Scripts/GeneTable");
            updateNodeSet();
        }

        /// <summary>
        /// Can be called again later to reskin the node: it swaps the body and line sprites and the
        /// tap sound, rebuilds or removes the additive child, and replays the body animation.
        /// </summary>
        public void updateNodeSet()
        {
            NodeSet set = mNodeSet.getNodeSet();

            mNodeBody.sprite = set.NodeSprite;
            mNodeLineArea.sprite = set.NodeLineAreaSprite;
            mTapSound = set.NodeSound;

            if (set.NodeAdditiveSprite != null)
            {
                // The old child is destroyed first, so at most one additive child stays
                // referenced.
                if (mAdditiveSprite != null)
                {
                    Destroy(mAdditiveSprite);
                    mAdditiveSprite = null;
                }

                GameObject child = new GameObject("AdditiveSprite");
                SpriteRenderer renderer = child.AddComponent<SpriteRenderer>();
                renderer.sprite = set.NodeAdditiveSprite;
                // Starts at the active order whatever the node's state; setActivate and
                // setInactive reassign it.
                renderer.sortingOrder = mActiveOrder;
                child.transform.parent = mNodeBody.transform;
                // Sits 0.01 toward negative local z under the body, with identity rotation and
                // unit scale, so it follows the body's animation.
                child.transform.localPosition = Vector3.back * 0.01f;
                child.transform.localRotation = Quaternion.Euler(Vector3.zero);
                child.transform.localScale = Vector3.one;

                mAdditiveSprite = child;
            }
            else if (mAdditiveSprite != null)
            {
                Destroy(mAdditiveSprite);
                mAdditiveSprite = null;
            }

            // Assumes a TransformAnimator on the body object.
            mNodeBody.GetComponent<TransformAnimator>().Play();
        }
        //-----------------------------------------------------------
        // 初期化
        // シーンのロード後に渡したい情報が確定してから呼び出すこと
        //-----------------------------------------------------------
        public void setInitializeValues()
        {
            // Black is the default start; the gray branch applies only when the node was already
            // active and not next, which a fresh node never is because mIsActive starts false.
            mNowColor = mBlack;
            if (mIsActive && !(this.mIsNext))
            {
                int level = mGeneGenerator.getLevel();
                if (mGray.Length > level)
                {
                    mNowColor = mGray[level];
                }
                else
                {
                    mNowColor = mGray[0];
                }
            }
            else
            {
                // With mReverseColorLevel at 1, level 2 starts white and level 1 starts black,
                // because 1 is not greater than 1.
                if (mGeneGenerator.getLevel() > mReverseColorLevel)
                {
                    mNowColor = mWhite;
                }
            }
            mIsActive = true;
            mIsNext = false;
            mNextObject.SetActive(false);
            // Rotation about z, taken from the generator's current angle.
            transform.eulerAngles = Vector3.forward * mGeneGenerator.RotationAngle;  // 方向設定
            // Applied at once so the node does not keep showing the Awake colour for a frame.
            foreach (SpriteRenderer renderer in mNodeSpriteRenderer)
                renderer.color = mNowColor;                                     // 色の設定
        }

        public void setActivate()
        {
            mIsNext = true;                 // 次のノードかどうか
            mNextObject.SetActive(true);    // Nextオブジェクトの表示

            // Outside the InGame scene the tap guide is hidden.
            if (SceneManager.NowScene != SceneManager.eSceneName.InGame)
            {
                mTapGuideObject.SetActive(false);
            }

            // Fixed-width text: a LineNumber of 7 shows 07, and a node count of 42 shows 042.
            mLineNum.SetNumber(Singleton<GameManager>.I.LineNumber.ToString("00"));
            mNodeNum.SetNumber(Singleton<ScoreManager>.I.Param.Node.ToString("000"));

            foreach (SpriteRenderer renderer in mNodeSpriteRenderer)
            {
                renderer.sortingOrder = mActiveOrder;           // 優先オーダーをスプライトレンダラを持つオブジェクト全てに適用
            }
            // The additive child is not in the snapshot array, so its order is set here.
            if (mAdditiveSprite)
            {
                mAdditiveSprite.GetComponent<SpriteRenderer>().sortingOrder = mActiveOrder;
            }
            transform.localScale = mActiveScale;                // アクティブなときのスケール
        }

        //-----------------------------------------------------------
        // アクティブ解除
        // 通過点のアクセサーから
        //-----------------------------------------------------------
        public void setInactive()
        {
            // Plays the node object's animator, which must carry a TransformAnimator.
            mNodeObject.GetComponent<TransformAnimator>().Play();

            // With both flags false, updateColor heads for the inactive goal and LateUpdate skips
            // this node.
            mIsActive = false;
            mIsNext = false;

            foreach (SpriteRenderer renderer in mNodeSpriteRenderer)
            {
                renderer.sortingOrder = mInactiveOrder;         // 優先オーダーをスプライトレンダラを持つオブジェクト全てに適用
            }
            if (mAdditiveSprite)
            {
                mAdditiveSprite.GetComponent<SpriteRenderer>().sortingOrder = mInactiveOrder;
            }
            transform.localScale = Vector3.one;                 // アクティブな時のスケールから戻す
        }

        //-----------------------------------------------------------
        // 現在の色を更新する
        //-----------------------------------------------------------
        private void updateColor()
        {
            Color setColor = mNowColor;
            // An active node that is not next eases toward the gray for its level.
            if (mIsActive && !mIsNext)      // 次のノードが出たらもとに戻す
            {
                int level = mGeneGenerator.getLevel();
                Color goalColor = mGray[0];
                if (mGray.Length > level)
                {
                    goalColor = mGray[level];
                }
                setColor = Color.Lerp(mNowColor, goalColor, mColorChangeSpeed * Time.deltaTime); // 現在の色更新
                mNowColor = setColor;
            }
            else
            {
                // Goals: a next node goes black below mReverseColorLevel and white at or above it,
                // and an inactive node does the reverse; for example, level 0 with threshold 1
                // gives black for the next node and white for inactive ones.
                bool isReverse = true;
                if (mGeneGenerator.getLevel() >= mReverseColorLevel)
                {
                    isReverse = !isReverse;
                }
                if (!mIsActive)
                {
                    isReverse = !isReverse;
                }
                Color goal = mWhite;
                if (isReverse)
                {
                    goal = mBlack;
                }
                setColor = Color.Lerp(mNowColor, goal, mColorChangeSpeed * Time.deltaTime); // 現在の色更新
                mNowColor = setColor;
            }
            // Only the snapshot renderers are coloured.
            foreach (SpriteRenderer renderer in mNodeSpriteRenderer)
                renderer.color = setColor;                                          // 実際の描画色を変更
        }

        //-----------------------------------------------------------
        // 判定範囲チェック:消えたかどうか
        //-----------------------------------------------------------
        private bool checkRange()
        {
            // Returns true while the node's world z is at or below the camera manager's MaxZRange,
            // and false once it lies farther.
            if (Singleton<CameraManager>.I.MaxZRange < this.transform.position.z)
            {
                return false;
            }
            return true;
        }

        //-----------------------------------------------------------
        // 更新
        //-----------------------------------------------------------
        void Update()
        {
            // Pause freezes the colour, touches and delete animation alike.
            if (SceneManager.NowScene == SceneManager.eSceneName.Pause)
                return;

            // A deleting node skips all colour and touch work.
            if (mIsDelete)
            {
                this.updateDelete();
                return;
            }

            // 色更新
            this.updateColor();

            // アクティブでないときは判定しない
            if (!mIsActive)
                return;

            // タッチ更新
            this.updateTouches(false);
        }
        //-----------------------------------------------------------
        // 更新
        //-----------------------------------------------------------
        void LateUpdate()
        {
            // 他の更新を待つ
            if (SceneManager.NowScene != SceneManager.eSceneName.InGame) { return; }

            //タッチ更新
            if (!mIsActive || mIsDelete) { return; }
            // Runs after every Update of the frame, so a node hit this frame has already cleared
            // mIsActive through setInactive and is not counted as a miss.
            this.updateTouches(true);
        }

        private void updateDelete()
        {
            // Destroy takes effect at the end of the frame, so the scale below is still applied
            // this frame.
            if (mDeleteTimer.update())
            {
                Destroy(gameObject);
            }

            // X and y follow the two curves at the timer's rate, while z stays at 1.
            Vector3 setScale = Vector3.right * mDeleteHorizontalScale.Evaluate(mDeleteTimer.mTimeRate)
                              + Vector3.up * mDeleteVerticalScale.Evaluate(mDeleteTimer.mTimeRate)
                              + Vector3.forward;
            transform.localScale = setScale;
        }

        //-----------------------------------------------------------
        // ミス報告ヘの消去命令
        // 一定時間消失ベクトルを適用した後に消滅
        //-----------------------------------------------------------
        public void setDelete()
        {
            // From now on Update runs only updateDelete.
            mIsDelete = true;
            // 分解した後、タイマーで回す
            TransformAccelerator[] accelerators = mNextObject.GetComponentsInChildren<TransformAccelerator>();
            foreach (var acce in accelerators)
            {
                // Each child accelerator gets a random push: with 300, every axis falls between
                // -300 and 300. After it starts playing, it is handed to the generator as garbage.
                acce.SetAccelaratePosition(new Vector3(Random.Range(-mGarbageVelocity, mGarbageVelocity),
                                                           Random.Range(-mGarbageVelocity, mGarbageVelocity), Random.Range(-mGarbageVelocity, mGarbageVelocity)));
                acce.SetAccelarateRotation(new Vector3(Random.Range(-mGarbageTorque, mGarbageTorque),
                                                           Random.Range(-mGarbageTorque, mGarbageTorque), Random.Range(-mGarbageTorque, mGarbageTorque)));
                acce.Play();
                mGeneGenerator.addGarbage(acce.gameObject);
            }
        }

        //-----------------------------------------------------------
        // タッチの更新とアクティブ化
        // タッチがあったら次のノードをアクティブ化
        // そうでなかったらミス判定
        //-----------------------------------------------------------
        private void updateTouches(bool isMissCheck)
        {
            // No touch is processed while the options keyboard is open.
            if (Singleton<OptionManager>.I.IsKeyboardOpened())
            {
                return;
            }
            TapInfo[] taps = InputManager.I.getTouches();
            if (taps.Length > 0)
            {
                foreach (var touch in taps)
                {
                    // Only touches that isDown reports for their finger are tested, and the break
                    // below ends the loop at the first such touch, whether it hits or not.
                    if (InputManager.I.isDown(touch.fingerID))
                    {

                        // The Vector2 conversion drops screen depth, so the distance test is
                        // two-dimensional.
                        Vector2 screenJunctionPos = Camera.main.WorldToScreenPoint(this.transform.position);
                        // The hit must be strictly inside the radius: with 100, a tap 60 px across
                        // and 80 px up is exactly 100 away and does not count.
                        if (Vector3.Magnitude(touch.position - screenJunctionPos) < mTapArea)
                        {
                            if (isMissCheck)
                            {
                                // A miss applies damage through the generator, locks the finger
                                // and adds a miss tap to the score.
                                mGeneGenerator.setDamage(true);
                                InputManager.I.setLock(touch.fingerID);
                                Singleton<ScoreManager>.I.AddMissTap();
                            }
                            else
                            {
                                //アクティブかチェック
                                if (!mIsNext)
                                {
                                    // An active node that is not next leaves the whole tap pass on
                                    // a hit, so the remaining touches are skipped.
                                    return;
                                }
                                if (SceneManager.NowScene != SceneManager.eSceneName.InGame)
                                {
                                    // Before the game starts, a hit on the next node tries
                                    // GameManager.GameStart; if that fails the loop stops, and
                                    // otherwise generation starts from this node with the start
                                    // sound.
                                    if (!Singleton<GameManager>.I.GameStart())
                                    {
                                        break;
                                    }
                                    mGeneGenerator.startGeneration(this.gameObject);
                                    Sound.Play(SE.Start);
                                }
                                else
                                {
                                    // In game, the node set's own tap sound plays.
                                    Sound.Play(mTapSound);
                                }
                                // The scene is checked again after GameStart; if it is still not
                                // InGame, the hit ends here without deactivation or a next node.
                                if (SceneManager.NowScene != SceneManager.eSceneName.InGame)
                                {
                                    Debug.Log("GeneJunction.cs updateTouches : Unexpected Scene - TouchProsess interrupted", this);
                                    return;
                                }
                                // Deactivating before generateNext keeps this node out of this
                                // frame's miss pass.
                                this.setInactive();                             // 自分を非アクティブにして
                                mGeneGenerator.generateNext(this.gameObject, false); // ネクスト
                                // Once the threshold is reached, the combo object is unparented so
                                // it outlives the node, then moved to the same screen point at
                                // mComboZDepth in front of the GUI camera.
                                if (mGeneGenerator.getCombo() >= mDispComboThreshold)// コンボオブジェクトを表示するコンボ数に達したら表示
                                {
                                    // 表示
                                    mComboObject.SetActive(true);
                                    // カメラから見て一定距離前に設置
                                    mComboObject.transform.parent = null;
                                    Vector3 comboPos = Singleton<CameraManager>.I.camera.WorldToScreenPoint(mComboObject.transform.position);
                                    comboPos.z = mComboZDepth;
                                    comboPos = Singleton<GUICameraManager>.I.camera.ScreenToWorldPoint(comboPos);
                                    mComboObject.transform.position = comboPos;
                                    // 向き修正
                                    mComboObject.transform.eulerAngles = Vector3.zero;
                                    // Cleared so later code on this node no longer touches the
                                    // detached object.
                                    mComboObject = null; // 親ノードの子、ではなくなったのでここに追加
                                }
                                // The finger is locked after a successful hit, just as after a
                                // miss.
                                InputManager.I.setLock(touch.fingerID);
                            }
                        }
                        break;
                    }
                }
                return;
            }
        }
    }
}
