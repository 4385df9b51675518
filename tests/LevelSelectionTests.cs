/*
 * Covers the start screen (IntroTests) and the level selection (LevelSelectionTests) through the
 * same Play commands. Sign-in and feedback tests run against a TestServer on a loopback port. Each
 * TestServer takes the next port number and records incoming requests in a log, which the tests
 * search for posted form fields. Other tests set static save fields such as LevelData.levels,
 * SaveData and GameConstants just before tapping, to force locked, unlocked, rated, paid or
 * ad-free paths. The Play constructor resets these fields for every test.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class IntroTests
{
	[Fact]
	public void SignInPostsTheContestFormOnceAndSignOutTurnsTheSpriteBack()
	{
		// Disposing the TestServer stops its listener even when an assertion fails.
		using( var server = new TestServer() )
		{
			var p = Play.AtStart( server: server.address );
			string said = p.Do( "tap SignIn" );
			Assert.Contains( "[event] Google sign in {Source: Start Screen}", said );
			Assert.Equal( "Art/SignOut", Play.Find( "SignIn" ).GetComponent<UnityEngine.UI.Image>().sprite.name );
			// The "email submitted" preference and the logged googleId/googleName fields show the
			// sign-in posted the form.
			Assert.Equal( 1, PlayerPrefs.GetInt( "email submitted" ) );
			Assert.Contains( "googleId=local-player googleName=Local Player", server.log.ToString() );
			said = p.Do( "tap SignIn" );
			Assert.Contains( "[event] Google Sign Out", said );
			Assert.Equal( "Art/SignIn", Play.Find( "SignIn" ).GetComponent<UnityEngine.UI.Image>().sprite.name );
			p.Do( "tap SignIn" );
			// Splitting the log on "/submit" and skipping the first piece counts submissions:
			// after sign in, sign out and sign in again, exactly one post was made.
			Assert.Single( server.log.ToString().Split( "/submit" ).Skip( 1 ) );
		}
	}

	[Fact]
	public void OwnedPurchasesAreToastedAndOnlyAListedOwnedProductUnlocks()
	{
		var p = Play.AtStart();
		// Restore toasts the owned product ids, so with none owned nothing follows the colon;
		// Products then grants nothing.
		Assert.Contains( "[toast] Purchases : ", p.Do( "tap Restore" ) );
		p.Do( "tap Products" );
		Assert.False( GameConstants.isAdFree );
		// A null purchase list still yields the product-list log line.
		IAP.androidPurchasedItems = null;
		Assert.Contains( "[log] Product list received", p.Do( "tap Products" ) );
		// Once ALL_LEVELS is owned, Products grants the pack and also ad-free, storing AdFree as
		// 1.
		IAP.androidPurchasedItems = new System.Collections.Generic.List<GooglePurchase> { new GooglePurchase { productId = GameConstants.ALL_LEVELS, packageName = "pack" } };
		Assert.Contains( "[toast] Purchases : " + GameConstants.ALL_LEVELS, p.Do( "tap Restore" ) );
		p.Do( "tap Products" );
		Assert.True( SaveData.AllLevelsPack );
		Assert.True( GameConstants.isAdFree );
		Assert.Equal( 1, PlayerPrefs.GetInt( "AdFree" ) );
	}
}

public class LevelSelectionTests
{
	[Fact]
	public void TheListShowsNamesLocksStarsTotalAndTheLastPlayedPage()
	{
		// Built with new Play rather than AtStart, so the stars, unlock and lastPlayedLevel are
		// set during the start screen's 3 s, before the level list is built.
		var first = new Play();
		first.Do( "wait 1" );
		LevelData.levels[0].Stars = 2;
		LevelData.levels[1].Unlocked = true;
		GameConstants.lastPlayedLevel = 12;
		var said = first.Do( "wait 2.1", "tap Play" );
		Assert.Contains( "[audio] playing LevelSelectMusic", said );
		Assert.Equal( 50, Play.Find( "Pages" ).transform.childCount );
		Assert.Equal( "Day 1", Play.Text( "Level1/Name" ) );
		// Two stars enable Star2 but not Star3; locked Level3 shows its Lock and no stars, and the
		// total sums to 2.
		Assert.True( Play.Enabled( "Level1/Star2" ) );
		Assert.False( Play.Enabled( "Level1/Star3" ) );
		Assert.False( Play.Active( "Level1/Lock" ) );
		Assert.False( Play.Active( "Level3/Star1" ) );
		Assert.True( Play.Active( "Level3/Lock" ) );
		Assert.Equal( "2", Play.Text( "StarCount/Total" ) );
		// A lastPlayedLevel of 12 opens the page marked by the third dot.
		Assert.Equal( "Art/DotOn", Play.Find( "Dot3" ).GetComponent<UnityEngine.UI.Image>().sprite.name );
	}

	[Fact]
	public void ArrowsDragsAndSwipesTurnThePages()
	{
		var p = Play.AtLevels();
		// The left arrow is disabled on the first page, and ten right taps reach the last page,
		// disabling the right arrow.
		Assert.False( Play.Enabled( "LeftArrow" ) );
		p.Do( "tap RightArrow" );
		Assert.True( Play.Enabled( "LeftArrow" ) );
		Assert.Equal( "Art/DotOn", Play.Find( "Dot2" ).GetComponent<UnityEngine.UI.Image>().sprite.name );
		for( int i = 0; i < 9; i++ )
			p.Do( "tap RightArrow" );
		Assert.False( Play.Enabled( "RightArrow" ) );
		p.Do( "drag 100" );
		Assert.Equal( "Art/DotOn", Play.Find( "Dot9" ).GetComponent<UnityEngine.UI.Image>().sprite.name );
		// A -30 drag leaves the page on the ninth dot; a -100 drag plus a 1 s wait moves Book to x
		// -20.
		p.Do( "drag -30" );
		Assert.Equal( "Art/DotOn", Play.Find( "Dot9" ).GetComponent<UnityEngine.UI.Image>().sprite.name );

		p.Do( "drag -100", "wait 1" );
		Assert.True( Play.Find( "PageDots" ).transform.GetChild( 1 ).GetChild( 1 ).gameObject.activeSelf );
		Assert.Equal( -20f, Play.Find( "Book" ).transform.localPosition.x );
	}

	[Fact]
	public void StartingALevel()
	{
		var p = Play.AtLevels();
		// Level2 starts locked, so tapping it shows UnlockLevel, which Okay closes.
		p.Do( "tap Level2" );
		Assert.True( Play.Active( "UnlockLevel" ) );
		p.Do( "tap Okay" );
		Assert.False( Play.Active( "UnlockLevel" ) );
		LevelData.levels[20].Unlocked = true;
		// An unlocked Level21 without the pack opens NotEnoughStars in place of the level list;
		// Close restores the list.
		Assert.Contains( "[event] View Level 21 to 50 Unlock Window", p.Do( "tap Level21" ) );
		Assert.True( Play.Active( "NotEnoughStars" ) );
		Assert.False( Play.Active( "Levels" ) );
		p.Do( "tap Close" );
		Assert.True( Play.Active( "Levels" ) );
		LevelData.levels[2].Unlocked = true;
		p.Do( "tap Level3" );
		Assert.Equal( "Game", Application.loadedLevelName );
		Assert.Equal( 2, Game.levelNum );
		p = Play.AtLevels();
		p.Do( "tap Level1" );
		// Level index 0 goes to the Tutorial scene rather than Game.
		Assert.Equal( "Tutorial", Application.loadedLevelName );
	}

	[Fact]
	public void Level21OpensWithFortyStarsOrThePack()
	{
		var p = Play.AtLevels();
		LevelData.levels[20].Unlocked = true;
		// With the pack owned, an unlocked Level21 loads the Game scene directly.
		SaveData.AllLevelsPack = true;
		p.Do( "tap Level21" );
		Assert.Equal( "Game", Application.loadedLevelName );
	}

	[Fact]
	public void OptionsRateUsOnceAndTheLinks()
	{
		var p = Play.AtLevels();
		p.Do( "tap Options" );
		Assert.True( Play.Active( "OptionsPanel" ) && !Play.Active( "Levels" ) );
		p.Do( "net off" );
		Assert.Contains( "[alert] No Internet", p.Do( "tap RateUs" ) );
		p.Do( "net on" );
		// The first rating opens the store link, raises hints from the starting 5 to 8, stores
		// "rated" as 1 and disables RateUs; RateUsAgain opens the link without adding hints.
		string said = p.Do( "tap RateUs" );
		Assert.Contains( "[browser] " + GameConstants.RATE_US, said );
		Assert.Equal( 8, SaveData.HintCount );
		Assert.Equal( 1, PlayerPrefs.GetInt( "rated" ) );
		Assert.False( Play.Enabled( "RateUs" ) );
		Assert.Contains( "[browser] " + GameConstants.RATE_US, p.Do( "tap RateUsAgain" ) );
		Assert.Equal( 8, SaveData.HintCount );
		Assert.Contains( "[achievements]", p.Do( "tap Achievements" ) );
		Assert.Contains( "[event] Google sign in {Source: Options Screen}", p.Do( "tap OptionsPanel/SignIn" ) );
		Assert.Contains( "[browser] " + GameConstants.MORE_GAMES, p.Do( "tap MoreGames" ) );
		Assert.Contains( "[browser] http://crosspromo.example/also-play", p.Do( "tap AlsoPlay" ) );
		p.Do( "tap Share" );
		Assert.True( Play.Active( "Social" ) && !Play.Active( "Share" ) );
		p.Do( "tap CloseSocial" );
		Assert.True( Play.Active( "Share" ) && !Play.Active( "Social" ) );
		p.Do( "tap OptionsPanel/Back" );
		Assert.True( Play.Active( "Levels" ) && !Play.Active( "OptionsPanel" ) );
		p.Do( "tap Store" );
		// Because the game is rated, the store shows Rated instead of RateForHints.
		Assert.True( Play.Active( "Rated" ) && !Play.Active( "RateForHints" ) );
	}

	[Fact]
	public void SwitchingLanguageReloadsAndRenamesTheLevels()
	{
		var p = Play.AtLevels();
		// Choosing a language renames LevelData entries at once and stores Language and FromLang
		// as 1, staying on Options; Back rebuilds the list with the new names.
		p.Do( "tap Options", "tap Spanish" );
		Assert.Equal( "Día 1", LevelData.levels[0].levelName );
		Assert.Equal( 1, PlayerPrefs.GetInt( "Language" ) );
		Assert.Equal( 1, PlayerPrefs.GetInt( "FromLang" ) );
		Assert.True( Play.Active( "OptionsPanel" ) );
		p.Do( "tap Back" );
		Assert.Equal( "Día 50", Play.Text( "Level50/Name" ) );
		p.Do( "tap Options", "tap Khmer", "tap Back" );
		Assert.StartsWith( "ថ្ងៃ 1", Play.Text( "Level1/Name" ) );
		// Pressing Alpha1 switches levelName to another language's text.
		p.Do( "key Alpha1" );
		Assert.Equal( "1日目", LevelData.levels[0].levelName );
	}

	[Fact]
	public void TheStoreShowsPricesAndEveryPurchaseEndsUnpaid()
	{
		var p = Play.AtLevels();
		Assert.Contains( "[event] view get more hints {Source: Level select screen}", p.Do( "tap Store" ) );
		Assert.Equal( "$3.99", Play.Text( "AllLevelsPrice" ) );
		Assert.Equal( "$2.99", Play.Text( "Hints40Price" ) );
		// Before authenticate, buying asks the player to sign in; with the network off, it raises
		// an alert.
		Assert.Contains( "Please make sure you are signed in", p.Do( "tap Buy10Hints" ) );
		p.Do( "net off" );
		Assert.Contains( "[alert] No Internet", p.Do( "tap Buy40Hints" ) );
		p.Do( "net on" );
		GameServicesHelper.authenticate();
		foreach( string buy in new[] { "Buy10Hints", "Buy40Hints", "BuyAllLevels", "BuyNoAds" } )
			Assert.Contains( ": not paid", p.Do( "tap " + buy ) );
		// Unpaid purchases grant nothing, leaving the starting 5 hints, no pack and ads on.
		Assert.Equal( 5, SaveData.HintCount );
		Assert.False( SaveData.AllLevelsPack || GameConstants.isAdFree );
		p.Do( "tap RateForHints" );
		Assert.Equal( 8, SaveData.HintCount );
		Assert.True( Play.Active( "Rated" ) && !Play.Active( "RateForHints" ) );
	}

	[Fact]
	public void APaidPurchaseGrantsIt()
	{
		var p = Play.AtLevels();
		GameServicesHelper.authenticate();
		// With paidForTests set, buying 40 hints gives 5 + 40 = 45, unlocks Inspiration_Seeker,
		// turns ads off and hides BuyNoAds.
		IAP.paidForTests = true;
		string said = p.Do( "tap Store", "tap Buy40Hints", "wait 0.1" );
		Assert.Contains( "[event] Buy 40 Hints", said );
		Assert.Contains( "[achievement] unlocked " + GameConstants.Inspiration_Seeker, said );
		Assert.Equal( 45, SaveData.HintCount );
		Assert.True( GameConstants.isAdFree );
		Assert.False( Play.Active( "BuyNoAds" ) || Play.Active( "Overlay" ) );
	}

	[Fact]
	public void FeedbackChecksTheAddressAndPostsIt()
	{
		using( var server = new TestServer() )
		{
			var p = Play.AtLevels( server.address );
			Assert.Contains( "[event] Open Feedback {Source: Level selection}", p.Do( "tap Levels/Feedback" ) );
			// Submit stays disabled until an address is typed; "nobody" fails the address check.
			Assert.False( Play.Enabled( "Submit" ) );
			p.Do( "type Email nobody" );
			Assert.True( Play.Enabled( "Submit" ) );
			Assert.Contains( "[toast] Invalid email ID.", p.Do( "tap Submit" ) );
			p.Do( "net off", "type Email a@b.example" );
			Assert.Contains( "[toast] Please connect to net", p.Do( "tap Submit" ) );
			p.Do( "net on" );
			// A successful post records game_id, an underscore feedback text and the address, then
			// stores emailSent as 1. That hides the feedback button on the list and in Options.
			Assert.Contains( "[toast] Submitted email successfully.", p.Do( "tap Submit" ) );
			Assert.Contains( "/feedback/submit: game_id=", server.log.ToString() );
			Assert.Contains( "feedback=_ email_id=a@b.example", server.log.ToString() );
			Assert.Equal( 1, PlayerPrefs.GetInt( "emailSent" ) );
			Assert.False( Play.Active( "FeedbackPanel" ) || Play.Active( "Levels/Feedback" ) );
			p.Do( "tap Options" );
			Assert.False( Play.Active( "OptionsPanel/Feedback" ) );
		}
	}

	[Fact]
	public void LaterClosesTheFeedbackOpenedFromOptions()
	{
		var p = Play.AtLevels();
		Assert.Contains( "{Source: Options Screen}", p.Do( "tap Options", "tap OptionsPanel/Feedback" ) );
		p.Do( "tap Later" );
		Assert.False( Play.Active( "FeedbackPanel" ) );
	}

	[Fact]
	public void EscapeClosesEachPanelThenOpensTheStartScreen()
	{
		var p = Play.AtLevels();
		foreach( string open in new[] { "Options", "Store", "Levels/Feedback" } )
		{
			// Escape from each of these panels returns to the page list without leaving the scene.
			p.Do( "tap " + open, "key Escape" );
			Assert.Equal( "LevelSelection", Application.loadedLevelName );
			Assert.True( Play.Active( "Pages/Level1" ), open );
		}
		LevelData.levels[20].Unlocked = true;
		p.Do( "tap Level21", "key Escape" );
		Assert.True( Play.Active( "Pages/Level1" ) );
		// With no panel open, Escape loads the Intro scene.
		p.Do( "key Escape" );
		Assert.Equal( "Intro", Application.loadedLevelName );
	}

	[Fact]
	public void LevelSelectionHandlers()
	{
		var p = Play.AtLevels();
		// Handlers are sent by name, bypassing buttons; the email share carries the BFF subject
		// and the BIT_LY link.
		Assert.Contains( "[event] View Get More Hint", p.Do( "send LevelSelection MoreHints" ) );
		Assert.Contains( "[event] Replay levels to Unlock 16 to 50 levels", p.Do( "send LevelSelection ReplayLevels" ) );
		string mail = p.Do( "send LevelSelection ShareEmail" );
		Assert.Contains( "[event] Email Share", mail );
		Assert.Contains( "subject: Time to make new BFFs!", mail );
		Assert.Contains( GameConstants.BIT_LY, mail );
		Assert.Contains( "[browser] " + GameConstants.FB, p.Do( "send LevelSelection ShareFB" ) );
		p.Do( "net off" );
		Assert.Contains( "[message] Network not available!", p.Do( "send LevelSelection ShareTwitter" ) );
		Assert.Contains( "[message] Network not available!", p.Do( "send LevelSelection BuyWithStore" ) );
		// After OpenOptions and PaymentOptionClose, a single Escape loads Intro.
		p.Do( "send LevelSelection OpenOptions", "send LevelSelection PaymentOptionClose", "key Escape" );
		Assert.Equal( "Intro", Application.loadedLevelName );
	}
}
