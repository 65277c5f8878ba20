/*
 * Shows m_Rate in the Text component each frame, either as a whole percentage or as a fraction
 * with two decimals.
 */
using UnityEngine;
using UnityEngine.UI;

namespace oblera
{
	[RequireComponent( typeof( Text ) )]

	public class RateToString : MonoBehaviour
	{
		//--------------
		//メンバ.
		//--------------
		[SerializeField, Header( "割合" ), Range( 0f,1f )]
		private float m_Rate;

		[SerializeField, Header( "％表示" )]
		private bool m_IsPercent = true;

		private Text m_Text;

		//--------------
		//Unity関数.
		//--------------
		void Start()
		{
			m_Text = this.GetComponent<Text>();
		}

		void Update()
		{
			UpdateDraw( m_Rate );
		}

		//--------------
		//独自関数.
		//--------------
		private void UpdateDraw( float rate )
		{
			// For 0.456 the percent form rounds 45.6 to "46%", and the plain form gives "0.46".
			string str = m_IsPercent ? ( rate * 100f ).ToString( "f0" ) : rate.ToString( "f2" );
			if ( m_IsPercent )
			{
				str += "%";
			}

			this.m_Text.text = str;
		}

		//--------------
		//リセット.(他クラスから呼ばれる前提)
		//--------------
		public void Reset()
		{
			// Only the rate is zeroed here; the text changes on the next Update.
			m_Rate = 0f;
		}

		//--------------
		//アクセス, プロパティ.
		//--------------
		public float Rate { get { return m_Rate; } set { m_Rate = value; } }
	}
}
