// A stand-in for the engine: 2D box colliders, point overlap against active colliders, layers and masks.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct LayerMask
	{
		public int value;
		public static implicit operator int( LayerMask m ) { return m.value; }
		public static implicit operator LayerMask( int v ) { return new LayerMask { value = v }; }
		static readonly string[] s_Builtin = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
		public static string[] s_Names = new string[32];
		public static string LayerToName( int layer )
		{
			if( layer < 0 || layer > 31 ) return "";
			return layer < s_Builtin.Length ? s_Builtin[layer] : s_Names[layer] ?? "";
		}
	}

	public class Collider2D : Behaviour
	{
		public Vector2 offset;
		internal virtual bool Contains( Vector2 local ) { return false; }
		public bool OverlapPoint( Vector2 point )
		{
			if( !enabled || !gameObject.activeInHierarchy ) return false;
			var local = transform.InverseTransformPoint( new Vector3( point.x, point.y, transform.position.z ) );
			return Contains( new Vector2( local.x, local.y ) - offset );
		}
	}
	public sealed class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
		internal override bool Contains( Vector2 p ) { return Mathf.Abs( p.x ) <= size.x * 0.5f && Mathf.Abs( p.y ) <= size.y * 0.5f; }
	}
	public sealed class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		internal override bool Contains( Vector2 p ) { return p.magnitude <= radius; }
	}

	public static class Physics2D
	{
		public const int DefaultRaycastLayers = ~( 1 << 2 );
		static HashSet<(int, int)> s_Ignored = new HashSet<(int, int)>();
		public static Collider2D[] OverlapPointAll( Vector2 point, int layerMask = DefaultRaycastLayers )
		{
			return Object.FindObjectsOfType<Collider2D>().Where( c => ( layerMask & ( 1 << c.gameObject.layer ) ) != 0 && c.OverlapPoint( point ) ).ToArray();
		}
		public static Collider2D OverlapPoint( Vector2 point, int layerMask = DefaultRaycastLayers ) { return OverlapPointAll( point, layerMask ).FirstOrDefault(); }
		/// <summary>
		/// The pair is stored in the order given, so ignoring (a, b) and then un-ignoring (b, a)
		/// leaves the entry in place, whereas Unity treats the two layers the same in either order.
		/// </summary>
		public static void IgnoreLayerCollision( int a, int b, bool ignore = true ) { if( ignore ) s_Ignored.Add( ( a, b ) ); else s_Ignored.Remove( ( a, b ) ); }
	}

	public static class Physics
	{
		static HashSet<(int, int)> s_Ignored = new HashSet<(int, int)>();
		public static void IgnoreLayerCollision( int a, int b, bool ignore = true ) { if( ignore ) s_Ignored.Add( ( a, b ) ); else s_Ignored.Remove( ( a, b ) ); }
	}
}
