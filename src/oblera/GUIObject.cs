/*
 * Serializable inspector entry that pairs a GameObject with flags for whether a reverse changes it
 * and its children.
 */
using UnityEngine;

namespace oblera
{
	//  UI情報の配列用構造体に リバース情報 追記

	[System.Serializable]
	public struct GUIObject
	{
		public bool IsChangeReverse;
		public bool IsChangeChildren;
		public GameObject Object;
	}
}
