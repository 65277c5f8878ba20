/*
 * Checks the rules the menus rest on, through the running example. It covers tiered tap-count
 * achievements and the telops and carousel that show them, and play achievements that unlock only
 * at their thresholds. It also covers the name field's filtering and its hold on taps, carousel
 * picks, the moments when menu changes are refused, and the GUI colour manager's reversed parts.
 * Achievement progress is read straight from PlayerPrefs, where 1 means unlocked.
 */
using System.Collections.Generic;
using System.IO;
using oblera;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The rules the menus rest on.
public class MenuRulesTests
{
	/// <summary>
	/// Reads an achievement's saved progress under PrefKeys.Achievement plus the enum's number. One
	/// never saved reads as 0.
	/// </summary>
	static float Saved( AchievementManager.eAchiveList a ) { return PlayerPrefs.GetFloat( PrefKeys.Achievement + (int)a ); }

	[Fact]
	public void TapTiersChainTheTotalOnAndKeepTheirProgressForTheNextLaunch()
	{
		// A prefs file path lets the second Game.Start below see the progress saved by the first.
		var prefs = MenuTests.Prefs();
		var p = Game.Start( prefs: prefs );
		var am = AchievementManager.I;
		// 50 taps give the first tier half its progress, while the second tier stays at 0.
		am.SensoryMoter( 50 );
		Assert.Equal( 0.5f, Saved( AchievementManager.eAchiveList.Sensory_Moter ) );
		Assert.Equal( 0f, Saved( AchievementManager.eAchiveList.Pavlovs_Dogs ) );
		// One total unlocks the first two tiers at once and gives the third its share.
		am.SensoryMoter( 1000 );
		Assert.Equal( 1f, Saved( AchievementManager.eAchiveList.Sensory_Moter ) );
		Assert.Equal( 1f, Saved( AchievementManager.eAchiveList.Pavlovs_Dogs ) );
		Assert.Equal( 0.2f, Saved( AchievementManager.eAchiveList.Trigger_Happy ) );
		// The telops are played by hand, and two frames pass so both unlock telops appear in the
		// dump.
		TelopManager.I.PlayTelop();
		p.Frames( 2 );
		var s = MenuTests.Show( p );
		Assert.Contains( s, l => l.EndsWith( "TelopName: Sensory_Moter" ) );
		Assert.Contains( s, l => l.EndsWith( "TelopName: Pavlovs_Dogs" ) );

		// A relaunch on the same prefs file: the carousel shows the saved states, including the
		// third tier's 20%.
		p = Game.Start( prefs: prefs );
		p.Wait( 4f );
		p.Click( "AchievementButton" );
		p.Frames( 1 );
		s = MenuTests.Show( p );
		Assert.Contains( "carousel node 2 Sensory_Moter: unlocked", s );
		Assert.Contains( "carousel node 3 Pavlovs_Dogs: unlocked", s );
		Assert.Contains( "carousel node 4 Trigger_Happy: locked 20%", s );
		// Unlocked tiers pass a new total on to the last one.
		AchievementManager.I.SensoryMoter( 5000 );
		Assert.Equal( 1f, Saved( AchievementManager.eAchiveList.Trigger_Happy ) );
		File.Delete( prefs );
	}

	[Fact]
	public void PlayRulesUnlockAtTheirThresholdsAndNotBelow()
	{
		Game.Start();
		var am = AchievementManager.I;
		// Each row pairs calls that stay just short of a rule with one call that meets it. For
		// Perfectionism and Hawk_Eye, the short case misses once on each argument in turn.
		var rules = new (AchievementManager.eAchiveList id, System.Action below, System.Action at)[] {
			( AchievementManager.eAchiveList.Evolution, () => am.Evolution( 99999 ), () => am.Evolution( 100000 ) ),
			( AchievementManager.eAchiveList.Never_Give_Up, () => am.NeverGiveUp( 3 ), () => am.NeverGiveUp( 4 ) ),
			( AchievementManager.eAchiveList.Pinpoint, () => am.Pinpoint( 0.01f ), () => am.Pinpoint( 0f ) ),
			( AchievementManager.eAchiveList.Perfectionism, () => { am.AvarageHitter( 0.31f, 30 ); am.AvarageHitter( 0.3f, 29 ); }, () => am.AvarageHitter( 0.3f, 30 ) ),
			( AchievementManager.eAchiveList.Hawk_Eye, () => { am.HawkEye( 99, 1f ); am.HawkEye( 100, 0.99f ); }, () => am.HawkEye( 100, 1f ) ),
			( AchievementManager.eAchiveList.Gene_Generator, () => am.GeneGenerator( 98 ), () => am.GeneGenerator( 99 ) ) };
		// A rule still at 0 after its below calls and at 1 after its at call has its boundary
		// exactly between the two.
		foreach( var r in rules )
		{
			r.below();
			Assert.Equal( 0f, Saved( r.id ) );
			r.at();
			Assert.Equal( 1f, Saved( r.id ) );
		}
	}

