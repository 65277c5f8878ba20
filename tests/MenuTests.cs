/*
 * Walks the menus of the running example end to end through the Player driver. It covers the
 * ranking's sorts and row details, options kept across launches, and the credits. It also covers
 * achievements unlocked by play and by options as the carousel shows them, and mutation mode
 * unlocked at the top level. Most assertions look for exact lines in the Player's show dump. The
 * static helpers here are also used by MenuRulesTests. Tests that need a second launch pass both
 * Game.Start calls a temp prefs file, which they delete at the end.
 */
using System;
using System.IO;
using System.Linq;
using oblera;
using UnityEngine;
using Xunit;

// The ranking, the options, the achievements and mutation mode through the example's scenes.
public class MenuTests
{
	/// <summary>
	/// Splits the dump into lines and trims trailing spaces so whole-line Contains checks can
	/// match.
	/// </summary>
	internal static string[] Show( Player p ) { return p.Do( "show" ).Split( '\n' ).Select( l => l.TrimEnd() ).ToArray(); }

	// Taps the next node as soon as the camera shows one.
	internal static void Hit( Player p ) { for( int i = 0; i < 300 && p.Do( "tap" ) != ""; i++ ) p.Frames( 1 ); }

	// Plays on without taps until the result screen is up and the game-over telops are gone.
	internal static void ToResult( Player p )
	{
		// The 3000-frame cap ends the loop even if the Result scene never comes.
		for( int i = 0; i < 3000 && SceneManager.NowScene != SceneManager.eSceneName.Result; i++ ) p.Frames( 1 );
		p.Wait( 4f );
	}

	/// <summary>
	/// A new GUID on each call keeps every test's prefs file apart from the others.
	/// </summary>
	internal static string Prefs() { return Path.Combine( Path.GetTempPath(), "menu-" + Guid.NewGuid() + ".json" ); }

	[Fact]
	public void RankingSortsTheSavedRowsFlashesTheNewOneAndOpensARowsResult()
	{
		var p = Game.Start();
		// A row an earlier launch saved: few points, many nodes.
		PlayerPrefs.SetString( PrefKeys.RankingName + 0, "Old" );
		PlayerPrefs.SetInt( PrefKeys.RankingScore + 0, 100 );
		PlayerPrefs.SetInt( PrefKeys.RankingNode + 0, 50 );
		// One start tap and no hits: the round ends with one node. Its score is read back from row
		// 0 to build the expected lines.
		p.Do( "tap" );
		ToResult( p );
		int score = PlayerPrefs.GetInt( PrefKeys.RankingScore + 0 );
		// The new row is marked as flashing. An unused row keeps the placeholder name GeneGene
		// with zeros.
		string mine = $"ranking row 1: GeneGene  score {score}  nodes 1  flashing", old = "ranking row 2: Old  score 100  nodes 50";

		Assert.True( p.Click( "RankingButton" ) );
		p.Wait( 0.5f );
		var s = Show( p );
		Assert.Contains( "scene: submit_Launchar_tate / Ranking", s );
		Assert.Contains( mine, s );
		Assert.Contains( old, s );
		Assert.Contains( "ranking row 3: GeneGene  score 0  nodes 0", s );

		// Opening row 2 shows the old row's result: score padded to six digits with a separator,
		// nodes to three digits, and no new-record mark.
		Assert.True( p.Click( "RankingNode(Clone)", 2 ) );
		p.Wait( 0.5f );
		s = Show( p );
		Assert.Contains( "scene: submit_Launchar_tate / Result", s );
		Assert.Contains( "text Canvas/Menu/ScreenChange/Result/ResultScore: 000,100", s );
		Assert.Contains( "text Canvas/Menu/ScreenChange/Result/ResultNode: 050", s );
		Assert.DoesNotContain( s, l => l.Contains( "NewRecord" ) );
		Assert.True( p.Click( "RankingBackButton" ) );
		Assert.Equal( SceneManager.eSceneName.Ranking, SceneManager.NowScene );
		p.Frames( 1 );

		// Sorting by nodes puts 50 above 1, so the old row moves to first and the new one to
		// second.
		Assert.True( p.Click( "NodeSortButton" ) );
		s = Show( p );
		Assert.Contains( "ranking row 1: Old  score 100  nodes 50", s );
		Assert.Contains( $"ranking row 2: GeneGene  score {score}  nodes 1  flashing", s );
		Assert.True( p.Click( "RankingNode(Clone)", 1 ) );	// the row shown, not row 1 of the score view
		p.Wait( 0.5f );
		s = Show( p );
		Assert.Contains( "text Canvas/Menu/ScreenChange/Result/ResultScore: 000,100", s );
		Assert.Contains( "text Canvas/Menu/ScreenChange/Result/ResultNode: 050", s );
		Assert.True( p.Click( "RankingBackButton" ) );
		p.Frames( 1 );
		// Going back to the score sort restores the first order with the flashing row on top.
		Assert.True( p.Click( "ScoreSortButton" ) );
		Assert.Contains( mine, Show( p ) );
	}

