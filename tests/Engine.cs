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
