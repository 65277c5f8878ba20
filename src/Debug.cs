/*
 * Offers the same static logging signatures as Unity's Debug class, but with empty bodies, so
 * calls that resolve to this global-namespace class do nothing and discard their arguments.
 */
using UnityEngine;

// ログ出力を行わないDebugクラス
public static class Debug
{
	public static void Break()
	{
	}
	public static void Log( object message )
	{
	}
	public static void Log( object message, Object context )
	{
	}
	public static void LogError( object message )
	{
	}
	public static void LogError( object message, Object context )
	{
	}
	public static void LogWarning( object message )
	{
	}
	public static void LogWarning( object message, Object context )
	{
	}
	public static void LogException( object message )
	{
	}
	public static void LogException( object message, Object context )
	{
	}
}
