/*
 * Runs the level-end scene of a dress-up game. On load it poses the girl for the level, frees
 * unchosen sprite variants, draws the chosen outfit, stores the star result and fills captions by
 * star count. After that, button handlers drive the flow: TakeAPictureNew shows a mini result
 * screen, and ShowEndScreen updates achievement counters and schedules ShowBG, which then
 * schedules ShowYOYO. State is shared through static Game, GameConstants and LevelData fields that
 * other scenes also read. The screenshot paths hide thingsToHide and the banner while capturing,
 * then restore them.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using UnityEngine.UI;
public class LevelEnd : MonoBehaviour
{
	public Transform loseBG;
	public Transform winBG;
	public Transform girl;
	/// <summary>
	/// Slots 0 to 7 follow Game.selDresses; Start also moves and reskins index 7 as eyes and index
	/// 8 as lips.
	/// </summary>
	public Transform[] dressSpriteObjs;
	public AudioClip winAudio;
	public AudioClip loseAudio;
	public AudioClip cameraSFX;
	public GameObject social;
	public GameObject sharing;
	public GameObject galleryImage;
	public RawImage screenshotImage;
	/// <summary>
	/// True while a picture chosen from the album is on screen, so Escape closes it before leaving
	/// the scene.
	/// </summary>
	bool showingImage;
	public GameObject[] thingsToHide;
	/// <summary>
	/// One object per body pose, indexed by the level's 1-based posNum minus one; innerCloths,
	/// eyePoses and lipsPoses use the same index.
	/// </summary>
	public GameObject[] body;
	public GameObject[] innerCloths;
	public Vector2[] eyePoses;
	public Vector2[] lipsPoses;
	public GameObject levelWinMiniScreen;
	public GameObject levelLoseMiniScreen;
	public GameObject yoyo;
	/// <summary>
	/// Found by name in Start, hidden there, and shown again by ShowBG.
	/// </summary>
	GameObject starCount;
	public GameObject particles;
	public GameObject flashEffect;
	public GameObject takeAPicButton;
	public GameObject websiteEffect;
	/// <summary>
	/// Set by SetDress when slot 0 has an item; TakeAPictureNew hides the "cloths" object only in
	/// that case.
	/// </summary>
	bool hasDress;
	public GameObject cameraBlur;
	public GameObject saveToDevicePanel;
	public GameObject notEnoughStarsPanel;
	/// <summary>
	/// Static, so it keeps counting across reloads of this scene within one run.
	/// </summary>
	static int endCounter=0;
	void Awake()
	{
		endCounter++;
		// GameObject.Find only returns active objects, so both mini screens are switched on here
		// and switched off at the end of Start.
		levelWinMiniScreen.SetActive (true);
		levelLoseMiniScreen.SetActive (true);
		// posNum is 1-based: a posNum of 2 shows body[1] and innerCloths[1]. A posNum of 0, or one
		// above the array length, would throw.
		int bodyNum = LevelData.levels [Game.levelNum].posNum;
		for (int i=0; i<body.Length; i++) {
			body [i].SetActive (false);
		}
		body [bodyNum - 1].SetActive (true);

		for (int i=0; i<innerCloths.Length; i++) {
			innerCloths [i].SetActive (false);
		}
		innerCloths [bodyNum - 1].SetActive (true);
		// Moves the girl to the chosen pose so her dress layers line up with that body.
		girl.position = body [bodyNum - 1].transform.position;

		// Each Game.spriteImgs[i] maps item names to loaded sprites. Every sprite whose key is not
		// the name chosen in slot i is unloaded, and only the selected one is kept for SetDress.
		for(int i=0;i<Game.spriteImgs.Count;i++)
		{
			Dictionary<string,Sprite> s = Game.spriteImgs[i];
			foreach(KeyValuePair<string,Sprite> pair in s)
			{
				if(pair.Key!=Game.selDresses[i])
				{
					Resources.UnloadAsset(pair.Value);
				}
			}
		}
		// The accessory dictionaries keep only the entry named in slot 1. Null entries are
		// skipped, so they are never passed to UnloadAsset.
		foreach(KeyValuePair<string,Sprite> pair in Game.accHand)
		{
			if(pair.Value!=null && pair.Key!=Game.selDresses[1])
			{
				Resources.UnloadAsset(pair.Value);
			}
		}

		foreach(KeyValuePair<string,Sprite> pair in Game.accHead)
		{
			if(pair.Value!=null && pair.Key!=Game.selDresses[1])
			{
				Resources.UnloadAsset(pair.Value);
			}
		}
		foreach(KeyValuePair<string,Sprite> pair in Game.accSunglasses)
		{
			if(pair.Value!=null && pair.Key!=Game.selDresses[1])
			{
				Resources.UnloadAsset(pair.Value);
			}
		}

		// The hair and back-hair dictionaries keep only the entry whose key matches slot 0's
		// selection.
		foreach(KeyValuePair<string,Sprite> pair in Game.hair)
		{
			if(pair.Value!=null && pair.Key!=Game.selDresses[0])
			{
				Resources.UnloadAsset(pair.Value);
			}
		}
		foreach(KeyValuePair<string,Sprite> pair in Game.hairBack)
		{
			if(pair.Value!=null && pair.Key!=Game.selDresses[0])
			{
				Resources.UnloadAsset(pair.Value);
			}
		}

		foreach(KeyValuePair<string,Sprite> pair in Game.accHand1)
		{
			if(pair.Value!=null && pair.Key!=Game.selDresses[1])
			{
				Resources.UnloadAsset(pair.Value);
			}
		}
	}
	// Use this for initialization
	void Start ()
	{
		// levelNum is 0-based, so level 0 loads "Backgrounds/bg1". The sprite uses the whole
		// texture with a centred pivot.
		Texture2D tex=Resources.Load<Texture2D>("Backgrounds/bg"+(Game.levelNum+1));
		Sprite spr=Sprite.Create(tex,new Rect(0,0,tex.width,tex.height),new Vector2(0.5f,0.5f));
		GameObject.Find ("BG").GetComponent<SpriteRenderer>().sprite=spr;

		AudioManager.StopBGM ();
		// Log Flurry Analytics
		FlurryHelper.LogEvent ("End Screen");
		int bodyNum = LevelData.levels [Game.levelNum].posNum;
		// Places eyes and lips for the pose chosen in Awake.
		dressSpriteObjs [7].localPosition = eyePoses [bodyNum - 1];
		dressSpriteObjs [8].localPosition = lipsPoses [bodyNum - 1];

		// levelNum 49 is handled specially here and in NextLevel: the next button is hidden and a
		// second menu and retry pair is shown.
		if (Game.levelNum == 49) {
			nextButton.SetActive(false);
			menuButton.SetActive(false);
			retryButton.SetActive(false);
			menuButton2.SetActive(true);
			retryButton2.SetActive(true);
		}
		// Star icons are children 0, 3 and 4 of "Stars". For example, 2 stars turns on children 0
		// and 3.
		if (Game.stars > 0) {
			Transform starsParent=winBG.GetChild(9).FindChild("Stars").transform;
			starsParent.GetChild(0).gameObject.SetActive(true);
			if(Game.stars>1)
			{
				starsParent.GetChild(3).gameObject.SetActive(true);
			}
			if(Game.stars>2)
			{
				starsParent.GetChild(4).gameObject.SetActive(true);
			}
			FlurryHelper.LogEvent ("Win Level "+(Game.levelNum+1),"Stars",Game.stars.ToString());
		}	
		else
		{
			FlurryHelper.LogEvent ("Lose Level "+(Game.levelNum+1));
			// The lose sound plays as soon as the scene starts, while the win sound waits for
			// ShowBG.
			AudioManager.PlayAudio(loseAudio);
		}
		// Stores this level's best before CalculateTotal runs, so any recount sees the new value.
		EvaluateScore ();
		Transform starCountObj = GameObject.Find ("StarCount").transform;
		starCountObj.GetComponent<StarCount> ().CalculateTotal ();
		SetDress ();
		// An empty string means no override. The stored path is cleared after use, so it applies
		// to this one end screen only.
		if (PlayerPrefs.GetString ("Eyes") != string.Empty) {
			Sprite eyesSpr = Resources.Load<Sprite> (PlayerPrefs.GetString ("Eyes"));
			dressSpriteObjs [7].GetComponent<SpriteRenderer> ().sprite = eyesSpr;
			PlayerPrefs.SetString("Eyes",string.Empty);
		}
		if (PlayerPrefs.GetString ("Lips") != string.Empty) {
			Sprite lipsSpr = Resources.Load<Sprite> (PlayerPrefs.GetString ("Lips"));
			dressSpriteObjs [8].GetComponent<SpriteRenderer> ().sprite = lipsSpr;
			PlayerPrefs.SetString("Lips",string.Empty);
		}
		starCount = GameObject.Find ("StarCount");
		starCount.SetActive (false);
		// Captions only cover 0 to 3 stars; any other value leaves the existing text.
		if (Game.stars == 0) {
			Text titleText = GameObject.Find ("Mini Title").GetComponent<Text> ();
			Text subTitleText = GameObject.Find ("Mini Sub Title").GetComponent<Text> ();			
			titleText.text = "Umm…";
			subTitleText.text = "is that for a mug shot?";
		}
		if (Game.stars == 1) {
			Text titleText = GameObject.Find ("Mini Title").GetComponent<Text> ();
			Text subTitleText = GameObject.Find ("Mini Sub Title").GetComponent<Text> ();			
			titleText.text = "Hmm…";
			subTitleText.text = "Works for a selfie!";
		}
		if (Game.stars == 2) {
			Text titleText = GameObject.Find ("Mini Title").GetComponent<Text> ();
			Text subTitleText = GameObject.Find ("Mini Sub Title").GetComponent<Text> ();			
			titleText.text = "Cute!";
			subTitleText.text = "You’re quite photogenic!";
		}
		if (Game.stars == 3) {
			Text titleText = GameObject.Find ("Mini Title").GetComponent<Text> ();
			Text subTitleText = GameObject.Find ("Mini Sub Title").GetComponent<Text> ();			
			titleText.text = "Wow!";
			subTitleText.text = "10,000+ likes for sure!";
		}
		levelWinMiniScreen.SetActive (false);
		levelLoseMiniScreen.SetActive (false);
		AdManager.ShowBanner ();
	}	
	void EvaluateScore()
	{
		// Keeps the best result: replaying for fewer stars never lowers the stored value.
		if (LevelData.levels [Game.levelNum].Stars < Game.stars) {
			LevelData.levels[Game.levelNum].Stars=Game.stars;			
		}					
		// Guards against indexing past the list. With 50 levels and levelNum 49, 49 + 1 equals
		// Count, so nothing is unlocked. Zero stars never unlocks the next level.
		if (Game.levelNum + 1 != LevelData.levels.Count&&Game.stars>0) {
			LevelData.levels[Game.levelNum+1].Unlocked=true;			
		}
	}
	void SetDress()
	{
		// Slot 1 is skipped here because its accessory is spread over four renderers below. Empty
		// slots keep whatever the scene already shows.
		for (int a=0; a<8; a++) {
			if (a == 1||Game.selDresses[a]==string.Empty)			
				continue;
			// Reads the sprite kept by Awake and the placement from ItemData, so both dictionaries
			// must contain the selected key.
			ItemData itemData = ItemData.items [a][Game.selDresses[a]];
			dressSpriteObjs [a].GetComponent<SpriteRenderer>().sprite = Game.spriteImgs [a][Game.selDresses[a]];
			dressSpriteObjs [a].localPosition = itemData.position;
			if (a == 0) {
				int bodyNum = LevelData.levels [Game.levelNum].posNum;
				// A chosen slot-0 item hides the pose's inner clothes.
				innerCloths [bodyNum - 1].SetActive (false);
				hasDress =true;
			}
			if (a == 6) {
				// An item with more than one sub-item gets no back-hair sprite. Otherwise the back
				// hair is loaded from the first sub-item's path and placed at its position.
				if (itemData.subItems.Count > 1) {					//For hair
					
					Transform backHair = girl.FindChild ("HairBack");
					backHair.GetComponent<SpriteRenderer> ().sprite = null;
				} else {
					Transform backHair = girl.FindChild ("HairBack");
					Sprite backHairSpr = Resources.Load<Sprite> (itemData.subItems [0].imgPath);
					backHair.GetComponent<SpriteRenderer> ().sprite = backHairSpr;
					backHair.localPosition = itemData.subItems [0].position;
				}
			}
		}
		if (Game.selDresses [1]!=string.Empty) {
			// Accessory sub-items 0 to 3 give the positions for hand, head, sunglasses and second
			// hand, in that order. The four dictionaries must hold the key, though the sprite may
			// be null.
			ItemData itemData = ItemData.items [1][Game.selDresses[1]];
			Transform hand = girl.Find ("Accessories/Hand");
			Transform head = girl.Find ("Accessories/Head");
			Transform sunglasses = girl.Find ("Accessories/Sunglasses");
			Transform hand1 = girl.Find ("Accessories/Hand1");
			hand.GetComponent<SpriteRenderer> ().sprite = Game.accHand [Game.selDresses[1]];
			hand.localPosition = itemData.subItems [0].position;
			head.GetComponent<SpriteRenderer> ().sprite = Game.accHead [Game.selDresses[1]];
			head.localPosition = itemData.subItems [1].position;
			sunglasses.GetComponent<SpriteRenderer> ().sprite = Game.accSunglasses [Game.selDresses[1]];
			sunglasses.localPosition = itemData.subItems [2].position;
			hand1.GetComponent<SpriteRenderer> ().sprite = Game.accHand1 [Game.selDresses[1]];
			hand1.localPosition = itemData.subItems [3].position;
		}
	}
	void OnGUI ()
	{
	}
	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			// The first Escape only closes the album picture; a second Escape leaves for level
			// selection.
			if(showingImage)
			{				
				AdManager.ShowBanner();
				AdManager._instance.HideThinBanner();
				galleryImage.SetActive(false);
				showingImage=false;		
				return;
			}
			AdManager.ShowBanner();
			AdManager._instance.HideThinBanner();
			GotoLevelSelection();
		}
	}
	public void RateUs()
	{
		// Without connectivity, shows an alert and stops. Otherwise logs the event and opens the
		// rating page.
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			EtceteraAndroid.showAlert("No Internet","You are not connected to internet.","OK");
			return;
		}
		
		if (Application.internetReachability != NetworkReachability.NotReachable) {
			FlurryHelper.LogEvent ("Rate Us","Source","End Screen");
			Application.OpenURL (GameConstants.RATE_US);
		} else {
			WP8Bridge.NoInternetConnectivity();
		}
	}
	public void MoreGames()
	{
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			EtceteraAndroid.showAlert("No Internet","You are not connected to internet.","OK");
			return;
		}

		Share.MoreGames ();
	}
	//OpenShareScreen
	void OpenSocial()
	{
		FlurryHelper.LogEvent ("Share");
		// The social and sharing panels are always toggled in opposite directions.
		social.SetActive (true);
		sharing.SetActive (false);
	}
	void CloseSocial()
	{
		social.SetActive (false);
		sharing.SetActive (true);
	}
	void ShareFB()
	{
		Share.FBShare ();
	}
	void ShareTwitter()
	{
		Share.TwitterShare ();
	}
	void ShareEmail()
	{
		Share.EmailShare ();
	}
	// Reload Level
	public GameObject nextButton;
	public GameObject menuButton;
	public GameObject retryButton;
	public GameObject menuButton2;
	public GameObject retryButton2;
	public void Restart()
	{
		// replayCount grows by one on each replay from this screen. Game.isReplay and fromLevelEnd
		// tell the reloaded level where it came from.
		GameConstants.isReplay=true;
		if(GameConstants.isReplay)
		{
			GameConstants.replayCount++;
		}
		// Log Flurry Analytics
		FlurryHelper.LogEvent ("Replay Level "+ (Game.levelNum+1), "Source ","End screen","Replay Count",GameConstants.replayCount.ToString());
		AdManager.HideBanner ();
		Game.isReplay = true;
		Game.fromLevelEnd = true;
		Loader.LoadLevel (Game.levelNum);
	}
	// Load Next Level
	public void NextLevel()
	{
		print (Game.levelNum);
		// The twentieth level (levelNum 19) gates progress: with 35 total stars and no all-levels
		// pack, the panel opens and no level loads. At 40 stars or more, the player continues.
		if (Game.levelNum == 19 && StarCount.totalCount < 40 && !SaveData.AllLevelsPack) {
			notEnoughStarsPanel.SetActive(true);
			return;
		}
		if (Game.levelNum == 49) {
			print ("Here");
			// After levelNum 49, scene index 2 is loaded instead of a level.
			Application.LoadLevel(2);
			return;
		}
		AdManager.HideBanner ();
		// Moving forward resets replay tracking, so the next level starts with replayCount 0.
		GameConstants.replayCount = 0;
		GameConstants.isReplay = false;
		Loader.LoadLevel (Game.levelNum + 1);
	}
	// Load Level Selection Scene
	public void GotoLevelSelection()
	{
		AdManager.HideBanner ();
		// Leaving also resets replay tracking, the same as NextLevel.
		GameConstants.replayCount = 0;
		GameConstants.isReplay = false;
		Application.LoadLevel ("LevelSelection");
	}
	void OnEnable()
	{
		// Both chooser events feed imageLoaded. Removing the handlers in OnDisable keeps the
		// static events from calling into a destroyed component.
		EtceteraAndroidManager.albumChooserSucceededEvent += imageLoaded;
		EtceteraAndroidManager.photoChooserSucceededEvent += imageLoaded;
	}
	void OnDisable()
	{
		EtceteraAndroidManager.albumChooserSucceededEvent -= imageLoaded;
		EtceteraAndroidManager.photoChooserSucceededEvent -= imageLoaded;
	}
	IEnumerator saveScreenshotToSDCard( System.Action<string> completionHandler )
	{
		// Waits until the frame has finished rendering, so ReadPixels sees the frame without the
		// UI hidden in SaveScreenshot.
		yield return new WaitForEndOfFrame();
		
		// RGB24 drops alpha. The PNG is written to a fixed file name, so each capture replaces the
		// previous one.
		Texture2D tex = new Texture2D( Screen.width, Screen.height, TextureFormat.RGB24, false );
		
		tex.ReadPixels( new Rect( 0, 0, Screen.width, Screen.height ), 0, 0, false );
		
		var bytes = tex.EncodeToPNG();
		Object.Destroy( tex );
		
		// put the screenshot in the appropriate app data folder
		var path = Path.Combine( Application.persistentDataPath, "myImage.png" );
		
		File.WriteAllBytes( path, bytes );
		
		// The caller receives the file path only after the write finishes.
		completionHandler( path );
	}
	public void SaveFileToPath(Texture2D tex,string path)
	{		
		// The BinaryWriter writes through the StreamWriter's underlying stream, so the PNG bytes
		// go to the file unchanged.
		StreamWriter sw = new StreamWriter (path);
		BinaryWriter  bw = new BinaryWriter (sw.BaseStream);
		
		bw.Write (tex.EncodeToPNG ());		
		sw.Close ();
		bw.Close ();
	}
	void UploadPNG()
	{
		int width = Screen.width;
		int height = Screen.height;
		Texture2D tex = new Texture2D( width, height, TextureFormat.RGB24, false );
		tex.ReadPixels( new Rect( 0, 0, width, height ), 0, 0);
		tex.Apply();
		
		// Encode texture into JPG
		byte[] bytes = tex.EncodeToJPG();
		Object.Destroy( tex );
		
		// The name uses a timestamp down to milliseconds, so captures a moment apart get different
		// files. CreateDirectory does nothing if the folder already exists.
		string finalPath="/storage/emulated/0/DCIM/MHSFB/"+System.DateTime.Now.ToString("yyyyMMddHHmmssfff")+".jpg";
		
		Directory.CreateDirectory(Path.GetDirectoryName(finalPath));
		File.WriteAllBytes(finalPath,bytes);
		
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		
		AndroidJavaClass jc2 = new AndroidJavaClass("android.net.Uri");	
		// Broadcasts a media-mounted intent for the folder, which asks Android to rescan it so new
		// pictures can appear in the gallery.
		AndroidJavaObject jo2 = new AndroidJavaObject("android.content.Intent",new object[2]{"android.intent.action.MEDIA_MOUNTED",jc2.CallStatic<AndroidJavaObject> ("parse","file:///storage/emulated/0/DCIM/MHSFB")});
		
		jo.Call("sendBroadcast",jo2);
		// ShowEnd restores the hidden objects one second later.
		Invoke ("ShowEnd",1f);
	}
	void ShowEnd()
	{
		for (int a=0; a<thingsToHide.Length; a++) {
			thingsToHide [a].SetActive (true);
		}
		AdManager.ShowBanner ();
		// Cancels any other pending ShowEnd calls, so the restore runs once.
		CancelInvoke ("ShowEnd");
	}
	bool grab;
	
	/// <summary>
	/// Unity calls OnPostRender only on scripts attached to a camera. The capture runs once per
	/// request because grab is cleared at the end.
	/// </summary>
	void OnPostRender()
	{
		if (grab)
		{
			//Create a texture the size of the screen
			Texture2D tex = new Texture2D(Screen.width, Screen.height);
			//Read the screen contents into the texture
			tex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
			tex.Apply();
			
			// Encode texture into JPG
			byte[] bytes = tex.EncodeToJPG();
			Object.Destroy(tex);
			
			string finalPath="/storage/emulated/0/DCIM/MHSFB/"+System.DateTime.Now.ToString("yyyyMMddHHmmssfff")+".jpg";
			Directory.CreateDirectory(Path.GetDirectoryName(finalPath));
			File.WriteAllBytes(finalPath,bytes);
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
			
			AndroidJavaClass jc2 = new AndroidJavaClass("android.net.Uri");	
			AndroidJavaObject jo2 = new AndroidJavaObject("android.content.Intent",new object[2]{"android.intent.action.MEDIA_MOUNTED",jc2.CallStatic<AndroidJavaObject> ("parse","file:///storage/emulated/0/DCIM/MHSFB")});
			
			jo.Call("sendBroadcast",jo2);
			Invoke ("ShowEnd",1f);
			grab = false;
		}
	}

	// Take Screen Screenshot and Save to SDCard
	public void SaveScreenshot()
	{
		// The UI and banner are hidden first, so the coroutine's end-of-frame capture shows only
		// the scene.
		for(int i=0;i<thingsToHide.Length;i++)
		{
			thingsToHide[i].SetActive(false);
		}
		AdManager.HideBanner ();
		StartCoroutine( saveScreenshotToSDCard( ( path ) =>
		{						
			// The gallery copy goes into a named album; the confirmation panel appears only if
			// that copy succeeded.
			bool didSaveToGallery = EtceteraAndroid.saveImageToGallery( path, "MHSFB" );
			Debug.Log( "did save to gallery: " + didSaveToGallery );
			if(didSaveToGallery)
			{			
				ShowSaveToDevice(true);
			}
			// Hidden objects come back whether or not the save worked.
			for(int i=0;i<thingsToHide.Length;i++)
			{
				thingsToHide[i].SetActive(true);
			}
			AdManager.ShowBanner ();
		}));
		// Logged right away, before the coroutine has captured anything.
		FlurryHelper.LogEvent("Take a pic","Level",(Game.levelNum + 1).ToString());
	}
	// Go to Screenshot Album
	public void GoToGallery()
	{
		AdManager.HideBanner ();
		// The chosen picture arrives later through the chooser events bound in OnEnable.
		EtceteraAndroid.promptForPictureFromAlbum ("fp.jpg");
	}
	// Imageloaded from album
	public void imageLoaded( string imagePath )
	{
		// scale the image up for the UI
		EtceteraAndroid.scaleImageAtPath( imagePath, 2 );
		// Setting showingImage makes the next Escape close this view first.
		galleryImage.SetActive (true);
		// now use that image in a RawImage at the top level of the content
		screenshotImage.texture = EtceteraAndroid.textureFromFileAtPath( imagePath );
		showingImage=true;
	}
	public void ShowEndScreen()
	{
		// The interstitial is requested one game before it is shown. With a frequency of 3, it is
		// requested when gamesPlayed is 2. On the next call gamesPlayed is 3, so the ad shows, the
		// counter resets to 0, and the final increment makes it 1.
		if (GameConstants.gamesPlayed == GameConstants.INTERSTITIAL_FREQUENCY - 1 && !GameConstants.isAdFree) {
			print ("requesting interstitial");
			MoPubAndroid.requestInterstitalAd(GameConstants.VSERV_INTERSTITIAL);
		}
		cameraBlur.SetActive (true);
		websiteEffect.SetActive(true);
		// Counts consecutive ends on the same level. The first end sets 0, a second in a row gives
		// 1, and a third gives 2, which unlocks the achievement.
		if (GameConstants.lastPlayedLevelNumber == Game.levelNum) {
			GameConstants.numberOfTimesPlayedSameLevel++;		
		} else {
			GameConstants.numberOfTimesPlayedSameLevel=0;		
		}
		GameConstants.lastPlayedLevelNumber = Game.levelNum;
		if (GameConstants.numberOfTimesPlayedSameLevel == 2) {
			print ("popular");
			GameServicesHelper.UnlockAchievement (GameConstants.Popular_Demand);
		}
		// Each three-star result extends the no-hint streak if no hint was taken, and the no-retry
		// streak if this was not a replay. Anything below three stars resets both.
		if (Game.stars == 3) {
			if (!Game.takenHint) {		
				GameConstants.numberOfGamesWOUsingHint++;				
			}
			if (!Game.isReplay) {
				GameConstants.numberOfGamesWORetrying++;
			}
		} else {		
			GameConstants.numberOfGamesWORetrying = 0;
			GameConstants.numberOfGamesWOUsingHint = 0;			
		}
		if (GameConstants.numberOfGamesWORetrying == 3) {
			GameServicesHelper.UnlockAchievement (GameConstants.Fashion_Influencer);
		}
		if (GameConstants.numberOfGamesWOUsingHint == 3) {
			GameServicesHelper.UnlockAchievement (GameConstants.Followers_Favorite);
		}
		if (Game.levelNum == 49) {
			GameServicesHelper.UnlockAchievement (GameConstants.Fashionista_Supreme);
		}
		bool dressesUsed=true;
		// Only the first six entries of Game.hairUsed are checked; every one must be true.
		for (int i=0; i<6; i++) {
			if(!Game.hairUsed[i])
			{
				dressesUsed=false;
			}
		}
		if (dressesUsed) {
			GameServicesHelper.UnlockAchievement (GameConstants.Tress_Perfectionist);
		}
		bool hairUsed=true;
		// Same check over the first six entries of Game.dressesUsed, for the other achievement.
		for (int i=0; i<6; i++) {
			if(!Game.dressesUsed[i])
			{
				hairUsed=false;
			}
		}
		if (hairUsed) {
			print ("all dresses used");
			GameServicesHelper.UnlockAchievement (GameConstants.Experimental_Diva);
		}
		int j = 0;
		int totalStars = 0;
		// Sums stars over the first 20 levels in list order. 60 means every one of them has three
		// stars.
		foreach(LevelData ld in LevelData.levels)
		{
			if(j < 20)
				totalStars += ld.Stars;
			j++;
		}
		if (totalStars >= 60) {
			GameServicesHelper.UnlockAchievement (GameConstants.Shares_Queen);
		}
		j = 0;
		totalStars = 0;
		// Sums stars across every level in the list.
		foreach(LevelData ld in LevelData.levels)
		{
			totalStars += ld.Stars;
			j++;
		}
		if (totalStars >= 150) {
			GameServicesHelper.UnlockAchievement (GameConstants.Voted_Best_Blogger);
		}
		j = 0;
		totalStars = 0;
		// Counts only levels whose levelIndex is below 10. 30 equals ten levels at three stars
		// each.
		foreach(LevelData ld in LevelData.levels)
		{
			if(ld.levelIndex < 10)
				totalStars += ld.Stars;		
		}
		if (totalStars >= 30) {
			GameServicesHelper.UnlockAchievement (GameConstants.Likes_Collector);
		}
		if (Game.levelNum == 0&&Game.stars>=3) {
			GameServicesHelper.UnlockAchievement (GameConstants.Trendsetter);
		}
		if (Game.stars >= 3&&!Game.takenHint) {
			GameServicesHelper.UnlockAchievement (GameConstants.Followers_Choice);
		}
		starCount.SetActive (false);
		levelWinMiniScreen.SetActive (false);
		levelLoseMiniScreen.SetActive (false);
		FlurryHelper.LogEvent("Show Results","Level",(Game.levelNum + 1).ToString());

		if (Game.stars <= 0&&Game.takenHint) {
			GameServicesHelper.UnlockAchievement (GameConstants.Distracted_Diva);
		}
		// The result background appears six seconds later, in ShowBG.
		Invoke ("ShowBG", 6f);
		if (Game.stars > 0) {
			if(Game.stars==1)
			{
				GameServicesHelper.UnlockAchievement (GameConstants.Conventional_Design);
			}
			if (Game.levelNum == 0) {
				GameServicesHelper.UnlockAchievement (GameConstants.A_Diva_Start);
			}
		}
		// When the ad shows, the banner is not shown. The increment at the end runs in both
		// branches.
		if (GameConstants.gamesPlayed >= GameConstants.INTERSTITIAL_FREQUENCY&&!GameConstants.isAdFree) {
			Debug.Log("Showing Interstitial");
			GameConstants.gamesPlayed = 0;
			showInterstitial=true;
			MoPubAndroid.showInterstitalAd ();
		} 
		else {
			AdManager.ShowBanner ();
		}		
		GameConstants.gamesPlayed++;
	}
	bool showInterstitial;
	bool showingInterstitial;
	void ShowBG()
	{	
		// Runs six seconds after ShowEndScreen and shows the win or lose background, the star
		// count and the caption for the star count.
		if (Game.stars > 0) {
			winBG.gameObject.SetActive (true);
		} else {
			loseBG.gameObject.SetActive (true);
		}
		
		starCount.SetActive (true);
		// ShowYOYO runs two seconds after this.
		Invoke ("ShowYOYO", 2f);
		if (Game.stars > 0)
			AudioManager.PlayAudio (winAudio);
		if (Game.stars == 0) {
			Text winText = GameObject.Find ("win Text").GetComponent<Text> ();
			Text winText2 = GameObject.Find ("win Text 2").GetComponent<Text> ();
			winText.text = "So outdated!";
			winText2.text = "Try using hints.";
		}
		if (Game.stars == 1) {
			Text winText = GameObject.Find ("win Text").GetComponent<Text> ();
			Text winText2 = GameObject.Find ("win Text 2").GetComponent<Text> ();
			winText.text = "Okay…";
			winText2.text = "That’s quite regular!";
		}
		if (Game.stars == 2) {
			Text winText = GameObject.Find ("win Text").GetComponent<Text> ();
			Text winText2 = GameObject.Find ("win Text 2").GetComponent<Text> ();
			winText.text = "Pretty!";
			winText2.text = "Can be more stylish!";
		}
		if (Game.stars == 3) {
			Text winText = GameObject.Find ("win Text").GetComponent<Text> ();
			Text winText2 = GameObject.Find ("win Text 2").GetComponent<Text> ();
			winText.text = "OMG!";
			winText2.text = "You’re a trendsetter!";
		}
		// Cancels any remaining scheduled ShowBG calls, so the result screen is built once.
		CancelInvoke ("ShowBG");
	}
	void ShowYOYO()
	{
		// The object is shown only if Inters_YoyoImageCache.bUrlLoad is set by then.
		if (Inters_YoyoImageCache.bUrlLoad) {
			yoyo.SetActive (true);
		}
		CancelInvoke ("ShowYOYO");
	}
	// Show Achievements
	public void ShowAchievements()
	{
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			EtceteraAndroid.showAlert("No Internet","You are not connected to internet.","OK");
			return;
		}
		FlurryHelper.LogEvent ("Achievements","Source","End Screen");
		// An unauthenticated player is sent to sign-in instead; they must tap again to see
		// achievements.
		if (GameServicesHelper.isAuthenticated ()) {			
			GameServicesHelper.ShowAchievements ();		
		} else {			
			GameServicesHelper.authenticate ();
		}		
	}
	// Take the in-game photo
	public void TakeAPictureNew()
	{
		// Each Find runs while its target is still active; once one is switched off, Find would no
		// longer return it.
		if (hasDress) {
			GameObject.Find ("cloths").SetActive (false);		
		}
		flashEffect.SetActive (true);
		AudioManager.PlayAudio (cameraSFX);
		GameObject.Find ("Main Camera 2").SetActive (false);
		takeAPicButton.SetActive (false);
		GameObject.Find ("camera UI panel").SetActive (false);
		// Exactly one mini screen ends up visible, chosen by whether any star was earned.
		if (Game.stars > 0) {
			levelWinMiniScreen.SetActive (true);
			levelLoseMiniScreen.SetActive (false);
		} else {
			levelLoseMiniScreen.SetActive (true);
			levelWinMiniScreen.SetActive (false);
		}
	}
	public void DressUpAgain()
	{
		// Same replay bookkeeping as Restart, but logged with a different source.
		GameConstants.isReplay=true;
		if(GameConstants.isReplay)
		{
			GameConstants.replayCount++;
		}
		// Log Flurry Analytics
		FlurryHelper.LogEvent ("Replay Level "+(Game.levelNum+1), "Source","Dress up again","Replay count",GameConstants.replayCount.ToString());
		AdManager.HideBanner ();
		Game.isReplay = true;
		Game.fromLevelEnd = true;
		Loader.LoadLevel (Game.levelNum);
	}
	public void ShowSaveToDevice(bool show)
	{
		if (show) {
			saveToDevicePanel.SetActive (true);		
		} else	{
			saveToDevicePanel.SetActive (false);		
		}
	}

	public void HideNotEnoughStarsPanel()
	{
		notEnoughStarsPanel.SetActive (false);
	}
	public void ReplayOnNotEnoughStars()
	{
		// Loads the same scene index that NextLevel uses after levelNum 49.
		Application.LoadLevel (2);
	}

	public void BuyAllLevels()
	{
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			EtceteraAndroid.showAlert("No Internet","You are not connected to internet.","OK");
			return;
		}
		
		if (Application.internetReachability != NetworkReachability.NotReachable) {
			FlurryHelper.LogEvent ("Get Unlock All Levels");
			// The purchase result comes back through OnPurchaseDone.
			StoreManager.MakePurchase(GameConstants.ALL_LEVELS,OnPurchaseDone);
		} else {
			WP8Bridge.NoInternetConnectivity();
		}
	}
	void OnPurchaseDone(bool success)
	{
		// Only a successful purchase closes the panel; on failure the panel stays open.
		if (success) {
			HideNotEnoughStarsPanel ();
		}
	}
}