	[Fact]
	public void NameFieldKeepsEightLettersOrDigitsFallsBackWhenEmptiedAndHoldsOffNodeTapsWhileOpen()
	{
		var p = Game.Start();
		p.Wait( 4f );
		p.Click( "OptionButton" );
		p.Wait( 1f );
		// Ten typed letters keep the first eight. Do returns an empty string when the typing went
		// through and a message when it did not.
		Assert.Equal( "", p.Do( "type abcdefghij" ) );
		Assert.Equal( "abcdefgh", PlayerPrefs.GetString( PrefKeys.PlayerName ) );
		// The unlock telop closes the keyboard while it shows.
		Assert.Equal( "the name field is not open for typing", p.Do( "type x" ) );
		p.Wait( 4f );
		// The hyphen, spaces, punctuation and the accented letter are dropped, leaving only
		// letters and digits, with case kept.
		p.Do( "type Ab-1 2!é" );
		Assert.Equal( "Ab12", PlayerPrefs.GetString( PrefKeys.PlayerName ) );
		// Typing nothing leaves the saved name as it was.
		p.Do( "type" );
		Assert.Equal( "Ab12", PlayerPrefs.GetString( PrefKeys.PlayerName ) );

		// The field is opened directly so a tap can be tried while the keyboard is up.
		var field = Player.Find<InputField>( "NameInput" );
		field.ActivateInputField();
		p.Frames( 2 );
		Assert.True( OptionManager.I.IsKeyboardOpened() );
		// The tap is held off while the keyboard is open. A quarter second after it closes, a tap
		// starts a round.
		p.Do( "tap" );
		Assert.Equal( SceneManager.eSceneName.Option, SceneManager.NowScene );
		field.DeactivateInputField();
		p.Wait( 0.25f );
		p.Do( "tap" );
		Assert.Equal( SceneManager.eSceneName.InGame, SceneManager.NowScene );
	}

	[Fact]
	public void CarouselPicksOnlyAFullyUnlockedNode()
	{
		var p = Game.Start();
		p.Wait( 4f );
		// Saved by earlier launches: one unlock, one at 90%.
		PlayerPrefs.SetFloat( PrefKeys.Achievement + (int)AchievementManager.eAchiveList.Check_In, 1f );
		PlayerPrefs.SetFloat( PrefKeys.Achievement + (int)AchievementManager.eAchiveList.Pavlovs_Dogs, 0.9f );
		p.Click( "AchievementButton" );
		p.Wait( 2f );
		var table = GameManager.I.GetGeneTable;
		// Nodes 3 and 5 are each clicked twice: once to centre them, then once to pick.
		// SelectedNode is still 0 after only centring. The 90% node is not taken, and Check_In is.
		foreach( var node in new[] { 3, 5 } )
		{
			p.Click( "AchiveNode(Clone)", node );	// pulls it to the centre
			p.Wait( 1f );
			Assert.Equal( 0, table.SelectedNode );
			p.Click( "AchiveNode(Clone)", node );	// picks the centre
		}
		var s = MenuTests.Show( p );
		Assert.Contains( "carousel node 3 Pavlovs_Dogs: locked 90%", s );
		Assert.Contains( "carousel: centre Check_In, node set 5 Node05_Cat", s );
		// Picking node set 5 saved 4 under NodePattern.
		Assert.Equal( 4, PlayerPrefs.GetInt( PrefKeys.NodePattern ) );
	}

	[Fact]
	public void MenusStayShutDuringARoundItsEndAndWhileTheTweetButtonIsReleased()
	{
		var p = Game.Start();
		// Mutation is unlocked so the later clicks on the mutation button have something to
		// toggle.
		GameManager.I.UnlockMutation();
		p.Do( "tap" );
		// Scene requests during a round are refused, and a credit telop played mid-round leaves
		// input on.
		SceneManager.I.NextScene( "Ranking" );
		Assert.Equal( SceneManager.eSceneName.InGame, SceneManager.NowScene );
		CreditTelopManager.I.AddTelop( 0 );
		CreditTelopManager.I.PlayTelop();
		Assert.True( InputManager.I.isEnabled );
		p.Click( "PauseButton" );
		// Toggling mutation while paused leaves it off.
		GameManager.I.ChangeMutation();
		Assert.False( GameManager.I.isMutation() );
		p.Click( "ResumeButton" );
		// Frames are stepped with no taps until the round ends on its own, at most 1200 frames. A
		// scene request after game over is still refused.
		for( int i = 0; i < 1200 && !GameManager.I.IsGameOver(); i++ ) p.Frames( 1 );
		SceneManager.I.NextScene( "Pause" );
		Assert.Equal( SceneManager.eSceneName.InGame, SceneManager.NowScene );

		MenuTests.ToResult( p );
		// After the tweet, the tap and both menu clicks leave the Result screen unchanged and
		// mutation off. Two seconds later the mutation button works again, and a tap starts a
		// round.
		Assert.True( p.Click( "TweetButton" ) );
		p.Do( "tap" );
		p.Click( "MutationButton" );
		p.Click( "AchievementButton" );
		Assert.Equal( SceneManager.eSceneName.Result, SceneManager.NowScene );
		Assert.False( GameManager.I.isMutation() );
		p.Wait( 2f );
		p.Click( "MutationButton" );
		Assert.True( GameManager.I.isMutation() );
		p.Do( "tap" );
		Assert.Equal( SceneManager.eSceneName.InGame, SceneManager.NowScene );
	}

	[Fact]
	public void GUIColourSetAtOnceGivesReversedPartsTheOtherColour()
	{
		Engine.Fresh();
		var colors = new GameObject( "Colors" ).AddComponent<GUIColorManager>();
		var normal = new GameObject( "Normal" ).AddComponent<Text>();
		var reversed = new GameObject( "Reversed" ).AddComponent<Text>();
		// Build.Set fills the private m_Objects list directly with one plain part and one with
		// IsChangeReverse set.
		Build.Set( colors, "m_Objects", new List<GUIObject> { new GUIObject { Object = normal.gameObject }, new GUIObject { IsChangeReverse = true, Object = reversed.gameObject } } );
		// true paints plain parts white and reversed parts black, and false swaps the two.
		colors.ChangeColor( true );
		Assert.Equal( Color.white, normal.color );
		Assert.Equal( Color.black, reversed.color );
		colors.ChangeColor( false );
		Assert.Equal( Color.black, normal.color );
		Assert.Equal( Color.white, reversed.color );
	}
}
