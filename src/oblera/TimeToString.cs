/*
 * Shows m_Time in the Text component every frame, using a custom numeric format, or shows "-.--"
 * while Error is set.
 */
using UnityEngine;
using UnityEngine.UI;

namespace oblera
{
	public class TimeToString : MonoBehaviour
	{
		//--------------
		//メンバ.
		//--------------
		[SerializeField, Header( "時間" )]
		private float m_Time;

		private Text m_Text;

		[SerializeField, Header( "整数(桁数)" ), Range( 1, 10 )]
		private int m_Integers = 2;

		[SerializeField, Header( "少数(桁数)" ), Range( 0, 10 )]
		private int m_Decimals = 2;

		[SerializeField, Header( "限界桁数の空きスペースを\"0\"で埋める？" )]
		private bool m_IsForewordZero = true;

		//イグニッション前は"-.--"表示.
		private bool m_IsError;

		/// <summary>
		/// Built once in Awake, so digit settings changed later do not affect it.
		/// </summary>
		private string m_sub_format;

		//--------------
		//Unity関数.
		//--------------
		void Awake()
		{
			// Integer digits are "0", or, without zero-fill, "#" for all but the last. So 2
			// integer and 2 decimal digits give "00.00" or "#0.00", and 5.3 shows as "05.30" or
			// "5.30".
			for ( int i = 0; i < m_Integers; ++i )
			{
				if ( !m_IsForewordZero && i != m_Integers - 1 ) m_sub_format += "#";
				else m_sub_format += "0";
			}
			m_sub_format += ".";

			for ( int i = 0; i < m_Decimals; ++i )
			{
				m_sub_format += "0";
			}
		}

		void Start()
		{
			m_Text = this.GetComponent<Text>();
		}

		void Update()
		{
			UpdateDraw();
		}

		//--------------
		//独自関数.
		//--------------
		private void UpdateDraw()
		{
			//イグニッション前.
			if ( m_IsError )
			{
				m_Text.text = "-.--";
				return;
			}

			string str = m_Time.ToString( m_sub_format );

			this.m_Text.text = str;
		}

		//--------------
		//リセット.(他クラスから呼ばれる前提)
		//--------------
		public void Reset()
		{
			m_Time = 0f;
			m_IsError = false;
		}

		//--------------
		//アクセス, プロパティ.
		//--------------
		public float Time { get { return m_Time; } set { m_Time = value; } }
		public bool Error { get { return m_IsError; } set { m_IsError = value; } }
	}
}
