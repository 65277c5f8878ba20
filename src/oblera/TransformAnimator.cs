/*
 * Drives position, rotation and scale from AnimationCurves sampled at the GameTimer's time rate,
 * each value times its weight. In relative mode position and rotation values add to the Start pose
 * and scale values multiply it; in absolute mode they are used as they are. When a non-looping run
 * ends, Fix sets the final or start pose before the end type stops, deactivates or destroys the
 * object. Play always restarts from time zero.
 */
using UnityEngine;

namespace oblera
{
    public class TransformAnimator : MonoBehaviour
    {
        [SerializeField, Header("アニメーション終了時に初期化するかどうか")]
        private bool mIsInitializeOnEnd;
        [SerializeField, Header("繰り返すかどうか")]
        private bool mIsLoop = true;
        [SerializeField, Header("アニメーションが終わった時の処理")]
        private OnEndType mEndType = OnEndType.Inactivate;
        [SerializeField, Header("生成された時点でアニメーションを開始する")]
        private bool mIsPlayOnAwake = true;
        [SerializeField, Header("アニメーションの時間")]
        private float mAnimationTime = 1f;

        [SerializeField]
        private AnimationCurve mXPositionCurve;
        [SerializeField]
        private AnimationCurve mYPositionCurve;
        [SerializeField]
        private AnimationCurve mZPositionCurve;
        [SerializeField]
        private AnimationCurve mXRotationCurve;
        [SerializeField]
        private AnimationCurve mYRotationCurve;
        [SerializeField]
        private AnimationCurve mZRotationCurve;
        
        [SerializeField, Header("座標を相対指定にする")]
        private bool mRelativePosition = true;
        [SerializeField, Header("回転を相対指定にする")]
        private bool mRelativeRotation = true;
        [SerializeField, Header("拡縮を相対指定にする")]
        private bool mRelativeScale = true;

        [SerializeField, Header("X座標アニメーション")]
        private float mXPositionWeight = 1f;
        [SerializeField, Header("Y座標アニメーション")]
        private float mYPositionWeight = 1f;
        [SerializeField, Header("Z座標アニメーション")]
        private float mZPositionWeight = 1f;

        /// <summary>
        /// Rotation weights default to 360, so a curve going from 0 to 1 gives one full turn in
        /// degrees; a value of 0.25 gives 90.
        /// </summary>
        [SerializeField, Header("X回転アニメーション")]
        private float mXRotationWeight = 360f;
        [SerializeField, Header("Y回転アニメーション")]
        private float mYRotationWeight = 360f;
        [SerializeField, Header("Z回転アニメーション")]
        private float mZRotationWeight = 360f;

