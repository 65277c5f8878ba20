/*
 * Holds a serialized array of achievement entries, each pairing a name sprite with a summary
 * sprite, and returns by index an entry or a single sprite with its size.
 */
using UnityEngine;
namespace oblera{
/// <summary>
///	実績一覧クラス
///		実績リストの保存
/// </summary>
public class AchievementTable : ScriptableObject {
	[System.Serializable]
	public class AchievementParam
	{
		/// <summary>
		///		実績名
		/// </summary>
		public Sprite Name;

		/// <summary>
		///		実績概要
		/// </summary>
		public Sprite Summary;

		/// <summary>
		///		実績名のサイズ
		/// </summary>
		public Vector2 NameSize{ get { return Name.rect.size; } }

		/// <summary>
		///		実績概要のサイズ
		/// </summary>
		public Vector2 SummarySize{ get { return Summary.rect.size; } }
	}

	[SerializeField]
	private AchievementParam[]	m_Param;

	public void Initialize()
	{
	}
	public AchievementParam GetParam( int index )
	{
		if( index >= m_Param.Length ){ return null; }

		return m_Param[index];
	}
	public Sprite GetName( int index, out Vector2 size )
	{
		// An index at or past Length yields null and a zero size; negative indexes are not checked
		// here.
		if( index >= m_Param.Length ){ size = Vector2.zero; return null; }
		// The size is the sprite's rect within its texture, so a 256x64 sprite reports (256, 64).
		size = m_Param[index].NameSize;
		return m_Param[index].Name;
	}
	public Sprite GetSummary( int index, out Vector2 size )
	{
		if( index >= m_Param.Length ){ size = Vector2.zero; return null; }
		size = m_Param[index].SummarySize;
		return m_Param[index].Summary; 
	}
}
}
