/*
 * Scene 4, the level end: the photo studio with the dressed girl, the win and lose mini screens and
 * backgrounds with their buttons, one share screen for both, the panels LevelEnd names and the promo;
 * and scene 6, the gallery.
 */
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static void LevelEnd()
	{
		var end = Obj( "LevelEnd" ).AddComponent<global::LevelEnd>();
		// With no art name given, the BG sprite stays null.
		Sprite( "BG", null );
		// The level end reuses Girl and the shared pose arrays, so pose indices mean the same here
		// as in the game.
		end.girl = Girl( out end.body, out end.innerCloths, out end.dressSpriteObjs );
		end.eyePoses = eyePoses;
		end.lipsPoses = lipsPoses;
		end.winAudio = Clip( "Win" );
		end.loseAudio = Clip( "Lose" );
		end.cameraSFX = Clip( "Camera" );
		// The object is named cloths but shows the ClothesRack art.
		Sprite( "cloths", null, "ClothesRack" );
		Obj( "Main Camera 2" ).AddComponent<Camera>();
		var particles = Obj( "Particles" );
		particles.AddComponent<ParticleRenderer>();
		particles.AddComponent<ParticlesInFront>();
		end.particles = particles;
		var stars = Obj( "StarCount" );
		// StarCount shows its total through the Total label beneath it.
		stars.AddComponent<StarCount>().text = Label( "Total", stars.transform );

		Transform ui = Obj( "UI" ).transform;
		Transform cameraUI = Obj( "camera UI panel", ui ).transform;
		end.takeAPicButton = Tap( "TakeAPicture", cameraUI, end.TakeAPictureNew ).gameObject;
		// Flash, blur and website effects start hidden.
		end.flashEffect = Obj( "Flash", ui, false );
		end.cameraBlur = Obj( "CameraBlur", ui, false );
		end.websiteEffect = Obj( "Website", ui, false );
		// Both mini screens share the title labels here. Each one starts hidden and has its own
		// ShowResults button calling ShowEndScreen.
		Transform mini = Obj( "MiniScreen", ui ).transform;
		Label( "Mini Title", mini );
		Label( "Mini Sub Title", mini );
		end.levelWinMiniScreen = MiniScreen( "WinMiniScreen", mini, end );
		end.levelLoseMiniScreen = MiniScreen( "LoseMiniScreen", mini, end );
		// ResultPanel returns the panel's GameObject, and only its transform is kept.
		end.winBG = ResultPanel( "WinPanel", ui, end, true ).transform;
		end.loseBG = ResultPanel( "LosePanel", ui, end, false ).transform;
		// Passing end makes the share buttons send their messages to the LevelEnd component's
		// object.
		Social( end, ui, out end.sharing, out end.social );
		end.thingsToHide = new[] { ui.gameObject };

		// These panels sit at the scene root, outside the UI object, and start hidden.
		end.galleryImage = Obj( "GalleryImage", null, false );
		end.screenshotImage = Add<RawImage>( "Photo", end.galleryImage.transform );
		end.saveToDevicePanel = Obj( "SavedPanel", null, false );
		Label( "Text", end.saveToDevicePanel.transform, "Saved to your gallery!" );
		// ShowSaveToDevice(false) closes the saved panel.
		Tap( "Close", end.saveToDevicePanel.transform, () => end.ShowSaveToDevice( false ) );
		end.notEnoughStarsPanel = Obj( "NotEnoughStars", null, false );
		Transform stars40 = end.notEnoughStarsPanel.transform;
		Label( "Message", stars40, "You need 40 stars to play the next levels." );
		Tap( "BuyAllLevels", stars40, end.BuyAllLevels );
		Tap( "Replay", stars40, end.ReplayOnNotEnoughStars );
		Tap( "Close", stars40, end.HideNotEnoughStarsPanel );

		// The promo sprite has no art and starts hidden. Its global Button targets the promo
		// object itself with the message "PromoClicked".
		end.yoyo = Sprite( "Promo", null, null, false ).gameObject;
		end.yoyo.AddComponent<Inters_Yoyo>();
		end.yoyo.AddComponent<global::Button>().target = end.yoyo;
		end.yoyo.GetComponent<global::Button>().message = "PromoClicked";
		end.yoyo.AddComponent<Inter_YoyoHeadImage>().yoyoObject = end.yoyo;
	}

	static GameObject MiniScreen( string name, Transform parent, global::LevelEnd end )
	{
		var mini = Obj( name, parent, false );
		Tap( "ShowResults", mini.transform, end.ShowEndScreen );
		return mini;
	}

	/// <summary>The win or lose background: its texts and buttons; the win one's tenth child holds the five stars.</summary>
	static GameObject ResultPanel( string name, Transform parent, global::LevelEnd end, bool win )
	{
		// Both panels start hidden.
		Transform panel = Obj( name, parent, false ).transform;
		Label( "win Text", panel );
		Label( "win Text 2", panel );
		var next = Tap( "Next", panel, end.NextLevel ).gameObject;
		var menu = Tap( "Menu", panel, end.GotoLevelSelection ).gameObject;
		var retry = Tap( "Retry", panel, end.Restart ).gameObject;
		// The second Menu and Retry buttons start hidden and call the same handlers as the first
		// pair.
		var menu2 = Tap( "Menu2", panel, end.GotoLevelSelection, false ).gameObject;
		var retry2 = Tap( "Retry2", panel, end.Restart, false ).gameObject;
		Tap( "DressUpAgain", panel, end.DressUpAgain );
		Tap( "SaveScreenshot", panel, end.SaveScreenshot );
		Transform more = Obj( "More", panel ).transform;
		Tap( "Gallery", panel, end.GoToGallery );
		// Photos loads the Gallery scene directly, without going through LevelEnd.
		Tap( "Photos", panel, () => Application.LoadLevel( "Gallery" ) );
		Tap( "RateUs", more, end.RateUs );
		Tap( "MoreGames", more, end.MoreGames );
		Tap( "Achievements", more, end.ShowAchievements );
		// Only the win panel's buttons are stored on LevelEnd. The lose panel keeps its handlers
		// but has its Next button hidden.
		if( win )
		{
			end.nextButton = next;
			end.menuButton = menu;
			end.retryButton = retry;
			end.menuButton2 = menu2;
			end.retryButton2 = retry2;
			Transform starsParent = Obj( "Stars", more ).transform;
			for( int i = 0; i < 5; i++ )
				Add<Image>( "Star" + ( i + 1 ), starsParent, false ).sprite = Art( "StarOn" );
		}
		else
			next.SetActive( false );
		return panel.gameObject;
	}

	static void Gallery()
	{
		// The photo is a separate root object, not a child of Gallery.
		Add<GalleryManager>( "Gallery" ).photo = Add<RawImage>( "Photo", null );
	}
}
