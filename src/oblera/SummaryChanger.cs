/*
 * Shows an achievement's name and summary sprites. The table is loaded from Resources in Awake,
 * and each image's RectTransform is sized to the size the table returns for that index.
 */
using UnityEngine;

using UnityEngine.UI;

namespace oblera
{
	public class SummaryChanger : MonoBehaviour
	{
		[SerializeField]
		private Image m_Label;

		[SerializeField]
		private Image m_Summary;

		private AchievementTable m_Table;

		void Awake()
		{
			m_Table = Resources.Load<AchievementTable>( "oblera/Scripts/AchievementTable" );
		}
		
		public void Change( int index )
		{
			Vector2	size;

			var	rtf = m_Label.transform as RectTransform;

			m_Label.sprite = m_Table.GetName( index, out size );
			rtf.sizeDelta = size;

			rtf = m_Summary.transform as RectTransform;
			m_Summary.sprite = m_Table.GetSummary( index, out size );
			rtf.sizeDelta = size;
		}
	}
}
