/*
 * Runs a two-pole, two-zero (biquad) IIR filter in place on the audio passing through this
 * component's OnAudioFilterRead. Awake reads the output sample rate, builds the coefficients
 * through setVariables and allocates the per-channel history. Each audio callback compares the
 * public Filter, freq, q, bw and gain with cached copies and calls setVariables when any differ.
 * setVariables dispatches on the filter kind to one routine, which derives w0 and alpha and stores
 * five coefficients already divided by a0. The sample loop then applies the difference equation,
 * giving each channel its own two-sample input and output history.
 */
using System;
using UnityEngine;

namespace c04cmn
{
    public class SoundFilterBase : MonoBehaviour
    {
        /// <summary>
        /// Selects which coefficient routine setVariables runs. LowPass, HighPass and the two
        /// shelves read q, while BandPass, Notch and Peaking read bw instead. Only the shelves and
        /// Peaking read gain.
        /// </summary>
        public enum FilterSpecies : byte
        {
            LowPass,		//ローパスフィルタ
            HighPass,		//ハイパスフィルタ
            BandPass,		//バンドパスフィルタ
            Notch,			//ノッチフィルタ
            LowShelf,		//ローシェルフフィルタ
            HighShelf,		//ハイシェルフフィルタ
            Peaking,		//ピーキングフィルタ
        };

        public FilterSpecies	Filter;				//フィルタの種類
        /// <summary>
        /// The mCurrent fields are written only by setVariables. The audio callback compares the
        /// public fields with them to detect a change, and the coefficient routines read these
        /// copies, not the public fields.
        /// </summary>
        private FilterSpecies	mCurrentFilter;		//フィルタの種類（変更判定用）
		private float 			mCurrentFreq;    	//中心周波数（カットオフ等）
		private float			mCurrentQ;        	//Q
		private float			mCurrentBw;        	//帯域幅
        /// <summary>
        /// Read as decibels: the routines turn it into a = 10^(gain/40), so gain 6 gives a ≈ 1.41
        /// and gain 0 gives a = 1.
        /// </summary>
        public float			gain;				//ゲイン（HighShelf・LowShelf・Peakingフィルタのみ）
        private float			mCurrentGain;		//ゲイン（変更判定用）
		
		private float   		mSamplerate;
		
        /// <summary>
        /// Each coefficient is stored already divided by a0, so the sample loop needs no division
        /// and treats a0 as 1.
        /// </summary>
        private float   b0a0;  //フィルタの計算用変数
        private float   b1a0;  //フィルタの計算用変数
        private float   b2a0;  //フィルタの計算用変数
        private float   a1a0;  //フィルタの計算用変数
        private float   a2a0;  //フィルタの計算用変数
        /// <summary>
        /// Indexed by channel: in1/out1 hold the previous input and output, and in2/out2 hold the
        /// ones before that.
        /// </summary>
        private float[] in1;   //フィルタの計算用変数（入力値の記録用）
        private float[] in2;   //フィルタの計算用変数（入力値の記録用）
        private float[] out1;  //フィルタの計算用変数（出力値の記録用）
        private float[] out2;  //フィルタの計算用変数（出力値の記録用）

        /// <summary>
        /// Centre or cutoff frequency in Hz. w0 = 2π·freq/samplerate, so 440 at 48000 gives w0 ≈
        /// 0.0576 rad.
        /// </summary>
        public float freq = 440.0f;
        public float q    = 1.0f;
        /// <summary>
        /// bw enters alpha through sinh(ln2/2 · bw · w0 / sin w0), so it is a width in octaves
        /// around freq.
        /// </summary>
        public float bw   = 1.0f;

        //初期化
        void Awake()
        {
			// The filter runs on the mixer's output, so w0 is taken at the output rate, not the clip's.
			mSamplerate = AudioSettings.outputSampleRate;

			// Fills the cached copies and the coefficients before the first callback, so the first
			// block is already filtered with the inspector settings.
			setVariables();

			// First sized from the clip's channel count, which needs an AudioSource with a clip.
			// The callback reallocates if the output channel count differs.
			in1  = new float[audio.clip.channels];
			in2  = new float[audio.clip.channels];
			out1 = new float[audio.clip.channels];
			out2 = new float[audio.clip.channels];
        }
        