        [SerializeField, Header("X拡縮アニメーション")]
        private float mXScaleWeight = 1f;
        /// <summary>
        /// Default scale curves stay at 1 over the whole run, so with weight 1 the scale does not
        /// change.
        /// </summary>
        [SerializeField]
        private AnimationCurve mXScaleCurve = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(1f, 1f));
        [SerializeField, Header("Y拡縮アニメーション")]
        private float mYScaleWeight = 1f;
        [SerializeField]
        private AnimationCurve mYScaleCurve = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(1f, 1f));
        [SerializeField, Header("Z拡縮アニメーション")]
        private float mZScaleWeight = 1f;
        [SerializeField]
        private AnimationCurve mZScaleCurve = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(1f, 1f));

        public enum OnEndType
        {
            DoNothing,
            Inactivate,
            Destroy,
        }

        private Vector3 mDefaultPosition;
        private Vector3 mDefaultRotation;
        private Vector3 mDefaultScale;
        private bool mIsPlay = false;
        private Transform mTransform;

        private GameTimer mTimer = new GameTimer();

        void Start()
        {
            mTransform = transform;
            mTimer.mTimeLimit = mAnimationTime;
            // Multiplying by 0 makes the base zero in absolute mode, so the curves give world
            // position and euler angles directly.
            mDefaultPosition = mTransform.position * (mRelativePosition ? 1f : 0f);
            mDefaultRotation = mTransform.eulerAngles * (mRelativeRotation ? 1f : 0f);
            // Scale is kept in both modes: the absolute curves do not add to it, and Fix with
            // mIsInitializeOnEnd returns to it.
            mDefaultScale = mTransform.localScale;

            Reset();
        }

        void Update()
        {
            if (!mIsPlay)
            {
                return;
            }
            if (mTimer.update(mIsLoop))
            {
                if (!mIsLoop)
                {
                    // Fix runs first, so after a DoNothing end the pose is either the curves'
                    // value at time 1 or the start pose, depending on mIsInitializeOnEnd.
                    Fix();
                    switch (mEndType)
                    {
                        case OnEndType.DoNothing:
                            Stop();
                            break;
                        case OnEndType.Inactivate:
                            // Reset sets mIsPlay from mIsPlayOnAwake, so if that is set the
                            // animation plays again from the start when the object is reactivated.
                            Reset();
                            gameObject.SetActive(false);
                            break;
                        case OnEndType.Destroy:
                            Destroy(gameObject);
                            break;
                    }
                    return;
                }
            }
            updateTransform();            
        }

        /// <summary>
        /// The whole pose is rebuilt from the curves each frame and nothing builds up, so it
        /// depends only on mTimeRate.
        /// </summary>
        void updateTransform()
        {
            Vector3 translate = mDefaultPosition + new Vector3(
                mXPositionCurve.Evaluate(mTimer.mTimeRate) * mXPositionWeight,
                mYPositionCurve.Evaluate(mTimer.mTimeRate) * mYPositionWeight,
                mZPositionCurve.Evaluate(mTimer.mTimeRate) * mZPositionWeight);
            Vector3 rotate = mDefaultRotation + new Vector3(
                mXRotationCurve.Evaluate(mTimer.mTimeRate) * mXRotationWeight,
                mYRotationCurve.Evaluate(mTimer.mTimeRate) * mYRotationWeight,
                mZRotationCurve.Evaluate(mTimer.mTimeRate) * mZRotationWeight);
            Vector3 scale;
            if (mRelativeScale)
            {               
                // Relative scale multiplies per axis, e.g. start (2,2,2) and curve value 0.5 with
                // weight 1 gives (1,1,1).
                scale =
                Vector3.Scale(mDefaultScale, new Vector3(
                mXScaleCurve.Evaluate(mTimer.mTimeRate) * mXScaleWeight,
                mYScaleCurve.Evaluate(mTimer.mTimeRate) * mYScaleWeight,
                mZScaleCurve.Evaluate(mTimer.mTimeRate) * mZScaleWeight));
            }
            else
            {
                scale = new Vector3(
                mXScaleCurve.Evaluate(mTimer.mTimeRate) * mXScaleWeight,
                mYScaleCurve.Evaluate(mTimer.mTimeRate) * mYScaleWeight,
                mZScaleCurve.Evaluate(mTimer.mTimeRate) * mZScaleWeight); ;
            }

            mTransform.position = translate;
            mTransform.eulerAngles = rotate;
            mTransform.localScale = scale;
        }

        void Fix()
        {
            if (mIsInitializeOnEnd)
            {
                // 各値を初期値に初期化.
                mTransform.position  = mDefaultPosition;
                mTransform.eulerAngles = mDefaultRotation;
                mTransform.localScale = mDefaultScale;
            }
            else
            {
                // 最終アニメーションフレームのmTimeRateを1.0に設定.
                mTimer.mTimeRate = 1f;
                updateTransform();
            }
        }

        /// <summary>
        /// Needs Start to have run, since updateTransform uses mTransform and the saved pose.
        /// </summary>
        public void Reset()
        {
            mTimer.mTimeCnt = 0f;
            mIsPlay = mIsPlayOnAwake;

            // アニメーション開始するなら, 1フレーム目を描画.
            if (mIsPlayOnAwake)
            {
                updateTransform();
            }
        }

        public void Play()
        {
            // mIsPlay is set after Reset, so Play starts even when mIsPlayOnAwake is off.
            Reset();
            mIsPlay = true;
        }

        public void Stop()
        {
            mIsPlay = false;
        }
    }
}
