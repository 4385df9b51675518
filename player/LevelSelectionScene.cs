/*
 * Scene 2, the level selection: LevelSelection on the camera with its book and page dots, and
 * LevelSelectNew with the 50 level buttons and its options, store, feedback, unlock and
 * not-enough-stars panels. A button that drives both scripts calls both, as its listeners did.
 */
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static void LevelSelection()
	{
		var selection = Obj( "LevelSelection" ).AddComponent<global::LevelSelection>();
		// Obj("LevelSelection") has no parent, so the screens become root objects. They are
		// stacked 20 units apart, at y = 0, -20, -40, -60 and -80.
		selection.screens = new Transform[5];
		for( int i = 0; i < 5; i++ )
		{
			selection.screens[i] = Obj( "Screen" + i, selection.transform.parent ).transform;
			selection.screens[i].localPosition = new Vector3( 0, -20 * i, 0 );
		}
		// Both counters go under the fourth screen, index 3.
		Obj( "UnderCount", selection.screens[3] );
		Obj( "OverCount", selection.screens[3] );
		selection.book = Add<Tween>( "Book" );
		selection.overlay = Obj( "Overlay", null, false );
		// The dot template shows Off and hides On. It goes to Host.MakeAsset and then serves as
		// the PageDots prefab.
		var dot = Obj( "Dot" );
		Sprite( "Off", dot.transform, "Dot" );
		Sprite( "On", dot.transform, "DotOn", false );
		Host.MakeAsset( dot );
		selection.dots = Add<PageDots>( "PageDots" );
		selection.dots.dotPrefab = dot.transform;

		var level = Obj( "LevelSelect" ).AddComponent<LevelSelectNew>();
		Transform root = level.transform;
		level.BGM = Clip( "LevelSelectMusic" );
		level.levelDataEnglish = Data( "Levels_English" );
		level.levelDataSpanish = Data( "Levels_Spanish" );
		level.levelDataJapanese = Data( "Levels_Japanese" );
		// The Khmer level data goes into the field named levelDataCombodian.
		level.levelDataCombodian = Data( "Levels_Khmer" );
		level.dotHightLight = Art( "DotOn" );
		level.dotSimple = Art( "Dot" );

		level.levelSelectPanel = Obj( "Levels", root );
		Transform list = level.levelSelectPanel.transform;
		level.pages = Obj( "Pages", list ).AddComponent<RectTransform>();
		level.pagePos = new int[10];
		level.dots = new Transform[10];
		for( int i = 0; i < 10; i++ )
		{
			// Page i's position is -800 * i. For example, page 3 sits at -2400. Each page also
			// gets a dot image.
			level.pagePos[i] = -800 * i;
			level.dots[i] = Add<Image>( "Dot" + ( i + 1 ), list ).transform;
		}
		// All fifty level buttons go into the one Pages container.
		for( int i = 0; i < 50; i++ )
			LevelButton( level.pages.transform, selection, i );
		level.leftButton = Tap( "LeftArrow", list, level.PrevPage );
		level.rightButton = Tap( "RightArrow", list, level.NextPage );
		// The Store button also sends "MoreHints" to the LevelSelection object.
		Tap( "Options", list, () => { level.OpenOptions(); selection.OpenOptions(); } );
		Tap( "Store", list, () => { level.OpenStore(); selection.SendMessage( "MoreHints" ); } );
		// The second slot stays null until the options panel's Feedback button exists, further
		// down.
		level.feedbackButtons = new[] { Tap( "Feedback", list, () => { level.ShowVipPanel( true ); selection.OpenOptions(); } ).gameObject, null };
		level.starsCount = Obj( "StarCount", root );
		level.starsCount.AddComponent<StarCount>().text = Label( "Total", level.starsCount.transform );

		level.optionsPanel = Obj( "OptionsPanel", root, false );
		Transform options = level.optionsPanel.transform;
		SignIn( options );
		SoundSwitch( options );
		string[] languages = { "English", "Spanish", "Japanese", "Khmer" };
		// A per-iteration copy, so each button passes its own index: 0 English, 1 Spanish, 2
		// Japanese, 3 Khmer.
		for( int i = 0; i < 4; i++ )
		{
			int lang = i;
			Tap( languages[i], options, () => level.SwitchLanguage( lang ) );
		}
		level.rateUsButton = Tap( "RateUs", options, level.RateUs );
		Tap( "RateUsAgain", options, level.RateUs2 );
		Tap( "Achievements", options, level.ShowAchievements );
		Tap( "MoreGames", options, level.MoreGames );
		Tap( "AlsoPlay", options, level.PromoteBtn );
		// Share messages from the options panel go to LevelSelection, not LevelSelectNew.
		Social( selection, options, out selection.sharing, out selection.social );
		level.feedbackButtons[1] = Tap( "Feedback", options, () => level.ShowVipPanelFromOptions( true ) ).gameObject;
		Tap( "Back", options, () => { level.OpenLevelSelect(); selection.SendMessage( "LevelSelect" ); } );

		level.storePanel = Obj( "StorePanel", root, false );
		Transform store = level.storePanel.transform;
		var custom = store.gameObject.AddComponent<StoreCustomization>();
		// Starting at 0, this store gets all four price labels, the all-levels one included.
		Prices( store, 0 );
		Tap( "Buy10Hints", store, selection.Buy10Hints );
		Tap( "Buy40Hints", store, selection.Buy40Hints );
		Tap( "BuyAllLevels", store, selection.BuyAllLevels );
		level.adFreeButton = Tap( "BuyNoAds", store, selection.BuyAdFree );
		custom.adsFreeButton = level.adFreeButton.gameObject;
		// Unlike the game's store, here rate-us is a button wired to StoreCustomization.RateUs,
		// and rated is a text label.
		custom.rateUsButton = Tap( "RateForHints", store, custom.RateUs ).gameObject;
		custom.ratedUsButton = Label( "Rated", store, "Thanks for rating!" ).gameObject;
		Tap( "Back", store, () => { level.OpenLevelSelect(); selection.SendMessage( "LevelSelect" ); } );

		level.unlockLevel = Obj( "UnlockLevel", root, false );
		// Both scripts hold the same unlock panel object.
		selection.unlockMessage = level.unlockLevel;
		Label( "Message", level.unlockLevel.transform, "Finish the level before to unlock this one." );
		Tap( "Okay", level.unlockLevel.transform, () => { level.OpenLevelSelect(); selection.SendMessage( "UnlockOkay" ); } );

		level.notEnoughStarsToPlay = Obj( "NotEnoughStars", root, false );
		Transform stars = level.notEnoughStarsToPlay.transform;
		Label( "Message", stars, "You need 40 stars to play the next levels." );
		Tap( "BuyAllLevels", stars, selection.BuyAllLevels );
		Tap( "Replay", stars, () => { level.OpenLevelSelect(); selection.SendMessage( "ReplayLevels" ); } );
		Tap( "Close", stars, () => { level.ShowNotEnoughStars( false ); selection.SendMessage( "LevelSelect" ); } );

		level.vipPanel = Obj( "FeedbackPanel", root, false );
		level.vipText = Label( "Title", level.vipPanel.transform, "Tell us your email for news and prizes" );
		// FeedbackScript lives on the panel and reads the two input fields. Submit calls its
		// feedback method.
		var feedback = level.vipPanel.AddComponent<FeedbackScript>();
		feedback.feedbackText = Add<InputField>( "Feedback", level.vipPanel.transform );
		feedback.emailText = Add<InputField>( "Email", level.vipPanel.transform );
		feedback.submitButton = Tap( "Submit", level.vipPanel.transform, feedback.feedback );
		Tap( "Later", level.vipPanel.transform, feedback.HideFeedBackPanel );
	}

	static void LevelButton( Transform parent, global::LevelSelection selection, int index )
	{
		var go = Obj( "Level" + ( index + 1 ), parent );
		// StartLevel gets the zero-based index as text, "0" to "49", while the object names run
		// Level1 to Level50.
		go.AddComponent<UnityEngine.UI.Button>().onClick.AddListener( () => selection.StartLevel( index.ToString() ) );
		var b = go.AddComponent<ButtonScript>();
		b.myLevelNumber = index;
		Label( "Name", go.transform );
		// The stars are built with Tap but no action. The loop below leaves only the level's own
		// Button interactable, so tapping a star just reports it as disabled.
		b.star1 = Tap( "Star1", go.transform, null ).gameObject;
		b.star2 = Tap( "Star2", go.transform, null ).gameObject;
		b.star3 = Tap( "Star3", go.transform, null ).gameObject;
		foreach( var star in go.GetComponentsInChildren<UnityEngine.UI.Button>() )
			star.interactable = star.gameObject == go;
		b.lockIcon = Add<Image>( "Lock", go.transform );
		b.lockIcon.sprite = Art( "Lock" );
	}
}
