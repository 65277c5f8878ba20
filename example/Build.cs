using System;
using System.Reflection;
using UnityEngine;

// Helpers the example uses to build the game's scenes in code, as the engine's scene files would hold them.
public static class Build
{
	// A new object under parent (null: scene root), with the given components added in order.
	public static GameObject Obj( string name, Transform parent, params Type[] components )
	{
		var go = new GameObject( name );
		if( parent != null ) go.transform.SetParent( parent );
		foreach( var t in components ) go.AddComponent( t );
		return go;
	}

	// A UI object: RectTransform in place of Transform, then the components.
	public static GameObject UI( string name, Transform parent, params Type[] components )
	{
		var go = new GameObject( name );
		go.AddComponent<RectTransform>();
		if( parent != null ) go.transform.SetParent( parent );
		foreach( var t in components ) go.AddComponent( t );
		return go;
	}

	// Sets a serialized field (public or private, in the class or a base class), as the inspector would.
	public static T Set<T>( T target, string field, object value )
	{
		Field( target, field ).SetValue( target, value );
		return target;
	}

	public static object Get( object target, string field ) { return Field( target, field ).GetValue( target ); }

	static FieldInfo Field( object target, string field )
	{
		for( var t = target.GetType(); t != null; t = t.BaseType )
		{
			var f = t.GetField( field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly );
			if( f != null ) return f;
		}
		throw new MissingFieldException( target.GetType().Name, field );
	}

	// One colour fading from opaque to clear.
	public static Gradient FadeOut( Color c )
	{
		var g = new Gradient();
		g.SetKeys( new[] { new GradientColorKey( c, 0f ), new GradientColorKey( c, 1f ) }, new[] { new GradientAlphaKey( 1f, 0f ), new GradientAlphaKey( 0f, 1f ) } );
		return g;
	}

	// A blank placeholder sprite named after what it stands for.
	public static Sprite Sprite( string name )
	{
		var s = UnityEngine.Sprite.Create( null, new Rect( 0, 0, 100, 100 ), new Vector2( 0.5f, 0.5f ) );
		s.name = name;
		return s;
	}
}
