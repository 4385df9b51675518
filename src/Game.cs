/*
 * Runs one dress-up level in Unity. On scene load it reads the current level's data, resets the
 * shared static sprite caches and picks the pose. It then fills each item category's buttons with
 * thumbnails and per-item scores, and finally puts on the first listed hair. Each button calls
 * ApplyDress with a "category:id" string, which swaps the sprite on the figure, records the choice
 * in selDresses and recomputes the score, progress bar and guide expression. The cState and pState
 * fields track which panel is in front, so Escape steps back correctly and the music starts once.
 * Done turns the score into a star count for the LevelEnd scene; hint purchases, rating, pause and
 * scene changes also live here.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using System.Text;

public class Game : MonoBehaviour {

	/// <summary>
	/// Zero-based index into LevelData.levels, set before this scene loads. It also picks the
	/// background image (levelNum + 1) and the music clip (levelNum % 2).
	/// </summary>
	public static int levelNum = 0;

    /// <summary>
    /// DESCRIPTION has the value 0, so both state fields start as DESCRIPTION before Start runs.
    /// </summary>
    enum GameState : byte {
        DESCRIPTION, GAME, HINT, BUY_HINTS, PAYMENT_OPTIONS
	}


    /// <summary>
    /// Current and previous state, updated together only by ChangeState. Update and ChangeState
    /// compare them to tell the opening description screen from a later reminder.
    /// </summary>
    GameState cState;
    GameState pState;

    /// <summary>
    /// One sprite dictionary per category, keyed by item id and appended in category order 0 to 6
    /// by Awake, so the list index equals the category number ApplyDress uses. Category 1 adds an
    /// empty dictionary here because its sprites go into the four accessory dictionaries.
    /// </summary>
    public static List<Dictionary<string, Sprite>> spriteImgs = new List<Dictionary<string, Sprite>>();
    public Transform[] screens;
    public GameObject pauseScreen;
    public GameObject playScreen;
    public GameObject overlay;
    bool isPaused;
    public GameObject itemBtnPrefab;
    public Transform[] itemTabs;
    public Vector3[] itemBtnPos;
    public ProgressBar progressBar;
    public Image guidChar;
    public Sprite[] characterExpressions;
    public Transform girl;
    public Transform[] dressSpriteObjs;
    public RawImage[] dressImageButtons;
    public RawImage[] specImageButtons;
    public RawImage[] shoeImageButtons;
    public RawImage[] bagImageButtons;
    public RawImage[] necklaceImageButtons;
    public RawImage[] earRingsImageButtons;
    public RawImage[] hairImageButtons;
    

    /// <summary>
    /// Sum of the points of the selected items in categories 0 to 5; hair does not count.
    /// </summary>
    public int score;
    /// <summary>
    /// The row is the category and the column is the slot position in the level's item list. The
    /// first column sums to 100 (40+30+10+10+5+5), so taking the first listed item of every
    /// category reaches the top score. The last column is 0.
    /// </summary>
    private int[,] scoreGrid={{40,35,30,25,20,0},
                             {30,25,20,15,10,0},
                             {10,6,5,4,3,0},
                             {10,6,5,4,3,0},
                             {5,4,3,2,1,0},
                             {5,4,3,2,1,0}};
    public AudioClip[] bgmClips;

    public string[] charNames = new string[3];
    /// <summary>
    /// Static caches shared across scripts, cleared at the start of Awake so sprites from a
    /// previous level do not linger. Each of the four acc dictionaries holds one of the four
    /// sub-sprites of every category 1 item, keyed by item id.
    /// </summary>
    public static Dictionary<string, Sprite> hair = new Dictionary<string, Sprite>();
    public static Dictionary<string, Sprite> hairBack = new Dictionary<string, Sprite>();
    public static Dictionary<string, Sprite> accHand = new Dictionary<string, Sprite>();
    public static Dictionary<string, Sprite> accHand1 = new Dictionary<string, Sprite>();
    public static Dictionary<string, Sprite> accHead = new Dictionary<string, Sprite>();
    public static Dictionary<string, Sprite> accSunglasses = new Dictionary<string, Sprite>();
    public Sprite[] posSprites;
    public GameObject[] body;
    public GameObject[] innerCloths;

    /// <summary>
    /// Per-category map from item id to points for categories 0 to 5, filled in the same order as
    /// spriteImgs. ApplyDress sums from it.
    /// </summary>
    List<Dictionary<string,int>> dressScores=new List<Dictionary<string, int>>();

    /// <summary>
    /// Selected item id per category; an empty string means nothing has been chosen yet. Awake
    /// replaces this with a fresh array each level, and the scoring loop reads only the first six
    /// entries.
    /// </summary>
    public static string[] selDresses = { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };

    public GameObject dressingPanel;
    public GameObject makeUpPanel;

    public Transform[] itemTabs2;

    public GameObject descriptionPanel;

    public Text introText;
    public Text hintText;
    /// <summary>
    /// Written by Done just before the LevelEnd scene loads, so that scene can read it.
    /// </summary>
    public static int stars = 2;

    /// <summary>
    /// Store product id of the last purchase started by a Buy method; BuyWithStore reuses it.
    /// </summary>
    string itemToPurchase = string.Empty;

    public GameObject hintsPanel;
    public Text hintNumText;
    public RawImage introBG;

    public GameObject[] objectsToHideOnPause;

    /// <summary>
    /// Local positions for the eye and lip sprite objects, one per pose, indexed by pose number
    /// minus one.
    /// </summary>
    public Vector2[] eyePoses;
    public Vector2[] lipsPoses;

    /// <summary>
    /// Set once a hint has been paid for in this level, so reopening the hint panel does not charge
    /// again.
    /// </summary>
    public static bool takenHint = false;

    public GameObject hintButton;
    /// <summary>
    /// One flag per slot, reset to six false entries each level and set by CheckHairApplied and
    /// CheckDressApplied.
    /// </summary>
    public static bool[] hairUsed;
    public static bool[] dressesUsed;

    public GameObject storePanel;

    public GameObject[] hintButtons;

    /// <summary>
    /// Set by Restart so that the reloaded scene's ChangeState skips the Start Level event once.
    /// </summary>
    public static bool isReplay = false;
    public GameObject noAdsButton;

    public static bool fromLevelEnd = false;

    /// <summary>
    /// Order matters here. The static caches are cleared first, then pose objects, texts and item
    /// buttons are set up. Only once spriteImgs and dressScores hold every category can ApplyDress
    /// be called for the starting hair.
    /// </summary>
    void Awake () {

        spriteImgs.Clear();
        hair.Clear();
        hairBack.Clear();
        accHand.Clear();
        accHead.Clear();
        accSunglasses.Clear();
        accHand1.Clear();
        selDresses = new string[] { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty ,string.Empty,string.Empty};
        score = 0;
        hairUsed = new bool[6];
        dressesUsed = new bool[6];

        // With no hints left the hint buttons start hidden; a purchase or a rating shows them
        // again.
        if(SaveData.HintCount <= 0){
            hintButtons[0].SetActive(false);
            hintButtons[1].SetActive(false);
        }

        takenHint = false;

		AdManager._instance.ShowThinBanner ();

        Texture2D bgImg = Resources.Load<Texture2D>("Backgrounds/bg" + (levelNum + 1));
        introBG.texture = bgImg;

        // Clears any eye and lip choices saved from an earlier level.
        PlayerPrefs.SetString("Eyes", string.Empty);
        PlayerPrefs.SetString("Lips", string.Empty);

        // posNum is 1-based. Every body and inner-cloth object is hidden and only the one for this
        // pose is shown, then the figure, eyes and lips move to match it.
        int poseNum = LevelData.levels[levelNum].posNum;

        for (int i = 0; i < body.Length; i++) {

            body[i].SetActive(false);

        }

        body[poseNum - 1].SetActive(true);

        for (int i = 0; i < innerCloths.Length; i++)
        {

            innerCloths[i].SetActive(false);

        }

        innerCloths[poseNum - 1].SetActive(true);

        girl.position = body[poseNum - 1].transform.position;

        dressSpriteObjs[7].localPosition = eyePoses[poseNum - 1];
        dressSpriteObjs[8].localPosition = lipsPoses[poseNum - 1];


        string intoText = LevelData.levels[levelNum].description;

        GameConstants.lastPlayedLevel = levelNum;

        // The description uses '|' as a line separator: empty pieces are dropped and the rest are
        // joined with newlines, so "Hi|there" becomes two lines. At least one non-empty piece is
        // needed, because the last one is read by index.
        string[] introTextLines = intoText.Split("|".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

        intoText = string.Empty;

        for (int i = 0; i < introTextLines.Length - 1; i++)
        {

            intoText += introTextLines[i];
            intoText +='\n';

        }

        intoText += introTextLines[introTextLines.Length - 1];

        introText.text = intoText;

        intoText = LevelData.levels[levelNum].hint;

        intoText = WordWrap(intoText, 36);

        hintText.text = intoText;

        hintNumText.text = SaveData.HintCount.ToString();

        List<string> itemIds = new List<string>();
        List<string> itemIdsTemp = new List<string>(LevelData.levels[levelNum].itemIds);
        List<string> hairIds = new List<string>(LevelData.levels[levelNum].hairIds);

        int[] arr={0,1,2,3,4,5};

        descriptionPanel.SetActive(true);

        for (int i = 0; i < 6; i++)
        {

            Shuffle(arr);

            Dictionary<string, Sprite> spritesTemp = new Dictionary<string, Sprite>();
            Dictionary<string,int> dressScoresTemp=new Dictionary<string,int>();

            itemIds.Clear();

            // An entry from the level's list is kept when it is not "r" and exists in this
            // category; otherwise a random id takes its place. One id is added per entry, so slot
            // j in the output lines up with column j of scoreGrid.
            for (int j = 0; j < itemIdsTemp.Count; j++)
            {

                if (itemIdsTemp[j] != "r" && ItemData.items[i].ContainsKey(itemIdsTemp[j]))
                {

                    itemIds.Add(itemIdsTemp[j]);

                }
                else
                {

                    while (true)
                    {

                        // Random.Range with int bounds excludes the upper bound, so candidates run
                        // from 1 to 85. A candidate is accepted only if it exists in this category
                        // and is neither already picked nor named in the level's list, which keeps
                        // ids unique within a category. The loop repeats until one fits.
                        int randItem = UnityEngine.Random.Range(1, 86);

                        if (!itemIds.Contains(randItem.ToString()) && !itemIdsTemp.Contains(randItem.ToString()) && ItemData.items[i].ContainsKey(randItem.ToString()))
                        {

                            itemIds.Add(randItem.ToString());

                            break;

                        }

                    }


                }

            }

            // Slot j is bound to button j, so each button array needs at least as many entries as
            // the level's item list.
            for (int j = 0; j < itemIdsTemp.Count; j++)
            {

                Sprite itemSprite = Resources.Load<Sprite>(ItemData.items[i][itemIds[j]].thumbPath);

                if (i == 0)
                {
                    dressImageButtons[j].texture = itemSprite.texture;
                    dressImageButtons[j].SetNativeSize();
                    // The id is copied into a local declared inside this block so each listener
                    // captures its own string. Capturing j or itemIds instead would read values
                    // that change after the loop moves on or the list is cleared.
                    string ii = (i) + ":" + itemIds[j];

                    dressImageButtons[j].transform.parent.gameObject.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() => ApplyDress(ii));

                }

                if (i == 1)
                {
                    specImageButtons[j].texture = itemSprite.texture;
                    specImageButtons[j].SetNativeSize();
                    string ii = (i) + ":" + itemIds[j];

                    specImageButtons[j].transform.parent.gameObject.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() => ApplyDress(ii));
                }

                if (i == 2)
                {
                    shoeImageButtons[j].texture = itemSprite.texture;
                    shoeImageButtons[j].SetNativeSize();
                    string ii = (i) + ":" + itemIds[j];

                    shoeImageButtons[j].transform.parent.gameObject.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() => ApplyDress(ii));
                }

                if (i == 3)
                {
                    bagImageButtons[j].texture = itemSprite.texture;
                    bagImageButtons[j].SetNativeSize();
                    string ii = (i) + ":" + itemIds[j];

                    bagImageButtons[j].transform.parent.gameObject.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() => ApplyDress(ii));
                }

                if (i == 4)
                {
                    necklaceImageButtons[j].texture = itemSprite.texture;
                    necklaceImageButtons[j].SetNativeSize();
                    string ii = (i) + ":" + itemIds[j];

                    necklaceImageButtons[j].transform.parent.gameObject.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() => ApplyDress(ii));
                }

                if (i == 5)
                {
                    earRingsImageButtons[j].texture = itemSprite.texture;
                    earRingsImageButtons[j].SetNativeSize();
                    string ii = (i) + ":" + itemIds[j];

                    earRingsImageButtons[j].transform.parent.gameObject.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() => ApplyDress(ii));
                }

                if (i < 6)
                {

                    // If the level's first listed id is not an item of this category, every slot
                    // gets the column-0 score; for row 2 each item would be worth 10. Otherwise
                    // slot j gets scoreGrid[i, j], so the second dress is worth 35.
                    if (!ItemData.items[i].ContainsKey(itemIdsTemp[0]))
                    {
                        dressScoresTemp.Add(itemIds[j], scoreGrid[i, 0]);
                    }
                    else
                    {
                        dressScoresTemp.Add(itemIds[j], scoreGrid[i, j]);
                    }

                }

                // Category 1 items are shown through four sub-item sprites, each stored in its own
                // static dictionary under the item id, so these items need at least four
                // sub-items.
                if (i != 1)
                {

                    Sprite imgSprite = Resources.Load<Sprite>(ItemData.items[i][itemIds[j]].imgPath);
                    spritesTemp.Add(itemIds[j], imgSprite);

                }
                else
                {

                    Sprite imgSprite = Resources.Load<Sprite>(ItemData.items[i][itemIds[j]].subItems[0].imgPath);

                    accHand.Add(itemIds[j], imgSprite);

                    imgSprite = Resources.Load<Sprite>(ItemData.items[i][itemIds[j]].subItems[1].imgPath);

                    accHead.Add(itemIds[j], imgSprite);

                    imgSprite = Resources.Load<Sprite>(ItemData.items[i][itemIds[j]].subItems[2].imgPath);

                    accSunglasses.Add(itemIds[j], imgSprite);

                    imgSprite = Resources.Load<Sprite>(ItemData.items[i][itemIds[j]].subItems[3].imgPath);

                    accHand1.Add(itemIds[j], imgSprite);
                }

            }

            spriteImgs.Add(spritesTemp);
            dressScores.Add(dressScoresTemp);

        }

        string firstHairItem = string.Empty;

        // Category 6 is handled alone: its six ids come from the level's hair list, with no random
        // fill and no scores.
        for (int i = 6; i < 7; i++)
        {

            Shuffle(arr);

            Dictionary<string, Sprite> spritesTemp = new Dictionary<string, Sprite>();

            itemIds.Clear();

            for (int j = 0; j < 6; j++)
            {
                if (ItemData.items[i].ContainsKey(hairIds[j]))
                {

                    itemIds.Add(hairIds[j]);

                }

                Sprite itemSprite = Resources.Load<Sprite>(ItemData.items[i][itemIds[j]].thumbPath);

                Sprite imgSprite = Resources.Load<Sprite>(ItemData.items[i][itemIds[j]].imgPath);

                spritesTemp.Add(itemIds[j], imgSprite);

                if (i == 6)
                {

                    hairImageButtons[j].texture = itemSprite.texture;
                    hairImageButtons[j].SetNativeSize();
                    string ii = (6) + ":" + itemIds[j];

                    hairImageButtons[j].transform.parent.gameObject.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() => ApplyDress(ii));

                }

           
                    // Remembers the first listed hair, which is put on at the end of Awake.
                    firstHairItem = itemIds[0];
                

            }

            spriteImgs.Add(spritesTemp);
        }

        FlurryHelper.LogEvent("Start Screen");

        // The progress bar and the guide face start from a score of zero; ApplyDress applies the
        // same thresholds again later.
        progressBar.PositionStars(LevelData.levels[levelNum].star1Score, LevelData.levels[levelNum].star2Score);

        progressBar.RefreshProgress(score);

        // The expression index rises with score: below star1Score gives 0, from star1Score up to
        // star2Score gives 1, from star2Score up to 100 gives 2, and 100 or more gives 3. With
        // star1Score 40 and star2Score 70, a score of 55 shows index 1.
        if (score >= 100)
        {
            guidChar.sprite = characterExpressions[3];
        }
        else if (score < 100 && score >= LevelData.levels[levelNum].star2Score)
        {
            guidChar.sprite = characterExpressions[2];
        }
        else if (score < LevelData.levels[levelNum].star2Score && score >= LevelData.levels[levelNum].star1Score)
        {
            guidChar.sprite = characterExpressions[1];
        }
        else if (score < LevelData.levels[levelNum].star1Score)
        {
            guidChar.sprite = characterExpressions[0];
        }

		AdManager.HideBanner ();

        ApplyDress("6:" + firstHairItem);

    }

	/// <summary>
	/// Swaps each position with a random index from 0 to Length-1, changing the array in place.
	/// </summary>
	void Shuffle(int[] arr){

		for (int i = 0; i < arr.Length; i++) {

			int a= UnityEngine.Random.Range(0,arr.Length);

			int k=arr[i];

			arr[i]=arr[a];

			arr[a]=k;

		}

	}

    /// <summary>
    /// Splits on single spaces and starts a new line when adding the next word would make the
    /// current line longer than limit; each word keeps a trailing space. With "a bb ccc" and limit
    /// 4, "a bb" has length 4 and stays together. "a bb ccc" has length 8, so "a bb " ends the line
    /// and "ccc " starts the next.
    /// </summary>
    string WordWrap(string sentence, int limit = 10)
    {

        string[] words = sentence.Split(' ');

        var stringBuilder = new StringBuilder();

        var currentLine = string.Empty;

        foreach (var word in words)
        {

            if ((currentLine + word).Length > limit)
            {

                stringBuilder.AppendLine(currentLine);

                currentLine = string.Empty;

            }

            currentLine += string.Format("{0} ", word);

        }

        if (currentLine.Length > 0)
        {

            stringBuilder.AppendLine(currentLine);

        }

        // The builder is never empty at this point: Split returns at least one piece, and every
        // piece adds at least a space to currentLine.
        if (stringBuilder[stringBuilder.Length - 1] == '\n')
        {

            stringBuilder.Remove(stringBuilder.Length - 1, 1);

        }

        return stringBuilder.ToString();

    }

    /// <summary>
    /// Entering DESCRIPTION from the default DESCRIPTION leaves both state fields equal, which
    /// ChangeState later reads as the opening description screen.
    /// </summary>
    void Start()
    {

        ChangeState(GameState.DESCRIPTION);


    }

    public void InitButtons()
    {

    }

    /// <summary>
    /// Shifts the current state into pState. Music and the Start Level event fire only on the first
    /// move from DESCRIPTION to GAME, while both fields are still DESCRIPTION. Later reminder round
    /// trips leave pState as GAME, so they do not restart the music.
    /// </summary>
    void ChangeState(GameState s)
    {

        if (pState == cState && pState == GameState.DESCRIPTION && s == GameState.GAME)
        {

            if (isReplay)
            {

                isReplay = false;

            }

            else
            {

                FlurryHelper.LogEvent("Start Level " + (levelNum + 1));

            }

            // Two clips alternate by level parity: an even levelNum plays clip 0 and an odd one
            // plays clip 1.
            AudioManager.PlayBGM(bgmClips[levelNum % 2]);

        }

        pState = cState;
        cState = s;

    }

    void Update()
    {

        // Checked every frame so the button hides as soon as an ad-removal purchase sets the flag.
        if (GameConstants.isAdFree) {
            noAdsButton.SetActive (false);
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {

            // Escape does nothing while the overlay is shown, which covers a store purchase in
            // progress.
            if (!overlay.activeSelf)
            {

                if (cState == GameState.DESCRIPTION)
                {

                    // pState still being DESCRIPTION means this is the opening description, so
                    // Escape leaves for level selection; a reminder opened from play returns to
                    // the game instead.
                    if (pState == GameState.DESCRIPTION)
                    {

                        LevelSelect();

                    }

                    else
                    {

                        BackToGame();

                    }

                }
                else if (cState == GameState.HINT)
                {

                    BackToGame();

                }
                else if (cState == GameState.PAYMENT_OPTIONS)
                {

                    ChangeState(GameState.BUY_HINTS);

                }
                else if (cState == GameState.BUY_HINTS)
                {

                    CloseBuyHint();

                }
                else
                {

                    if (isPaused)
                        Resume();
                    else
                        Pause();

                }

            }

        }

    }

    void OnGUI()
    {

    }

    /// <summary>
    /// Converts the score to stars using the level's thresholds; with star1Score 40 and star2Score
    /// 70, a score of 65 gives 1 star. It then hides the banner and loads LevelEnd, which reads the
    /// static stars.
    /// </summary>
    public void Done()
    {

        if (score == 100)
        {

            stars = 3;

        }

        else if (score >= LevelData.levels[levelNum].star2Score)
        {

            stars = 2;

        }


        else if (score >= LevelData.levels[levelNum].star1Score)
        {

            stars = 1;

        }

        else
        {

            stars = 0;

        }

		AdManager._instance.HideThinBanner ();

        Application.LoadLevel("LevelEnd");

    }

    /// <summary>
    /// Reopens the description as a reminder. cState is then DESCRIPTION with pState GAME, so
    /// Escape and BackToGame return to play without restarting the music.
    /// </summary>
    public void ShowDescription()
    {

        ChangeState(GameState.DESCRIPTION);

        descriptionPanel.SetActive(true);

        FlurryHelper.LogEvent("Reminder", "Level", (levelNum + 1).ToString());
   


    }

    public void BackToGame()
    {

        descriptionPanel.SetActive(false);

        ChangeState(GameState.GAME);

    }

    private void BuyHints()
    {

        FlurryHelper.LogEvent("View Get More Hint");

        ChangeState(GameState.BUY_HINTS);

    }

    /// <summary>
    /// Each purchase entry point first checks connectivity and store sign-in, and stops with an
    /// alert if either fails. Otherwise it records the product id, shows the overlay to block input
    /// and Escape, and passes the request to StoreManager with OnPurchaseDone as the callback.
    /// </summary>
    public void Buy10Hints()
    {

        if (Application.internetReachability == NetworkReachability.NotReachable)
        {

            EtceteraAndroid.showAlert("No Internet", "You are not connected to internet.", "OK");

            return;

        }

        if (!GameServicesHelper.isAuthenticated())
        {

			EtceteraAndroid.showAlert("In App purchase", "Please make sure you are signed in to \nGoogle Play store", "Ok");

            return;
        }

        FlurryHelper.LogEvent("Buy 10 Hints");

        itemToPurchase = GameConstants.HINT_PACK_10;

        overlay.SetActive(true);

        StoreManager.MakePurchase(GameConstants.HINT_PACK_10, OnPurchaseDone);

    }

    public void Buy40Hints()
    {

        if (Application.internetReachability == NetworkReachability.NotReachable)
        {

            EtceteraAndroid.showAlert("No Internet", "You are not connected to internet.", "OK");

            return;

        }

        if (!GameServicesHelper.isAuthenticated())
        {

            EtceteraAndroid.showAlert("In App purchase", "Please make sure you are signed in to \nGoogle Play store", "Ok");

            return;
        }

        FlurryHelper.LogEvent("Buy 40 Hints");

        itemToPurchase = GameConstants.HINT_PACK_40;

        overlay.SetActive(true);

        StoreManager.MakePurchase(GameConstants.HINT_PACK_40, OnPurchaseDone);
    }

    public void BuyNoAds(){
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {

            EtceteraAndroid.showAlert("No Internet", "You are not connected to internet.", "OK");

            return;

        }

        if (!GameServicesHelper.isAuthenticated())
        {

            EtceteraAndroid.showAlert("In App purchase", "Please make sure you are signed in to \nGoogle Play store", "Ok");


            return;
        }

        FlurryHelper.LogEvent("Buy No ads");

        itemToPurchase = GameConstants.REMOVE_ADS;

        overlay.SetActive(true);

        StoreManager.MakePurchase(GameConstants.REMOVE_ADS, OnPurchaseDone);

    }

    void PaymentOptionClose()
    {

        ChangeState(GameState.GAME);

    }

    /// <summary>
    /// Repeats a purchase of the product last chosen by a Buy method, without the sign-in check.
    /// </summary>
    void BuyWithStore()
    {

        if (Application.internetReachability != NetworkReachability.NotReachable){

            overlay.SetActive(true);

            StoreManager.MakePurchase(itemToPurchase, OnPurchaseDone);
        }
		else{
			WP8Bridge.NoInternetConnectivity();
		}
    }

    void BuyWithMobile()
    {



    }

    void CloseBuyHint()
    {

        ChangeState(GameState.GAME);

    }

    /// <summary>
    /// The first use in a level spends one hint, unlocks the achievement and hides the hint button.
    /// Later uses only log a view, and both paths show the panel and enter HINT.
    /// </summary>
    public void ShowHints()
    {

        if (!takenHint)
        {
            
            GameServicesHelper.UnlockAchievement(GameConstants.Idea_Searcher);

            FlurryHelper.LogEvent("Use Hint", "Level", (levelNum + 1).ToString());

            SaveData.HintCount--;

            takenHint = true;

            hintsPanel.SetActive(true);

            hintButton.SetActive(false);

            hintNumText.text = SaveData.HintCount.ToString();

        }

        else
        {

            FlurryHelper.LogEvent("View Used Hint", "Level", (levelNum + 1).ToString());

        }

        hintsPanel.SetActive(true);

        ChangeState(GameState.HINT);

    }

    /// <summary>
    /// Runs the same cleanup whatever the purchase result. After waiting two frames it returns to
    /// GAME, removes the overlay, refreshes the hint count, shows both hint buttons and closes the
    /// store panel.
    /// </summary>
    IEnumerator AfterPurchaseDone()
    {

        yield return null;
        yield return null;

        ChangeState(GameState.GAME);

        overlay.SetActive(false);

        CloseBuyHint();

        hintNumText.text = SaveData.HintCount.ToString();

        hintButtons[0].SetActive(true);
        hintButtons[1].SetActive(true);

        OpenStore(false);

    }

    /// <summary>
    /// Hands the UI cleanup to a coroutine so it runs within Unity's frame updates.
    /// </summary>
    void OnPurchaseDone(bool success)
    {

        StartCoroutine(AfterPurchaseDone());

    }

    /// <summary>
    /// An orthographic size of 1.1 instead of 5.0 shows about 4.5 times less height, zooming in for
    /// makeup, and camera 1 moves to a fixed local point. Camera indices follow the order
    /// GetComponentsInChildren returns, so at least three child cameras are needed;
    /// SwitchToDressing restores these values.
    /// </summary>
    public void SwitchToMakeup()
    {

        FlurryHelper.LogEvent("Use makeup", "Level", (levelNum + 1).ToString());

        dressingPanel.SetActive(false);

        makeUpPanel.SetActive(true);

        Camera[] camSet = GetComponentsInChildren<Camera>();

        camSet[1].orthographicSize = 1.1f;

		camSet[1].transform.localPosition =new Vector3(-1.51f,2.95f,0f);

        camSet[2].orthographicSize = 1.1f;
    }

    public void SwitchToDressing()
    {

        dressingPanel.SetActive(true);

        makeUpPanel.SetActive(false);

        Camera[] camSet = GetComponentsInChildren<Camera>();

        camSet[1].orthographicSize = 5.0f;

		camSet[1].transform.localPosition =Vector3.zero;

        camSet[2].orthographicSize = 5.0f;
    }

    public void HideHintsPanel()
    {

        hintsPanel.SetActive(false);

    }

    /// <summary>
    /// Loads the sprite from a Resources path onto object 7 and saves the path under "Eyes", which
    /// Awake resets each level.
    /// </summary>
    public void ApplyEyes(string path)
    {

        Sprite spriteImg = Resources.Load<Sprite>(path);

        dressSpriteObjs[7].GetComponent<SpriteRenderer>().sprite = spriteImg;

        PlayerPrefs.SetString("Eyes", path);

    }

    /// <summary>
    /// hairNumber must be 0 to 5, matching the six flags created in Awake.
    /// </summary>
    public void CheckHairApplied(int hairNumber)
    {

        hairUsed[hairNumber] = true;

    }

    public void CheckDressApplied(int dressNumber)
    {

        dressesUsed[dressNumber] = true;

    }

    /// <summary>
    /// Same pattern as ApplyEyes, using object 8 and the "Lips" key.
    /// </summary>
    public void ApplyLips(string path)
    {

        Sprite spriteImg = Resources.Load<Sprite>(path);

        dressSpriteObjs[8].GetComponent<SpriteRenderer>().sprite = spriteImg;

        PlayerPrefs.SetString("Lips", path);

    }

    public void OpenStore(bool show)
    {

        if (show)
        {

            FlurryHelper.LogEvent("View get more hint", "Level", (levelNum + 1).ToString());


            storePanel.SetActive(true);

        }

        else
        {

            storePanel.SetActive(false);

        }

    }

    /// <summary>
    /// The reward is granted once: the gameRated flag and the saved "rated" key block a second
    /// reward. The player gains 3 hints and the hint buttons return before the store page opens;
    /// without a connection nothing is granted.
    /// </summary>
    public void RateUs()
    {

        if (Application.internetReachability != NetworkReachability.NotReachable)
        {

            FlurryHelper.LogEvent("Rate Us", "Tapped in", "Options Menu");

            if (!GameConstants.gameRated)
            {

                GameConstants.gameRated = true;

                LevelSelectNew.level.rateUsButton.interactable = false;

                PlayerPrefs.SetInt("rated", 1);

                PlayerPrefs.Save();

                SaveData.HintCount += 3;

                hintNumText.text = SaveData.HintCount.ToString();

                hintButtons[0].SetActive(true);
                hintButtons[1].SetActive(true);

                Application.OpenURL("market://details?id=com.ralnovan.myhsfb");

            }
        }
        else
        {
                WP8Bridge.NoInternetConnectivity();
        }
    }

    /// <summary>
    /// Hides the play screen and the listed objects, and Resume reverses each step. isPaused lets
    /// Escape toggle between the two.
    /// </summary>
    public void Pause()
    {

        pauseScreen.SetActive(true);
        playScreen.SetActive(false);

        GameServicesHelper.UnlockAchievement(GameConstants.Diva_on_Break);

        for (int i = 0; i < objectsToHideOnPause.Length; i++)
        {

            objectsToHideOnPause[i].SetActive(false);

        }

        isPaused = true;

    }

    public void Resume()
    {

        pauseScreen.SetActive(false);
        playScreen.SetActive(true);

        for (int i = 0; i < objectsToHideOnPause.Length; i++)
        {

            objectsToHideOnPause[i].SetActive(true);

        }


        isPaused = false;

    }

    /// <summary>
    /// Marks a replay, counts it, stops the music and reloads this scene. The static isReplay is
    /// read by the reloaded scene's ChangeState to skip the Start Level event.
    /// </summary>
    public void Restart()
    {

        GameConstants.isReplay = true;

        if (GameConstants.isReplay)
        {

            GameConstants.replayCount++;

        }

        FlurryHelper.LogEvent("Replay Level " + (levelNum + 1), "Source", "Pause menu", "Replay count", GameConstants.replayCount.ToString());

        AudioManager.StopBGM();

        Application.LoadLevel("Game");
        isReplay = true;

    }

    /// <summary>
    /// Leaving for level selection resets the replay counter and flag.
    /// </summary>
    public void LevelSelect()
    {

        GameConstants.replayCount = 0;

        GameConstants.isReplay = false;

		AdManager._instance.HideThinBanner ();

        Application.LoadLevel("LevelSelection");

    }

    /// <summary>
    /// Takes "category:id", so "2:14" puts on item 14 of category 2. It records the choice, updates
    /// the sprite or sprites on the figure, then recomputes the score from scratch so that
    /// replacing an item never counts twice.
    /// </summary>
    public void ApplyDress(string val)
    {

        string[] info = val.Split(':');

        int dressType = int.Parse(info[0]);

        string dressEle = info[1];

        selDresses[dressType] = dressEle;

        if (dressType != 1)
        {

            ItemData itemData = ItemData.items[dressType][dressEle];

            dressSpriteObjs[dressType].transform.localPosition = itemData.position;

            dressSpriteObjs[dressType].GetComponent<SpriteRenderer>().sprite = spriteImgs[dressType][dressEle];

            // Putting on a dress hides the inner clothes of the current pose.
            if (dressType == 0)
            {
                int poseNum = LevelData.levels[levelNum].posNum;
                innerCloths[poseNum - 1].SetActive(false);
            }

            if (dressType == 6)
            {

                Transform hairBack;

                // A hair item with several sub-items gets an empty back layer; one with a single
                // sub-item shows that sub-item as back hair at its own position.
                if (itemData.subItems.Count > 1)
                {
                    hairBack = girl.FindChild("HairBack");

                    hairBack.GetComponent<SpriteRenderer>().sprite = null;

                }
                else
                {
                    hairBack = girl.FindChild("HairBack");

                    Sprite spr = Resources.Load<Sprite>(itemData.subItems[0].imgPath);

                    hairBack.GetComponent<SpriteRenderer>().sprite = spr;

                    hairBack.localPosition = itemData.subItems[0].position;
                }



            }

        }

        else
        {

            ItemData itemData = ItemData.items[dressType][dressEle];

            // Category 1 has no single sprite object. Four child objects under Accessories each
            // take their sprite from the matching static dictionary and their position from
            // sub-items 0 to 3.
            Transform accHand = girl.Find("Accessories/Hand");

            Transform accHead = girl.Find("Accessories/Head");

            Transform accSunGlasses = girl.Find("Accessories/Sunglasses");

            Transform accHand1 = girl.Find("Accessories/Hand1");

            accHand.GetComponent<SpriteRenderer>().sprite = Game.accHand[dressEle];

            accHand.localPosition = itemData.subItems[0].position;

            accHead.GetComponent<SpriteRenderer>().sprite = Game.accHead[dressEle];

            accHead.localPosition = itemData.subItems[1].position;

            accSunGlasses.GetComponent<SpriteRenderer>().sprite = Game.accSunglasses[dressEle];

            accSunGlasses.localPosition = itemData.subItems[2].position;

            accHand1.GetComponent<SpriteRenderer>().sprite = Game.accHand1[dressEle];

            accHand1.localPosition = itemData.subItems[3].position;


        }

        score = 0;

        // A dress in slot 0 (40) plus shoes in slot 2 (5) gives 45. Hair, at index 6, never
        // counts.
        for (int i = 0; i < 6; i++)
        {

            if (selDresses[i] != string.Empty)
            {

                score += dressScores[i][selDresses[i]];

            }

        }

        progressBar.RefreshProgress(score);

        // Uses the same expression thresholds as Awake.
        if (score >= 100)
        {
            guidChar.sprite = characterExpressions[3];
        }
        else if (score < 100 && score >= LevelData.levels[levelNum].star2Score)
        {
            guidChar.sprite = characterExpressions[2];
        }
        else if (score < LevelData.levels[levelNum].star2Score && score >= LevelData.levels[levelNum].star1Score)
        {
            guidChar.sprite = characterExpressions[1];
        }
        else if (score < LevelData.levels[levelNum].star1Score)
        {
            guidChar.sprite = characterExpressions[0];
        }

    }

}
