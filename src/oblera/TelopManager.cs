/*
 * Queues banner requests and shows them through a pool of child TelopControl objects. AddTelop
 * appends a sprite index with a wait time, and PlayTelop starts dispatch. Each Update moves at
 * most the front request onto the first inactive child, sets its name sprite and size, activates
 * it and plays a sound. Dispatch switches off once the queue is empty, so PlayTelop must follow
 * AddTelop.
 */
using UnityEngine;
using System.Collections.Generic;
namespace oblera
{
	public class TelopManager : Singleton<TelopManager>
	{
		private struct TelopData
		{
			public int Number;
			public float Time;
		};

		private List<TelopData> m_Data;
		[SerializeField]
		private float m_DefaultWaitTime = 2.0f;
		public Sprite[] m_NameSprites;
		private bool m_isPlay;

		void Awake()
		{
			if( this != Singleton<TelopManager>.I )
			{
				Debug.Log( "TelopManager.cs Awake() : TelopManager is already instantiated." );
				Destroy( gameObject );
				return;
			}
			m_Data = new List<TelopData>();
		}

		void Start()
		{
			Init();
		}

		void Update()
		{
			if( m_isPlay && m_Data.Count > 0 )
			{
				int index = SearchPool();
				// When every child is active, the request stays queued and is tried again on the
				// next frame.
				if( index >= 0 )
				{
					Transform tra = this.transform.GetChild( index ).transform;
					tra.GetChild( 0 ).GetComponent<UnityEngine.UI.Image>().sprite = m_NameSprites[ m_Data[ 0 ].Number ];
					tra.GetChild( 0 ).GetComponent<RectTransform>().sizeDelta = m_NameSprites[ m_Data[ 0 ].Number ].rect.size;
					tra.gameObject.SetActive( true );

					Sound.Play(SE.GUIPopup);

					// A time of zero or less schedules no fade-out, so that banner stays until
					// TelopOut or ClearTelop is called.
					if ( m_Data[ 0 ].Time > 0.0f )
					{
						this.transform.GetChild( index ).GetComponent<TelopControl>().TelopOut( m_Data[ 0 ].Time );
					}
					m_Data.RemoveAt( 0 );
				}
			}
			if( m_Data.Count == 0 )
			{
				m_isPlay = false;
			}
		}

		private void Init()
		{
			//テロップ、消えてないやつ消す予約
			int tmp = 0;
			int end = this.transform.childCount;
			for( tmp = 0; tmp < end; tmp++ )
			{
				// Active banners are sent into their fade-out rather than hidden at once.
				if( this.transform.GetChild( tmp ).transform.gameObject.activeInHierarchy )
				{
					this.transform.GetChild( tmp ).GetComponent<TelopControl>().TelopOut();
				}
			}

			//テロップ出す
			m_isPlay = false;
			m_Data.Clear();

		}

		//ステラスNO指定
		public void AddTelop( int Num )
		{
			TelopData data;
			data = new TelopData();
			data.Number = Num;
			data.Time = m_DefaultWaitTime;

			m_Data.Add( data );
		}

		//ステラスNO, 指定 + 時間指定
		public void AddTelop( int Num, float Time )
		{
			TelopData data;
			data = new TelopData();
			data.Number = Num;
			data.Time = Time;

			m_Data.Add( data );
		}

		//全部クリア
		public void ClearTelop()
		{
			Init();
		}

		//発動
		public void PlayTelop()
		{
			m_isPlay = true;
		}

		private int SearchPool()
		{
			int tmp = 0;
			int end = this.transform.childCount;
			for( tmp = 0; tmp < end; tmp++ )
			{
				if( this.transform.GetChild( tmp ).transform.gameObject.activeInHierarchy == false )
				{
					return tmp;
				}
			}
			return -1;
		}
	}
}
