/*
 * An empty PropertyAttribute subclass with no data, used only to mark a field.
 */
using UnityEngine;
 
// ソーティングレイヤー指定用の属性
class SortingLayerAttribute : PropertyAttribute
{
	public SortingLayerAttribute()
	{
	}
}
