/*
 * Toggles the Image between two sprites on each Switch call, alternating between m_On and m_Off.
 */
using UnityEngine;

using UnityEngine.UI;

namespace oblera
{
	// スプライトの切り替え
	[RequireComponent(typeof(UnityEngine.UI.Image))]
	[RequireComponent(typeof(UnityEngine.UI.Button))]
	public class SpriteSwitch : MonoBehaviour
	{
		[SerializeField]
		private Sprite m_On;

		[SerializeField]
		private Sprite m_Off;
		
		private bool m_IsMute;

		private Image m_Image;

		void Start()
		{
			m_Image = GetComponent<Image>();
		}
	
		void Update()
		{
		}

		public void Switch()
		{
			// The flag starts false, so the first call shows m_On.
			if( m_IsMute )
			{
				m_Image.sprite = m_Off;
				m_IsMute = false;
			}
			else
			{
				m_Image.sprite = m_On;
				m_IsMute = true;
			}
		}
	}
}
