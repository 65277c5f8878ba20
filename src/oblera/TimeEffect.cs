/*
 * Animates a pooled time popup. Each frame until its timer ends, the text rises by m_MoveAnime
 * times m_MoveRate and takes its colour from the increase or decrease gradient. When the timer
 * ends, the parent is deactivated, which frees the popup for the pool search in TimeEffectManager.
 * OnEnable resets the position and the timer.
 */
using UnityEngine;

namespace oblera
{
	public class TimeEffect : MonoBehaviour
	{
		//アニメーション時間
		public float		m_AnimationTime = 0.75f;

		public AnimationCurve m_Anime;
		public AnimationCurve m_MoveAnime;
		private GameTimer Timer;
		private UnityEngine.UI.Text m_Text;
		private float m_Value;

		//移動量
		private float m_MoveRate = 2.0f;


		[SerializeField, Header( "時間増加グラデーション" )]
		private Gradient m_ColorPlus;

		[Header( "時間減少グラデーション" ), SerializeField]
		private Gradient m_ColorMinus;

		void Start()
		{
			Timer = new GameTimer(m_AnimationTime);
			m_Text = this.GetComponent<UnityEngine.UI.Text>();
		}

		void Update()
		{
			Color color = m_Text.color;
			Vector3 addMove = Vector3.zero;
			if (!Timer.update())
			{
				addMove.y = m_MoveAnime.Evaluate(Timer.getTimeRate()) * m_MoveRate;
				// Zero counts as an increase.
				if( m_Value >= 0.0f )
				{
					color = m_ColorPlus.Evaluate( Timer.mTimeRate );
				}
				else
				{
					color = m_ColorMinus.Evaluate( Timer.mTimeRate );
				}
				m_Text.color = color;

				//移動はローカルに
				this.transform.localPosition += addMove;
			}
			//終わったら親優しく
			else
			{
				this.transform.parent.gameObject.SetActive(false);
			}
		}

		//アニメーションスタートだよ
		public void Init()
		{
			Color color = Color.black;
			color.a = 0;
			this.GetComponent<UnityEngine.UI.Text>().color = color;
			Timer = new GameTimer(m_AnimationTime);
		}

		//増えてるか減ってるか
		public void SetValue( float Set )
		{
			m_Value = Set;
		}

		// Publicメゾット／///////////////////////////////////////

		public void OnEnable()
		{
			this.transform.localPosition = Vector3.zero;
			Init();
		}
	}
}
