using System.IO;
using oblera;
using submit;
using UnityEngine;
using Xunit;

// The rules the publisher parts rest on: the review popup's states and launch counts, sprite button releases, ButtonOverride's hooks.
public class PublisherRulesTests
{
	const string State = "submit_launch_key_state", Count = "submit_launch_key_count";

	// After a display call, whether the dialog is open a second later.
	static bool Asks( Player p, System.Action<PopupWindow> display )
	{
		display( PopupWindow.Instance );
		p.Wait( 1.1f );
		return Device.Dialog.IsOpen;
	}

	[Fact]
	public void PopupFirstLaterNeverAndLaunchCounts()
	{
		var prefs = PublisherTests.Prefs();
		Game.Start( prefs: prefs );
		var p = Game.Start( prefs: prefs );
		Assert.False( Asks( p, w => w.DisplayPopupWindowHighScore() ) );	// two launches
		p = Game.Start( prefs: prefs );
		Assert.Equal( 3, PlayerPrefs.GetInt( Count ) );
		Assert.False( Asks( p, w => w.DisplayPopupWindow() ) );	// the plain check waits for "later"
		PopupWindow.Instance.DisplayPopupWindowHighScore();
		p.Wait( 0.5f );
		p.Tap( new Vector2( 600f, 900f ) );	// a tap while it waits stops it
		Assert.False( Asks( p, w => { } ) );
		Assert.True( Asks( p, w => w.DisplayPopupWindowHighScore() ) );
		Assert.Equal( 0, PlayerPrefs.GetInt( Count ) );
		p.Do( "popup late" );
		Assert.Equal( (int)PopupWindow.STATE.LATE_POPUP, PlayerPrefs.GetInt( State ) );
		Assert.Empty( EngineHost.OpenedUrls );

		Game.Start( prefs: prefs );
		p = Game.Start( prefs: prefs );
		Assert.False( Asks( p, w => w.DisplayPopupWindow() ) );	// two launches since
		Assert.False( Asks( p, w => w.DisplayPopupWindowHighScore() ) );
		p = Game.Start( prefs: prefs );
		PublisherTests.Round( p );	// any result now, best or not
		p.Wait( 1.1f );
		Assert.True( Device.Dialog.IsOpen );
		p.Do( "popup never" );
		Assert.Equal( (int)PopupWindow.STATE.NO_POPUP_FOREVER, PlayerPrefs.GetInt( State ) );
		for( int i = 0; i < 3; i++ ) p = Game.Start( prefs: prefs );
		Assert.Equal( 0, PlayerPrefs.GetInt( Count ) );
		Assert.False( Asks( p, w => { w.DisplayPopupWindow(); w.DisplayPopupWindowHighScore(); } ) );
		Assert.Equal( "no dialog open", p.Do( "popup yes" ) );
		Assert.Empty( EngineHost.OpenedUrls );
		File.Delete( prefs );
	}

	[Fact]
	public void PressesThatLeaveFlickOrAreDisabledSendNoOnTap()
	{
		var p = Game.Start();
		PublisherTests.Round( p );
		p.Wait( 3f );	// the camera back at the start
		var at = PublisherTests.At( "SpriteTweetButton" );
		var sprite = GameObject.Find( "SpriteTweetButton" ).GetComponent<SpriteRenderer>();
		Engine.Touch( 0, at.x, at.y, TouchPhase.Began );
		Engine.Touch( 0, 600f, 900f, TouchPhase.Moved );
		Engine.Touch( 0, 600f, 900f, TouchPhase.Ended );
		Assert.Equal( "SpriteTweetButton", sprite.sprite.name );
		Engine.Touch( 0, at.x, at.y, TouchPhase.Began );	// a swipe that ends on it is a flick, no tap
		Engine.Touch( 0, at.x + 40f, at.y, TouchPhase.Moved );
		Engine.Touch( 0, at.x + 40f, at.y, TouchPhase.Ended );

		// A reset lets go of the held button alone: one not pressed keeps its size and colour.
		var idle = new GameObject( "IdleScaleButton" );
		idle.transform.position = new Vector3( 1000f, 1000f, 0f );
		var idleColor = new Color( 0.5f, 0.5f, 0.5f );
		idle.AddComponent<SpriteRenderer>().color = idleColor;
		idle.AddComponent<BoxCollider2D>();
		idle.AddComponent<GUIButton>();
		Engine.Touch( 0, at.x, at.y, TouchPhase.Began );
		GUIButton.ResetButton();
		Assert.Equal( "SpriteTweetButton", sprite.sprite.name );
		Assert.Equal( Vector3.one, idle.transform.localScale );
		Assert.Equal( idleColor, idle.GetComponent<SpriteRenderer>().color );
		Engine.Touch( 0, at.x, at.y, TouchPhase.Ended );

		// Buttons disabled while one is held: it lets go of its finger, and its release sends nothing.
		Engine.Touch( 0, at.x, at.y, TouchPhase.Began );
		Assert.Equal( "TweetPushed", sprite.sprite.name );
		Assert.False( InputManager.I.isTouch( false ) );
		GUIButton.DisableButton();
		Engine.Touch( 0, at.x, at.y, TouchPhase.Stationary );
		Assert.True( InputManager.I.isTouch( false ) );
		Assert.Equal( "SpriteTweetButton", sprite.sprite.name );
		Engine.Touch( 0, at.x, at.y, TouchPhase.Ended );
		GUIButton.EnableButton();

		var mouse = GameObject.Find( "MouseTweetButton" ).transform;
		var m = mouse.GetComponent<GUI_Button>().GUICamera.WorldToScreenPoint( mouse.position );
		EngineHost.SetMouse( m, true );
		EngineHost.Step();
		Assert.Equal( 0.9f, mouse.localScale.x, 3 );
		EngineHost.SetMouse( new Vector3( 600f, 900f ), false );
		EngineHost.Step();
		Assert.Equal( 1f, mouse.localScale.x, 3 );
		Assert.Empty( EngineHost.OpenedUrls );
	}

	class Hooked : ButtonOverride
	{
		public string Ran;
		protected override void Update_Normal() { Ran = "Normal"; }
		protected override void Update_Pressed() { Ran = "Pressed"; }
		protected override void Update_Disinteractable() { Ran = "Disabled"; }
	}

	[Fact]
	public void ButtonOverrideRunsTheHookOfItsState()
	{
		Engine.Fresh();
		var b = new GameObject( "B" ).AddComponent<Hooked>();
		EngineHost.Step();
		Assert.Equal( "Normal", b.Ran );
		b.HostPointer( true );
		EngineHost.Step();
		Assert.Equal( "Pressed", b.Ran );
		Assert.True( b.isPressed );
		b.ForcedStateReset();
		EngineHost.Step();
		Assert.Equal( "Normal", b.Ran );
		b.interactable = false;
		b.ForcedStateReset();
		EngineHost.Step();
		Assert.Equal( "Disabled", b.Ran );
	}
}
