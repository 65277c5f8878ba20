/*
 * Returns the GameObjects of all Transforms beneath a component at any depth, excluding its own
 * object.
 */
using UnityEngine;
using System.Linq;

public static class ComponentExtensions {
	public static GameObject[] GetChildren(this Component self, bool includeInactive = false){
		return self.GetComponentsInChildren<Transform>(includeInactive)
			.Where(c => c != self.transform)
				.Select(c => c.gameObject)
				.ToArray();
	}
}
