/*
 * Moves, rotates and scales the object at fixed rates per second, starting from the pose it had at
 * Start. A GameTimer counts mAnimationTime. When it runs out without looping, the end type stops
 * the motion, resets and deactivates the object, or destroys it. With looping the motion keeps
 * adding and never returns to the start pose.
 */
using UnityEngine;

namespace oblera
{
    public class TransformAccelerator : MonoBehaviour
    {
        [SerializeField, Header("繰り返すかどうか")]
        private bool mIsLoop = true;
        [SerializeField, Header("アニメーションが終わった時の処理")]
        private OnEndType mEndType = OnEndType.Inactivate;
        [Header("生成された時点でアニメーションを開始する")]
        [SerializeField]
        private bool mIsPlayOnAwake = true;
        [SerializeField, Header("アニメーションの時間")]
        private float mAnimationTime = 1f;

        [Header("加算する座標ベクトル")]
        [SerializeField]
        private Vector3 mAcceleratePosition = Vector3.zero;
        [SerializeField, Header("加算する回転ベクトル")]
        private Vector3 mAccelerateRotation = Vector3.zero;
        [SerializeField, Header("加算するスケールベクトル")]
        private Vector3 mAccelerateScale = Vector3.zero;
        [Header("ゼロ以下のスケールを許可する")]
        [SerializeField]
        private bool mIsAllowMinusScale;

        public enum OnEndType
        {
            DoNothing,
            Inactivate,
            Destroy,
        }

        /// <summary>
        /// Pose saved at Start, restored by Reset.
        /// </summary>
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
            mDefaultPosition = mTransform.position;
            mDefaultRotation = mTransform.eulerAngles;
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
                    switch (mEndType)
                    {
                        // DoNothing stops and keeps the last pose.
                        case OnEndType.DoNothing:
                            Stop();
                            break;
                        case OnEndType.Inactivate:
                            // Reset must run while still active and before SetActive(false), so
                            // the object comes back to its start pose when reactivated; it does
                            // nothing while playing, so the run is stopped first.
                            Stop();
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

        void updateTransform()
        {
            float delt = Time.deltaTime;
            Vector3 translate = mTransform.position + mAcceleratePosition * delt;
            Vector3 rotate = mTransform.eulerAngles + mAccelerateRotation * delt;
            Vector3 scale = mTransform.localScale += mAccelerateScale * delt;
            
            // Each axis is held at zero or above, so shrinking stops at zero instead of mirroring
            // the object.
            if (!mIsAllowMinusScale)
            {
                if (scale.x < 0f)
                {
                    scale.x = 0f;
                }
                if (scale.y < 0f)
                {
                    scale.y = 0f;
                }
                if (scale.z < 0f)
                {
                    scale.z = 0f;
                }
            }

            mTransform.position = translate;
            mTransform.eulerAngles = rotate;
            mTransform.localScale = scale;
        }

        /// <summary>
        /// Start calls this, and any later call also needs mTransform and the saved pose that Start
        /// sets. Playing resumes only if mIsPlayOnAwake is set; otherwise Play is needed.
        /// </summary>
        public void Reset()
        {
            if (mIsPlay)
            {
                return;
            }
            mTimer.mTimeCnt = 0f;
            mIsPlay = mIsPlayOnAwake;

            // アニメーション前に設定していた値で初期化.
            mTransform.position = mDefaultPosition;
            mTransform.eulerAngles = mDefaultRotation;
            mTransform.localScale = mDefaultScale;

            // アニメーション開始するなら, 1フレーム目を描画.
            if (mIsPlayOnAwake)
            {
                updateTransform();
            }
        }

        /// <summary>
        /// Resumes from the current pose and timer count without resetting.
        /// </summary>
        public void Play()
        {
            mIsPlay = true;
        }

        public void Stop()
        {
            mIsPlay = false;
        }

        /// <summary>
        /// Takes effect on the next frame; the pose is not reset.
        /// </summary>
        public void SetAccelaratePosition(Vector3 accel)
        {
            mAcceleratePosition = accel;
        }

        public void SetAccelarateRotation(Vector3 accel)
        {
            mAccelerateRotation = accel;
        }

        public void SetAccelarateScale(Vector3 accel)
        {
            mAccelerateScale = accel;
        }
    }
}
