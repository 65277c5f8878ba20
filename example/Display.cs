using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using oblera;

// The screen as text: the game's state as its own parts show it, then every visible text, image and sound.
static class Display
{
	// Active, not shrunk to nothing, and not part of a node (nodes get a line of their own).
	static bool Shown( GameObject g )
	{
		if( !g.activeInHierarchy || InNode( g ) ) return false;
		for( var t = g.transform; t != null; t = t.parent ) if( t.localScale.x == 0 || t.localScale.y == 0 ) return false;
		return true;
	}
	static bool InNode( GameObject g )
	{
		for( var t = g.transform; t != null; t = t.parent ) if( t.GetComponent<GeneJunction>() != null ) return true;
		return false;
	}
	static string Path( Transform t ) { return t.parent == null ? t.name : Path( t.parent ) + "/" + t.name; }

	public static string Show()
	{
		var s = new StringBuilder();
		s.AppendLine( "scene: " + Application.loadedLevelName + ( SceneManager.I != null && Application.loadedLevelName == Scenes.Game ? " / " + SceneManager.NowScene : "" ) );
		var gen = GeneGenerator.I;
		if( gen != null && Application.loadedLevelName == Scenes.Game )
		{
			var p = ScoreManager.I.Param;
			s.AppendLine( $"score: {p.Score}  nodes: {p.Node}  misses: {p.MissTap}  level: {gen.getLevel()}  combo: {gen.getCombo()}" );
			s.AppendLine( $"time left: {gen.getLeftTime():0.00}  line time: {gen.getCurrentLeftTime():0.00}  active nodes: {gen.getActiveNodes()}" );
			var node = Player.NextGene();
			if( node != null ) s.AppendLine( "next node: " + node.name + " at screen " + Camera.main.WorldToScreenPoint( node.transform.position ) );
			var cam = Camera.main;
			s.AppendLine( "camera: " + cam.transform.position + " background " + cam.backgroundColor );
			foreach( var j in Object.FindObjectsOfType<GeneJunction>() )
			{
				bool next = (bool)Build.Get( j, "mIsNext" );
				s.AppendLine( "node " + ( next ? "next" : j.isActive ? "active" : "done" ) + " at screen " + cam.WorldToScreenPoint( j.transform.position ) );
			}
		}
		foreach( var go in EngineHost.SceneObjects.Where( Shown ) )
		{
			foreach( var t in go.GetComponents<Text>() ) if( t.text != "" ) s.AppendLine( "text " + Path( go.transform ) + ": " + t.text );
			foreach( var t in go.GetComponents<TextMesh>() ) if( t.text != "" ) s.AppendLine( "text " + Path( go.transform ) + ": " + t.text );
			foreach( var i in go.GetComponents<Image>() ) if( i.sprite != null && i.color.a > 0 ) s.AppendLine( "image " + Path( go.transform ) + ": " + i.sprite.name + ( i.fillAmount < 1 ? $" fill {i.fillAmount:0.00}" : "" ) );
			foreach( var r in go.GetComponents<SpriteRenderer>() ) if( r.sprite != null && r.enabled && r.color.a > 0 ) s.AppendLine( "sprite " + Path( go.transform ) + ": " + r.sprite.name );
			foreach( var a in go.GetComponents<AudioSource>() ) if( a.isPlaying && a.clip != null ) s.AppendLine( $"playing {a.clip.name} at {a.time:0.00}s{( a.mute ? " (muted)" : "" )} volume {a.volume:0.00}" );
		}
		return s.ToString().TrimEnd();
	}
}
