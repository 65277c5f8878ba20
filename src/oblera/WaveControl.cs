/*
 * Sways the object side to side and spins it about y at a speed that drifts toward a random
 * target. Every few seconds it picks a new target, sign and sway speed. While the camera manager's
 * move distance rate is at least 0.5 the spin runs thirty times faster. The boost lasts
 * AccelTimeValue seconds after the last trigger.
 */
using UnityEngine;

namespace oblera
{
    public class WaveControl : MonoBehaviour
    {
        public Material mWaveMat;

        public float RotateValue = 1.0f;
        public float TorqueTimeMin = 4.0f;
        public float TorqueTimeMax = 9.0f;
        public float TorqueValueMin = 3.0f;
        public float TorqueValueMax = 7.0f;
        public float ShakeSpeedMin = 1.0f;
        public float ShakeSpeedMax = 3.0f;
        public float RotateChangeSpeed = 0.03f;

        public float ShakeValue;
        public float RotateValue_Target;
        private Vector3 BasePosition;

        private float AccelTimer;
        private float TorqueTimer;
        private bool AccelFlg;
        private float ShakeSpeed;
        private float AccelTimeValue = 0.1f;

        void Start()
        {
            ShakeValue = 0.0f;
            AccelTimer = 0.0f;
            BasePosition = transform.localPosition;
        }

        void Update()
        {
            AccelTimer -= Time.deltaTime;
            if (AccelFlg && (AccelTimer <= 0.0f))
            {
                AccelFlg = false;
                AccelTimer = 0.0f;
            }

            if (oblera.Singleton<oblera.CameraManager>.I.getMoveDistanceRate() >= 0.5f)
            {
                WaveAccel();
            }

            Shake();
            Torque();

            // TorqueTimer starts at zero, so the first frame already picks a target; until then
            // ShakeSpeed is zero and the sway stands still.
            TorqueTimer -= Time.deltaTime;
            if (TorqueTimer <= 0.0f)
            {
                TorqueChange();
            }
        }

        void Shake()
        {
            Vector3 tmp = Vector3.zero;
            ShakeValue += Time.deltaTime * ShakeSpeed;
            // Sine of the running phase over 10 keeps x within 0.1 units either side of
            // BasePosition; the phase grows by ShakeSpeed radians per second.
            tmp.x = Mathf.Sin(ShakeValue) / 10.0f;
            transform.localPosition = BasePosition + tmp;
        }

        void Torque()
        {
            // RotateValue steps by RotateChangeSpeed per frame and snaps to the target rather than
            // passing it, e.g. 0.3 to -0.5 at 0.03 takes 27 frames.
            if (RotateValue_Target > RotateValue)
            {
                RotateValue += RotateChangeSpeed;
                if (RotateValue_Target < RotateValue)
                {
                    RotateValue = RotateValue_Target;
                }
            }
            if (RotateValue_Target < RotateValue)
            {
                RotateValue -= RotateChangeSpeed;
                if (RotateValue_Target > RotateValue)
                {
                    RotateValue = RotateValue_Target;
                }
            }

            // Rotation is in degrees per frame, so the spin rate follows frame rate; boosted
            // frames turn 30 times as far.
            if (AccelFlg)
            {
                transform.Rotate(0.0f, RotateValue * 30.0f, 0.0f);
            }
            else
            {
                transform.Rotate(0.0f, RotateValue, 0.0f);
            }
        }

        void TorqueChange()
        {
            // 3 to 7 over 10 gives 0.3 to 0.7 degrees per frame; Random.Range(0, 2) returns 0 or
            // 1, choosing the sign.
            RotateValue_Target = UnityEngine.Random.Range(TorqueValueMin, TorqueValueMax) / 10.0f;
            if (UnityEngine.Random.Range(0, 2) == 1)
            {
                RotateValue_Target *= -1.0f;
            }
            TorqueTimer = UnityEngine.Random.Range(TorqueTimeMin, TorqueTimeMax);
            ShakeSpeed = UnityEngine.Random.Range(ShakeSpeedMin, ShakeSpeedMax);
        }

        public void WaveAccel()
        {
            AccelFlg = true;
            AccelTimer = AccelTimeValue;
        }

        /// <summary>
        /// Inside this overload the parameter named Time hides UnityEngine.Time.
        /// </summary>
        public void WaveAccel(float Time)
        {
            AccelFlg = true;
            AccelTimer = Time;
        }

        public void SetColor(Color Set)
        {
            // renderer.material is the per-object material copy, so other objects using the same
            // material keep their color.
            renderer.material.SetColor("_ColorX", Set);
        }
    }
}
