/*
 * Makes a mesh drift and spin. It sways sideways on a sine wave around its start position and
 * rotates about its x axis at a speed that eases toward a random target. Every few seconds
 * TorqueChange picks a new target speed, direction, interval and sway speed. While CameraManager
 * reports a move distance rate of at least 0.5, or after WaveAccel is called, rotation runs thirty
 * times faster until the acceleration timer runs out.
 */
using System;
using UnityEngine;

namespace oblera
{
    public class NoiseControl : MonoBehaviour
    {
        public float ShakeValue;
        public float RotateValue = 1.0f;
        public float RotateValue_Target;

        public float TorqueTimeMin = 4.0f;
        public float TorqueTimeMax = 9.0f;

        public float TorqueValueMin = 3.0f;
        public float TorqueValueMax = 7.0f;

        public float ShakeSpeedMin = 1.0f;
        public float ShakeSpeedMax = 3.0f;

        public float RotateChangeSpeed = 3.0f / 100.0f;

        private Vector3 BasePosition;

        private float AccelTimer;
        private float AccelTimeValue = 0.1f;

        private float TorqueTimer;

        private bool AccelFlg;

        private float ShakeSpeed;

        // Use this for initialization
        void Start()
        {
            ShakeValue = 0.0f;

            AccelTimer = 0.0f;

            BasePosition = transform.localPosition;

            //Mesh情報の変更
            GetComponent<MeshFilter>().mesh.SetIndices(GetComponent<MeshFilter>().mesh.triangles, MeshTopology.Lines, 0);

        }

        // Update is called once per frame
        void Update()
        {
            AccelTimer -= Time.deltaTime;
            // Acceleration switches off only when the countdown reaches zero; WaveAccel keeps
            // refilling it every frame while the camera condition holds.
            if (AccelFlg == true && AccelTimer <= 0.0f)
            {
                AccelFlg = false;
                AccelTimer = 0.0f;
            }

            if (CameraManager.I.getMoveDistanceRate() >= 0.5f)
            {
                WaveAccel();
            }

            Shake();
            Torque();

            TorqueTimer -= Time.deltaTime;
            // TorqueTimer starts at zero, so TorqueChange runs in the first frame; until then
            // ShakeSpeed is zero and that frame has no sway.
            if (TorqueTimer <= 0.0f)
            {
                TorqueChange();
            }

        }

        private void Shake()
        {
            Vector3 Pos = Vector3.zero;

            ShakeValue += Time.deltaTime * ShakeSpeed;

            // Sway amplitude is 0.1 local units; ShakeValue keeps growing, and the sine wraps it.
            Pos.x = Mathf.Sin(ShakeValue) / 10.0f;

            transform.localPosition = BasePosition + Pos;

        }

        private void Torque()
        {

            // Easing is per frame, not per second: going from 1.0 to a target of -0.5 at 0.03 per
            // frame takes 50 frames.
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

            if (AccelFlg == true)
            {
                // Rotate takes degrees, so RotateValue is degrees per frame; during acceleration a
                // value of 0.5 becomes 15.
                transform.Rotate(RotateValue * 30.0f, 0, 0);
            }
            else
            {
                transform.Rotate(RotateValue, 0, 0);
            }

        }

        private void TorqueChange()
        {
            // The default range of 3 to 7, divided by 10, gives a magnitude of 0.3 to 0.7.
            RotateValue_Target = UnityEngine.Random.Range(TorqueValueMin, TorqueValueMax) / 10;
            // The integer overload excludes the upper bound, so R is 0 or 1, an even chance for
            // each sign.
            int R = UnityEngine.Random.Range(0, 2);

            if (R == 1)
            {
                RotateValue_Target *= -1;
            }

            TorqueTimer = UnityEngine.Random.Range(TorqueTimeMin, TorqueTimeMax);

            ShakeSpeed = UnityEngine.Random.Range(ShakeSpeedMin, ShakeSpeedMax);

        }

        public void WaveAccel()
        {
            AccelFlg = true;
            AccelTimer = AccelTimeValue;
        }
        public void WaveAccel(float Time)
        {
            AccelFlg = true;
            AccelTimer = Time;
        }

        public void SetColor(Color Set)
        {
            // Sets the shader property "_ColorX" on the material this renderer uses.
            GetComponent<Renderer>().material.SetColor("_ColorX", Set);
        }
    }
}