	[Fact]
	public void OptionsMuteAndNameAreSavedForTheNextStartAndCreditsPlay()
	{
		// The same file is passed to the relaunch at the end, so the mute setting and the name
		// must survive it.
		var prefs = Prefs();
		var p = Game.Start( prefs: prefs );
		p.Wait( 4f );	// the first-launch telop closes any keyboard while it shows
		Assert.True( p.Click( "OptionButton" ) );
		p.Wait( 1f );
		// The BGM button mutes only the BGM group; SE stays on, as both the icons and the sound
		// groups show.
		Assert.True( p.Click( "BGM" ) );
		var s = Show( p );
		Assert.Contains( "image Canvas/Menu/ScreenChange/Option/BGM/Volume: VolumeOff", s );
		Assert.Contains( "image Canvas/Menu/ScreenChange/Option/SE/Volume: VolumeOn", s );
		Assert.Contains( s, l => l.StartsWith( "sound group BGMManager: mute on" ) );
		Assert.Contains( s, l => l.StartsWith( "sound group SEManager: mute off" ) );

		// The typed name is filtered down to letters and digits. Saving it unlocks Check_In, whose
		// telop appears.
		Assert.Equal( "", p.Do( "type Zo-e 4!" ) );
		s = Show( p );
		Assert.Contains( "text Canvas/Menu/ScreenChange/Option/NameInput: Zoe4", s );
		Assert.Contains( "image TelopCanvas/Telops/Telop0/TelopName: Check_In", s );
		p.Wait( 4f );

		Assert.True( p.Click( "CreditButton" ) );
		p.Wait( 0.5f );
		Assert.Contains( "image TelopCanvas/CreditTelops/CreditTelop/Credits: Credits", Show( p ) );
		// While the credits show, BackButton does not respond. Tapping the credit telop closes
		// them.
		Assert.False( p.Click( "BackButton" ) );
		Assert.True( p.Click( "CreditTelop" ) );
		p.Wait( 1f );
		Assert.DoesNotContain( Show( p ), l => l.Contains( "Credits" ) );
		Assert.True( p.Click( "BackButton" ) );
		p.Wait( 1f );
		Assert.False( p.Click( "BGM" ) );	// the Option screen is left shrunk to nothing, out of a touch's reach
		Assert.Contains( Show( p ), l => l.StartsWith( "sound group BGMManager: mute on" ) );

		// On relaunch the BGM mute is restored before any menu opens, and the options screen shows
		// the saved icon and name.
		p = Game.Start( prefs: prefs );
		s = Show( p );
		Assert.Contains( s, l => l.StartsWith( "sound group BGMManager: mute on" ) );
		Assert.Contains( s, l => l.StartsWith( "sound group SEManager: mute off" ) );
		p.Wait( 4f );
		Assert.True( p.Click( "OptionButton" ) );
		p.Wait( 1f );
		s = Show( p );
		Assert.Contains( "image Canvas/Menu/ScreenChange/Option/BGM/Volume: VolumeOff", s );
		Assert.Contains( "text Canvas/Menu/ScreenChange/Option/NameInput: Zoe4", s );
		File.Delete( prefs );
	}

