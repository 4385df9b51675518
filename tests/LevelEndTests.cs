/*
 * Drives the level-end screen the way a player reaches it. Each test starts from scene 0 with the
 * game's static fields reset, goes through the level selection into a level, and ends it by
 * tapping Done. The tests then issue text commands ("tap", "send", "wait", "key", "net"). They
 * check the log lines that Do returns, the scene, sprites, texts and the static save fields.
 * Coverage spans win and loss, the picture flash, interstitial pacing, achievements, leaving the
 * level end, the level 20 and 50 limits, the screenshot gallery, and outbound links and shares.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelEndTests
{
	/// <summary>
	/// Picks an item in each of six categories, switching tabs and pages between picks. AtEnd
	/// prefixes each entry with "tap", so passing this array dresses the girl fully before Done.
	/// </summary>
	static readonly string[] full = { "Dresses/pos1", "PageButton2", "Accessories/pos1", "TabButton2", "Shoes/pos1", "PageButton3", "Bags/pos1", "TabButton2", "Necklaces/pos1", "Earrings/pos1" };

	[Fact]
	public void AWinShowsTheOutfitSavesTheStarsAndUnlocksTheNextLevel()
	{
		// Index 2 is zero-based: AtGame unlocks levels[2] and taps Level3, which is why the events
		// and sprite names below say 3.
		var p = Play.AtGame( 2 );
		// One dress plus one eye makeup, moving between the dress-up and makeup screens; the
		// assertions below show this outfit wins with 1 star.
		p.Do( "tap Dresses/pos1", "tap MakeUpButton", "tap Eyes2", "tap DressUpButton" );
		string said = p.Do( "tap Done" );
		Assert.Contains( "[event] Win Level 3 {Stars: 1}", said );
		Assert.Equal( "Backgrounds/bg3", Play.Sprite( "BG" ) );
		Assert.True( Play.Active( "Body3" ) && !Play.Active( "Inner3" ) );
		Assert.Equal( "Items/dresses/3", Play.Sprite( "Clothes/Dress" ) );
		Assert.Equal( "Makeup/eyes2", Play.Sprite( "Girl/Eyes" ) );
		// The result lands in the shared LevelData statics: stars at index 2, unlock at index 3.
		Assert.Equal( 1, LevelData.levels[2].Stars );
		Assert.True( LevelData.levels[3].Unlocked );
		Assert.Equal( "Hmm…", Play.Text( "MiniScreen/Mini Title" ) );
		// ShowEndScreen is sent by name rather than tapped, and the 6.1 s wait comes before any
		// win-panel content is read.
		p.Do( "send LevelEnd ShowEndScreen", "wait 6.1" );
		Assert.True( Play.Active( "WinPanel/More/Stars/Star1" ) && !Play.Active( "Stars/Star4" ) );
		Assert.Equal( "Okay…", Play.Text( "WinPanel/win Text" ) );
		Assert.Equal( "1", Play.Text( "StarCount/Total" ) );
	}

	[Fact]
	public void ALossKeepsTheBestStarsAndTheNextLevelLocked()
	{
		// The before action runs after AtGame unlocks index 2 and before Level3 is tapped, seeding
		// a best of 2 stars and relocking index 3; with no outfit picked, Done loses.
		var p = Play.AtGame( 2, true, () => { LevelData.levels[2].Stars = 2; LevelData.levels[3].Unlocked = false; } );
		string said = p.Do( "tap Done" );
		Assert.Contains( "[event] Lose Level 3", said );
		Assert.Contains( "[audio] sound Lose", said );
		// A loss neither lowers the earlier 2 stars nor unlocks the next level.
		Assert.Equal( 2, LevelData.levels[2].Stars );
		Assert.False( LevelData.levels[3].Unlocked );
		Assert.Equal( "Umm…", Play.Text( "MiniScreen/Mini Title" ) );
		p.Do( "send LevelEnd ShowEndScreen", "wait 6.1" );
		Assert.True( Play.Active( "LosePanel" ) && !Play.Active( "WinPanel" ) );
		Assert.Equal( "Try using hints.", Play.Text( "LosePanel/win Text 2" ) );
	}

	[Fact]
	public void TakingThePictureShowsTheMiniScreen()
	{
		var p = Play.AtEnd( 1, full );
		string said = p.Do( "tap TakeAPicture" );
		Assert.Contains( "[audio] sound Camera", said );
		Assert.True( Play.Active( "Flash" ) && Play.Active( "WinMiniScreen" ) && !Play.Active( "LoseMiniScreen" ) );
		// Taking the picture hides the second camera, its UI panel and the clothes.
		Assert.False( Play.Active( "Main Camera 2" ) || Play.Active( "camera UI panel" ) || Play.Active( "cloths" ) );
		Assert.Equal( "Wow!", Play.Text( "MiniScreen/Mini Title" ) );
	}

	[Fact]
	public void AnInterstitialEveryFewGamesUnlessAdFree()
	{
		var p = Play.AtEnd( 1 );
		// Starting one game short of INTERSTITIAL_FREQUENCY, the first end screen requests the ad,
		// the second shows it, and the counter then reads 1.
		GameConstants.gamesPlayed = GameConstants.INTERSTITIAL_FREQUENCY - 1;
		Assert.Contains( "[ad] interstitial " + GameConstants.VSERV_INTERSTITIAL + " requested", p.Do( "send LevelEnd ShowEndScreen" ) );
		Assert.Contains( "[ad] interstitial shown", p.Do( "send LevelEnd ShowEndScreen" ) );
		Assert.Equal( 1, GameConstants.gamesPlayed );
		// With isAdFree set, even a count equal to the frequency yields no interstitial line at
		// all.
		GameConstants.isAdFree = true;
		GameConstants.gamesPlayed = GameConstants.INTERSTITIAL_FREQUENCY;
		Assert.DoesNotContain( "interstitial", p.Do( "send LevelEnd ShowEndScreen" ) );
	}

	[Fact]
	public void AchievementRules()
	{
		var p = Play.AtEnd( 0, full );
		// Both streak counters are preset to 2 and the first 20 levels get 3 stars each, so one
		// end screen can award the listed achievements while the second list stays absent.
		GameConstants.numberOfGamesWOUsingHint = GameConstants.numberOfGamesWORetrying = 2;
		for( int i = 0; i < 20; i++ )
			LevelData.levels[i].Stars = 3;
		string said = p.Do( "send LevelEnd ShowEndScreen" );
		foreach( string a in new[] { GameConstants.Trendsetter, GameConstants.Followers_Choice, GameConstants.A_Diva_Start, GameConstants.Followers_Favorite,
			GameConstants.Fashion_Influencer, GameConstants.Shares_Queen, GameConstants.Likes_Collector } )
			Assert.Contains( a, said );
		foreach( string a in new[] { GameConstants.Voted_Best_Blogger, GameConstants.Conventional_Design, GameConstants.Popular_Demand, GameConstants.Tress_Perfectionist, GameConstants.Experimental_Diva } )
			Assert.DoesNotContain( a, said );
		// Popular_Demand appears only after two further end screens, not on the first.
		said = p.Do( "send LevelEnd ShowEndScreen" ) + p.Do( "send LevelEnd ShowEndScreen" );
		Assert.Contains( GameConstants.Popular_Demand, said );

		// Index 49 is the last level. Opening a hint, cycling six dresses and six hairstyles, then
		// picking the sixth accessory and shoes earns the four achievements checked below.
		p = Play.AtGame( 49 );
		p.Do( "tap Hint", "tap HintsPanel/Close" );
		for( int i = 1; i <= 6; i++ )
			p.Do( "tap Page1/Tab1/Dresses/pos" + i );
		p.Do( "tap TabButton2" );
		for( int i = 1; i <= 6; i++ )
			p.Do( "tap Page1/Tab2/Hair/pos" + i );
		p.Do( "tap PageButton2", "tap Accessories/pos6", "tap TabButton2", "tap Shoes/pos6", "tap Done" );
		said = p.Do( "send LevelEnd ShowEndScreen" );
		foreach( string a in new[] { GameConstants.Fashionista_Supreme, GameConstants.Distracted_Diva, GameConstants.Tress_Perfectionist, GameConstants.Experimental_Diva } )
			Assert.Contains( a, said );
	}

	[Fact]
	public void NextLevelRestartDressUpAgainAndLevelSelection()
	{
		var p = Play.AtEnd( 1, "Dresses/pos1" );
		p.Do( "send LevelEnd NextLevel" );
		Assert.Equal( "Game", Application.loadedLevelName );
		Assert.Equal( 2, Game.levelNum );
		p.Do( "tap Play", "tap Done" );
		// Restart keeps levelNum and logs replay count 1, and DressUpAgain then logs 2.
		// GotoLevelSelection resets replayCount to 0.
		Assert.Contains( "[event] Replay Level 3 {Source : End screen, Replay Count: 1}", p.Do( "send LevelEnd Restart" ) );
		Assert.Equal( 2, Game.levelNum );
		p.Do( "tap Play", "tap Done" );
		Assert.Contains( "[event] Replay Level 3 {Source: Dress up again, Replay count: 2}", p.Do( "send LevelEnd DressUpAgain" ) );
		Assert.Equal( "Game", Application.loadedLevelName );
		p.Do( "tap Play", "tap Done", "send LevelEnd GotoLevelSelection" );
		Assert.Equal( "LevelSelection", Application.loadedLevelName );
		Assert.Equal( 0, GameConstants.replayCount );
	}

	[Fact]
	public void AfterLevel20FortyStarsAndAfterLevel50TheList()
	{
		// Index 19 is level 20. Without the pack, NextLevel opens NotEnoughStars and buying ends
		// unpaid; once AllLevelsPack is set, NextLevel reaches levelNum 20.
		var p = Play.AtEnd( 19, "Dresses/pos1" );
		p.Do( "send LevelEnd NextLevel" );
		Assert.True( Play.Active( "NotEnoughStars" ) );
		Assert.Contains( ": not paid", p.Do( "tap BuyAllLevels" ) );
		p.Do( "tap NotEnoughStars/Close" );
		Assert.False( Play.Active( "NotEnoughStars" ) );
		SaveData.AllLevelsPack = true;
		p.Do( "send LevelEnd NextLevel" );
		Assert.Equal( 20, Game.levelNum );
		// After the last level there is no Next button, and NextLevel returns to the level
		// selection.
		p = Play.AtEnd( 49, "Dresses/pos1" );
		Assert.False( Play.Active( "WinPanel/Next" ) );
		p.Do( "send LevelEnd NextLevel" );
		Assert.Equal( "LevelSelection", Application.loadedLevelName );
		// No taps means a loss at level 20; NextLevel followed by Replay still lands on the level
		// selection.
		p = Play.AtEnd( 19 );
		p.Do( "send LevelEnd NextLevel", "tap Replay" );
		Assert.Equal( "LevelSelection", Application.loadedLevelName );
	}

	[Fact]
	public void TheScreenshotIsSavedToTheGalleryAndShownFromTheAlbum()
	{
		var p = Play.AtEnd( 1, full );
		p.Do( "send LevelEnd ShowEndScreen", "wait 6.1" );
		string said = p.Do( "tap SaveScreenshot" );
		Assert.Contains( "[event] Take a pic {Level: 2}", said );
		// Single throws unless exactly one file sits in this test's own gallery folder; its first
		// four bytes are then compared with a fixed header.
		string saved = Directory.GetFiles( Path.Combine( p.dataPath, "gallery" ) ).Single();
		Assert.Equal( new byte[] { 137, 80, 78, 71 }, File.ReadAllBytes( saved ).Take( 4 ) );
		Assert.True( Play.Active( "SavedPanel" ) && Play.Active( "WinPanel" ) );
		p.Do( "tap SavedPanel/Close" );
		Assert.False( Play.Active( "SavedPanel" ) );
		p.Do( "tap Gallery" );
		// The album shows a texture named after the saved file and as wide as the screen.
		Texture2D shown = Play.Find( "GalleryImage/Photo" ).GetComponent<UnityEngine.UI.RawImage>().texture;
		Assert.Equal( Path.GetFileName( saved ), shown.name );
		Assert.Equal( Screen.width, shown.width );
		// The first Escape closes the album image and stays on LevelEnd; the second Escape leaves
		// for the level selection.
		p.Do( "key Escape" );
		Assert.False( Play.Active( "GalleryImage" ) );
		Assert.Equal( "LevelEnd", Application.loadedLevelName );
		string file = Path.Combine( p.dataPath, "copy.png" );
		// SaveFileToPath is called directly on a 3×2 texture; reading the file back gives height
		// 2.
		Play.Find( "LevelEnd" ).GetComponent<LevelEnd>().SaveFileToPath( new Texture2D( 3, 2 ), file );
		Assert.Equal( 2, Texture2D.FromPng( File.ReadAllBytes( file ) ).height );
		p.Do( "key Escape" );
		Assert.Equal( "LevelSelection", Application.loadedLevelName );
	}

	[Fact]
	public void RateMoreGamesAchievementsAndShares()
	{
		var p = Play.AtEnd( 1, full );
		p.Do( "send LevelEnd ShowEndScreen", "wait 6.1" );
		Assert.Contains( "[browser] " + GameConstants.RATE_US, p.Do( "tap RateUs" ) );
		Assert.Contains( "[browser] " + GameConstants.MORE_GAMES, p.Do( "tap MoreGames" ) );
		// The first Achievements tap only signs in; the second opens the list.
		Assert.Contains( "[sign-in] signed in", p.Do( "tap Achievements" ) );
		Assert.Contains( "[achievements]", p.Do( "tap Achievements" ) );
		Assert.Contains( "[event] Share", p.Do( "tap Share" ) );
		Assert.Contains( "[mail] to:  subject: Time to make new BFFs!", p.Do( "tap ShareEmail" ) );
		// With the network off, RateUs raises an alert, while ShareFB shows a message instead.
		p.Do( "net off" );
		Assert.Contains( "[alert] No Internet", p.Do( "tap RateUs" ) );
		Assert.Contains( "[message] Network not available!", p.Do( "tap ShareFB" ) );
	}

	[Fact]
	public void TheGalleryOpensTheAlbumAndEscapeGoesBack()
	{
		var p = Play.AtEnd( 1 );
		p.Do( "send LevelEnd ShowEndScreen", "wait 6.1" );
		// No taps means a loss, so the lose panel's Photos button opens an empty album in the
		// Gallery scene.
		Assert.Contains( "[album] no pictures", p.Do( "tap LosePanel/Photos" ) );
		Assert.Equal( "Gallery", Application.loadedLevelName );
		p.Do( "key Escape" );
		Assert.Equal( "LevelEnd", Application.loadedLevelName );
	}
}
