/*
 * End-to-end checks of the dress-up game through Play. Each test opens either the level-selection
 * screen with Play.AtLevels or a level with Play.AtGame. It then drives the scene with script
 * lines such as "tap Name", "send Object Message", "key Escape" and "wait seconds". It checks the
 * text that Do returns, along with active objects, sprites, texts, scores and SaveData. Level
 * indexes are zero-based: AtGame(0) reports "Level: 1" and AtGame(2) logs "Start Level 3". The
 * tests expect a starting stock of five hints, seen in the count "5" and in the 5 left after an
 * unpaid purchase.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TutorialTests
{
	/// <summary>
	/// Three Next taps from the first page are expected to reach Page4. The tutorial is then left
	/// in three ways, each from a new visit through Level1: Done logs the finish event and opens
	/// level index 0. Skip logs only its own event and also opens Game. Escape goes back to
	/// LevelSelection.
	/// </summary>
	[Fact]
	public void StepsDoneSkipAndEscape()
	{
		var p = Play.AtLevels();
		p.Do( "tap Level1", "tap Next", "tap Next", "tap Next" );
		Assert.True( Play.Active( "Page4" ) && !Play.Active( "Page3" ) );
		Assert.Contains( "[event] Level 1 - Finish Tutorial", p.Do( "tap Done" ) );
		Assert.Equal( "Game", Application.loadedLevelName );
		Assert.Equal( 0, Game.levelNum );
		p.Do( "tap Play", "send Game LevelSelect", "tap Level1" );
		string said = p.Do( "tap Skip" );
		Assert.Contains( "[event] Level 1 - Skip Tutorial", said );
		Assert.DoesNotContain( "Finish Tutorial", said );
		Assert.Equal( "Game", Application.loadedLevelName );
		p.Do( "send Game LevelSelect", "tap Level1", "key Escape" );
		Assert.Equal( "LevelSelection", Application.loadedLevelName );
	}
}

public class GameTests
{
	/// <summary>
	/// With false the level opens on its description panel. The level at index 1 is expected to use
	/// the second background, body and thumbnails ("bg2", "Body2", "t2") and to place the Girl at
	/// Body2. Its two score marks are set to 35 and 65, and the star test below relies on these two
	/// values.
	/// </summary>
	[Fact]
	public void LevelSetUp()
	{
		var p = Play.AtGame( 1, false );
		Assert.Equal( "Backgrounds/bg2", Play.Find( "DescriptionPanel/Background" ).GetComponent<UnityEngine.UI.RawImage>().texture.name );
		Assert.True( Play.Active( "Body2" ) && Play.Active( "Inner2" ) && !Play.Active( "Body1" ) );
		Assert.Equal( Play.Find( "Body2" ).transform.position, Play.Find( "Girl" ).transform.position );
		Assert.Equal( "Day 2 at school.\nDress up!", Play.Text( "DescriptionPanel/Text" ) );
		Assert.Equal( "Pick what best fits the day and \nplace ", Play.Find( "UI" ).transform.Find( "HintsPanel/Hint" ).GetComponent<UnityEngine.UI.Text>().text );
		Assert.Equal( "5", Play.Text( "HintNum/Count" ) );
		Assert.Equal( "Items/dresses/t2", Play.Find( "Dresses/pos1/Thumb" ).GetComponent<UnityEngine.UI.RawImage>().texture.name );
		Assert.Equal( 6, Play.Find( "Dresses" ).transform.childCount );
		Assert.Equal( "Items/hair/4", Play.Sprite( "Clothes/Hair" ) );
		Assert.Null( Play.Sprite( "HairBack" ) );
		Assert.Equal( 35f, Play.Find( "Mark1" ).GetComponent<UnityEngine.UI.Slider>().value );
		Assert.Equal( 65f, Play.Find( "Mark2" ).GetComponent<UnityEngine.UI.Slider>().value );
	}

	/// <summary>
	/// The Start Level event is expected only the first time the description is left. After Pause
	/// and Restart, the same Play tap plays the music again but logs no start, so a replay is not
	/// counted as a new start.
	/// </summary>
	[Fact]
	public void LeavingTheDescriptionStartsTheLevelUnlessReplayed()
	{
		var p = Play.AtGame( 2, false );
		string said = p.Do( "tap Play" );
		Assert.Contains( "[event] Start Level 3", said );
		Assert.Contains( "[audio] playing GameMusic1", said );
		Assert.False( Play.Active( "DescriptionPanel" ) );
		p.Do( "tap Pause", "tap Restart" );
		said = p.Do( "tap Play" );
		Assert.DoesNotContain( "Start Level", said );
		Assert.Contains( "[audio] playing GameMusic1", said );
	}

	/// <summary>
	/// The dress at pos2 alone gives 35, which already lights the first star and moves the Guide
	/// off its sad art. Hair pos2 together with accessories pos1 bring the score to 65 and a happy
	/// Guide. Filling the remaining categories and switching to the dress at pos1 reaches 100, a
	/// thrilled Guide and the third star.
	/// </summary>
	[Fact]
	public void DressingUpScoresByRankAndMovesTheBarAndTheGuide()
	{
		var p = Play.AtGame( 0 );
		Assert.Equal( "Art/GuideSad", Play.Image( "PlayScreen/Guide" ) );
		p.Do( "tap Dresses/pos2" );
		Assert.Equal( "Items/dresses/2", Play.Sprite( "Clothes/Dress" ) );
		Assert.False( Play.Active( "Inner1" ) );
		Assert.Equal( 35, Play.Find( "Game" ).GetComponent<Game>().score );
		Assert.Equal( "Art/StarOn", Play.Image( "ProgressBar/Star1" ) );
		Assert.Equal( "Items/hair/1b", Play.Sprite( "HairBack" ) );
		p.Do( "tap TabButton2", "tap Hair/pos2" );
		Assert.Null( Play.Sprite( "HairBack" ) );
		Assert.Equal( "Items/hair/2", Play.Sprite( "Clothes/Hair" ) );
		p.Do( "tap PageButton2", "tap Accessories/pos1" );
		// One accessory fills four slots at once, each with a sprite under the accessory's path;
		// Hand1 gets "1hand1".
		foreach( var part in new[] { "Hand", "Head", "Sunglasses", "Hand1" } )
			Assert.StartsWith( "Items/accessories/1", Play.Sprite( "Accessories/" + part ) );
		Assert.Equal( "Items/accessories/1hand1", Play.Sprite( "Accessories/Hand1" ) );
		Assert.Equal( 65, Play.Find( "Game" ).GetComponent<Game>().score );
		Assert.Equal( "Art/GuideHappy", Play.Image( "PlayScreen/Guide" ) );
		p.Do( "tap TabButton2", "tap Shoes/pos1", "tap PageButton3", "tap Bags/pos1", "tap TabButton2", "tap Necklaces/pos1", "tap Earrings/pos1", "tap PageButton1", "tap Dresses/pos1" );
		Assert.Equal( 100, Play.Find( "Game" ).GetComponent<Game>().score );
		Assert.Equal( "Art/GuideThrilled", Play.Image( "PlayScreen/Guide" ) );
		Assert.Equal( "Art/StarOn", Play.Image( "ProgressBar/Star3" ) );
	}

	/// <summary>
	/// MakeUpButton swaps the Wardrobe for the make-up pages and zooms the girl camera to 1.1. A
	/// make-up choice is also stored in PlayerPrefs, as Lips. DressUpButton comes back on page 1
	/// with Tab1 and a UI camera size of 5.
	/// </summary>
	[Fact]
	public void MakeUpPagesTabsAndShuffledButtons()
	{
		var p = Play.AtGame( 0 );
		p.Do( "tap MakeUpButton" );
		Assert.True( Play.Active( "MakeUp/Page4/Tab1" ) && !Play.Active( "Wardrobe" ) );
		Assert.Equal( 1.1f, Play.Find( "GirlCamera" ).GetComponent<Camera>().orthographicSize );
		p.Do( "tap Eyes2", "tap TabButton2", "tap Lips3" );
		Assert.Equal( "Makeup/eyes2", Play.Sprite( "Girl/Eyes" ) );
		Assert.Equal( "Makeup/lips3", PlayerPrefs.GetString( "Lips" ) );
		p.Do( "tap DressUpButton" );
		Assert.Equal( 5f, Play.Find( "UICamera" ).GetComponent<Camera>().orthographicSize );
		Assert.True( Play.Active( "Page1/Tab1" ) && !Play.Active( "Page1/Tab2" ) && !Play.Active( "PageButton1" ) );
		p.Do( "tap TabButton2" );
		Assert.True( Play.Active( "Page1/Tab2" ) && !Play.Active( "Page1/Tab1" ) );
		// Each hair button's local place is folded into one number, x*10 - y. For example, x 2 and
		// y -1 give 21. The expected set 0, 10, 20, 1, 11, 21 thus means three columns at x 0, 1
		// and 2 and two rows at y 0 and -1. Both lists are sorted before comparing, so the
		// shuffled button order does not matter, only that every slot of the grid is used exactly
		// once.
		var places = Play.Find( "Tab2/Hair" ).GetComponentsInChildren<UnityEngine.UI.Button>().Select( b => b.transform.localPosition.x * 10 - b.transform.localPosition.y ).ToList();
		Assert.Equal( new[] { 0f, 10, 20, 1, 11, 21 }.OrderBy( x => x ), places.OrderBy( x => x ) );
	}

	/// <summary>
	/// Opening the first hint costs one (5 to 4) and unlocks Idea_Searcher. Reopening the panel
	/// with ShowHints logs the used-hint event and leaves the count at 4.
	/// </summary>
	[Fact]
	public void TheFirstHintCostsOneLaterOnesAreFree()
	{
		var p = Play.AtGame( 0 );
		string said = p.Do( "tap Hint" );
		Assert.Contains( "[achievement] unlocked " + GameConstants.Idea_Searcher, said );
		Assert.Equal( 4, SaveData.HintCount );
		Assert.True( Play.Active( "HintsPanel" ) && !Play.Active( "PlayScreen/Hint" ) );
		Assert.Equal( "4", Play.Text( "HintNum/Count" ) );
		p.Do( "tap HintsPanel/Close" );
		Assert.False( Play.Active( "HintsPanel" ) );
		Assert.Contains( "[event] View Used Hint {Level: 1}", p.Do( "send Game ShowHints" ) );
		Assert.Equal( 4, SaveData.HintCount );
		Assert.True( Play.Active( "HintsPanel" ) );
	}

	/// <summary>
	/// HintSeen is expected to swap the button art and hide the count renderer, and RefreshHints to
	/// restore both. The second part rebuilds the level with HintCount set to 0 by the setup
	/// action, which is expected to hide both the hint button and its counter.
	/// </summary>
	[Fact]
	public void HintButtonStatesAndNoHints()
	{
		var p = Play.AtGame( 0 );
		p.Do( "send Hint HintSeen" );
		Assert.Equal( "Art/HintSeen", Play.Sprite( "PlayScreen/Hint" ) );
		Assert.False( Play.Find( "Hint/Count" ).GetComponent<Renderer>().enabled );
		p.Do( "send Hint RefreshHints" );
		Assert.Equal( "Art/Hint", Play.Sprite( "PlayScreen/Hint" ) );
		Assert.True( Play.Find( "Hint/Count" ).GetComponent<Renderer>().enabled );
		p = Play.AtGame( 0, true, () => SaveData.HintCount = 0 );
		Assert.False( Play.Active( "PlayScreen/Hint" ) || Play.Active( "HintNum" ) );
	}

	/// <summary>
	/// Before GameServicesHelper.authenticate, a purchase only asks to sign in. Signed in but
	/// unpaid, it leaves the count at 5. Rating the game, given 0.1 s to complete, adds three hints
	/// (5 to 8), sets RateForHint and closes the store.
	/// </summary>
	[Fact]
	public void InGameStoreAndTheRatingHints()
	{
		var p = Play.AtGame( 0 );
		Assert.Contains( "[event] View get more hint {Level: 1}", p.Do( "tap OpenStore" ) );
		Assert.Equal( "$0.99", Play.Text( "Hints10Price" ) );
		Assert.Contains( "Please make sure you are signed in", p.Do( "tap Buy10Hints" ) );
		GameServicesHelper.authenticate();
		Assert.Contains( ": not paid", p.Do( "tap Buy10Hints" ) );
		Assert.Equal( 5, SaveData.HintCount );
		p.Do( "tap RateForHint/RateUs", "wait 0.1" );
		Assert.Equal( 8, SaveData.HintCount );
		Assert.True( SaveData.RateForHint );
		Assert.False( Play.Active( "StorePanel" ) );
	}

	/// <summary>
	/// With IAP.paidForTests set, the purchase is expected to go through. After a 0.2 s wait, the
	/// 40-pack takes the count from 0 to exactly 40 and brings the hint button back, while the
	/// store and the Overlay close.
	/// </summary>
	[Fact]
	public void APaidHintPackIsAddedAndShown()
	{
		var p = Play.AtGame( 0, true, () => SaveData.HintCount = 0 );
		GameServicesHelper.authenticate();
		IAP.paidForTests = true;
		p.Do( "tap OpenStore", "tap Buy40Hints", "wait 0.2" );
		Assert.Equal( 40, SaveData.HintCount );
		Assert.Equal( "40", Play.Text( "HintNum/Count" ) );
		Assert.True( Play.Active( "PlayScreen/Hint" ) );
		Assert.False( Play.Active( "StorePanel" ) || Play.Active( "Overlay" ) );
	}

	/// <summary>
	/// Pausing unlocks Diva_on_Break and hides the girl. RateUs from the pause screen opens a
	/// market link and also adds the three hints (5 to 8). Restart counts one replay, and leaving
	/// for LevelSelect is expected to reset replayCount to 0.
	/// </summary>
	[Fact]
	public void PauseRestartLevelSelectRateUsAndDescription()
	{
		var p = Play.AtGame( 0 );
		Assert.Contains( GameConstants.Diva_on_Break, p.Do( "tap Pause" ) );
		Assert.True( Play.Active( "PauseScreen" ) && !Play.Active( "PlayScreen" ) && !Play.Active( "Girl" ) );
		Assert.Contains( "[browser] market://", p.Do( "tap RateUs" ) );
		Assert.Equal( 8, SaveData.HintCount );
		p.Do( "tap Resume" );
		Assert.True( Play.Active( "PlayScreen" ) && Play.Active( "Girl" ) );
		Assert.Contains( "[event] Reminder {Level: 1}", p.Do( "tap Description" ) );
		Assert.True( Play.Active( "DescriptionPanel" ) );
		p.Do( "tap Play", "tap Pause" );
		Assert.Contains( "[event] Replay Level 1 {Source: Pause menu, Replay count: 1}", p.Do( "tap Restart" ) );
		Assert.Equal( "Game", Application.loadedLevelName );
		p.Do( "tap Play", "tap Pause", "tap LevelSelect" );
		Assert.Equal( "LevelSelection", Application.loadedLevelName );
		Assert.Equal( 0, GameConstants.replayCount );
	}

	/// <summary>
	/// Escape first closes whatever lies on top (pause screen, a description opened with the
	/// Description button, the hints panel, the store) and pauses only from plain play. On the
	/// description shown when a level opens with false, Escape instead leaves for LevelSelection.
	/// </summary>
	[Fact]
	public void EscapeWalksTheGameStates()
	{
		var p = Play.AtGame( 0 );
		p.Do( "key Escape" );
		Assert.True( Play.Active( "PauseScreen" ) );
		p.Do( "key Escape" );
		Assert.False( Play.Active( "PauseScreen" ) );
		p.Do( "tap Description", "key Escape" );
		Assert.False( Play.Active( "DescriptionPanel" ) );
		p.Do( "tap Hint", "key Escape", "send Game BuyHints", "key Escape", "key Escape" );
		Assert.True( Play.Active( "PauseScreen" ) );
		GameServicesHelper.authenticate();
		// After an unpaid purchase and closing the store, the Overlay is expected to stay up, and
		// Escape then does not open the pause screen.
		p.Do( "key Escape", "tap OpenStore", "tap Buy10Hints", "tap StorePanel/Close", "key Escape" );
		Assert.True( Play.Active( "Overlay" ) && !Play.Active( "PauseScreen" ) );
		p = Play.AtGame( 0, false );
		p.Do( "key Escape" );
		Assert.Equal( "LevelSelection", Application.loadedLevelName );
	}

	/// <summary>
	/// Stars follow the marks of the level at index 1, which are 35 and 65. A score of 0 gives no
	/// star, 35 gives one, 65 gives two and 100 gives three. So a score exactly equal to a mark
	/// already earns that mark's star.
	/// </summary>
	[Theory]
	[InlineData( new string[0], 0, 0 )]
	[InlineData( new[] { "Dresses/pos2" }, 35, 1 )]
	[InlineData( new[] { "Dresses/pos1", "PageButton2", "Accessories/pos2" }, 65, 2 )]
	[InlineData( new[] { "Dresses/pos1", "PageButton2", "Accessories/pos1", "TabButton2", "Shoes/pos1", "PageButton3", "Bags/pos1", "TabButton2", "Necklaces/pos1", "Earrings/pos1" }, 100, 3 )]
	public void DoneGivesStarsFromTheLevelsMarks( string[] taps, int score, int stars )
	{
		var p = Play.AtGame( 1 );
		p.Do( taps.Select( t => "tap " + t ).ToArray() );
		Assert.Equal( score, Play.Find( "Game" ).GetComponent<Game>().score );
		p.Do( "tap Done" );
		Assert.Equal( stars, Game.stars );
		Assert.Equal( "LevelEnd", Application.loadedLevelName );
	}

	/// <summary>
	/// The setup action replaces the ids of the level at index 0. With "r" as the sixth id, pos6 is
	/// expected to show one of the dresses 6 to 8 and to score 0. With "9" as the first id, the six
	/// thumbnails must still all differ, and pos5 is expected to score 40.
	/// </summary>
	[Fact]
	public void IdsACategoryLacksAreFilledAtRandomAndScoreAtTheTop()
	{
		var p = Play.AtGame( 0, true, () => LevelData.levels[0].itemIds = new[] { "1", "2", "3", "4", "5", "r" } );
		string last = Play.Find( "Dresses/pos6/Thumb" ).GetComponent<UnityEngine.UI.RawImage>().texture.name;
		Assert.Contains( last, new[] { "Items/dresses/t6", "Items/dresses/t7", "Items/dresses/t8" } );
		p.Do( "tap Dresses/pos6" );
		Assert.Equal( 0, Play.Find( "Game" ).GetComponent<Game>().score );
		p = Play.AtGame( 0, true, () => LevelData.levels[0].itemIds = new[] { "9", "2", "3", "4", "5", "6" } );
		var thumbs = Play.Find( "Dresses" ).GetComponentsInChildren<UnityEngine.UI.RawImage>().Select( t => t.texture.name ).ToList();
		Assert.Equal( 6, thumbs.Distinct().Count() );
		p.Do( "tap Dresses/pos5" );
		Assert.Equal( 40, Play.Find( "Game" ).GetComponent<Game>().score );
	}
}
