/*
 * Stores node sprite sets and remembers the chosen one in PlayerPrefs. Initialize loads the saved
 * index, setNodeSet saves a new index between 0 and NodePattern-1, and getNodeSet returns that
 * set, or null when the index is past the array.
 */
using UnityEngine;
namespace oblera{
/// <summary>
///		タマゴ、ノードデータなどの情報テーブル
/// </summary>

/// <summary>
/// ゲーム中の、Nodeスプライトのパターンとサウンドをまとめるクラス
/// </summary>
[System.Serializable]
public class NodeSet
{
	public Sprite NodeSprite;
	public Sprite NodeAdditiveSprite;
	public Sprite NodeLineAreaSprite;
	public string NodeSound;
}

public class GeneTable : ScriptableObject
{

	public int NodePattern;			//< パターン数
	public int SelectedNode;                        //< 選択されたNodeのパターン
	public NodeSet[] NodeData;			//< Nodeのスプライトの配列

	public void Initialize()
	{
		SelectedNode = PlayerPrefs.GetInt( PrefKeys.NodePattern, 0 );
	}
	public void setNodeSet(int setNum)
	{
		// Bounds come from NodePattern rather than NodeData.Length, so getNodeSet repeats the
		// check against the array.
		if( setNum < 0 || setNum >= NodePattern ){ return; }
		SelectedNode = setNum;
		PlayerPrefs.SetInt( PrefKeys.NodePattern, setNum );
	}

	public NodeSet getNodeSet(){
		if( NodeData.Length <= SelectedNode ){ return null; }
		return NodeData[SelectedNode];
	}
}
}
