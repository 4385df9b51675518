/*
 * Scene 5, the tutorial, and scene 3, the dress-up game: the girl with her body, inner clothes and
 * dress sprites per pose, the item tabs of DressPageManager with six buttons per category, the
 * description, hint, store, pause and play panels, and the progress bar.
 */
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>
	/// Each of the four pages is created inactive, with a text label; nothing here activates any of
	/// them.
	/// </summary>
	static void Tutorial()
	{
		var tutorial = Obj( "Tutorial" ).AddComponent<global::Tutorial>();
		tutorial.bgm = Clip( "TutorialMusic" );
		tutorial.pages = new GameObject[4];
		for( int i = 0; i < 4; i++ )
		{
			tutorial.pages[i] = Obj( "Page" + ( i + 1 ), tutorial.transform, false );
			Label( "Text", tutorial.pages[i].transform, "Tutorial step " + ( i + 1 ) );
			// The first three pages each get a Next button. The last page gets Done instead, below
			// the loop.
			if( i < 3 )
				Tap( "Next", tutorial.pages[i].transform, tutorial.NextStep );
		}
		Tap( "Done", tutorial.pages[3].transform, tutorial.Done );
		// Skip sits on the Tutorial object itself, not on a page, so it stays reachable whichever
		// page is showing.
		Tap( "Skip", tutorial.transform, tutorial.Skip );
	}

	/// <summary>Where the eyes and lips sit on each pose, in the game and at the level end.</summary>
	static readonly Vector2[] eyePoses = new[] { new Vector2( -1, 3 ), new Vector2( 0, 3 ), new Vector2( 1, 3 ) };
	/// <summary>
	/// The x values -1, 0 and 1 match where Girl places bodies 0, 1 and 2, so index i of both
	/// arrays belongs to pose i. Each lips point sits 0.2 below its eyes point. Game and LevelEnd
	/// both receive these same two arrays.
	/// </summary>
	static readonly Vector2[] lipsPoses = new[] { new Vector2( -1, 2.8f ), new Vector2( 0, 2.8f ), new Vector2( 1, 2.8f ) };

	/// <summary>
	/// The index order matters. Wardrobe looks up each index in its onPage and onTab tables, gives
	/// click callbacks only to index 0 (dresses) and index 6 (hair), and copies the thumbnails to
	/// the Game fields in this order.
	/// </summary>
	static readonly string[] categories = { "Dresses", "Accessories", "Shoes", "Bags", "Necklaces", "Earrings", "Hair" };

	/// <summary>The girl: a body and inner clothes per pose, her accessories, back hair and nine dress sprites.</summary>
	static Transform Girl( out GameObject[] body, out GameObject[] inner, out Transform[] dress )
	{
		// The poses get their own root object, separate from the Girl root. The method returns
		// only the Girl root, so callers reach the bodies through the body array.
		Transform poses = Obj( "Poses" ).transform;
		body = new GameObject[3];
		inner = new GameObject[3];
		for( int i = 0; i < 3; i++ )
		{
			body[i] = Sprite( "Body" + ( i + 1 ), poses, "Body" + ( i + 1 ) ).gameObject;
			// Body i is placed at x = i - 1, so the three poses sit at -1, 0 and 1.
			body[i].transform.localPosition = new Vector3( i - 1, 0, 0 );
			// Each set of inner clothes is a child of its body, so it moves and hides with that
			// pose.
			inner[i] = Sprite( "Inner" + ( i + 1 ), body[i].transform, "Inner" + ( i + 1 ) ).gameObject;
		}
		Transform girl = Obj( "Girl" ).transform;
		Sprite( "HairBack", girl );
		Transform acc = Obj( "Accessories", girl ).transform;
		// These four accessory sprites, and HairBack above, are created with no art, so their
		// sprite is null.
		foreach( string part in new[] { "Hand", "Head", "Sunglasses", "Hand1" } )
			Sprite( part, acc );
		Transform cloths = Obj( "Clothes", girl ).transform;
		dress = new Transform[9];
		// Names 0 to 6 follow the order of categories. For example, i = 4 gives Necklace under
		// Clothes, while i = 7 and 8 (Eyes, Lips) go directly under the girl.
		string[] names = { "Dress", "Accessory", "Shoes", "Bag", "Necklace", "Earrings", "Hair", "Eyes", "Lips" };
		for( int i = 0; i < 9; i++ )
			dress[i] = Sprite( names[i], i < 7 ? cloths : girl ).transform;
		return girl;
	}

	static void Game()
	{
		// This root object carries the main Camera and the Game component together. GirlCamera and
		// UICamera are its children.
		var cameras = Obj( "Game" );
		cameras.AddComponent<Camera>();
		var game = cameras.AddComponent<global::Game>();
		Add<Camera>( "GirlCamera", cameras.transform );
		Add<Camera>( "UICamera", cameras.transform );
		// Girl fills the Game's body, inner-clothes and dress arrays through its out parameters
		// and returns the root, which becomes game.girl.
		game.girl = Girl( out game.body, out game.innerCloths, out game.dressSpriteObjs );
		game.eyePoses = eyePoses;
		game.lipsPoses = lipsPoses;
		game.bgmClips = new[] { Clip( "GameMusic1" ), Clip( "GameMusic2" ) };
		Transform ui = Obj( "UI" ).transform;

		game.playScreen = Obj( "PlayScreen", ui );
		Transform play = game.playScreen.transform;
		game.guidChar = Add<Image>( "Guide", play );
		// The four guide faces, in order from sad to thrilled.
		game.characterExpressions = new[] { Art( "GuideSad" ), Art( "GuideOkay" ), Art( "GuideHappy" ), Art( "GuideThrilled" ) };
		ProgressBar( play, game );
		Tap( "Pause", play, game.Pause );
		Tap( "Done", play, game.Done );
		Tap( "Description", play, game.ShowDescription );
		// OpenStore takes a bool, so it is wrapped in a lambda. True opens the store here, and the
		// store's Close passes false.
		Tap( "OpenStore", play, () => game.OpenStore( true ) );
		game.noAdsButton = Tap( "NoAds", play, game.BuyNoAds ).gameObject;
		// Tap is given no click action here. The button's only listener is AudioButton.FlipSound,
		// added two lines below.
		var sound = Tap( "Sound", play, null );
		Add<Image>( "Icon", sound.transform );
		var audio = sound.gameObject.AddComponent<AudioButton>();
		audio.soundOn = Art( "SoundOn" );
		audio.soundOff = Art( "SoundOff" );
		sound.onClick.AddListener( audio.FlipSound );
		game.hintButton = HintButton( play, game.gameObject );
		// The second entry is a plain HintNum object, not a button. Its Count label becomes
		// hintNumText, and the store uses the same object as its useHintButton.
		game.hintButtons = new[] { game.hintButton, Obj( "HintNum", play ) };
		game.hintNumText = Label( "Count", game.hintButtons[1].transform );

		game.dressingPanel = Obj( "Wardrobe", ui );
		// The make-up panel starts hidden while the wardrobe is shown.
		game.makeUpPanel = Obj( "MakeUp", ui, false );
		// Wardrobe reads both dressingPanel and makeUpPanel, so it has to run after both are
		// assigned.
		Wardrobe( game );
		game.objectsToHideOnPause = new[] { game.dressingPanel, game.girl.gameObject };

		// The description panel starts active. The hints, pause and store panels and the overlay
		// start hidden.
		game.descriptionPanel = Obj( "DescriptionPanel", ui );
		game.introBG = Add<RawImage>( "Background", game.descriptionPanel.transform );
		game.introText = Label( "Text", game.descriptionPanel.transform );
		Tap( "Play", game.descriptionPanel.transform, game.BackToGame );

		game.hintsPanel = Obj( "HintsPanel", ui, false );
		game.hintText = Label( "Hint", game.hintsPanel.transform );
		Tap( "Close", game.hintsPanel.transform, game.HideHintsPanel );

		game.pauseScreen = Obj( "PauseScreen", ui, false );
		Transform pause = game.pauseScreen.transform;
		Tap( "Resume", pause, game.Resume );
		Tap( "Restart", pause, game.Restart );
		Tap( "LevelSelect", pause, game.LevelSelect );
		Tap( "RateUs", pause, game.RateUs );

		game.storePanel = Obj( "StorePanel", ui, false );
		Transform store = game.storePanel.transform;
		// Starting at 1 skips the all-levels price, so this store gets labels only for no-ads, 10
		// hints and 40 hints.
		Prices( store, 1 );
		Tap( "Buy10Hints", store, game.Buy10Hints );
		Tap( "Buy40Hints", store, game.Buy40Hints );
		var custom = store.gameObject.AddComponent<StoreCustomization>();
		custom.adsFreeButton = Tap( "BuyNoAds", store, game.BuyNoAds ).gameObject;
		custom.useHintButton = game.hintButtons[1];
		// RateForHint points at the Game object. Its RateUs sprite button (hidden) sends "RateUs"
		// to the RateForHint object itself, not to Game.
		var rate = Obj( "RateForHint", store ).AddComponent<RateForHintBtn>();
		rate.target = game.gameObject;
		SpriteButton( "RateUs", rate.transform, rate.gameObject, "RateUs", false );
		Sprite( "Rated", rate.transform, "Rated", false );
		// In this store the rate-us and rated entries are plain objects with no button.
		custom.rateUsButton = Obj( "RateUsStore", store );
		custom.ratedUsButton = Obj( "RatedStore", store, false );
		Tap( "Close", store, () => game.OpenStore( false ) );
		game.overlay = Obj( "Overlay", ui, false );
	}

	static void ProgressBar( Transform parent, global::Game game )
	{
		var bar = Obj( "ProgressBar", parent ).AddComponent<global::ProgressBar>();
		for( int i = 0; i < 4; i++ )
			Add<Image>( "Guide" + ( i + 1 ), bar.transform, false ).sprite = Art( "Guide" + ( i + 1 ) );
		bar.starEnabled = Art( "StarOn" );
		bar.starDisabled = Art( "StarOff" );
		bar.star1 = Add<Image>( "Star1", bar.transform );
		bar.star2 = Add<Image>( "Star2", bar.transform );
		bar.star3 = Add<Image>( "Star3", bar.transform );
		bar.progressBarStar1 = Add<Slider>( "Mark1", bar.transform );
		bar.progressBarStar2 = Add<Slider>( "Mark2", bar.transform );
		bar.mainSlider = Add<Slider>( "Score", bar.transform );
		bar.starSound = Clip( "Star" );
		game.progressBar = bar;
	}

	static GameObject SpriteButton( string name, Transform parent, GameObject target, string message, bool active = true )
	{
		// The art name is the same as the object name. The global Button only stores the target
		// object and the message name given here.
		var b = Sprite( name, parent, name, active ).gameObject.AddComponent<global::Button>();
		b.target = target;
		b.message = message;
		return b.gameObject;
	}

	static GameObject HintButton( Transform parent, GameObject game )
	{
		// This button's message is "ShowHints", aimed at the object passed in as game.
		var hint = SpriteButton( "Hint", parent, game, "ShowHints" );
		var count = Obj( "Count", hint.transform );
		count.AddComponent<TextMesh>();
		// The Count child gets a TextMesh plus a Renderer. Session.Describe prints a TextMesh's
		// text only while its renderer is absent or enabled.
		count.AddComponent<Renderer>();
		hint.AddComponent<HintBtn>().sprites = new[] { Art( "Hint" ), Art( "HintSeen" ), Art( "GetHints" ) };
		return hint;
	}

	/// <summary>Four pages of two tabs: three of items, with six buttons per category, and the make-up page.</summary>
	static void Wardrobe( global::Game game )
	{
		var pages = game.dressingPanel.AddComponent<DressPageManager>();
		pages.dressUpSection = game.dressingPanel;
		pages.makeUpSection = game.makeUpPanel;
		pages.pages = new GameObject[4];
		pages.btns = new GameObject[4];
		var thumbs = new RawImage[7][];
		// The two tables map category c to a page and a tab. Dresses go to page 0 tab 1 and hair
		// to page 0 tab 2. Accessories and shoes share page 1. Bags take page 2 tab 1, and
		// necklaces and earrings both go to page 2 tab 2. Page 3 gets no categories.
		int[] onPage = { 0, 1, 1, 2, 2, 2, 0 }, onTab = { 1, 1, 2, 1, 2, 2, 2 };
		for( int p = 0; p < 4; p++ )
		{
			// A per-iteration copy, so each page button's lambda keeps its own number. ChangePage
			// receives "0" to "3".
			int page = p;
			// Pages 0 to 2 go under the wardrobe panel and page 3 under the make-up panel.
			pages.pages[p] = Obj( "Page" + ( p + 1 ), ( p < 3 ? game.dressingPanel : game.makeUpPanel ).transform );
			// The page button is parented to the page's parent, the panel, so it stays visible
			// when its page is hidden.
			pages.btns[p] = Tap( "PageButton" + ( p + 1 ), pages.pages[p].transform.parent, () => pages.ChangePage( page.ToString() ) ).gameObject;
			for( int t = 1; t <= 2; t++ )
			{
				string tab = t.ToString();
				Transform tabObj = Obj( "Tab" + t, pages.pages[p].transform ).transform;
				// The tab button is a sibling of the Tab object, under the page, and passes "1" or
				// "2" to ChangeTab.
				Tap( "TabButton" + t, pages.pages[p].transform, () => pages.ChangeTab( tab ) );
				for( int c = 0; c < 7; c++ )
					if( onPage[c] == p && onTab[c] == t )
						thumbs[c] = ItemButtons( categories[c], tabObj, c == 0 ? game.CheckDressApplied : c == 6 ? game.CheckHairApplied : (System.Action<int>)null );
			}
		}
		foreach( string part in new[] { "Eyes", "Lips" } )
			for( int i = 1; i <= 3; i++ )
			{
				// Both loop values are fresh on each pass, so each lambda keeps its own. For
				// example, Eyes with i = 2 makes a button Eyes2 on page 3's Tab1 that calls
				// ApplyEyes("Makeup/eyes2").
				string path = "Makeup/" + part.ToLower() + i;
				Tap( part + i, pages.pages[3].transform.Find( part == "Eyes" ? "Tab1" : "Tab2" ), () => {
					if( part == "Eyes" ) game.ApplyEyes( path ); else game.ApplyLips( path );
				} );
			}
		// Each section button does two things: it switches the page manager's visible section and
		// puts the Game into the matching mode.
		pages.makeupButton = Tap( "MakeUpButton", game.dressingPanel.transform.parent, () => { pages.ShowMakeUpSection(); game.SwitchToMakeup(); } ).gameObject;
		pages.dressUpButton = Tap( "DressUpButton", game.dressingPanel.transform.parent, () => { pages.ShowDressUpSection(); game.SwitchToDressing(); } ).gameObject;
		// thumbs[c] follows the index order of categories. Every slot is filled, because each
		// category matches exactly one page and tab.
		game.dressImageButtons = thumbs[0];
		game.specImageButtons = thumbs[1];
		game.shoeImageButtons = thumbs[2];
		game.bagImageButtons = thumbs[3];
		game.necklaceImageButtons = thumbs[4];
		game.earRingsImageButtons = thumbs[5];
		game.hairImageButtons = thumbs[6];
	}

	/// <summary>Six item buttons; the dresses' and hair's also tell the game which of them was tried.</summary>
	static RawImage[] ItemButtons( string category, Transform tab, System.Action<int> applied )
	{
		Transform group = Obj( category, tab ).transform;
		// Each category's group carries its own PosRandomiser.
		group.gameObject.AddComponent<PosRandomiser>();
		var thumbs = new RawImage[6];
		for( int i = 0; i < 6; i++ )
		{
			int index = i;
			// The index is copied so each button reports its own slot. With no applied callback,
			// the button gets no click action.
			var b = Tap( "pos" + ( i + 1 ), group, applied == null ? null : () => applied( index ) );
			// The buttons form a grid of three columns. For example, i = 4 sits at (1, -1), the
			// middle of the second row.
			b.transform.localPosition = new Vector3( i % 3, -( i / 3 ), 0 );
			thumbs[i] = Add<RawImage>( "Thumb", b.transform );
		}
		return thumbs;
	}
}
