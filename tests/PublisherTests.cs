/*
 * Runs the publisher-facing parts through the example's scenes. It covers the review dialog on a
 * third launch with a new best, and the tweet of the result with the two seconds of ignored menu
 * clicks after it. It also covers the sprite and mouse tweet buttons and the mutation button's
 * sprite switch. Round plays one hit and runs to the Result scene. At turns a named object's world
 * position into the screen point a touch needs.
 */
using System;
using System.IO;
using System.Linq;
using oblera;
using submit;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The review popup, the tweet and the sprite buttons through the example's scenes.
public class PublisherTests
{
	/// <summary>
	/// A new GUID on each call: launches within one test share a prefs file, while tests stay
	/// apart.
	/// </summary>
	internal static string Prefs() { return Path.Combine( Path.GetTempPath(), "publisher-" + Guid.NewGuid() + ".json" ); }

	// A round with one hit, run to the Result screen and its first frame.
	internal static void Round( Player p )
	{
		p.Do( "tap" );
		// Retries the tap one frame at a time until Do returns an empty string, meaning a node was
		// hit.
		for( int i = 0; i < 300 && p.Do( "tap" ) != ""; i++ ) p.Frames( 1 );
		for( int i = 0; i < 3000 && oblera.SceneManager.NowScene != oblera.SceneManager.eSceneName.Result; i++ ) p.Frames( 1 );
		p.Frames( 3 );
	}

	internal static Vector3 At( string name ) { return Camera.main.WorldToScreenPoint( GameObject.Find( name ).transform.position ); }

	[Fact]
	public void ReviewPopupFromTheThirdLaunchOnANewBest()
	{
		var prefs = Prefs();
		// Three launches on one prefs file bring the launch count up to the point where the dialog
		// may ask.
		Game.Start( prefs: prefs );
		Game.Start( prefs: prefs );
		var p = Game.Start( prefs: prefs );
		Round( p );
		// The dialog does not open with the result, but after about a second.
		Assert.False( Device.Dialog.IsOpen );
		p.Wait( 1.1f );
		Assert.Contains( "dialog: " + UrlToReview.title + " / " + UrlToReview.mes.Replace( "\n", " " ), p.Do( "show" ) );
		Assert.Equal( new[] { UrlToReview.yes, UrlToReview.late, UrlToReview.no_forever }, Device.Dialog.Buttons );
		// While the dialog is open, a tap leaves the Result screen and the ranking button does
		// nothing. Answering yes opens the review URL and frees the menus.
		p.Do( "tap" );
		Assert.Equal( oblera.SceneManager.eSceneName.Result, oblera.SceneManager.NowScene );
		Assert.False( p.Click( "RankingButton" ) );
		Assert.Equal( "", p.Do( "popup yes" ) );
		Assert.Equal( UrlToReview.url, EngineHost.OpenedUrls.Single() );
		Assert.True( p.Click( "RankingButton" ) );
		Assert.Equal( oblera.SceneManager.eSceneName.Ranking, oblera.SceneManager.NowScene );
		File.Delete( prefs );
	}

	[Fact]
	public void TweetOfTheResultThenTwoSecondsOfIgnoredMenus()
	{
		var p = Game.Start();
		Round( p );
		Assert.True( p.Click( "TweetButton" ) );
		// The expected score uses thousands separators, as in the tweet text. Only the first line
		// of the unescaped URL is compared.
		var score = string.Format( "{0:#,0}", PlayerPrefs.GetInt( PrefKeys.RankingScore + 0 ) );
		Assert.Equal( "https://twitter.com/intent/tweet?text=無料アプリ「GENEGENE」でSCORE" + score + "点【DUDE】を出した！", Uri.UnescapeDataString( EngineHost.OpenedUrls.Single() ).Split( '\n' )[0] );
		// Clicks right after the tweet are ignored. Two seconds later the same click opens the
		// ranking.
		p.Click( "RankingButton" );
		Assert.Equal( oblera.SceneManager.eSceneName.Result, oblera.SceneManager.NowScene );
		p.Wait( 2f );
		p.Click( "RankingButton" );
		Assert.Equal( oblera.SceneManager.eSceneName.Ranking, oblera.SceneManager.NowScene );
	}

	[Fact]
	public void SpriteButtonsSendOnTapAndSpriteSwitchFlips()
	{
		var p = Game.Start();
		Round( p );
		p.Wait( 3f );	// the camera back at the start, where the sprite buttons show
		var touch = GameObject.Find( "SpriteTweetButton" ).GetComponent<SpriteRenderer>();
		var at = At( "SpriteTweetButton" );
		// A touch that begins on the sprite button swaps in its pushed sprite. Ending on it
		// restores the sprite and sends exactly one URL.
		Engine.Touch( 0, at.x, at.y, TouchPhase.Began );
		Assert.Equal( "TweetPushed", touch.sprite.name );
		Engine.Touch( 0, at.x, at.y, TouchPhase.Ended );
		Assert.Equal( "SpriteTweetButton", touch.sprite.name );
		Assert.Single( EngineHost.OpenedUrls );
		// The mouse-driven button sends a second tweet URL.
		Assert.True( p.Click( "MouseTweetButton" ) );
		Assert.Equal( 2, EngineHost.OpenedUrls.Count( u => u.Contains( "twitter" ) ) );

		// Unlocking mutation by hand and stepping a frame brings up the mutation button, and each
		// click flips its sprite.
		Singleton<GameManager>.I.UnlockMutation();
		p.Frames( 1 );
		var flip = GameObject.Find( "MutationButton" ).GetComponent<Image>();
		p.Click( "MutationButton" );
		Assert.Equal( "MutationOn", flip.sprite.name );
		p.Click( "MutationButton" );
		Assert.Equal( "MutationButton", flip.sprite.name );
	}
}
