using UnityEngine;
using Xunit;

// The engine stand-in is one static state, so the tests run one at a time.
[assembly: CollectionBehavior( DisableTestParallelization = true )]

static class Engine
{
	// An empty engine with no scenes and empty prefs.
	public static void Fresh( float frameTime = 1f / 60f )
	{
		EngineHost.Reset();
		EngineHost.FrameTime = frameTime;
	}

	public static void Touch( int finger, float x, float y, TouchPhase phase )
	{
		EngineHost.SetTouches( new Touch { fingerId = finger, position = new Vector2( x, y ), phase = phase } );
		EngineHost.Step();
	}
}

// The example as the program joins it: logo scene first, empty prefs (memory only; or a prefs file kept across launches).
static class Game
{
	public static Player Start( RuntimePlatform platform = RuntimePlatform.WindowsPlayer, string prefs = null )
	{
		var player = new Player( prefs, platform );
		for( int i = 0; i < 600 && Application.loadedLevelName != Scenes.Game; i++ ) EngineHost.Step();
		player.Wait( 1f );
		return player;
	}
}
