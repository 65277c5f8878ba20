// A stand-in for the engine: application, scenes, time, screen, prefs, resources and attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public enum RuntimePlatform { WindowsPlayer, OSXPlayer, IPhonePlayer, Android }

	public static class Application
	{
		public static RuntimePlatform platform { get { return EngineHost.Platform; } }
		public static int targetFrameRate { get; set; }
		public static string loadedLevelName { get { return EngineHost.s_LoadedLevel; } }
		/// <summary>
		/// Only records the address and prints it, unlike Unity, which opens it in the device's
		/// browser or handler.
		/// </summary>
		public static void OpenURL( string url ) { EngineHost.OpenedUrls.Add( url ); Console.WriteLine( "OpenURL " + url ); }
		public static AsyncOperation LoadLevelAsync( string name )
		{
			if( !EngineHost.HasScene( name ) ) return null;
			var op = new AsyncOperation( name );
			EngineHost.s_Loads.Add( op );
			return op;
		}
	}

	public class YieldInstruction {}
	public sealed class WaitForEndOfFrame : YieldInstruction {}

	// Loading takes one frame to reach 0.9; the scene then waits there until activation is allowed.
	public class AsyncOperation : YieldInstruction
	{
		string m_Scene;
		public bool allowSceneActivation { get; set; } = true;
		public float progress { get; private set; }
		public bool isDone { get; private set; }
		internal AsyncOperation( string scene ) { m_Scene = scene; }
		internal void Tick()
		{
			if( progress < 0.9f ) { progress = 0.9f; return; }
			if( !allowSceneActivation ) return;
			EngineHost.Activate( this, m_Scene );
			progress = 1f;
			isDone = true;
		}
	}

	public static class Time
	{
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		public static int frameCount { get; private set; }
		internal static void Advance( float dt ) { deltaTime = dt; time += dt; frameCount++; }
		internal static void Reset() { deltaTime = 0; time = 0; frameCount = 0; }
	}

	public static class Screen
	{
		/// <summary>
		/// Starts at 640 by 960 until the host sets it, unlike Unity, which reports the actual
		/// display size.
		/// </summary>
		public static int width { get; private set; } = 640;
		public static int height { get; private set; } = 960;
		internal static void Set( int w, int h ) { width = w; height = h; }
	}

	// Ints, floats and strings kept in one JSON file whose path the host sets (none: memory only).
	public static class PlayerPrefs
	{
		class Store { public Dictionary<string, int> Ints { get; set; } = new(); public Dictionary<string, float> Floats { get; set; } = new(); public Dictionary<string, string> Strings { get; set; } = new(); }
		static Store s_Store;
		static string s_LoadedFrom;
		internal static void Reset() { s_Store = null; s_LoadedFrom = null; }
		static Store Data
		{
			get
			{
				if( s_Store != null && s_LoadedFrom == EngineHost.PrefsPath ) return s_Store;
				s_LoadedFrom = EngineHost.PrefsPath;
				s_Store = s_LoadedFrom != null && File.Exists( s_LoadedFrom ) ? JsonSerializer.Deserialize<Store>( File.ReadAllText( s_LoadedFrom ) ) : new Store();
				return s_Store;
			}
		}
		static void Write() { if( EngineHost.PrefsPath != null ) File.WriteAllText( EngineHost.PrefsPath, JsonSerializer.Serialize( s_Store ) ); }
		static void Remove( string key ) { Data.Ints.Remove( key ); Data.Floats.Remove( key ); Data.Strings.Remove( key ); }

		public static int GetInt( string key, int defaultValue = 0 ) { return Data.Ints.TryGetValue( key, out var v ) ? v : defaultValue; }
		public static float GetFloat( string key, float defaultValue = 0f ) { return Data.Floats.TryGetValue( key, out var v ) ? v : defaultValue; }
		public static string GetString( string key, string defaultValue = "" ) { return Data.Strings.TryGetValue( key, out var v ) ? v : defaultValue; }
		/// <summary>
		/// Each set writes the whole file at once, unlike Unity, which writes prefs to disk on Save
		/// or when the application quits.
		/// </summary>
		public static void SetInt( string key, int value ) { Remove( key ); Data.Ints[key] = value; Write(); }
		public static void SetFloat( string key, float value ) { Remove( key ); Data.Floats[key] = value; Write(); }
		public static void SetString( string key, string value ) { Remove( key ); Data.Strings[key] = value; Write(); }
		public static void Save() { Write(); }
	}

	// Registered assets by path; else a data asset shipped as Resources/<path>.json beside the program.
	public static class Resources
	{
		public static Object Load( string path ) { return Load( path, typeof( Object ) ); }
		public static T Load<T>( string path ) where T : Object { return (T)Load( path, typeof( T ) ); }
		/// <summary>
		/// Only registered objects and ScriptableObjects read from JSON files load, and any other
		/// type gives null, unlike Unity, which loads any asset under a Resources folder.
		/// </summary>
		public static Object Load( string path, Type type )
		{
			if( EngineHost.s_Resources.TryGetValue( path, out var o ) ) return type.IsInstanceOfType( o ) ? o : null;
			var file = Path.Combine( AppContext.BaseDirectory, "Resources", path + ".json" );
			if( !typeof( ScriptableObject ).IsAssignableFrom( type ) || !File.Exists( file ) ) return null;
			var asset = ScriptableObject.CreateInstance( type );
			asset.name = Path.GetFileName( path );
			using( var doc = JsonDocument.Parse( File.ReadAllText( file ) ) ) Fill( asset, doc.RootElement );
			EngineHost.s_Resources[path] = asset;
			return asset;
		}
		static void Fill( object target, JsonElement json )
		{
			foreach( var p in json.EnumerateObject() )
			{
				FieldInfo f = null;
				for( var t = target.GetType(); t != null && f == null; t = t.BaseType )
					f = t.GetField( p.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly );
				if( f == null ) throw new InvalidDataException( "no field " + p.Name + " in " + target.GetType() );
				f.SetValue( target, Read( p.Value, f.FieldType ) );
			}
		}
		static object Read( JsonElement v, Type type )
		{
			if( v.ValueKind == JsonValueKind.Null ) return null;
			if( type == typeof( Sprite ) ) { var s = Sprite.Create( null, new Rect( 0, 0, 100, 100 ), new Vector2( 0.5f, 0.5f ) ); s.name = v.GetString(); return s; }
			if( type == typeof( string ) ) return v.GetString();
			if( type == typeof( int ) ) return v.GetInt32();
			if( type == typeof( float ) ) return v.GetSingle();
			if( type == typeof( bool ) ) return v.GetBoolean();
			if( type.IsEnum ) return Enum.Parse( type, v.GetString() );
			if( type.IsArray )
			{
				var items = v.EnumerateArray().ToArray();
				var a = Array.CreateInstance( type.GetElementType(), items.Length );
				for( int i = 0; i < items.Length; i++ ) a.SetValue( Read( items[i], type.GetElementType() ), i );
				return a;
			}
			var o = Activator.CreateInstance( type, true );
			Fill( o, v );
			return o;
		}
	}

	[AttributeUsage( AttributeTargets.Field )] public sealed class SerializeField : Attribute {}
	[AttributeUsage( AttributeTargets.Field )] public sealed class HideInInspector : Attribute {}
	public abstract class PropertyAttribute : Attribute {}
	/// <summary>
	/// These attributes drop their arguments, unlike Unity's, which keep them in public fields for
	/// the inspector.
	/// </summary>
	public sealed class HeaderAttribute : PropertyAttribute { public HeaderAttribute( string header ) {} }
	public sealed class SpaceAttribute : PropertyAttribute { public SpaceAttribute( float height ) {} }
	public sealed class RangeAttribute : PropertyAttribute { public RangeAttribute( float min, float max ) {} }
	public sealed class TooltipAttribute : PropertyAttribute { public TooltipAttribute( string tooltip ) {} }
	[AttributeUsage( AttributeTargets.Class, AllowMultiple = true )]
	public sealed class RequireComponent : Attribute { public Type m_Type0; public RequireComponent( Type type ) { m_Type0 = type; } }
	public sealed class ExecuteInEditMode : Attribute {}
	public sealed class ImageEffectOpaque : Attribute {}

	public static class Debug
	{
		/// <summary>
		/// Both overloads drop the message, unlike Unity, which writes it to the console and log.
		/// </summary>
		public static void Log( object message ) {}
		public static void Log( object message, Object context ) {}
	}
}