	[Fact]
	public void UnlocksFromPlayAndOptionsShowInTheCarouselAndPickTheNodeSet()
	{
		var p = Game.Start();
		PlayerPrefs.SetInt( PrefKeys.TotalNode, 99 );	// taps of earlier rounds; this round's start tap makes 100
		p.Do( "tap" );
		// Stepping without taps ends the round. Two frames after Result, the Sensory_Moter telop
		// for the 100-tap total is up.
		for( int i = 0; i < 3000 && SceneManager.NowScene != SceneManager.eSceneName.Result; i++ ) p.Frames( 1 );
		p.Frames( 2 );
		Assert.Contains( "image TelopCanvas/Telops/Telop0/TelopName: Sensory_Moter", Show( p ) );
		p.Wait( 4f );
		p.Click( "OptionButton" );
		p.Wait( 1f );
		// Setting a name unlocks Check_In as well.
		p.Do( "type Zoe" );
		Assert.Contains( "image TelopCanvas/Telops/Telop0/TelopName: Check_In", Show( p ) );
		p.Wait( 4f );

		// The NEW badge on the achievement button shows while unlocks are unseen and disappears
		// once the screen opens.
		Assert.Contains( "image Canvas/Dock/TitleButtons/AchievementButton/AchievementNew: AchievementNew", Show( p ) );
		Assert.True( p.Click( "AchievementButton" ) );
		p.Frames( 1 );
		var s = Show( p );
		Assert.DoesNotContain( s, l => l.Contains( "AchievementNew" ) );
		// The carousel opens centred on Encounter, and locked nodes show their saved progress as a
		// percentage.
		Assert.Contains( "carousel: centre Encounter, node set 1 Node01_Water", s );
		Assert.Contains( "image Canvas/Menu/ScreenChange/Achievement/AchievementName: Encounter_Name", s );
		Assert.Contains( "carousel node 3 Pavlovs_Dogs: locked 10%", s );
		Assert.Contains( "carousel node 4 Trigger_Happy: locked 0%", s );
		// The show visits each new unlock in turn and leaves NEW on them.
		p.Wait( 5f );
		s = Show( p );
		Assert.Contains( "carousel node 1 Encounter: unlocked NEW", s );
		Assert.Contains( "carousel node 2 Sensory_Moter: unlocked NEW", s );
		Assert.Contains( "carousel node 5 Check_In: unlocked NEW", s );
		Assert.Contains( "carousel node 6 Black_In_Black: locked 0%", s );
		Assert.Contains( "image Canvas/Menu/ScreenChange/Achievement/AchievementSummary: Check_In_Summary", s );

		// Picking the unlocked Check_In node switches to node set 5. The next node and its touch
		// sound then come from it, both before and during a round.
		Assert.True( p.Click( "AchiveNode(Clone)", 5 ) );
		s = Show( p );
		Assert.Contains( "carousel: centre Check_In, node set 5 Node05_Cat", s );
		Assert.Contains( "node next at screen (320.0, 480.0, 100.0) Node05_Cat", s );
		Assert.Contains( "playing ui_touch_button_cat_w_a_01 at 0.02s volume 1.00", s );
		p.Do( "tap" );
		Hit( p );
		s = Show( p );
		Assert.Contains( s, l => l.StartsWith( "node done" ) && l.EndsWith( "Node05_Cat" ) );
		Assert.Contains( "playing ui_touch_button_cat_w_a_01 at 0.03s volume 1.00", s );
	}

	[Fact]
	public void TheTopLevelUnlocksMutationToggledOnTheTitleForRoundsAtTheTop()
	{
		var p = Game.Start();
		var s = Show( p );
		// The mutation button is hidden until a round reaches level 5.
		Assert.DoesNotContain( s, l => l.Contains( "MutationButton" ) );
		p.Do( "tap" );
		// Nodes are hit until the generator reports level 5, at most 200 times.
		for( int i = 0; i < 200 && GeneGenerator.I.getLevel() < 5; i++ ) Hit( p );
		Assert.True( p.Click( "PauseButton" ) );
		Assert.True( p.Click( "TitleButton" ) );
		p.Wait( 1f );
		s = Show( p );
		Assert.Contains( "image Canvas/Dock/TitleButtons/MutationButton/MutationNew: MutationNew", s );
		// With mutation off the GUI colour is dark grey. Turned on, it becomes light grey, the
		// header logo appears and the camera background goes dark.
		Assert.Contains( "mutation: off  GUI colour RGBA(0.196, 0.196, 0.196, 1.000)", s );

		Assert.True( p.Click( "MutationButton" ) );
		p.Wait( 1f );
		s = Show( p );
		Assert.Contains( "mutation: on  GUI colour RGBA(0.941, 0.941, 0.941, 1.000)", s );
		Assert.Contains( "image Canvas/Header/MutationLogo: MutationLogo", s );
		Assert.DoesNotContain( s, l => l.Contains( "MutationNew" ) );
		Assert.Contains( s, l => l.StartsWith( "camera:" ) && l.Contains( "background RGBA(0.0" ) );
		Assert.True( p.Click( "RankingButton" ) );
		p.Frames( 1 );
		// With mutation on, the ranking screen's dock filter is half-transparent black.
		Assert.Contains( "dock filter RGBA(0.000, 0.000, 0.000, 0.500)", p.Do( "show" ) );

		Assert.True( p.Click( "BackButton" ) );
		// A round started with mutation on begins at level 5 with combo 1 and a full 15 s pool.
		p.Do( "tap" );
		s = Show( p );
		Assert.Contains( s, l => l.StartsWith( "score: " ) && l.EndsWith( "level: 5  combo: 1" ) );
		Assert.Contains( s, l => l.StartsWith( "time left: 15.00" ) );

		Assert.True( p.Click( "PauseButton" ) );
		Assert.True( p.Click( "TitleButton" ) );
		p.Wait( 1f );
		// A second click turns mutation off again and removes the logo.
		Assert.True( p.Click( "MutationButton" ) );
		s = Show( p );
		Assert.Contains( "mutation: off  GUI colour RGBA(0.196, 0.196, 0.196, 1.000)", s );
		Assert.DoesNotContain( s, l => l.Contains( "MutationLogo" ) );
	}
}
