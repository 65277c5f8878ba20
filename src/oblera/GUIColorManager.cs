/*
 * Recolours a registered list of UI elements between a main and a sub colour. ChangeColor() swaps
 * which colour is the start and which is the target, then resets a GameTimer. Each UpdateColor()
 * call evaluates the animation curve at the timer's rate, blends the pair, writes the result to
 * every entry and advances the timer. ChangeColor(bool) applies main or sub at once instead.
 * Reverse entries get the opposite colour, only Text and aspect-preserving Image components
 * change, alpha is always kept, and children are included on request.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace oblera {
	/// <summary>
	/// Guiの色を管理するクラス
	/// GUIObject構造体にオブジェクトを入れて管理するクラス
	/// </summary>
	public class GUIColorManager : Singleton<GUIColorManager>
	{
		/// <summary>
		/// Entries whose Object is null are skipped silently.
		/// </summary>
		[SerializeField]
		[HideInInspector]
		private List<GUIObject> m_Objects = new List<GUIObject>();

		[SerializeField]
		private Color m_MainColor = Color.white;
		[SerializeField]
		private Color m_SubColor = Color.black;
		[SerializeField]
		private AnimationCurve m_AnimationCurve ;
		/// <summary>
		/// Created in Awake, or lazily in UpdateColor, from m_ChangeTime.
		/// </summary>
		private GameTimer m_Timer;
		[SerializeField]
		private float m_ChangeTime;
		
		private Color m_NowColor;

		private Color m_ReverseColor;

		private Color m_StartColor;

		private Color m_ChangeColor;


		public submit.TwitterButton m_twitterButton;
		
		// ------------------------------------------------------------------
		void Awake()
		{		
			if( m_Timer == null )
			{
				m_Timer = new GameTimer( m_ChangeTime );
			}
			
			// Starts from main heading to sub; the first ChangeColor call flips this pair.
			m_StartColor = m_MainColor;
			m_ChangeColor = m_SubColor;
		}
		// ------------------------------------------------------------------
		void Update () 
		{
		
		}

		/// <summary>
		/// ボタンを押したときに、StartのをEnd、EndのをStartに代入して
		/// Timerをリセットする
		/// </summary>
		public void ChangeColor()
		{
			// While the twitter button reports m_IsReleased, presses are ignored and the colours
			// do not toggle.
			if( m_twitterButton != null && m_twitterButton.m_IsReleased ) {
				return;
			}
			
			// After Awake the pair is start=main, change=sub. One press gives start=sub,
			// change=main, and the next press swaps back.
			if( m_StartColor == m_SubColor ) 
			{
				m_StartColor = m_MainColor;
				m_ChangeColor = m_SubColor;
			}
			else 
			{
				m_StartColor = m_SubColor;
				m_ChangeColor = m_MainColor;
			}
			m_Timer.reset();
		}
		/// <summary>
		/// Instant path: no timer or curve is used, and the start/target pair of the animated path
		/// is left unchanged.
		/// </summary>
		public void ChangeColor( bool normal )
		{
			var color = normal ? m_MainColor : m_SubColor;
			UpdateColor( color );
		
		}

		/// <summary>
		///  カラーを更新
		/// </summary>
		public void UpdateColor()
		{
			if( m_Timer == null )
			{
				m_Timer = new GameTimer( m_ChangeTime );
			}
			// m_animationCurveを元に補完率を設定して更新
			float timeRate = m_AnimationCurve.Evaluate(m_Timer.mTimeRate);
			// MainColorからSubColorへ
			m_NowColor = Color.Lerp( m_ChangeColor, m_StartColor, timeRate);
			// SubColorからMainColorへ
			m_ReverseColor = Color.Lerp( m_StartColor, m_ChangeColor, timeRate );
			
			// With a curve running from 0 to 1, after one press m_NowColor moves from main at rate
			// 0 to sub at rate 1, and m_ReverseColor does the opposite.
			m_Objects.ForEach((GUIObject objs) =>
			                  {
				// Null entries return early, so they do not stop the rest of the list.
				if( objs.Object == null )
				{
					return;
				}
				// 色を代入
				if( objs.Object.GetComponent<Text>() )
				{
					if( !objs.IsChangeReverse )
					{
						// m_NowColor is shared by all entries, so each target's own alpha is
						// copied in just before assignment and only RGB is applied.
						m_NowColor.a = objs.Object.GetComponent<Text>().color.a;
						objs.Object.GetComponent<Text>().color = m_NowColor;
					}
					else
					{
						m_ReverseColor.a = objs.Object.GetComponent<Text>().color.a;
						objs.Object.GetComponent<Text>().color = m_ReverseColor;
					}
				}
				else if( objs.Object.GetComponent<Image>() )
				{
					// An Image is recoloured only when preserveAspect is set; other images keep
					// their colour.
					if( objs.Object.GetComponent<Image>().preserveAspect )
					{
						if( !objs.IsChangeReverse )
						{
							m_NowColor.a = objs.Object.GetComponent<Image>().color.a;
							objs.Object.GetComponent<Image>().color = m_NowColor;
						}
						else
						{
							m_ReverseColor.a = objs.Object.GetComponent<Image>().color.a;
							objs.Object.GetComponent<Image>().color = m_ReverseColor;
						}
					}
				}
				// Children use the parent entry's reverse flag, and a child with Text is not also
				// checked for Image.
				if( objs.IsChangeChildren )
				{
					var children = objs.Object.GetChildrenAll( true );
					foreach( var child in children )
					{
						if( child.GetComponent<Text>() )
						{
							if( !objs.IsChangeReverse )
							{
								m_NowColor.a = child.GetComponent<Text>().color.a;
								child.GetComponent<Text>().color = m_NowColor;
							}
							else
							{
								m_ReverseColor.a = child.GetComponent<Text>().color.a;
								child.GetComponent<Text>().color = m_ReverseColor;
							}
						}
						else if( child.GetComponent<Image>() )
						{
							if( child.GetComponent<Image>().preserveAspect )
							{
								if( !objs.IsChangeReverse )
								{
									m_NowColor.a = child.GetComponent<Image>().color.a;
									child.GetComponent<Image>().color = m_NowColor;
								}
								else
								{
									m_ReverseColor.a = child.GetComponent<Image>().color.a;
									child.GetComponent<Image>().color = m_ReverseColor;
								}
							}
						}
					}
				}
			});
			
			// 更新
			m_Timer.update();
		}

		private void UpdateColor( Color color )
		{

			// 指定した色とを逆の色を代入するために...
			m_NowColor = color;
			
			// Reverse is the other one of the main and sub colours.
			m_ReverseColor = ( color == m_MainColor ) ? m_SubColor : m_MainColor;
			
			// Applies the same per-entry rules as the animated UpdateColor: null entries skipped,
			// alpha kept, reverse flag, preserveAspect gate and optional children.
			m_Objects.ForEach((GUIObject objs) =>
			{
				if( objs.Object == null )
				{
					return;
				}
				// 色を代入
				if( objs.Object.GetComponent<Text>() )
				{
					if( !objs.IsChangeReverse )
					{
						m_NowColor.a = objs.Object.GetComponent<Text>().color.a;
						objs.Object.GetComponent<Text>().color = m_NowColor;
					}
					else
					{
						m_ReverseColor.a = objs.Object.GetComponent<Text>().color.a;
						objs.Object.GetComponent<Text>().color = m_ReverseColor;
					}
				}
				else if( objs.Object.GetComponent<Image>() )
				{
					if( objs.Object.GetComponent<Image>().preserveAspect )
					{
						if( !objs.IsChangeReverse )
						{
							m_NowColor.a = objs.Object.GetComponent<Image>().color.a;
							objs.Object.GetComponent<Image>().color = m_NowColor;
						}
						else
						{
							m_ReverseColor.a = objs.Object.GetComponent<Image>().color.a;
							objs.Object.GetComponent<Image>().color = m_ReverseColor;
						}
					}
				}
				if( objs.IsChangeChildren )
				{
					var children = objs.Object.GetChildrenAll( true );
					foreach( var child in children )
					{
						if( child.GetComponent<Text>() )
						{
							if( !objs.IsChangeReverse )
							{
								m_NowColor.a = child.GetComponent<Text>().color.a;
								child.GetComponent<Text>().color = m_NowColor;
							}
							else
							{
								m_ReverseColor.a = child.GetComponent<Text>().color.a;
								child.GetComponent<Text>().color = m_ReverseColor;
							}
						}
						else if( child.GetComponent<Image>() )
						{
							if( child.GetComponent<Image>().preserveAspect )
							{
								if( !objs.IsChangeReverse )
								{
									m_NowColor.a = child.GetComponent<Image>().color.a;
									child.GetComponent<Image>().color = m_NowColor;
								}
								else
								{
									m_ReverseColor.a = child.GetComponent<Image>().color.a;
									child.GetComponent<Image>().color = m_ReverseColor;
								}
							}
						}
					}
				}
			});
		}
	}
}
