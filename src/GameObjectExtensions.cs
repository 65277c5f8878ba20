/*
 * Lists a GameObject's descendants in two ways: GetChildrenAll walks the whole hierarchy below it,
 * and GetChildren returns only direct children in sibling order.
 */
using UnityEngine;
using System.Linq;

public static class GameObjectExtensions {
	public static GameObject[] GetChildrenAll(this GameObject self, bool includeInactive = false){
		return self.GetComponentsInChildren<Transform>(includeInactive)
			.Where(c => c != self.transform)
				.Select(c => c.gameObject)
				.ToArray();
	}
	public static GameObject[] GetChildren(this GameObject self, bool includeInactive = false){
		int childCnt =  self.transform.childCount;
		// The array is sized to childCount, so a childless object yields an empty array rather
		// than null.
		GameObject[] children =   new GameObject[childCnt];
		for(int i = 0; i < childCnt; ++i){
			children[i] = self.transform.GetChild(i).gameObject;
		}
		return children;
	}
}
