/*
 * Writes m_Number into the Text component every frame, left-padded with zeros to m_Digit digits
 * and grouped by commas every three digits from the right.
 */
using UnityEngine;
using UnityEngine.UI;

namespace oblera
{
	[RequireComponent( typeof( Text ) )]
	public class NumberToString : MonoBehaviour
	{
		//--------------
		//メンバ.
		//--------------
		[SerializeField, Range( 1, 12 ), Header( "最大桁数" )]
		private int m_Digit = 6; //XX万,億,兆.とかの単位表示はしない.

		[SerializeField, Header( "カンマ(,)表示" )]
		private bool m_IsComma = true;

		[SerializeField, Header( "数値" )]
		private int m_Number;

		[SerializeField, Range( 0, 5 ), Header( "アニメーション時間" )]
		private float m_AnimationTime;

		[SerializeField, Header( "限界桁数の空きスペースを\"0\"で埋める？" )]
		private bool m_IsForewordZero = true;

		private Text m_Text;

		private int m_Punctuation = 3;//句読点. ","の単位.

		//--------------
		//Unity関数.
		//--------------

		void Start()
		{
			m_Text = this.GetComponent<Text>();
		}

		void Update()
		{
			UpdateDraw( m_AnimationTime );
		}

		//--------------
		//独自関数.
		//--------------
		private void UpdateDraw( float animationTime = 0f )
		{
			string str = m_Number.ToString();

			//前方を"0"で埋める.
			if ( m_IsForewordZero && str.Length < m_Digit )
			{
				// For example, 1234 with m_Digit 6 gets two zeros and becomes "001234"; numbers
				// already m_Digit long or longer are left as they are.
				int n = m_Digit - str.Length;
				string forward = string.Empty;
				for ( int i = 0; i < n; ++i )
				{
					forward += "0";
				}
				str = forward + str;
			}

			if ( m_IsComma )
			{
				int n = str.Length;
				// Inserting from the right end leftwards keeps the earlier positions valid:
				// "001234" has length 6, a comma goes in at 3 to give "001,234", and the loop
				// stops at n = 3.
				while ( n > m_Punctuation )
				{
					n -= m_Punctuation;
					str = str.Insert( n, "," );
				}
			}

			this.m_Text.text = str;
		}

		//--------------
		//アクセス, プロパティ.
		//--------------
		public int Number { get { return m_Number; } set { m_Number = value; } }
	}
}
