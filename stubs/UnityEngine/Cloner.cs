// A stand-in for the engine: Instantiate clones a hierarchy with new component instances and copied serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	static class Cloner
	{
		internal static Object Instantiate( Object original )
		{
			if( original == null ) throw new ArgumentException( "The Object you want to instantiate is null." );
			var go = original as GameObject ?? ( original as Component )?.gameObject;
			if( go == null ) return CloneAsset( original );
			var map = new Dictionary<object, object>();
			GameObject root = null;
			EngineHost.Deferred( () =>
			{
				root = CloneObject( go, map );
				foreach( var pair in map )
					if( pair.Key is Component c ) CopyFields( c, (Component)pair.Value, map );
				root.name = go.name + "(Clone)";
			} );
			return original is GameObject ? root : (Object)map[original];
		}

		static Object CloneAsset( Object original )
		{
			var copy = (Object)Activator.CreateInstance( original.GetType(), true );
			CopyFields( original, copy, new Dictionary<object, object>() );
			copy.name = original.name + "(Clone)";
			return copy;
		}

		static GameObject CloneObject( GameObject src, Dictionary<object, object> map )
		{
			var dst = new GameObject( src.name, false ) { layer = src.layer, tag = src.tag };
			dst.m_ActiveSelf = src.m_ActiveSelf;
			map[src] = dst;
			foreach( var c in src.m_Components )
			{
				var copy = (Component)Activator.CreateInstance( c.GetType(), true );
				dst.AddClonedComponent( copy );
				map[c] = copy;
			}
			foreach( var child in src.transform.m_Children )
			{
				var cc = CloneObject( child.gameObject, map );
				cc.transform.m_Parent = dst.transform;
				dst.transform.m_Children.Add( cc.transform );
			}
			return dst;
		}

		static bool Serialized( FieldInfo f, bool engineType )
		{
			if( f.IsStatic || f.IsDefined( typeof( NonSerializedAttribute ) ) ) return false;
			if( engineType ) return true;
			if( f.IsInitOnly || !( f.IsPublic || f.IsDefined( typeof( SerializeField ) ) ) ) return false;
			var t = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof( List<> ) ? f.FieldType.GetGenericArguments()[0] : f.FieldType;
			return t.IsPrimitive || t.IsEnum || t == typeof( string ) || typeof( Object ).IsAssignableFrom( t ) || t.IsDefined( typeof( SerializableAttribute ) ) || t.Assembly == typeof( Object ).Assembly;
		}

		static void CopyFields( object src, object dst, Dictionary<object, object> map )
		{
			for( var t = src.GetType(); t != null && t != typeof( object ); t = t.BaseType )
			{
				bool engine = t.Assembly == typeof( Object ).Assembly;
				foreach( var f in t.GetFields( BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly ) )
					if( Serialized( f, engine ) ) f.SetValue( dst, CopyValue( f.GetValue( src ), map, engine ) );
			}
		}

		// References into the cloned hierarchy point at the copies; assets stay shared; data is deep-copied.
		static object CopyValue( object v, Dictionary<object, object> map, bool engine )
		{
			if( v == null ) return null;
			var type = v.GetType();
			if( v is Object o ) return map.TryGetValue( o, out var m ) ? m : o;
			if( type.IsPrimitive || type.IsEnum || v is string || v is Delegate ) return v;
			if( v is Array a )
			{
				var copy = Array.CreateInstance( type.GetElementType(), a.Length );
				for( int i = 0; i < a.Length; i++ ) copy.SetValue( CopyValue( a.GetValue( i ), map, engine ), i );
				return copy;
			}
			if( v is IList list && type.IsGenericType )
			{
				var copy = (IList)Activator.CreateInstance( type );
				foreach( var item in list ) copy.Add( CopyValue( item, map, engine ) );
				return copy;
			}
			// Dictionaries are copied only one level deep, with their entries shared and not
			// remapped into the clone, whereas Unity does not serialize dictionary fields at all.
			if( v is IDictionary ) return Activator.CreateInstance( type, v );
			var obj = type.IsValueType ? Activator.CreateInstance( type ) : Activator.CreateInstance( type, true );
			CopyFields( v, obj, map );
			return obj;
		}
	}
}
