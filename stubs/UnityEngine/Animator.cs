// A stand-in for the engine: Animator parameters only, no clips; a trigger stays set for one frame after SetTrigger.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Animator : Behaviour
	{
		static List<Animator> s_WithTriggers = new List<Animator>();
		Dictionary<string, int> m_Triggers = new Dictionary<string, int>();

		public void SetTrigger( string name ) { m_Triggers[name] = 2; if( !s_WithTriggers.Contains( this ) ) s_WithTriggers.Add( this ); }
		// A trigger reads as a bool that is true while it is set.
		public bool GetBool( string name ) { return m_Triggers.ContainsKey( name ); }

		internal static void NextFrame()
		{
			foreach( var a in s_WithTriggers.ToArray() )
			{
				foreach( var k in new List<string>( a.m_Triggers.Keys ) ) if( --a.m_Triggers[k] <= 0 ) a.m_Triggers.Remove( k );
				if( a.m_Triggers.Count == 0 ) s_WithTriggers.Remove( a );
			}
		}
	}
}
