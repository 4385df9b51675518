/*
 * Runs the level-selection scene as a small state machine. Each state's enum value picks an entry
 * of screens, and ChangeState moves this object to that screen's height. Start shows the MoPub
 * banner, stops the music and registers a horizontal swipe recognizer that flips pages of level
 * buttons; each flip tweens book and then TweenDone resets the arrows. Level, store and sharing
 * handlers route into Loader, StoreManager, Share and FlurryHelper. Purchases show overlay until a
 * successful result comes back. Escape steps back one state, or from the level list returns to the
 * Intro scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelSelection : MonoBehaviour
{
    /// <summary>
    /// Indexed by the byte value of SelectionState, so it needs one entry per state in enum order,
    /// which means at least five.
    /// </summary>
    public Transform[] screens;
    public GameObject levelPrefab;
    /// <summary>
    /// Local positions of the five button slots on one page; button i goes into slot i % 5.
    /// </summary>
    public Vector3[] buttonPositions = new Vector3[5];
    public GameObject overlay;
    public GameObject unlockMessage;
    public PageDots dots;

    private List<Transform> pages = new List<Transform>();

    private enum SelectionState : byte
    {
        LEVELS=0, OPTIONS, STORE_HINTS,STORE_LEVELS,PAYMENT_OPTIONS
    }
    /// <summary>
    /// Holds the state before the last ChangeState, which PaymentOptionClose returns to; only one
    /// step of history is kept.
    /// </summary>
    private SelectionState pState;
    private SelectionState cState;
    public Tween book;
    /// <summary>
    /// True from ChangePage until the tween calls TweenDone; while it is set, swipes, further page
    /// changes and level starts are ignored.
    /// </summary>
    private bool movingPages;

    private UnityEngine.UI.Button rArrow,lArrow;
    public GameObject social,sharing;

    /// <summary>
    /// Public and static, so its value survives scene loads. Start opens the level store when it is
    /// set and then clears it, so the next visit opens on the level list.
    /// </summary>
    public static bool openLevelStore = false;

    string itemToPurchase=string.Empty;


    // Use this for initialization
    void Start()
    {
        rArrow = GameObject.Find("RightArrow").GetComponent<UnityEngine.UI.Button>();
        lArrow = GameObject.Find("LeftArrow").GetComponent<UnityEngine.UI.Button>();

        // Entering LEVELS before STORE_LEVELS leaves pState at LEVELS, so stepping back from the
        // store lands on the level list.
        ChangeState(SelectionState.LEVELS);

        if (openLevelStore)
        {
            ChangeState(SelectionState.STORE_LEVELS);
            openLevelStore = false;
        }

        AdManager.ShowBanner();
        AudioManager.StopBGM();

        // Clearing every recognizer first stops swipe handlers left from earlier scenes from
        // firing here; each path that leaves the scene clears them again.
        TouchKit.removeAllGestureRecognizers();
        TKSwipeRecognizer swipeRecognizer = new TKSwipeRecognizer(TKSwipeDirection.Horizontal);
        swipeRecognizer.gestureRecognizedEvent += OnHorizontalSwipe;
        TouchKit.addGestureRecognizer(swipeRecognizer);
    }

    void ChangeState(SelectionState s)
    {
        pState = cState;
        cState = s;
        // Example: for STORE_LEVELS (value 3) the object moves to x 0, the y of screens[3], and z
        // -10.
        transform.position = new Vector3(0, screens[(byte)cState].position.y, -10);

        //if level count is < 25, show uc button else show lc button
        // store
        if (cState == SelectionState.STORE_LEVELS)
        {
            // Below 25 stars the level store screen shows its first child, otherwise its second,
            // so exactly one of the two is active.
            if (StarCount.totalCount < 25 )
            {
                screens[(byte)cState].GetChild(0).gameObject.SetActive(true);
                screens[(byte)cState].GetChild(1).gameObject.SetActive(false);
            }
            else
            {
                screens[(byte)cState].GetChild(0).gameObject.SetActive(false);
                screens[(byte)cState].GetChild(1).gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Static, so the page the player was on survives leaving and re-entering the scene; the book
    /// is positioned from it.
    /// </summary>
    private static int curPage = 0;
    /// <summary>
    /// Lays out one button per entry of LevelData.levels, five to a page, with pages spaced 20
    /// units apart along x before they are parented to book. Each button carries its level index as
    /// text and StartLevel as its message. Example: 12 levels give Page1 to Page3 at x 0, 20 and
    /// 40, and level 7 goes on Page2 in slot 2.
    /// </summary>
    void CreateLevelButtons()
    {
        int counter = 0;

        Transform page = new GameObject("Page1").transform;
        pages.Add(page);
        page.localPosition = new Vector3(counter * 20, 0, 0);
        page.parent = book.transform;

        foreach (LevelData level in LevelData.levels)
        {
            if (counter % 5 == 0 && counter != 0)
            {
                page = new GameObject("Page" + (counter / 5 + 1)).transform;
                pages.Add(page);
                page.localPosition = new Vector3((counter*20) / 5, 0, 0);
                page.parent = book.transform;


            }

            GameObject temp = Instantiate(levelPrefab, Vector3.zero, Quaternion.identity) as GameObject;

            Button but = temp.GetComponent<Button>();
            but.message = "StartLevel";
            but.target = gameObject;
            but.parameter = counter.ToString();
            temp.transform.parent = page;
            but.transform.localPosition = buttonPositions[counter % 5];
            but.transform.GetChild(0).GetComponent<TextMesh>().text = level.levelName;

            if (level.Unlocked == true)
            {
                temp.transform.FindChild("Lock").gameObject.SetActive(false);
            }

            // A Stars value of -1 leaves the star sprites as the prefab has them. Otherwise all
            // three empty stars show, and the first Stars full stars are turned on; for example, 2
            // lights stars 1 and 2.
            if (level.Stars != -1)
            {
                temp.transform.FindChild("star-1-empty").gameObject.SetActive(true);
                temp.transform.FindChild("star-2-empty").gameObject.SetActive(true);
                temp.transform.FindChild("star-3-empty").gameObject.SetActive(true);

                if (level.Stars > 0) temp.transform.FindChild("star-1-full").gameObject.SetActive(true);
                if (level.Stars > 1) temp.transform.FindChild("star-2-full").gameObject.SetActive(true);
                if (level.Stars > 2) temp.transform.FindChild("star-3-full").gameObject.SetActive(true);
            }

            counter++;
        }

        // Puts the current page at x 0; for curPage 2 the book moves to x -40.
        book.transform.localPosition = new Vector3(-curPage * 20, 0, 0);

        if (curPage == 0)
            lArrow.interactable = false;

        if (curPage == pages.Count - 1)
            rArrow.interactable = false;
    }

    // Update is called once per frame
    void Update()
    {
        // Escape is ignored while overlay is active, so a back press cannot leave the screen while
        // a purchase is showing it.
        if (Input.GetKeyDown(KeyCode.Escape) && !overlay.activeSelf)
        {
            switch (cState)
            {
                case SelectionState.OPTIONS:
                case SelectionState.STORE_HINTS:
                case SelectionState.STORE_LEVELS:
                    ChangeState(SelectionState.LEVELS);
                    break;
                case SelectionState.LEVELS:
                    AdManager.HideBanner();
                    TouchKit.removeAllGestureRecognizers();
                    Application.LoadLevel("Intro");
                    break;
                case SelectionState.PAYMENT_OPTIONS:
                    PaymentOptionClose();
                    break;
                default:
                    break;
            }
        }
    }

    void OnGUI()
    {
    }




    #region Events 

    /// <summary>
    /// Called by book when a page tween ends. It recomputes both arrows from curPage, clears
    /// movingPages so input works again, and moves the page dots to the new page.
    /// </summary>
    void TweenDone()
    {
        if (curPage == 0)
            lArrow.interactable = false;
        else
            lArrow.interactable = true;

        if (curPage == pages.Count - 1)
            rArrow.interactable = false;
        else
            rArrow.interactable = true;

        movingPages = false;
        dots.Refresh(curPage);
    }

    /// <summary>
    /// A left swipe goes to the next page and a right swipe to the previous one. Swipes count only
    /// on the level list, and only while no unlock message is showing.
    /// </summary>
    void OnHorizontalSwipe(TKSwipeRecognizer r)
    {
        if (cState != SelectionState.LEVELS)
            return;

        if (unlockMessage.activeSelf)
            return;

        if (movingPages == false)
        {
            if (r.completedSwipeDirection == TKSwipeDirection.Left)
            {
                if (curPage != pages.Count-1)
                    ChangePage("right");
            }
            if (r.completedSwipeDirection == TKSwipeDirection.Right)
            {
                if (curPage != 0)
                    ChangePage("left");
            }
        }
    }

    /// <summary>
    /// Receives a level index as text from a level button, and int.Parse throws if the text is not
    /// a number. Index 0 always opens the Tutorial scene, even when it is locked. Unlocked indices
    /// 20 and 50 need 40 and 100 stars unless the all-levels pack is owned, and open the level
    /// store when the player falls short. Any other unlocked index goes to Loader.LoadLevel
    /// unchanged.
    /// </summary>
    public void StartLevel(string levelNum)
    {
        if (movingPages == true)
            return;

        int num = int.Parse(levelNum);

            if (num == 0)
            {
                AdManager.HideBanner();
                Game.isReplay = false;
                Game.fromLevelEnd = false;
                TouchKit.removeAllGestureRecognizers();
                Application.LoadLevel("Tutorial");

                return;
            }

            if (LevelData.levels[num].Unlocked == true)
            {
                // Example: with 35 stars and no pack, index 20 logs the unlock-window event and
                // switches to the level store instead of loading the level.
                if (num == 20 )
                {
                    if(StarCount.totalCount < 40 && !SaveData.AllLevelsPack)
                    {
                        FlurryHelper.LogEvent("View Level 21 to 50 Unlock Window");
                        LevelSelectNew.level.ShowNotEnoughStars(true);
                        ChangeState(SelectionState.STORE_LEVELS);
                        return;
                    }
                }
                else if (num == 50)
                {
                    if(StarCount.totalCount < 100 && !SaveData.AllLevelsPack)
                    {
                        FlurryHelper.LogEvent("View Level 51 to 85 Unlock Window");
                        ChangeState(SelectionState.STORE_LEVELS);
                        return;
                    }
                }


                // Hides the banner, resets the Game replay flags and drops gesture recognizers
                // before leaving the scene, as the Tutorial path does.
                AdManager.HideBanner();
                Game.isReplay = false;
                Game.fromLevelEnd = false;
                TouchKit.removeAllGestureRecognizers();

                Loader.LoadLevel(num);
            }
            else
            {
            // A locked level shows unlockMessage, which also blocks swipes until UnlockOkay hides
            // it.
            LevelSelectNew.level.OpenUnlockLevel();
                unlockMessage.SetActive(true);
            }
    }

    void UnlockOkay()
    {
        unlockMessage.SetActive(false);
    }

    void ChangePage(string direction)
    {
        if (movingPages == true)
            return;

        // Any direction other than "left" moves forward; OnHorizontalSwipe checks the page bounds
        // before calling, and this method does not check them.
        curPage = direction == "left" ? curPage - 1 : curPage + 1;
        // The target x is -20 times the new page, which matches the page spacing in
        // CreateLevelButtons; TweenDone runs when the tween ends.
        book.StartTween(book.transform.localPosition, new Vector3(-curPage * 20, 0, 0), 0.5f, TweenDone);
        movingPages = true;
    }
    void LevelSelect()
    {
        ChangeState(SelectionState.LEVELS);
    }
    void MoreHints()
    {
        FlurryHelper.LogEvent("View Get More Hint");
        ChangeState(SelectionState.STORE_HINTS); 
    }
    /// <summary>
    /// Store
    /// </summary>

    #region Hints store

    public void Buy10Hints()
    {
        // A purchase needs network reachability and a signed-in game services account; if either
        // check fails, an alert is shown and the method returns before any event is logged or
        // overlay is shown.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            EtceteraAndroid.showAlert ("No Internet", "You are not connected to internet.", "OK");
            return;
        }
        if (!GameServicesHelper.isAuthenticated ()) 
        {
            EtceteraAndroid.showAlert ("In App purchase", "Please make sure you are signed in to \nGoogle Play store", "Ok");
            return;
        }
        FlurryHelper.LogEvent("Get 10 Hints");
        itemToPurchase = GameConstants.HINT_PACK_10;
        overlay.SetActive(true);
        StoreManager.MakePurchase(GameConstants.HINT_PACK_10, OnPurchaseDone);
    }
    public void Buy40Hints()
    {
        print("here");
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            EtceteraAndroid.showAlert ("No Internet", "You are not connected to internet.", "OK");
            return;
        }
        if (!GameServicesHelper.isAuthenticated ()) 
        {
            EtceteraAndroid.showAlert ("In App purchase", "Please make sure you are signed in to \nGoogle Play store", "Ok");
            return;
        }
        FlurryHelper.LogEvent("Get 40 Hints");
        itemToPurchase = GameConstants.HINT_PACK_40;
        overlay.SetActive(true);
        StoreManager.MakePurchase(GameConstants.HINT_PACK_40, OnPurchaseDone);
    }
    #endregion

    #region All levels pack

    //NORMAL LEVELS
    public void BuyAllLevels()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            EtceteraAndroid.showAlert ("No Internet", "You are not connected to internet.", "OK");
            return;
        }
        if (!GameServicesHelper.isAuthenticated ()) 
        {
            EtceteraAndroid.showAlert ("In App purchase", "Please make sure you are signed in to \nGoogle Play store", "Ok");
            return;
        }
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            itemToPurchase = GameConstants.ALL_LEVELS;
            FlurryHelper.LogEvent("Get Unlock; All Levels");
            overlay.SetActive(true);
            StoreManager.MakePurchase(GameConstants.ALL_LEVELS, OnPurchaseDone);
        }
        else
        {
            WP8Bridge.NoInternetConnectivity();
        }
    }
    #endregion 

    #region Payment options

    /// <summary>
    /// Starts a purchase of whatever product a Buy method last stored in itemToPurchase, with
    /// overlay shown.
    /// </summary>
    void BuyWithStore()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            overlay.SetActive(true);
            StoreManager.MakePurchase(itemToPurchase, OnPurchaseDone);
        }
        else
        {
            WP8Bridge.NoInternetConnectivity();
        }
    }

    void BuyWithMobile()
    {

    }

    /// <summary>
    /// Returns to the previous state; because only one step is kept, calling it twice in a row
    /// switches back and forth between the same two states.
    /// </summary>
    void PaymentOptionClose()
    {
        ChangeState(pState);
    }

    #endregion

    #region AdFree

    public void BuyAdFree()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            EtceteraAndroid.showAlert ("No Internet", "You are not connected to internet.", "OK");
            return;
        }
        if (!GameServicesHelper.isAuthenticated ()) 
        {
            EtceteraAndroid.showAlert ("In App purchase", "Please make sure you are signed in to \nGoogle Play store", "Ok");
            return;
        }
        FlurryHelper.LogEvent("Get No Ads");
        itemToPurchase = GameConstants.REMOVE_ADS;
        StoreManager.MakePurchase(GameConstants.REMOVE_ADS, OnPurchaseDone);
    }
    #endregion

    public void OpenOptions()
    {
        ChangeState(SelectionState.OPTIONS);
    }

    void MoreGames()
    {
        Share.MoreGames();
    }

    /// <summary>
    /// Logs which unlock goal the player is replaying for, chosen by the 25-star mark, then returns
    /// to the level list.
    /// </summary>
    void ReplayLevels()
    {
        if (StarCount.totalCount < 25)
        {
            FlurryHelper.LogEvent("Replay levels to Unlock 16 to 50 levels");
        }
        else
        {
            FlurryHelper.LogEvent("Replay levels to Unlock 51 to 85 levels");
        }
        LevelSelect();
    }

    /// <summary>
    /// Grants three hints only once, guarded by GameConstants.gameRated and saved as "rated" in
    /// PlayerPrefs. The flag and the hints are set before the rating page opens, so they stay
    /// whether or not the player actually rates.
    /// </summary>
    public void RateUs()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            FlurryHelper.LogEvent("Rate us - Free 3 Hint");

            if (!GameConstants.gameRated)
            {
                GameConstants.gameRated = true;

                LevelSelectNew.level.rateUsButton.interactable = false;

                PlayerPrefs.SetInt("rated", 1);
                PlayerPrefs.Save();

                SaveData.HintCount += 3;
                Application.OpenURL(GameConstants.RATE_US);
            }
        }
        else
        {
            WP8Bridge.NoInternetConnectivity();
        }
    }

    void OpenSocial()
    {
        social.SetActive(true);
        sharing.SetActive(false);
    }

    void CloseSocial()
    {
        social.SetActive(false);
        sharing.SetActive(true);
    }

    void ShareFB()
    {
        Share.FBShare();
    }

    void ShareTwitter()
    {
        Share.TwitterShare();
    }

    void ShareEmail()
    {
        Share.EmailShare();
    }

    #endregion

    #region In App

    /// <summary>
    /// Each yield return null resumes on the next frame, so overlay is hidden two frames after a
    /// successful result.
    /// </summary>
    IEnumerator AfterPurchase()
    {
        yield return null;
        yield return null;
        overlay.SetActive(false);
    }

    void OnPurchaseDone(bool success)
    {
        if (success)
        {
            StartCoroutine(AfterPurchase());
        }
    }
    #endregion

}
