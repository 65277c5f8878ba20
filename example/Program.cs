using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using oblera;

// The start: does the engine's part for the game (loads the scenes, runs 60 frames a second, feeds input,
// shows the screen as text) and reads one command a line.
public partial class Player
{
	public const float Fps = 60f;

	// A new engine state with the example's scenes; the logo scene loads first.
	public Player( string prefsPath, RuntimePlatform platform = RuntimePlatform.WindowsPlayer, string firstScene = Scenes.Logo )
	{
		EngineHost.Reset();
		// A new launch: the device keeps nothing of the last run's app.
		Device.Audio.Focus = false;
		Device.Audio.Receiver = null;
		Device.Dialog.IsOpen = false;
		EngineHost.FrameTime = 1f / Fps;
		EngineHost.PrefsPath = prefsPath;
		EngineHost.Platform = platform;
		Scenes.Register();
		EngineHost.LoadScene( firstScene );
	}

	public void Frames( int n ) { for( int i = 0; i < n; i++ ) EngineHost.Step(); }
	public void Wait( float seconds ) { Frames( (int)Math.Round( seconds * Fps ) ); }

	// A touch: down on one frame, up on the next.
	public void Tap( Vector2 screen )
	{
		EngineHost.SetTouches( new Touch { fingerId = 0, position = screen, phase = TouchPhase.Began } );
		EngineHost.SetMouse( screen, true );
		EngineHost.Step();
		EngineHost.SetTouches( new Touch { fingerId = 0, position = screen, phase = TouchPhase.Ended } );
		EngineHost.SetMouse( screen, false );
		EngineHost.Step();
	}

	// The node marked next (the start node on the title), where the main camera shows it; none while the camera
	// moves to a new batch (a tap on a pending node then would be a miss).
	public static GameObject NextGene()
	{
		if( GeneGenerator.I == null || Camera.main == null ) return null;
		var next = UnityEngine.Object.FindObjectsOfType<GeneJunction>().FirstOrDefault( j => (bool)Build.Get( j, "mIsNext" ) && !(bool)Build.Get( j, "mIsDelete" ) );
		return next == null ? null : next.gameObject;
	}
	public Vector2? NextNode()
	{
		var next = NextGene();
		if( next == null ) return null;
		return Camera.main.WorldToScreenPoint( next.transform.position );
	}

	public static T Find<T>( string name ) where T : Component
	{
		return EngineHost.SceneObjects.Where( g => g.name == name && g.activeInHierarchy ).Select( g => g.GetComponent<T>() ).FirstOrDefault( c => c != null );
	}

	// The button by name; index picks among same-named ones (1: the first), as the game's rows and carousel nodes are.
	public bool Click( string name, int index = 1 )
	{
		var button = EngineHost.SceneObjects.Where( g => g.name == name && Display.Visible( g ) ).Select( g => g.GetComponent<Button>() ).Where( b => b != null ).Skip( index - 1 ).FirstOrDefault();
		if( button == null ) return ClickSprite( name );
		// A canvas whose raycaster is off lets no click through (the credits turn the menu canvas's off).
		for( var t = button.transform; t != null; t = t.parent ) if( t.GetComponent<GraphicRaycaster>() != null && !t.GetComponent<GraphicRaycaster>().enabled ) return false;
		// Pointer down and up reach the button's EventTrigger first, then the click (which a disabled button ignores).
		var trigger = button.GetComponent<UnityEngine.EventSystems.EventTrigger>();
		if( trigger != null ) { trigger.Raise( UnityEngine.EventSystems.EventTriggerType.PointerDown ); trigger.Raise( UnityEngine.EventSystems.EventTriggerType.PointerUp ); }
		bool done = button.HostClick();
		EngineHost.Step();
		return done;
	}

	// Typing into the name field: focus, the edit, then the end of editing.
	public bool Type( string text )
	{
		var field = EngineHost.SceneObjects.Where( g => Display.Visible( g ) ).Select( g => g.GetComponent<InputField>() ).FirstOrDefault( f => f != null );
		if( field == null ) return false;
		field.ActivateInputField();
		Frames( 2 );
		if( !field.isFocused ) return false;	// closed again at once (a telop on screen closes the keyboard)
		field.HostType( text );
		Frames( 2 );
		field.DeactivateInputField();
		Frames( 20 );
		return true;
	}

	public string Do( string line )
	{
		var w = line.Trim().Split( ' ', StringSplitOptions.RemoveEmptyEntries );
		if( w.Length == 0 ) return "";
		float F( int i ) { return float.Parse( w[i], CultureInfo.InvariantCulture ); }
		switch( w[0] )
		{
		case "wait": Wait( F( 1 ) ); return "";
		case "frames": Frames( int.Parse( w[1] ) ); return "";
		case "tap":
			if( w.Length >= 3 ) { Tap( new Vector2( F( 1 ), F( 2 ) ) ); return ""; }
			var node = NextNode();
			if( node == null ) return "no node to tap";
			Tap( node.Value );
			return "";
		case "click": return Click( w[1], w.Length > 2 ? int.Parse( w[2] ) : 1 ) ? "" : "no active, interactable button " + w[1];
		case "type": return Type( w.Length > 1 ? line.Trim().Substring( 5 ) : "" ) ? "" : "the name field is not open for typing";
		case "show": return Display.Show();
		case "suspend": EngineHost.ApplicationPause( true ); EngineHost.Step(); return "";
		case "resume": EngineHost.ApplicationPause( false ); EngineHost.Step(); return "";
		case "headphones": return Headphones( w.Length > 1 ? w[1] : "" );
		case "volume": return Volume();
		case "filter": return Filter( w.Length > 1 ? w[1] : "", w.Length > 2 ? F( 2 ) : 0f );
		case "popup": return Popup( w.Length > 1 ? w[1] : "" );
		default: return "unknown command: " + w[0];
		}
	}

	public static int Main( string[] args )
	{
		string prefs = Path.Combine( Directory.GetCurrentDirectory(), "prefs.json" );
		var platform = RuntimePlatform.WindowsPlayer;
		for( int i = 0; i < args.Length; i++ )
		{
			if( args[i] == "--prefs" ) prefs = args[++i];
			else if( args[i] == "--android" ) platform = RuntimePlatform.Android;
			else if( args[i] == "--ios" ) platform = RuntimePlatform.IPhonePlayer;
		}
		var player = new Player( prefs, platform );
		string line;
		while( ( line = Console.ReadLine() ) != null )
		{
			if( line.Trim() == "quit" ) break;
			string output;
			try { output = player.Do( line ); }
			catch( FormatException ) { output = "a number in the command can't be read: " + line.Trim(); }
			if( output != "" ) Console.WriteLine( output );
		}
		return 0;
	}
}
