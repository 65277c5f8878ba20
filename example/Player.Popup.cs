using System;
using System.Linq;
using UnityEngine;

// The publisher parts' input: the user's answer to the device's three-button dialog, and a press on a sprite button.
public partial class Player
{
	static readonly string[] sAnswers = { "yes", "late", "never" };	// PopupUtility's button order

	public string Popup( string answer )
	{
		int button = Array.IndexOf( sAnswers, answer );
		if( button < 0 ) return "popup yes|late|never";
		if( !Device.Dialog.IsOpen ) return "no dialog open";
		Device.Dialog.Press( button );
		EngineHost.Step();
		return "";
	}

	// A sprite button (no UI Button): a touch at its screen point, through the camera its script looks with.
	bool ClickSprite( string name )
	{
		var col = Find<Collider2D>( name );
		if( col == null ) return false;
		var mouse = col.GetComponent<submit.GUI_Button>();
		var cam = mouse != null ? mouse.GUICamera : Camera.main;
		Tap( cam.WorldToScreenPoint( col.transform.position ) );
		return true;
	}
}