        //クリップからオーディオのデータが取り込まれている状態
        void OnAudioFilterRead(float[] data, int channels)
        {
			// A change to any setting recomputes all five coefficients. The history arrays are
			// kept, so filtering continues without a reset.
			if(mCurrentFilter != Filter || 
			   mCurrentFreq   != freq   || 
			   mCurrentQ      != q      || 
			   mCurrentBw     != bw     ||
			   mCurrentGain   != gain   )
			{
				setVariables();
			}
            // Data is interleaved: frame i holds channels samples, so i steps by channels. The
            // output's channels can differ from the clip's (a mono clip on stereo output), so the
            // history arrays follow channels.
            if (in1.Length != channels)
            {
                in1  = new float[channels];
                in2  = new float[channels];
                out1 = new float[channels];
                out2 = new float[channels];
            }
            for (int i = 0; i < data.Length; i += channels)
            {
                for (int j=0 ; j<channels ; j++)
                {
                    // The input is saved before data[i+j] is overwritten, because the history
                    // update below still needs it.
                    float input       = data[i+j];
                    // y[n] = b0·x[n] + b1·x[n-1] + b2·x[n-2] − a1·y[n-1] − a2·y[n-2], with every
                    // coefficient already divided by a0.
                    data[i+j] = b0a0 *  input +  //入力値を変換
                                b1a0 * in1[j] +
                                b2a0 * in2[j] -
                                a1a0 * out1[j]-
                                a2a0 * out2[j];
                
                    in2[j]  = in1[j]; //入力値の更新
                    in1[j]  = input;

                    // The output history stores the filtered value, which is what makes the filter
                    // recursive.
                    out2[j] = out1[j]; //出力値の更新
                    out1[j] = data[i+j];
                }
            }
        }

		//各変数を設定
		private void	setVariables()
		{
			mCurrentFilter = Filter;
			mCurrentFreq   = freq;
			mCurrentQ      = q;	
			mCurrentBw     = bw;
			mCurrentGain   = gain;
			
			// An enum value outside the seven cases matches no branch and leaves the previous
			// coefficients in place.
			switch(mCurrentFilter)
			{
			case FilterSpecies.LowPass:
				setVariablesLowPassFilter();
				break;
			case FilterSpecies.HighPass:
				setVariablesHighPassFilter();
				break;
			case FilterSpecies.BandPass:
				setVariablesBandPassFilter();
				break;
			case FilterSpecies.Notch:
				setVariablesNotchFilter();
				break;
			case FilterSpecies.LowShelf:
				setVariablesLowShelfFilter();
				break;
			case FilterSpecies.HighShelf:
				setVariablesHighShelfFilter();
				break;
			case FilterSpecies.Peaking:
				setVariablesPeakingFilter();
				break;
			}
		}
		//ローパスフィルタのパラメータを計算
		private void	setVariablesLowPassFilter()
		{
			float w0    = 2.0f * Mathf.PI * mCurrentFreq/mSamplerate;	//カットオフ周波数から算出
            // With Q = 1 and w0 ≈ 0.0576, alpha ≈ 0.0288. A larger Q gives a smaller alpha and a
            // sharper resonance near the cutoff.
            float alpha = Mathf.Sin(w0) / (2.0f * mCurrentQ);				//係数の計算用 sinω0/2Q
			
            // b0 − b1 + b2 = 0, so a signal at half the sample rate is removed.
            float b0    =  (1.0f - Mathf.Cos(w0)) / 2.0f;	
            float b1    =   1.0f - Mathf.Cos(w0);
            float b2    =  (1.0f - Mathf.Cos(w0)) / 2.0f;
            float a0    =   1.0f + alpha;
            float a1    =  -2.0f * Mathf.Cos(w0);
            float a2    =   1.0f - alpha;
			
            // Dividing by a0 once here lets the sample loop treat a0 as 1. Every routine ends with
            // the same five divisions.
            b0a0 = b0 / a0;
            b1a0 = b1 / a0;
            b2a0 = b2 / a0;
            a1a0 = a1 / a0;
            a2a0 = a2 / a0;
		}			
			
