// A stand-in for the engine: the object model (Object, GameObject, Component, Behaviour, MonoBehaviour, ScriptableObject).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] internal bool m_Destroyed;
		[NonSerialized] string m_Name = "";

		public virtual string name { get { return m_Name; } set { m_Name = value; } }

		internal static bool IsNull( Object o ) { return ReferenceEquals( o, null ) || o.m_Destroyed; }
		public static implicit operator bool( Object o ) { return !IsNull( o ); }
		public static bool operator ==( Object a, Object b )
		{
			bool an = IsNull( a ), bn = IsNull( b );
			if( an || bn ) return an && bn;
			return ReferenceEquals( a, b );
		}
		public static bool operator !=( Object a, Object b ) { return !( a == b ); }
		public override bool Equals( object o ) { return o == null ? IsNull( this ) : ( o is Object ob && this == ob ); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode( this ); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static void Destroy( Object obj ) { if( !IsNull( obj ) ) EngineHost.QueueDestroy( obj ); }
		public static void DestroyImmediate( Object obj ) { if( !IsNull( obj ) ) EngineHost.DestroyNow( obj ); }
		public static void DontDestroyOnLoad( Object obj )
		{
			var go = obj as GameObject ?? ( obj as Component )?.gameObject;
			if( go != null ) go.transform.root.gameObject.m_DontDestroy = true;
		}
		public static Object Instantiate( Object original ) { return Cloner.Instantiate( original ); }
		public static T Instantiate<T>( T original ) where T : Object { return (T)Cloner.Instantiate( original ); }

		public static Object FindObjectOfType( Type type ) { return FindObjectsOfType( type ).FirstOrDefault(); }
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType( typeof( T ) ); }
		public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType( typeof( T ) ).Cast<T>().ToArray(); }
		public static Object[] FindObjectsOfType( Type type )
		{
			var list = new List<Object>();
			foreach( var go in EngineHost.LiveObjects() )
			{
				if( !go.activeInHierarchy ) continue;
				if( type.IsInstanceOfType( go ) ) list.Add( go );
				foreach( var c in go.m_Components ) if( !c.m_Destroyed && type.IsInstanceOfType( c ) ) list.Add( c );
			}
			return list.ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		[NonSerialized] internal List<Component> m_Components = new List<Component>();
		[NonSerialized] internal bool m_ActiveSelf = true;
		[NonSerialized] internal bool m_IsPrefab;
		[NonSerialized] internal bool m_DontDestroy;
		[NonSerialized] internal Transform m_Transform;
		public int layer;
		public string tag = "Untagged";

		public GameObject() : this( "New Game Object" ) {}
		public GameObject( string name ) : this( name, true ) {}
		internal GameObject( string name, bool withTransform )
		{
			this.name = name;
			EngineHost.Register( this );
			if( withTransform ) AddComponent<Transform>();
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return m_ActiveSelf; } }
		public bool activeInHierarchy
		{
			get
			{
				for( var t = m_Transform; t != null; t = t.parent ) if( !t.gameObject.m_ActiveSelf ) return false;
				return true;
			}
		}
		public void SetActive( bool value )
		{
			if( m_ActiveSelf == value ) return;
			m_ActiveSelf = value;
			EngineHost.Refresh( this );
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent( typeof( T ) ); }
		public Component AddComponent( Type type )
		{
			// Only the first type each RequireComponent names is added here, while Unity adds each
			// of the up to three types it can name.
			foreach( RequireComponent r in type.GetCustomAttributes( typeof( RequireComponent ), true ) )
				if( GetComponent( r.m_Type0 ) == null ) AddComponent( r.m_Type0 );
			var c = (Component)Activator.CreateInstance( type, true );
			c.m_GameObject = this;
			if( c is Transform t )
			{
				// A RectTransform takes the place of the plain Transform, as in the engine.
				if( m_Transform != null ) { t.CopyFrom( m_Transform ); m_Components.Remove( m_Transform ); }
				m_Transform = t;
				m_Components.Insert( 0, c );
				return c;
			}
			m_Components.Add( c );
			EngineHost.Refresh( this );
			return c;
		}
		internal void AddClonedComponent( Component c ) { c.m_GameObject = this; if( c is Transform t ) m_Transform = t; m_Components.Add( c ); }

		public Component GetComponent( Type type ) { return m_Components.FirstOrDefault( c => !c.m_Destroyed && type.IsInstanceOfType( c ) ); }
		public T GetComponent<T>() { return (T)(object)m_Components.FirstOrDefault( c => !c.m_Destroyed && c is T ); }
		public T[] GetComponents<T>() { return m_Components.Where( c => !c.m_Destroyed && c is T ).Cast<T>().ToArray(); }
		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>( false ).FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>( false ); }
		public T[] GetComponentsInChildren<T>( bool includeInactive )
		{
			var list = new List<T>();
			Collect( transform, includeInactive, list );
			return list.ToArray();
		}
		static void Collect<T>( Transform t, bool includeInactive, List<T> list )
		{
			if( !includeInactive && !t.gameObject.activeInHierarchy ) return;
			list.AddRange( t.gameObject.GetComponents<T>() );
			foreach( var child in t.m_Children.ToArray() ) Collect( child, includeInactive, list );
		}

		public void SendMessage( string method )
		{
			// A message with no receiver does nothing here, while Unity's SendMessage logs an
			// error by default when no receiver is found.
			foreach( var c in m_Components.ToArray() ) if( !c.m_Destroyed ) Messages.Send( c, method );
		}

		public static GameObject Find( string name )
		{
			// Any name that holds a slash finds nothing here, unlike Unity, which reads it as a
			// path down the hierarchy.
			if( name.Contains( "/" ) ) return null;
			return EngineHost.LiveObjects().FirstOrDefault( g => g.name == name && g.activeInHierarchy );
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject m_GameObject;
		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject.m_Transform; } }
		public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }
		public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }

		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }

		public Component GetComponent( Type type ) { return m_GameObject.GetComponent( type ); }
		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>( false ); }
		public T[] GetComponentsInChildren<T>( bool includeInactive ) { return m_GameObject.GetComponentsInChildren<T>( includeInactive ); }
		public void SendMessage( string method ) { m_GameObject.SendMessage( method ); }
	}

	public class Behaviour : Component
	{
		[NonSerialized] internal bool m_Enabled = true;
		[NonSerialized] internal bool m_Awoken, m_Live, m_Started;
		public bool enabled
		{
			get { return m_Enabled; }
			set { if( m_Enabled == value ) return; m_Enabled = value; if( m_GameObject != null ) EngineHost.Refresh( m_GameObject ); }
		}
	}

	public class MonoBehaviour : Behaviour {}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance( typeof( T ) ); }
		/// <summary>
		/// Only the constructor runs, unlike Unity, whose CreateInstance also calls Awake and
		/// OnEnable on the new object.
		/// </summary>
		public static ScriptableObject CreateInstance( Type type ) { return (ScriptableObject)Activator.CreateInstance( type, true ); }
	}
}
