/*
 * Drives the game through the Play harness with scripted steps such as "wait", "tap", "send",
 * "key", "quit" and "net", then checks the lines that the fakes write to Host.output and the
 * static flags on the ad, notification and image-cache stubs. Tests start from new Play() or
 * Play.AtStart(), and some then call service helpers directly to reach paths the UI does not take.
 * Promo tests start a TestServer and pass its address to AtStart. One test rewrites campaign.json
 * and restores it in a finally block. ComponentTests attaches single behaviours to bare
 * GameObjects and advances time with waits.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class ServicesTests
{
	[Fact]
	public void AdsAreMadeHiddenShownAndHiddenAgain()
	{
		var p = new Play();
		string said = string.Join( "\n", Host.output );
		// Constructing Play alone is enough to log the banner creation and the thin-banner load
		// request, so both happen during startup before any wait.
		Assert.Contains( "[ad] banner " + GameConstants.ADMOB_BANNER + " created at TopCenter", said );
		Assert.Contains( "[ad] AdMob " + GameConstants.ADMOB_THIN_BANNER + " load asked", said );
		// The banner flag stays false until Play is tapped on the start screen, and the 3.1 s wait
		// is what gets the game to that screen.
		Assert.False( MoPubAndroid.bannerShown );
		p.Do( "wait 3.1", "tap Play" );
		Assert.True( MoPubAndroid.bannerShown );
		// Index 2 is Level3. Its tap output and the LevelSelect message output are joined, so the
		// "shown" line may come from either step.
		LevelData.levels[2].Unlocked = true;
		Assert.Contains( "[ad] AdMob " + GameConstants.ADMOB_THIN_BANNER + " shown", p.Do( "tap Level3" ) + p.Do( "send Game LevelSelect" ) );
		// Escape must both log a hide and clear MoPubAndroid.bannerShown.
		Assert.Contains( "hidden", p.Do( "key Escape" ) );
		Assert.False( MoPubAndroid.bannerShown );
		// Calling ShowBanner and then faking a load callback with an empty JSON object must still
		// leave the banner flag false.
		AdManager.ShowBanner();
		MoPubAndroidManager.onAdLoaded( "{}" );
		Assert.False( MoPubAndroid.bannerShown );
		AdManager._instance.HideThinBanner();
		Assert.Contains( "[ad] AdMob " + GameConstants.ADMOB_THIN_BANNER + " hidden", string.Join( "\n", Host.output ) );
		// Reloading the Preloader scene must not create the banner a second time within 0.1 s.
		Application.LoadLevel( "Preloader" );
		Assert.DoesNotContain( "created", p.Do( "wait 0.1" ) );
	}

	[Fact]
	public void NothingIsShownWhenAdFree()
	{
		// The before callback runs ahead of startup, so the AdFree preference is already saved
		// when the game reads it. As a result no "[ad]" line appears at all and BuyNoAds is
		// inactive.
		var p = new Play( before: () => { PlayerPrefs.SetInt( "AdFree", 1 ); PlayerPrefs.Save(); } );
		p.Do( "wait 3.1", "tap Play" );
		Assert.DoesNotContain( "[ad]", string.Join( "\n", Host.output ) );
		Assert.True( GameConstants.isAdFree );
		Assert.False( Play.Active( "BuyNoAds" ) );
	}

	[Fact]
	public void OneSessionAndEventsWithParameters()
	{
		var p = new Play();
		p.Do( "wait 3.1" );
		// Startup logs exactly one session start. The explicit StartSession below raises the count
		// to two, so repeated starts are not merged.
		Assert.Single( Host.output.FindAll( l => l == "[analytics] session started" ) );
		FlurryHelper.StartSession( GameConstants.FLURRY_ID );
		// Parameters given as alternating key and value strings are logged in braces as "Key:
		// Value" pairs in the order given. This matches the dictionary form, and an event without
		// parameters logs only its name.
		FlurryHelper.LogEvent( "Picked", "Item", "3", "Tab", "Shoes" );
		FlurryManager.LogEvent( "Opened", new Dictionary<string, string> { { "Source", "Test" } } );
		FlurryManager.LogEvent( "Closed" );
		string said = string.Join( "\n", Host.output );
		Assert.Equal( 2, Host.output.FindAll( l => l == "[analytics] session started" ).Count );
		Assert.Contains( "[event] Picked {Item: 3, Tab: Shoes}", said );
		Assert.Contains( "[event] Opened {Source: Test}", said );
		Assert.Contains( "[event] Closed", said );
	}

	[Fact]
	public void SoundSwitchesMuteAndUnmute()
	{
		// Tapping Sound logs the event, stores 0 under "Sound" (read here with a default of 1) and
		// swaps the SoundOn and SoundOff objects. Music and clicks still play afterwards, tagged
		// as muted.
		var p = Play.AtStart();
		Assert.Contains( "[event] Sound OFF", p.Do( "tap Sound" ) );
		Assert.True( Play.Active( "SoundOff" ) && !Play.Active( "SoundOn" ) );
		Assert.Equal( 0, PlayerPrefs.GetInt( "Sound", 1 ) );
		Assert.Contains( "[audio] playing LevelSelectMusic (muted)", p.Do( "tap Play" ) );
		AudioManager.PlayAudio( new AudioClip { name = "Click" } );
		Assert.Contains( "[audio] sound Click (muted)", string.Join( "\n", Host.output ) );
		LevelData.levels[2].Unlocked = true;
		p.Do( "tap Level3", "tap Play" );
		// The in-game sound button toggles independently: the first tap turns sound on with source
		// "In Game" and the SoundOn art, and the second turns it off again.
		Assert.Contains( "[event] Sound On {Source: In Game}", p.Do( "tap PlayScreen/Sound" ) );
		Assert.Equal( "Art/SoundOn", Play.Image( "PlayScreen/Sound/Icon" ) );
		Assert.Contains( "[event] Sound Off {Source: In Game}", p.Do( "tap PlayScreen/Sound" ) );
		// StopBGM must stop the AudioSource on the AudioManager/Music child.
		AudioManager.StopBGM();
		Assert.False( Play.Find( "AudioManager/Music" ).GetComponent<AudioSource>().isPlaying );
	}

	[Fact]
	public void RemindersAreCancelledAtStartAndOneIsScheduledOnQuit()
	{
		var p = Play.AtStart();
		// No notification is pending after start. Quitting schedules exactly one, logs its delay
		// of 172800 s and sets Host.quit.
		Assert.Empty( EtceteraAndroid.notifications );
		string said = p.Do( "quit" );
		Assert.Single( EtceteraAndroid.notifications );
		Assert.Contains( "in 172800 s", said );
		Assert.True( Host.quit );
	}

	[Fact]
	public void ThePromoIsFetchedShownAndOpened()
	{
		// The using block disposes the server when the test ends, even if an assertion fails.
		using( var server = new TestServer() )
		{
			var p = Play.AtStart( server: server.address );
			Assert.True( Inters_YoyoImageCache.bUrlLoad );
			Assert.Equal( "Spring Looks", Inters_YoyoImageCache.campaign );
			// The campaign supplies a frequency of 3, and gamesPlayed is set to that same value
			// before the level is played.
			Assert.Equal( 3, GameConstants.INTERSTITIAL_FREQUENCY );
			p.Do( "tap Play" );
			GameConstants.gamesPlayed = 3;
			LevelData.levels[2].Unlocked = true;
			p.Do( "tap Level3", "tap Play" );
			Assert.Contains( "[log] changing", p.Do( "tap Done" ) );
			Assert.False( Play.Active( "Promo" ) );
			// The promo stays hidden after Done and is still hidden 6.5 s into the results. It
			// must appear within the next 2 s with the campaign image, and tapping it logs the
			// campaign name and opens the link.
			p.Do( "tap TakeAPicture", "tap ShowResults", "wait 6.5" );
			Assert.False( Play.Active( "Promo" ) );
			p.Do( "wait 2" );
			Assert.Equal( "http://promo.example/promo.png", Play.Sprite( "Promo" ) );
			string said = p.Do( "tap Promo" );
			Assert.Contains( "[event] Promo Clicked {Properties: Spring Looks}", said );
			Assert.Contains( "[browser] https://promo.example/spring", said );
		}
	}

	[Fact]
	public void APromoWithoutAnInterstitialFrequencyIsKept()
	{
		// Replace removes only an exact match, including the space inside the quoted key and the
		// trailing comma. If the text differs, the file is left unchanged.
		string file = Path.Combine( System.AppContext.BaseDirectory, "campaign.json" ), kept = File.ReadAllText( file );
		File.WriteAllText( file, kept.Replace( "\"interstitial_freq \": \"3\", ", "" ) );
		// The finally block writes the original text back, so later tests see the full campaign
		// even when this one fails.
		try
		{
			using( var server = new TestServer() )
			{
				Play.AtStart( server: server.address );
				Assert.Equal( "Spring Looks", Inters_YoyoImageCache.campaign );
				Assert.True( Inters_YoyoImageCache.bUrlLoad );
			}
		}
		finally { File.WriteAllText( file, kept ); }
	}

	[Fact]
	public void AFailedFetchIsLoggedAndHidesThePromo()
	{
		// With no server address the fetch fails and logs "Connection refused". A level played
		// through to the end screen and left for 8.1 s must still keep the promo hidden.
		var p = Play.AtStart();
		Assert.Contains( "[log] Connection refused", string.Join( "\n", Host.output ) );
		p.Do( "tap Play", "tap Level1", "tap Skip", "tap Play" );
		p.Do( "tap Done", "send LevelEnd ShowEndScreen", "wait 8.1" );
		Assert.False( Play.Active( "Promo" ) );
	}

	[Fact]
	public void AdmobBannersAndInterstitials()
	{
		new Play();
		// Adding the component registers it as Admob.instance. Each request or destroy call then
		// logs one line naming its ad unit.
		var admob = new GameObject( "Admob" ).AddComponent<Admob>();
		Assert.Same( admob, Admob.instance );
		admob.requestBanner();
		admob.destroyBanner();
		admob.requestInterstitial();
		admob.destroyInterstitial();
		string said = string.Join( "\n", Host.output );
		Assert.Contains( "[ad] AdMob smart banner YOUR_ANDROID_BANNER_AD_UNIT_ID created at Top", said );
		Assert.Contains( "[ad] AdMob YOUR_ANDROID_BANNER_AD_UNIT_ID load asked", said );
		Assert.Contains( "[ad] AdMob YOUR_ANDROID_BANNER_AD_UNIT_ID destroyed", said );
		Assert.Contains( "[ad] AdMob interstitial YOUR_ANDROID_INTERSTITIAL_AD_UNIT_ID load asked", said );
		Assert.Contains( "[ad] AdMob interstitial YOUR_ANDROID_INTERSTITIAL_AD_UNIT_ID destroyed", said );
	}
}

public class ComponentTests
{
	[Fact]
	public void AspectTweenPulseRandomSortingAndParticles()
	{
		var p = new Play();
		// The screen is 4:3 while the component is added inactive and is switched to 16:9 only
		// after activation. The position therefore stays pos4_3, the value for the size in force
		// at activation.
		Screen.width = 1024; Screen.height = 768;
		var adjust = new GameObject( "Adjusted" );
		adjust.SetActive( false );
		var a = adjust.AddComponent<AspectAdjust>();
		a.pos4_3 = new Vector3( 1, 2, 0 );
		adjust.SetActive( true );
		Screen.width = 1280; Screen.height = 720;
		Assert.Equal( new Vector3( 1, 2, 0 ), adjust.transform.localPosition );

		int calls = 0;
		var tween = new GameObject( "Tween" ).AddComponent<Tween>();
		// The tween runs from 0 to 10 over 0.5 s. At 0.2 s x lies strictly inside the range, and
		// by 1.2 s it rests at exactly 10 with the callback run once.
		tween.StartTween( Vector3.zero, new Vector3( 10, 0, 0 ), 0.5f, () => calls++ );
		p.Do( "wait 0.2" );
		Assert.InRange( tween.transform.localPosition.x, 1f, 9f );
		p.Do( "wait 1" );
		Assert.Equal( 10f, tween.transform.localPosition.x );
		Assert.Equal( 1, calls );

		var pulse = new GameObject( "More" ).AddComponent<MoreHintsBtn>();
		p.Do( "wait 0.1" );
		float first = pulse.transform.localScale.x;
		p.Do( "wait 0.1" );
		Assert.NotEqual( first, pulse.transform.localScale.x );

		// The sprites are assigned while the object is inactive, so they are in place before
		// activation picks one. Either choice is named under "Art/".
		var random = new GameObject( "Random" );
		random.SetActive( false );
		random.AddComponent<SpriteRenderer>();
		random.AddComponent<RandomButton>().sprites = new[] { Resources.Load<Sprite>( "Art/A" ), Resources.Load<Sprite>( "Art/B" ) };
		random.SetActive( true );
		Assert.StartsWith( "Art/", random.GetComponent<SpriteRenderer>().sprite.name );

		var sorted = new GameObject( "Sorted" );
		sorted.AddComponent<SpriteRenderer>();
		// After one frame myLayerNumber 7 becomes the sorting order, and the layer is set to
		// "foreground".
		sorted.AddComponent<SortingLayer>().myLayerNumber = 7;
		sorted.AddComponent<ParticleRenderer>();
		sorted.AddComponent<ParticlesInFront>();
		p.Do( "wait 0.1" );
		Assert.Equal( 7, sorted.GetComponent<SpriteRenderer>().sortingOrder );
		Assert.Equal( "foreground", sorted.GetComponent<SpriteRenderer>().sortingLayerName );
	}

	[Fact]
	public void PositionPrinterWritesThenUpdatesNames()
	{
		new Play();
		// Deleting first means the file holds only this run. The second Start must rewrite the
		// file rather than append, because the trimmed contents must equal the single new line
		// ":sprite:x:y:z:".
		File.Delete( "names.txt" );
		var go = new GameObject( "Printed" );
		go.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>( "Art/Shoe" );
		var printer = go.AddComponent<PositionPrinter>();
		printer.Start();
		Assert.Equal( ":Art/Shoe:0:0:0:", File.ReadAllText( "names.txt" ).Trim() );
		go.transform.localPosition = new Vector3( 1, 2, 3 );
		printer.Start();
		Assert.Equal( ":Art/Shoe:1:2:3:", File.ReadAllText( "names.txt" ).Trim() );
		File.Delete( "names.txt" );
	}

	[Fact]
	public void HelloGuideGestureShareBridgeAndLoader()
	{
		var p = new Play();
		new GameObject( "Hello" ).AddComponent<NewBehaviourScript>();
		// Splitting on the marker yields one more piece than there are occurrences, so this
		// expects exactly two "Hello" logs within 0.05 s.
		Assert.Equal( 2, p.Do( "wait 0.05" ).Split( "[log] Hello" ).Length - 1 );


		var swipe = new TKSwipeRecognizer( TKSwipeDirection.Horizontal );
		swipe.ManuallyStartGestureRecognizer();
		Assert.Equal( TKGestureRecognizerState.Began, swipe.state );

		// With the network off, MoreGames shows the "Network not available!" message.
		// ShowQuitConfirmation raises OnShowQuitConfirm synchronously.
		p.Do( "net off" );
		Share.MoreGames();
		bool quitAsked = false;
		WP8Bridge.OnShowQuitConfirm += () => quitAsked = true;
		WP8Bridge.ShowQuitConfirmation();
		Assert.True( quitAsked );
		Assert.Contains( "[message] Network not available!", string.Join( "\n", Host.output ) );

		p.Do( "net on", "wait 3.1", "tap Play" );
		// Loading level 4 opens the Game scene with Game.levelNum 4. SetCharacter(1) then shows
		// Guide2 and hides Guide1.
		global::Loader.LoadLevel( 4 );
		p.Do( "wait 0.05" );
		Assert.Equal( "Game", Application.loadedLevelName );
		Assert.Equal( 4, Game.levelNum );
		Play.Find( "ProgressBar" ).GetComponent<ProgressBar>().SetCharacter( 1 );
		Assert.True( Play.Active( "ProgressBar/Guide2" ) && !Play.Active( "ProgressBar/Guide1" ) );
	}
}
