/*
 * Bobs an object upward over a short timed animation each time it is enabled, and can snap it back
 * to its starting spot. While the GameTimer runs, each frame adds the curve value at the timer's
 * rate, times m_MoveRate, to the y position. OnEnable restarts the timer; PosReset restores the
 * position stored in Start.
 */
using UnityEngine;

namespace oblera
{
    public class LevelGuide : MonoBehaviour
    {

        [SerializeField]
        private float m_AnimationTime = 0.75f;

        [SerializeField]
        private float m_MoveRate = 0.42f;
        [SerializeField]
        private AnimationCurve Animation;

        private GameTimer Timer;

        [SerializeField]
        private Vector3 m_DefaultPos;


        // Use this for initialization
        void Start()
        {
            // Overwrites any serialized value with the position the object has at Start.
            m_DefaultPos = transform.localPosition;
            Init();
        }

        // Update is called once per frame
        void Update()
        {
            Vector3 pos = Vector3.zero;

            if (!Timer.update())
            {
                // The offset is added every frame, so the total rise depends on the frame count as
                // well as on the curve.
                pos.y = Animation.Evaluate(Timer.getTimeRate()) * m_MoveRate;
                transform.localPosition += pos;
            }

        }

        public void PosReset(){
            transform.localPosition = m_DefaultPos;
        }

        private void Init()
        {
            Timer = new GameTimer(m_AnimationTime);
        }

        public void OnEnable()
        {
            // On first activation OnEnable runs before Start, so the timer is created twice then.
            Init();
        }

    }

}
