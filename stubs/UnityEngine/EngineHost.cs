// A stand-in for the engine: the player loop, scenes, prefabs, messages and destruction, driven by the host program.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		static List<GameObject> s_Objects = new List<GameObject>();
		static Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
		internal static Dictionary<string, Object> s_Resources = new Dictionary<string, Object>();
		static List<Object> s_PendingDestroy = new List<Object>();
		static int s_Deferring;
		static bool s_Prefabs;
		internal static List<AsyncOperation> s_Loads = new List<AsyncOperation>();

		public static float FrameTime = 1f / 60f;
		public static RuntimePlatform Platform = RuntimePlatform.WindowsPlayer;
		public static string PrefsPath;
		public static List<string> OpenedUrls = new List<string>();
		public static List<Exception> Errors = new List<Exception>();
		internal static string s_LoadedLevel = "";

		public static void Reset()
		{
			// Objects go as at a quit, so scripts' own static lists let go of them.
			foreach( var go in s_Objects.ToArray() ) if( !go.m_Destroyed && go.transform.parent == null ) DestroyNow( go );
			s_Objects.Clear(); s_Scenes.Clear(); s_Resources.Clear(); s_PendingDestroy.Clear(); s_Loads.Clear();
			s_Deferring = 0; s_Prefabs = false; s_LoadedLevel = "";
			OpenedUrls.Clear(); Errors.Clear(); ExecutionOrder.Clear();
			Time.Reset(); Input.Reset(); PlayerPrefs.Reset(); Screen.Set( 640, 960 ); AudioSettings.Set( 44100, 0 );
			Platform = RuntimePlatform.WindowsPlayer;
			Random.InitState( 0 );
		}

		internal static void Register( GameObject go )
		{
			go.m_IsPrefab = s_Prefabs;
			s_Objects.Add( go );
		}
		internal static IEnumerable<GameObject> LiveObjects() { return s_Objects.Where( g => !g.m_Destroyed && !g.m_IsPrefab ).ToArray(); }
		public static IEnumerable<GameObject> SceneObjects { get { return LiveObjects(); } }

		public static void RegisterScene( string name, Action build ) { s_Scenes[name] = build; }
		public static void RegisterResource( string path, Object asset ) { s_Resources[path] = asset; }
		internal static bool HasScene( string name ) { return s_Scenes.ContainsKey( name ); }

		public static void BuildPrefabs( Action build )
		{
			s_Prefabs = true;
			try { build(); } finally { s_Prefabs = false; }
		}

		// Runs build with messages held, then wakes what it made, as a scene or a clone arrives all at once.
		internal static void Deferred( Action build )
		{
			int first = s_Objects.Count;
			s_Deferring++;
			try { build(); } finally { s_Deferring--; }
			if( s_Deferring > 0 ) return;
			foreach( var go in s_Objects.Skip( first ).ToArray() ) Refresh( go, false );
		}

		public static void LoadScene( string name )
		{
			foreach( var go in LiveObjects() ) if( !go.transform.root.gameObject.m_DontDestroy ) DestroyNow( go );
			s_LoadedLevel = name;
			// The old scene goes and the new one is built at once, and an unregistered name throws
			// KeyNotFoundException; Unity's LoadScene finishes in the next frame and logs an error
			// for a scene that is not in the build.
			Deferred( s_Scenes[name] );
		}

		// Brings every component of go (and its children) to the state its activity asks for:
		// Awake once active, OnEnable/OnDisable as a behaviour goes live or not.
		internal static void Refresh( GameObject go ) { Refresh( go, true ); }
		static void Refresh( GameObject go, bool children )
		{
			if( s_Deferring > 0 || go.m_IsPrefab || go.m_Destroyed ) return;
			bool active = go.activeInHierarchy;
			foreach( var c in go.m_Components.ToArray() )
			{
				var b = c as MonoBehaviour;
				if( b == null || b.m_Destroyed ) continue;
				if( active && !b.m_Awoken ) { b.m_Awoken = true; Messages.Send( b, "Awake" ); }
				bool live = go.activeInHierarchy && b.m_Enabled && !b.m_Destroyed;
				if( live && !b.m_Live ) { b.m_Live = true; Messages.Send( b, "OnEnable" ); }
				else if( !live && b.m_Live ) { b.m_Live = false; Messages.Send( b, "OnDisable" ); }
			}
			if( children && go.m_Transform != null )
				foreach( var t in go.m_Transform.m_Children.ToArray() ) Refresh( t.gameObject, true );
		}

		internal static void QueueDestroy( Object o ) { if( !s_PendingDestroy.Contains( o ) ) s_PendingDestroy.Add( o ); }
		internal static void DestroyNow( Object o )
		{
			if( o.m_Destroyed ) return;
			if( o is GameObject go )
			{
				foreach( var t in go.m_Transform.m_Children.ToArray() ) DestroyNow( t.gameObject );
				foreach( var c in go.m_Components.ToArray() ) DestroyNow( c );
				go.m_Destroyed = true;
				var tr = go.m_Transform;
				if( tr.m_Parent != null ) tr.m_Parent.m_Children.Remove( tr );
				s_Objects.Remove( go );
			}
			else if( o is Component c )
			{
				var b = c as MonoBehaviour;
				if( b != null && b.m_Live ) { b.m_Live = false; Messages.Send( b, "OnDisable" ); }
				if( b != null && b.m_Awoken ) Messages.Send( b, "OnDestroy" );
				c.m_Destroyed = true;
				if( !( c is Transform ) ) c.m_GameObject.m_Components.Remove( c );
			}
			else o.m_Destroyed = true;
		}

		// The project's script execution order: scripts named here run before (negative) or after the rest.
		public static Dictionary<Type, int> ExecutionOrder = new Dictionary<Type, int>();
		static IEnumerable<MonoBehaviour> LiveBehaviours()
		{
			return LiveObjects().SelectMany( go => go.m_Components.OfType<MonoBehaviour>().Where( b => b.m_Live ).ToArray() )
				.OrderBy( b => ExecutionOrder.TryGetValue( b.GetType(), out var o ) ? o : 0 );
		}
		static void Each( string message, Func<MonoBehaviour, bool> filter, params object[] args )
		{
			foreach( var b in LiveBehaviours().ToArray() )
				if( b.m_Live && !b.m_Destroyed && ( filter == null || filter( b ) ) ) Messages.Send( b, message, args );
		}

		// One frame: input and clock, scene loads, Start, Update, LateUpdate, FixedUpdate, audio, cameras, destroys.
		public static void Step()
		{
			Time.Advance( FrameTime );
			Input.NextFrame();
			Animator.NextFrame();
			foreach( var op in s_Loads.ToArray() ) op.Tick();
			foreach( var b in LiveBehaviours().ToArray() )
				if( !b.m_Started && b.m_Live ) { b.m_Started = true; Messages.Send( b, "Start" ); }
			Each( "Update", b => b.m_Started );
			Each( "LateUpdate", b => b.m_Started );
			// FixedUpdate runs exactly once per step, after LateUpdate, while Unity runs it zero
			// or more times per frame, before Update, as fixed time steps fall due.
			Each( "FixedUpdate", b => b.m_Started );
			foreach( var a in Object.FindObjectsOfType<AudioSource>() ) if( a.enabled ) a.Advance( FrameTime );
			foreach( var cam in Object.FindObjectsOfType<Camera>() )
			{
				if( !cam.enabled ) continue;
				foreach( var b in cam.GetComponents<MonoBehaviour>() ) if( b.m_Live ) Messages.Send( b, "OnPreRender" );
				// The camera's targetTexture is passed as both source and destination, unlike
				// Unity, where source is the rendered image and destination is null when drawing
				// to the screen.
				foreach( var b in cam.GetComponents<MonoBehaviour>() )
					if( b.m_Live ) Messages.Send( b, "OnRenderImage", cam.targetTexture, cam.targetTexture );
			}
			// Queued destroys happen here after the camera messages, while Unity finishes them
			// after the Update loop and before rendering.
			var pending = s_PendingDestroy.ToArray();
			s_PendingDestroy.Clear();
			foreach( var o in pending ) DestroyNow( o );
		}

		public static void ApplicationPause( bool pause ) { Each( "OnApplicationPause", null, pause ); }

		public static void SetTouches( params Touch[] touches ) { Input.SetTouches( touches ); }
		public static void SetMouse( Vector3 position, bool down ) { Input.SetMouse( position, down ); }
		public static void SetScreen( int width, int height ) { Screen.Set( width, height ); }
		public static void SetAudioOutput( int rate, int channels ) { AudioSettings.Set( rate, channels ); }

		internal static void Activate( AsyncOperation op, string scene )
		{
			LoadScene( scene );
			s_Loads.Remove( op );
		}
	}

	// Finds and calls a message method by name on a script, whatever its access level.
	static class Messages
	{
		static Dictionary<(Type, string), MethodInfo> s_Cache = new Dictionary<(Type, string), MethodInfo>();
		internal static void Send( Component c, string name, params object[] args )
		{
			if( !( c is MonoBehaviour ) ) return;
			var key = ( c.GetType(), name );
			if( !s_Cache.TryGetValue( key, out var m ) )
			{
				for( var t = c.GetType(); t != null && t != typeof( MonoBehaviour ) && m == null; t = t.BaseType )
					m = t.GetMethods( BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly )
						.FirstOrDefault( x => x.Name == name && x.GetParameters().Length == args.Length );
				s_Cache[key] = m;
			}
			if( m == null ) return;
			// As in the engine, a script's exception is logged and the frame goes on.
			try { m.Invoke( c, args.Length == 0 ? null : args ); }
			catch( TargetInvocationException e ) { EngineHost.Errors.Add( e.InnerException ); Console.Error.WriteLine( e.InnerException ); }
		}
	}
}
