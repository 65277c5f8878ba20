// A stand-in for the engine: touches, mouse and keys, fed by the host frame by frame.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum KeyCode { None, Space = 32, Escape = 27 }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static Touch[] s_NextTouches = new Touch[0], s_Touches = new Touch[0];
		static bool s_NextMouse, s_Mouse, s_PrevMouse;
		static Vector3 s_NextMousePos, s_MousePos;

		internal static void Reset()
		{
			s_NextTouches = s_Touches = new Touch[0];
			s_NextMouse = s_Mouse = s_PrevMouse = false;
			s_NextMousePos = s_MousePos = Vector3.zero;
		}
		internal static void SetTouches( Touch[] touches ) { s_NextTouches = touches; }
		internal static void SetMouse( Vector3 position, bool down ) { s_NextMousePos = position; s_NextMouse = down; }
		internal static void NextFrame()
		{
			s_Touches = s_NextTouches;
			s_NextTouches = new Touch[0];
			s_PrevMouse = s_Mouse;
			s_Mouse = s_NextMouse;
			s_MousePos = s_NextMousePos;
		}

		public static int touchCount { get { return s_Touches.Length; } }
		public static Touch[] touches { get { return s_Touches.ToArray(); } }
		public static Touch GetTouch( int index ) { return s_Touches[index]; }
		public static Vector3 mousePosition { get { return s_MousePos; } }
		/// <summary>
		/// Only button 0 is ever fed, so buttons 1 and 2 always read as up.
		/// </summary>
		public static bool GetMouseButton( int button ) { return button == 0 && s_Mouse; }
		public static bool GetMouseButtonDown( int button ) { return button == 0 && s_Mouse && !s_PrevMouse; }
		public static bool GetMouseButtonUp( int button ) { return button == 0 && !s_Mouse && s_PrevMouse; }
		// Fire1 is the first mouse button, as in the engine's default input settings.
		public static bool GetButtonDown( string name ) { return name == "Fire1" && GetMouseButtonDown( 0 ); }
		/// <summary>
		/// No key is ever reported down here, unlike Unity, which reports the frame a key is
		/// pressed.
		/// </summary>
		public static bool GetKeyDown( KeyCode key ) { return false; }
	}
}
