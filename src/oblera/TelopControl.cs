/*
 * Slides one banner in, holds it, slides it out and then deactivates itself, stepping through the
 * FADEIN, WAIT, FADEOUT and END states in Update with a GameTimer of m_FadeTime. Init runs from
 * Start and from OnEnable; it restarts at FADEIN and sets the height. The banner stays in WAIT
 * until TelopOut schedules or forces the fade-out, and finishing the fade-out re-enables
 * InputManager input.
 */
using UnityEngine;

namespace oblera
{
	/*
	 *	@fn public void TelopOut()
	 * 		訳：テロップ消す方
	 *	@fn public void TelopOut(float Timer)
	 * 		訳：テロップ消すの予約(at Timer)
	 */
	public class TelopControl : MonoBehaviour
	{
		private enum TelopState
		{
			FADEIN,
			WAIT,
			FADEOUT,
			END
		}

		public enum TelopType
		{
			ACHIVE,
			CREDIT
		}

		[SerializeField, Header( "縦幅" )]
		private float		m_Height = 100;

		[SerializeField]
		private AnimationCurve m_FadeAnimation;
		private TelopState m_State;
		[SerializeField]
		private Vector3 m_BottomPos;

		[SerializeField]
		private float m_FadeTime = 0.75f;
		private GameTimer m_Timer;

		private float m_FadeTimer;
		private bool m_WaitTimerFlg;

		private TelopType m_Type;

		[SerializeField]
		private RectTransform	m_BaseCanvas;

		void Awake()
		{
			m_WaitTimerFlg = false;
			m_FadeTimer = 0;
		}

		void Start()
		{
			Init();
		}

		void Update()
		{
			Singleton<OptionManager>.I.CloseKeyboard();

			switch (m_State)
			{
			case TelopState.FADEIN:
				FadeIn();
				break;
			case TelopState.WAIT:
				Wait();
				break;
			case TelopState.FADEOUT:
				FadeOut();
				break;
			}
			if( m_State == TelopState.END )
			{
				m_FadeTimer = 0;
				m_WaitTimerFlg = false;
				this.transform.gameObject.SetActive( false );
			}
		}

		void FadeIn()
		{
			// Records the current position each frame, so a TelopOut during the fade-in starts the
			// fade-out from where the banner is.
			m_BottomPos = transform.localPosition;
			Vector3 yure = Vector3.zero;
			if (!m_Timer.update())
			{
				yure.y = -m_FadeAnimation.Evaluate(m_Timer.getTimeRate()) * m_Height;
				transform.localPosition = yure;
			}
			else
			{
				m_Timer.reset();
				m_State = TelopState.WAIT;
				Vector3 pos = transform.localPosition;
				// On completion the banner snaps to minus its own rect height, and that position
				// becomes the base for the fade-out.
				pos.y = -1 * this.GetComponent<RectTransform>().rect.height;
				transform.localPosition = pos;
				m_BottomPos = pos;
			}
		}

		void Wait()
		{
			// Without a scheduled TelopOut(float), the banner waits indefinitely.
			if( m_WaitTimerFlg )
			{
				m_FadeTimer -= Time.deltaTime;
				if( m_FadeTimer < 0.0f )
				{
					m_Timer.reset();
					m_State = TelopState.FADEOUT;
				}
			}
		}

		void FadeOut()
		{
			Vector3 yure = Vector3.zero;
			if (!m_Timer.update())
			{
				// The fade-out moves the banner up from m_BottomPos by the curve value times
				// m_Height.
				yure.y = m_FadeAnimation.Evaluate(m_Timer.getTimeRate()) * m_Height;
				transform.localPosition = m_BottomPos + yure;
			}
			else
			{
				m_Timer.reset();
				m_State = TelopState.END;
				if(!InputManager.I.isEnabled)
				{
					InputManager.I.isEnabled = true;
				}
			}
		}

		//消す
		public void TelopOut()
		{
			if (m_State == TelopState.FADEOUT) { return; }
			m_Timer.reset();
			m_State = TelopState.FADEOUT;
		}
		//消す2
		public void TelopOut(float Timer)
		{
			m_WaitTimerFlg = true;
			m_FadeTimer = Timer;
		}

		private void Init()
		{
			m_Timer = new GameTimer( m_FadeTime );
			transform.localPosition = Vector3.zero;
			m_BottomPos = transform.localPosition;
			m_State = TelopState.FADEIN;
			var size = this.GetComponent<RectTransform>().sizeDelta;

			// CREDIT takes the full base canvas size and height; other types keep their width and
			// use m_Height.
			if( m_Type == TelopType.CREDIT )
			{
				size = m_BaseCanvas.sizeDelta;
				m_Height = size.y;
			}
			else
			{
				size.y = m_Height;
			}
			this.GetComponent<RectTransform>().sizeDelta = size;
		}

		public void OnEnable()
		{
			Init();
		}

		public void setType( TelopType set	){ m_Type = set; }
	}
}
