using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using oblera;

// The screen as text: the game's state as its own parts show it, then every visible text, image and sound.
static class Display
{
	// Active, not shrunk to nothing, and not part of a node (nodes get a line of their own).
	static bool Shown( GameObject g ) { return Visible( g ) && !InNode( g ); }
	// Active and not shrunk to nothing: what a touch on the screen could reach.
	public static bool Visible( GameObject g )
	{
		if( !g.activeInHierarchy ) return false;
		// Any ancestor up to the scene root scaled to zero on x or y hides the object; z is not
		// checked.
		for( var t = g.transform; t != null; t = t.parent ) if( t.localScale.x == 0 || t.localScale.y == 0 ) return false;
		return true;
	}
	static bool InNode( GameObject g )
	{
		// Anything under a junction, ranking row or carousel node is left to that node's own line
		// below, so it is not listed twice.
		for( var t = g.transform; t != null; t = t.parent ) if( t.GetComponent<GeneJunction>() != null || t.GetComponent<RankingNode>() != null || t.GetComponent<AchiveNode>() != null ) return true;
		return false;
	}
	static string Path( Transform t ) { return t.parent == null ? t.name : Path( t.parent ) + "/" + t.name; }

	public static string Show()
	{
		var s = new StringBuilder();
		// The current screen is added only in the game scene and only once SceneManager exists.
		s.AppendLine( "scene: " + Application.loadedLevelName + ( SceneManager.I != null && Application.loadedLevelName == Scenes.Game ? " / " + SceneManager.NowScene : "" ) );
		if( Device.Dialog.IsOpen ) s.AppendLine( "dialog: " + Device.Dialog.Title + " / " + Device.Dialog.Message.Replace( "\n", " " ) + " [" + string.Join( " | ", Device.Dialog.Buttons ) + "]" );
		var gen = GeneGenerator.I;
		if( gen != null && Application.loadedLevelName == Scenes.Game )
		{
			var p = ScoreManager.I.Param;
			s.AppendLine( $"score: {p.Score}  nodes: {p.Node}  misses: {p.MissTap}  level: {gen.getLevel()}  combo: {gen.getCombo()}" );
			s.AppendLine( $"time left: {gen.getLeftTime():0.00}  line time: {gen.getCurrentLeftTime():0.00}  active nodes: {gen.getActiveNodes()}" );
			var cam = Camera.main;
			// With no next node this gives no line at all.
			var node = Player.NextGene();
			if( node != null ) s.AppendLine( "next node: " + node.name + " at screen " + cam.WorldToScreenPoint( node.transform.position ) );
			s.AppendLine( "camera: " + cam.transform.position + " background " + cam.backgroundColor );
			foreach( var j in Object.FindObjectsOfType<GeneJunction>() )
			{
				// mIsNext is private and is read through Build.Get; a node that is both next and
				// active reports as next.
				bool next = (bool)Build.Get( j, "mIsNext" );
				s.AppendLine( "node " + ( next ? "next" : j.isActive ? "active" : "done" ) + " at screen " + cam.WorldToScreenPoint( j.transform.position ) + " " + ( (SpriteRenderer)Build.Get( j, "mNodeBody" ) ).sprite.name );
			}
			foreach( var l in Object.FindObjectsOfType<GeneRelay>() ) s.AppendLine( $"relay line: {l.GetComponent<LineRenderer>().m_Positions.Length} points" );
			foreach( var d in Object.FindObjectsOfType<DottedLine>() )
			{
				var c = d.GetComponent<MeshLineRenderer>().Checkpoint;
				// Only a shown line with at least two checkpoints, given by its first and last
				// point.
				if( d.GetComponent<MeshRenderer>().enabled && c.Length > 1 ) s.AppendLine( "dotted line: screen " + cam.WorldToScreenPoint( c[0] ) + " to " + cam.WorldToScreenPoint( c[c.Length - 1] ) );
			}
			foreach( var d in Object.FindObjectsOfType<DonutsIndicator>() ) s.AppendLine( $"donut timer: {(float)Build.Get( d, "mRate" ):0.00} at screen " + cam.WorldToScreenPoint( d.transform.position ) );
			foreach( var w in Object.FindObjectsOfType<WaveControl>() ) s.AppendLine( $"wave {w.name}: turned {w.transform.eulerAngles.z:0} degrees, colour " + w.GetComponent<Renderer>().material.GetColor( "_ColorX" ) );
			var filter = GameManager.I.m_DockFilter;
			s.AppendLine( $"mutation: {( GameManager.I.isMutation() ? "on" : "off" )}  GUI colour {Build.Get( GUIColorManager.I, "m_NowColor" )}" + ( filter.gameObject.activeInHierarchy ? "  dock filter " + filter.GetComponent<Image>().color : "" ) );
			// Rows in the order they stand on screen (a row's ID is the saved entry it opens).
			foreach( var rows in Object.FindObjectsOfType<RankingCreater>().Select( c => c.GetRankingNodes() ) )
				for( int i = 0; i < rows.Length; i++ )
					s.AppendLine( $"ranking row {i + 1}: {rows[i].m_UserName.text}  score {rows[i].m_Score.Number}  nodes {rows[i].m_Node.Number}{( rows[i].RankIn ? "  flashing" : "" )}" );
			var table = GameManager.I.GetGeneTable;
			foreach( var c in Object.FindObjectsOfType<ScrollController>() )
			{
				// Node sets are counted from 1 here, as the carousel nodes below are.
				s.AppendLine( $"carousel: centre {(AchievementManager.eAchiveList)(int)Build.Get( c, "m_SelectID" )}, node set {table.SelectedNode + 1} {table.getNodeSet().NodeSprite.name}" );
				foreach( var n in c.GetAchievements() )
				{
					var mask = ( (AchiveNode.ChildParam)Build.Get( n, "m_MaskObj" ) ).image;
					// The mask fill counts what is still locked, so a fill of 0.25 prints as
					// locked 75%.
					s.AppendLine( $"carousel node {n.ID + 1} {(AchievementManager.eAchiveList)n.ID}: {( n.IsLock() ? $"locked {1 - mask.fillAmount:0%}" : "unlocked" )}{( n.transform.FindChild( "New" ).gameObject.activeSelf ? " NEW" : "" )}" );
				}
			}
		}
		// Plain texts, images, sprites and sounds, skipping the objects that Shown excludes.
		foreach( var go in EngineHost.SceneObjects.Where( Shown ) )
		{
			foreach( var t in go.GetComponents<Text>() ) if( t.text != "" ) s.AppendLine( "text " + Path( go.transform ) + ": " + t.text );
			// A TextMesh with no MeshRenderer at all still counts as shown.
			foreach( var t in go.GetComponents<TextMesh>() ) if( t.text != "" && ( t.GetComponent<MeshRenderer>() == null || t.GetComponent<MeshRenderer>().enabled ) ) s.AppendLine( "text " + Path( go.transform ) + ": " + t.text );
			// Images with no sprite or zero alpha are skipped; a partial fill is printed, for
			// example fill 0.50.
			foreach( var i in go.GetComponents<Image>() ) if( i.sprite != null && i.color.a > 0 ) s.AppendLine( "image " + Path( go.transform ) + ": " + i.sprite.name + ( i.fillAmount < 1 ? $" fill {i.fillAmount:0.00}" : "" ) );
			foreach( var r in go.GetComponents<SpriteRenderer>() ) if( r.sprite != null && r.enabled && r.color.a > 0 ) s.AppendLine( "sprite " + Path( go.transform ) + ": " + r.sprite.name );
			// Sources print with no path; muted ones are still listed, marked muted.
			foreach( var a in go.GetComponents<AudioSource>() ) if( a.isPlaying && a.clip != null ) s.AppendLine( $"playing {a.clip.name} at {a.time:0.00}s{( a.mute ? " (muted)" : "" )} volume {a.volume:0.00}" );
		}
		foreach( var g in Object.FindObjectsOfType<c04cmn.SoundGroupBase>() ) s.AppendLine( $"sound group {g.name}: mute {( g.Mute ? "on" : "off" )}, system mute {( g._GetAdminMute() ? "on" : "off" )}, volume {g.GetVolume():0.00}, heard at {g.MasterVolume:0.00}" );
		s.AppendLine( "audio focus: " + ( Device.Audio.Focus ? "the game" : "other apps" ) + ( Device.Audio.Receiver != null ? ", device sound events to " + Device.Audio.Receiver : "" ) );
		// TrimEnd drops the newline the last AppendLine left.
		return s.ToString().TrimEnd();
	}
}
