/*
 * Checks startup: the locale chooses the language, the data files fill levels, items and prices,
 * and after the preloader the Intro screen offers Play, which opens level selection.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void StartParsesDataSetsPricesCountsStarsAndOpensTheStartScreen()
	{
		// A French locale stores Language 1 and loads French level names. Any other locale, as the
		// next test shows, stores 0 and loads English.
		var p = new Play( "fr_FR.UTF-8" );
		p.Do( "wait 1" );
		Assert.Equal( "Preloader", Application.loadedLevelName );
		Assert.Equal( 1, PlayerPrefs.GetInt( "Language" ) );
		Assert.Equal( 50, LevelData.levels.Count );
		Assert.Equal( "Jour 1", LevelData.levels[0].levelName );
		Assert.Equal( 7, ItemData.items.Count );
		Assert.Equal( 4, ItemData.items[1]["1"].subItems.Count );
		Assert.Equal( "$3.99", GameConstants.costOfAllLevels );
		Assert.Equal( "$0.99", GameConstants.costOf10Hints );
		Assert.Equal( 0, StarCount.totalCount );
		// A further 2.1 s, for 3.1 s in total, moves from Preloader to Intro.
		p.Do( "wait 2.1" );
		Assert.Equal( "Intro", Application.loadedLevelName );
		Assert.Contains( "Play [button]", p.Screen() );
	}

	[Fact]
	public void AnyOtherLanguageIsEnglish()
	{
		var p = new Play( "ja_JP.UTF-8" );
		p.Do( "wait 1" );
		Assert.Equal( 0, PlayerPrefs.GetInt( "Language" ) );
		Assert.Equal( "Day 1", LevelData.levels[0].levelName );
	}

	[Fact]
	public void PlayOpensTheLevelSelection()
	{
		var p = Play.AtStart();
		p.Do( "tap Play" );
		Assert.Equal( "LevelSelection", Application.loadedLevelName );
	}
}
