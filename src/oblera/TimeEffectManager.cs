using UnityEngine;

namespace oblera
{
	/*
	 *	@fn		public void PlayEffect(float Time)	エフェクト発動
	 */
	public class TimeEffectManager : Singleton<TimeEffectManager>
	{
		void Awake()
		{
			if( this != Singleton<TimeEffectManager>.I )
			{
				Debug.Log( "TimeEffectManager.cs Awake() : TimeEffectManager is already instantiated." );
				Destroy( gameObject );
				return;
			}
		}

		void Start()
		{
		}

		void Update()
		{
		}

		//発動といたずら書き
		public void PlayEffect( float Time )
		{
			int tmp = 0;
			string text = string.Empty;
			//頭カクカクしてるの分からないように
			{//演出
				if( Time < 0.0f )
				{
					text = "<";
				}
				else
				{
					text = ";";
				}
				if( Mathf.Abs((int)Time) < 10 )
				{
					text += "0";
				}
				float absTime = Mathf.Abs( Time );
				string f2 = absTime.ToString( "f2" );
				// The tenths and hundredths are the last two characters of "f2", for example 12.34
				// gives "12.34", whatever the number of whole digits.
				text += Mathf.Abs((int)Time) + ":" + f2[ f2.Length - 2 ];
				// For a whole number such as 5 the hundredths digit is a plain "0" after the tenths.
				if( Time - (int)Time == 0 )
				{
					text += "0";
				}
				else
				{
					text += f2[ f2.Length - 1 ];
				}
			}
			//プール見つける
			tmp = SearchPool();
			//プールあったらそこ使う
			if( tmp != -1 )
			{
				this.transform.GetChild( tmp ).gameObject.SetActive( true );
				this.transform.GetChild( tmp ).transform.GetChild( 0 ).GetComponent<TimeEffect>().SetValue( Time );
				this.transform.GetChild( tmp ).transform.GetChild( 0 ).GetComponent<UnityEngine.UI.Text>().text = text;
			}
		}
		//プール見つける
		private int SearchPool()
		{
			int tmp = 0;
			int end = this.transform.childCount;
			for( tmp = 0; tmp < end; tmp++ )
			{
				if( this.transform.GetChild( tmp ).transform.GetChild( 0 ).gameObject.activeInHierarchy == false )
				{
					return tmp;
				}
			}
			return -1;
		}
	}
}