		//ハイパスフィルタのパラメータを計算
		private void	setVariablesHighPassFilter()
		{
			float w0    = 2.0f * Mathf.PI * mCurrentFreq/mSamplerate;	//カットオフ周波数から算出
            float alpha = Mathf.Sin(w0) / (2.0f * mCurrentQ); 				//係数の計算用 sinω0/2Q
			
            // The denominator is the same as the low-pass. Here b0 + b1 + b2 = 0, so content at
            // zero frequency is removed.
            float b0    =  (1.0f + Mathf.Cos(w0)) / 2.0f;
            float b1    = -(1.0f + Mathf.Cos(w0));
            float b2    =  (1.0f + Mathf.Cos(w0)) / 2.0f;
            float a0    =   1.0f + alpha;
            float a1    =  -2.0f * Mathf.Cos(w0);
            float a2    =   1.0f - alpha;
			
            b0a0 = b0 / a0;
            b1a0 = b1 / a0;
            b2a0 = b2 / a0;
            a1a0 = a1 / a0;
            a2a0 = a2 / a0;
		}
		
		//バンドパスフィルタのパラメータを計算
		private void	setVariablesBandPassFilter()
		{
			float w0    = 2.0f * Mathf.PI * mCurrentFreq/mSamplerate;	//カットオフ周波数から算出
            // For bw 1 and w0 ≈ 0.0576, the sinh term is ≈ 0.354 and alpha ≈ 0.0204.
            float alpha = Mathf.Sin(w0) * (float) System.Math.Sinh(Mathf.Log(2.0f) / 2.0f * mCurrentBw * w0 / Mathf.Sin(w0));		//バンド幅から算出
			
            // b1 is zero and b2 = −b0, so the numerator vanishes both at zero frequency and at
            // half the sample rate.
            float b0    =  alpha;
            float b1    =  0.0f;
            float b2    = -alpha;
            float a0    =  1.0f + alpha;
            float a1    = -2.0f * Mathf.Cos(w0);
            float a2    =  1.0f - alpha;
			
            b0a0 = b0 / a0;
            b1a0 = b1 / a0;
            b2a0 = b2 / a0;
            a1a0 = a1 / a0;
            a2a0 = a2 / a0;
		}
		
		//ノッチフィルタのパラメータを計算
		private void	setVariablesNotchFilter()
		{
			float w0    = 2.0f * Mathf.PI * mCurrentFreq/mSamplerate;	//カットオフ周波数から算出
            float alpha = Mathf.Sin(w0) * (float) System.Math.Sinh(Mathf.Log(2.0f) / 2.0f * mCurrentBw * w0 / Mathf.Sin(w0));		//バンド幅から算出
			
			// The numerator roots lie on the unit circle at ±w0, so a tone at freq is cancelled.
			// The denominator, shared with the band-pass, sets the notch width.
			float b0    =  1.0f;
            float b1    = -2.0f * Mathf.Cos(w0);
            float b2    =  1.0f;
            float a0    =  1.0f + alpha;
            float a1    = -2.0f * Mathf.Cos(w0);
            float a2    =  1.0f - alpha;
			
            b0a0 = b0 / a0;
            b1a0 = b1 / a0;
            b2a0 = b2 / a0;
            a1a0 = a1 / a0;
            a2a0 = a2 / a0;
		}

