/*
 * Tints the Image on its object: the main color at Start, then the main or sub color through
 * ChangeColor.
 */
namespace submit{
using UnityEngine;

public class sub_DockFilter : MonoBehaviour {

	[SerializeField]
	private Color m_MainColor;
	[SerializeField]
	private Color m_SubColor;

	private Color m_NowColor;
	private Color m_ReverseColor;

   

	void Start()
	{
		GetComponent<UnityEngine.UI.Image> ().color = m_MainColor;
	}

	public void ChangeColor(bool normal)
	{
		var color = normal ? m_MainColor : m_SubColor;

		UpdateColor (color);
	}

	void UpdateColor(Color color)
	{
		m_NowColor = color;
		// m_NowColor records the last tint applied; the Image is fetched again on each call.
		GetComponent<UnityEngine.UI.Image> ().color = m_NowColor;
	}
}
}
