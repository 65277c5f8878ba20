// A stand-in for the engine: Transform and RectTransform (hierarchy, local and world position, rotation, scale).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		[NonSerialized] internal Transform m_Parent;
		[NonSerialized] internal List<Transform> m_Children = new List<Transform>();
		internal Vector3 m_LocalPosition;
		internal Quaternion m_LocalRotation = Quaternion.identity;
		internal Vector3 m_LocalScale = Vector3.one;

		internal void CopyFrom( Transform t )
		{
			m_LocalPosition = t.m_LocalPosition; m_LocalRotation = t.m_LocalRotation; m_LocalScale = t.m_LocalScale;
			m_Parent = t.m_Parent; m_Children = t.m_Children;
			foreach( var c in m_Children ) c.m_Parent = this;
			if( m_Parent != null ) m_Parent.m_Children[m_Parent.m_Children.IndexOf( t )] = this;
		}

		public Transform parent { get { return m_Parent; } set { SetParent( value ); } }
		public void SetParent( Transform p ) { SetParent( p, true ); }
		public void SetParent( Transform p, bool worldPositionStays )
		{
			Vector3 pos = position; Quaternion rot = rotation; Vector3 scale = lossyScale;
			if( m_Parent != null ) m_Parent.m_Children.Remove( this );
			m_Parent = p;
			if( p != null ) p.m_Children.Add( this );
			if( worldPositionStays )
			{
				position = pos; rotation = rot;
				var ps = p != null ? p.lossyScale : Vector3.one;
				m_LocalScale = new Vector3( Div( scale.x, ps.x ), Div( scale.y, ps.y ), Div( scale.z, ps.z ) );
			}
			EngineHost.Refresh( gameObject );
		}
		static float Div( float a, float b ) { return b == 0 ? 0 : a / b; }

		public Transform root { get { var t = this; while( t.m_Parent != null ) t = t.m_Parent; return t; } }
		public int childCount { get { return m_Children.Count; } }
		public Transform GetChild( int i ) { return m_Children[i]; }
		public Transform Find( string name )
		{
			Transform t = this;
			foreach( var part in name.Split( '/' ) )
			{
				t = t.m_Children.Find( c => c.name == part );
				if( t == null ) return null;
			}
			return t;
		}
		public Transform FindChild( string name ) { return Find( name ); }
		public IEnumerator GetEnumerator() { return m_Children.ToArray().GetEnumerator(); }

		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
		public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }

		/// <summary>
		/// Scales are multiplied per axis, ignoring parent rotations, so a rotated parent with
		/// non-uniform scale gives a different result than Unity, which derives the value from the
		/// world matrix (TransformPoint below combines them the same way and likewise has no skew).
		/// </summary>
		public Vector3 lossyScale { get { return m_Parent == null ? m_LocalScale : Vector3.Scale( m_Parent.lossyScale, m_LocalScale ); } }
		public Quaternion rotation
		{
			get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
			set { m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse( m_Parent.rotation ) * value; }
		}
		public Vector3 position
		{
			get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint( m_LocalPosition ); }
			set { m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint( value ); }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler( value ); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation( value ); } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Vector3 TransformPoint( Vector3 p ) { return position + rotation * Vector3.Scale( lossyScale, p ); }
		public Vector3 InverseTransformPoint( Vector3 p )
		{
			var s = lossyScale;
			var v = Quaternion.Inverse( rotation ) * ( p - position );
			return new Vector3( Div( v.x, s.x ), Div( v.y, s.y ), Div( v.z, s.z ) );
		}

		public void Rotate( Vector3 euler ) { m_LocalRotation = m_LocalRotation * Quaternion.Euler( euler ); }
		public void Rotate( float x, float y, float z ) { Rotate( new Vector3( x, y, z ) ); }
	}

	public sealed class RectTransform : Transform
	{
		internal Vector2 m_AnchorMin = new Vector2( 0.5f, 0.5f ), m_AnchorMax = new Vector2( 0.5f, 0.5f );
		internal Vector2 m_SizeDelta = new Vector2( 100, 100 ), m_Pivot = new Vector2( 0.5f, 0.5f );

		Vector2 ParentSize()
		{
			var p = m_Parent as RectTransform;
			return p != null ? p.rect.size : new Vector2( Screen.width, Screen.height );
		}
		// Where the anchors put the pivot, relative to the parent's pivot.
		Vector2 AnchorPoint()
		{
			var p = m_Parent as RectTransform;
			var ppivot = p != null ? p.m_Pivot : new Vector2( 0.5f, 0.5f );
			var size = ParentSize();
			var a = new Vector2( Mathf.Lerp( m_AnchorMin.x, m_AnchorMax.x, m_Pivot.x ), Mathf.Lerp( m_AnchorMin.y, m_AnchorMax.y, m_Pivot.y ) );
			return new Vector2( ( a.x - ppivot.x ) * size.x, ( a.y - ppivot.y ) * size.y );
		}
		public Vector2 anchoredPosition
		{
			get { var a = AnchorPoint(); return new Vector2( m_LocalPosition.x - a.x, m_LocalPosition.y - a.y ); }
			set { var a = AnchorPoint(); m_LocalPosition = new Vector3( value.x + a.x, value.y + a.y, m_LocalPosition.z ); }
		}
		public Vector2 anchorMin { get { return m_AnchorMin; } set { var p = anchoredPosition; m_AnchorMin = value; anchoredPosition = p; } }
		public Vector2 anchorMax { get { return m_AnchorMax; } set { var p = anchoredPosition; m_AnchorMax = value; anchoredPosition = p; } }
		public Vector2 pivot { get { return m_Pivot; } set { m_Pivot = value; } }
		/// <summary>
		/// Setting the size leaves the children's stored local positions as they are, so their
		/// anchoredPosition reads shift, whereas Unity keeps the children's anchored positions and
		/// moves them.
		/// </summary>
		public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }
		public Rect rect
		{
			get
			{
				var ps = ParentSize();
				float w = m_SizeDelta.x + ( m_AnchorMax.x - m_AnchorMin.x ) * ps.x;
				float h = m_SizeDelta.y + ( m_AnchorMax.y - m_AnchorMin.y ) * ps.y;
				return new Rect( -m_Pivot.x * w, -m_Pivot.y * h, w, h );
			}
		}
	}
}