		//ローシェルフフィルタのパラメータを計算
		private void	setVariablesLowShelfFilter()
		{
			float w0    = 2.0f * Mathf.PI * mCurrentFreq/mSamplerate;	//カットオフ周波数から算出
            // With gain 0, a = 1 and each b equals the matching a coefficient, so the shelf passes
            // audio unchanged.
            float a     = Mathf.Pow(10,mCurrentGain/40.0f);		//ゲインから算出
            // Unlike the other routines, alpha here leaves out sin(w0), which the coefficient
            // lines multiply in themselves.
            float alpha = Mathf.Sqrt(a) / mCurrentQ;						//係数の計算用
			
            float b0    =       a *( (a+1.0f) - (a-1.0f)*Mathf.Cos(w0) + alpha * Mathf.Sin(w0) );
            float b1    = 2.0f *a *( (a-1.0f) - (a+1.0f)*Mathf.Cos(w0)                        );
            float b2    =       a *( (a+1.0f) - (a-1.0f)*Mathf.Cos(w0) - alpha * Mathf.Sin(w0) );
            float a0    =            (a+1.0f) + (a-1.0f)*Mathf.Cos(w0) + alpha * Mathf.Sin(w0) ;
            float a1    =   -2.0f *( (a-1.0f) + (a+1.0f)*Mathf.Cos(w0)                        );
            float a2    =            (a+1.0f) + (a-1.0f)*Mathf.Cos(w0) - alpha * Mathf.Sin(w0) ;
			
            b0a0 = b0 / a0;
            b1a0 = b1 / a0;
            b2a0 = b2 / a0;
            a1a0 = a1 / a0;
            a2a0 = a2 / a0;
		}

		//ハイシェルフフィルタのパラメータを計算
		private void	setVariablesHighShelfFilter()
		{
			float w0    = 2.0f * Mathf.PI * mCurrentFreq/mSamplerate;	//カットオフ周波数から算出
            float a     = Mathf.Pow(10,mCurrentGain/40.0f);		//ゲインから算出
            float alpha = Mathf.Sqrt(a) / mCurrentQ;						//係数の計算用
			
            // Mirror of the low shelf. The signs of the (a−1)·cos(w0) terms and of the b1/a1
            // expressions swap, which moves the gain change above freq instead of below it.
            float b0    =       a *( (a+1.0f) + (a-1.0f)*Mathf.Cos(w0) + alpha * Mathf.Sin(w0) );
            float b1    =  -2.0f*a *( (a-1.0f) + (a+1.0f)*Mathf.Cos(w0)                        );
            float b2    =       a *( (a+1.0f) + (a-1.0f)*Mathf.Cos(w0) - alpha * Mathf.Sin(w0) );
            float a0    =            (a+1.0f) - (a-1.0f)*Mathf.Cos(w0) + alpha * Mathf.Sin(w0) ;
            float a1    =    2.0f*( (a-1.0f) - (a+1.0f)*Mathf.Cos(w0)                        );
            float a2    =            (a+1.0f) - (a-1.0f)*Mathf.Cos(w0) - alpha * Mathf.Sin(w0) ;
			
            b0a0 = b0 / a0;
            b1a0 = b1 / a0;
            b2a0 = b2 / a0;
            a1a0 = a1 / a0;
            a2a0 = a2 / a0;
		}
			
		//ピーキングフィルタのパラメータを計算
		private void	setVariablesPeakingFilter()
		{
			float w0    = 2.0f * Mathf.PI * mCurrentFreq/mSamplerate;	//カットオフ周波数から算出
            float alpha = Mathf.Sin(w0) * (float) System.Math.Sinh(Mathf.Log(2.0f) / 2.0f * mCurrentBw * w0 / Mathf.Sin(w0));	//バンド幅から算出
            // At gain 0, a = 1 and numerator and denominator coincide, so the stage is flat. Gain
            // above 0 raises the response at freq and gain below 0 cuts it.
            float a     = Mathf.Pow(10,mCurrentGain/40.0f);		//ゲインから算出
			
            float b0    =  1.0f + (alpha * a);
            float b1    = -2.0f * Mathf.Cos(w0);
            float b2    =  1.0f - (alpha * a);
            float a0    =  1.0f + (alpha / a);
            float a1    = -2.0f * Mathf.Cos(w0);
            float a2    =  1.0f - (alpha / a);
			
            b0a0 = b0 / a0;
            b1a0 = b1 / a0;
            b2a0 = b2 / a0;
            a1a0 = a1 / a0;
            a2a0 = a2 / a0;
		}
    }
}
