/*
 * Drives the touch input singleton through a minimal scene: a camera, the input object and a
 * 2-by-2 box collider at the origin. Each Engine.Touch call sets one touch and steps a frame. The
 * tests check down and up phases, a finger lock that hides a touch from the plain queries, and
 * switching input off. They also check per-frame swipe deltas against the flick threshold, and hit
 * tests against the collider.
 */
using oblera;
using UnityEngine;
using Xunit;

public class InputManagerTests
{
	/// <summary>
	/// Each test starts from a fresh engine. The camera sits at z -10 so the box at the origin is
	/// in its view. InputManager.I is read after the scene loads, once its component exists.
	/// </summary>
	static InputManager Scene()
	{
		Engine.Fresh();
		EngineHost.RegisterScene( "input", () =>
		{
			var cam = new GameObject( "Camera" );
			cam.tag = "MainCamera";
			cam.AddComponent<Camera>();
			cam.transform.position = new Vector3( 0, 0, -10 );
			new GameObject( "Input" ).AddComponent<InputManager>();
			var box = new GameObject( "Box" );
			box.AddComponent<BoxCollider2D>().size = new Vector2( 2, 2 );
		} );
		EngineHost.LoadScene( "input" );
		return InputManager.I;
	}

	[Fact]
	public void DownAndUpPhasesAndALockedFinger()
	{
		var input = Scene();
		Engine.Touch( 3, 100, 200, TouchPhase.Began );
		Assert.True( input.isDown( 3 ) );
		Assert.False( input.isUp( 3 ) );
		var taps = input.getTouches();
		Assert.Equal( 3, Assert.Single( taps ).fingerID );
		Assert.Equal( new Vector2( 100, 200 ), taps[0].position );
		// A locked finger drops out of isDown and isTouchDown(false), but isTouchDown(true) still
		// counts it.
		input.setLock( 3 );
		Assert.False( input.isDown( 3 ) );
		Assert.False( input.isTouchDown( false ) );
		Assert.True( input.isTouchDown( true ) );
		Engine.Touch( 3, 100, 200, TouchPhase.Ended );
		Assert.True( input.isUp( 3 ) );
		// One step after the end phase the touch list is empty again.
		EngineHost.Step();
		Assert.Empty( input.getTouches() );
		// With isEnabled off, a new touch produces no entries and no down state.
		input.isEnabled = false;
		Engine.Touch( 1, 10, 10, TouchPhase.Began );
		Assert.Empty( input.getTouches() );
		Assert.False( input.isDown( 1 ) );
	}

	[Fact]
	public void FrameSwipeAndFlick()
	{
		var input = Scene();
		Engine.Touch( 0, 100, 100, TouchPhase.Began );
		Engine.Touch( 0, 110, 95, TouchPhase.Moved );
		Assert.Equal( new Vector2( 10, -5 ), input.getFrameSwipe( 0 ) );
		// A 10-by-5 move in one frame is below the flick threshold, while a 40-pixel move is above
		// it.
		Assert.False( input.isFlicked( 0 ) );
		Engine.Touch( 0, 150, 95, TouchPhase.Moved );
		Assert.Equal( new Vector2( 40, 0 ), input.getFrameSwipe( 0 ) );
		Assert.True( input.isFlicked( 0 ) );
	}

	[Fact]
	public void TouchInsideAndOutsideACollider()
	{
		var input = Scene();
		var box = GameObject.Find( "Box" ).GetComponent<Collider2D>();
		// The box's centre in screen pixels, so the touch lands inside the collider.
		var centre = Camera.main.WorldToScreenPoint( Vector3.zero );
		Engine.Touch( 0, centre.x, centre.y, TouchPhase.Began );
		Assert.Equal( 0, input.getTouchInCollider( box, -1, false ) );
		Assert.True( input.isTouchInCollider( 0, InputStatus.down, box, -1 ) );
		// Passing 0 instead of -1 as the second argument stops finger 0 from counting, so
		// DISABLE_ID comes back.
		Assert.Equal( InputManager.DISABLE_ID, input.getTouchInCollider( box, 0, false ) );
		Engine.Touch( 0, centre.x, centre.y, TouchPhase.Ended );
		Engine.Touch( 1, 5, 5, TouchPhase.Began );
		// A touch at screen point (5, 5) lies outside the box, so neither query finds it.
		Assert.Equal( InputManager.DISABLE_ID, input.getTouchInCollider( box, -1, false ) );
		Assert.False( input.isTouchInCollider( 1, InputStatus.down, box, -1 ) );
	}
}
