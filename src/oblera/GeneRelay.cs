/*
 * Draws the line that follows the junctions. setInitializeValues starts a two-vertex line
 * collapsed at the start point. Each addJunction snaps the growing tip to its target and appends a
 * vertex that grows from there toward the new point. Update moves only the last vertex along
 * mExpandCurve while mLineTimer runs; after setInitializeValues(A, B) and addJunction(C), for
 * example, the vertices are A, B and a tip sliding from B to C.
 */
namespace oblera
{
    using UnityEngine;

    public class GeneRelay : MonoBehaviour
    {
        private LineRenderer lRenderer;     // 通過点間を結ぶライン
        private Vector3 mLastPosition;      // 前回の場所
        private Vector3 mNextPosition;      // 次回の場所
        private int mNodes;                 // ラインの頂点数
        [Header("線が伸びる速度タイプ")]
        [SerializeField]
        private EXPAND_TYPE mExpandType;
        [Header("線の伸び方")]
        [SerializeField]
        private AnimationCurve mExpandCurve;
        /// <summary>
        /// FIXED keeps the mLineExpandTime duration, while VARIABLE resets it on each addJunction
        /// to the generator's last reaction time.
        /// </summary>
        public enum EXPAND_TYPE
        {
            FIXED,
            VARIABLE,
        }

        private GameTimer mLineTimer = new GameTimer();     // 線が伸びきるまでのタイマー
        [Header("線が伸びきるまでの時間")]
        [SerializeField]
        private float mLineExpandTime = 0.5f;               // 線の伸びる速度(定速型のとき)

        //-----------------------------------------------------------
        // 初期化
        //-----------------------------------------------------------
        private void Awake()
        {
            lRenderer = transform.GetComponent<LineRenderer>();
            // Read once in Awake, so later inspector changes do not reach the timer in FIXED mode.
            mLineTimer.mTimeLimit = this.mLineExpandTime;
        }

        public void setInitializeValues(Vector3 startPos, Vector3 endPos)
        {
            mNodes = 2;
            lRenderer.SetVertexCount(mNodes);
            lRenderer.SetPosition(0, startPos);
            lRenderer.SetPosition(1, startPos);
            this.mLastPosition = startPos;
            this.mNextPosition = endPos;
        }

        //-----------------------------------------------------------
        // 頂点の追加
        // メイン側から呼んでほしい
        //-----------------------------------------------------------
        public void addJunction(Vector3 pos)
        {
            // The else branch applies only before setInitializeValues, and it leaves the new
            // vertex at pos with nothing to grow.
            if (mNodes > 1)
            {
                lRenderer.SetPosition(mNodes - 1, mNextPosition);                               // 次の場所に設定。伸びていく処理の準備
            }
            else
            {
                mLastPosition = pos;
                mNextPosition = pos;
            }

            mNodes++;
            lRenderer.SetVertexCount(mNodes);                                               // 頂点数を増やす
            this.mLastPosition = mNextPosition;                                                 // これまで伸びきらせる
            this.mNextPosition = pos;                                                           // 次の場所を設定

            lRenderer.SetPosition(mNodes - 1, mLastPosition);                               // 終点を最後の場所へ
            // Restarting the timer begins the new tip's growth.
            this.mLineTimer.mTimeCnt = 0;                                                       // タイマーをリセット

            if (this.mExpandType == EXPAND_TYPE.VARIABLE)
            {
                this.mLineTimer.mTimeLimit = Singleton<GeneGenerator>.I.getLastReactTime();     // 最後のタップ間隔に合わせる
            }
        }

        void Update()
        {
            updateLines();
        }

        //-----------------------------------------------------------
        // ラインの更新
        // 終端の伸びのみを更新　最後の要素
        //-----------------------------------------------------------
        void updateLines()
        {
            if (!mLineTimer.update())
            {
                // The curve maps the elapsed rate to the blend, so a linear curve at rate 0.5 puts
                // the tip midway.
                lRenderer.SetPosition(mNodes - 1, Vector3.Lerp(mLastPosition, mNextPosition, mExpandCurve.Evaluate(mLineTimer.mTimeRate))); // 伸ばす
            }
        }
    }
}
