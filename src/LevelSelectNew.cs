/*
 * Runs the level-select scene. It switches among the level-select, options, store, unlock,
 * not-enough-stars and VIP panels, recording the open one in currentWindow so Escape can step
 * back. It pages through level pages with buttons or horizontal swipes. counter is the page index:
 * it picks the x in pagePos that the pages rect slides toward each frame and the dot to highlight.
 * SwitchLanguage parses one language's level XML into LevelData.levels, saves the choice and
 * broadcasts RefreshLanguage so child buttons relabel.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using UnityEngine.UI;

public class LevelSelectNew : MonoBehaviour
{

    /// <summary>
    /// Assigned in Awake, so other scripts can reach this instance from their Start.
    /// </summary>
    public static LevelSelectNew level;
    public AudioClip BGM;

    /// <summary>
    /// Read only by the Escape handling in Update and by the swipe check, which pages only while
    /// this is LEVEL_SELECT.
    /// </summary>
    public AllWindows currentWindow;

    public GameObject levelSelectPanel;

    public GameObject optionsPanel;

    public GameObject storePanel;

    public GameObject unlockLevel;

    public static int[] levelStars;

    /// <summary>
    /// One dot per page; RefreshDots compares each index with counter.
    /// </summary>
    public Transform[] dots;

    /// <summary>
    /// Anchored x target for each page. counter indexes this array, so NextPage and PrevPage keep
    /// counter between 0 and Length - 1.
    /// </summary>
    public int[] pagePos;

    private int counter=0;

    public RectTransform pages;


    public UnityEngine.UI.Button leftButton;

    public UnityEngine.UI.Button rightButton;

    public GameObject notEnoughStarsToPlay;

    public Sprite dotHightLight;

    public Sprite dotSimple;

    /// <summary>
    /// Mouse x recorded on press and compared with the release position to detect a swipe.
    /// </summary>
    private float startPos;

    public GameObject vipPanel;

    public UnityEngine.UI.Button rateUsButton;
    public UnityEngine.UI.Button adFreeButton;

    public TextAsset levelDataEnglish;
    public TextAsset levelDataSpanish;
    public TextAsset levelDataJapanese;
    public TextAsset levelDataCombodian;

    public Text vipText;

    public GameObject starsCount;

    /// <summary>
    /// HideFeedbackButtons reads indices 0 and 1, so at least two entries are required.
    /// </summary>
    public GameObject[] feedbackButtons;

    void Awake()
    {
        level = this;
    }

    // Use this for initialization
    void Start()
    {
        AudioManager.PlayBGM(BGM);

        AdManager.ShowBanner();

        if (PlayerPrefs.GetInt("AdFree",0) ==1)
            adFreeButton.gameObject.SetActive(false);

        // Highlights the first dot straight away. RefreshDots below replaces this for whichever
        // page counter selects.
        dots[0].localScale = Vector3.Lerp(Vector3.one * 1.3f, Vector3.one, 5 * Time.deltaTime);
        dots[0].GetComponent<Image>().sprite = dotHightLight;


        if (GameConstants.gameRated)
            rateUsButton.interactable = false;

        // The stored language index is passed on, with 0 when none has been saved.
        SwitchLanguageFirst(PlayerPrefs.GetInt("Language"));

        // The matching removal in OnDisable stops AlertButtonClicked from being called after this
        // object is disabled.
        EtceteraAndroidManager.alertButtonClickedEvent += AlertButtonClicked;

        // Integer division maps a level to its page, five levels per page: lastPlayedLevel 12
        // gives 12 / 5 = 2, the third page.
        counter = GameConstants.lastPlayedLevel / 5;

        RefreshDots();

        // On the first page there is nothing to the left. The right button keeps its scene state
        // here.
        if (counter == 0)
        {
            leftButton.interactable = false;
        }

        if (GameConstants.emailIDSent)
        {
            HideFeedbackButtons();
        }
    }

    void AlertButtonClicked (string value)
    {
        // Only the "Yes" answer quits; any other button label leaves the app running.
        if (value == "Yes")
        {
            Application.Quit();   
        }
    }

    void OnDisable ()
    {
        EtceteraAndroidManager.alertButtonClickedEvent -= AlertButtonClicked;
    }

    // Update is called once per frame
    void Update()
    {
        // The press position is stored every click, in any window, but is used only on release
        // below.
        if (Input.GetMouseButtonDown(0))
            startPos = Input.mousePosition.x;

        // Alpha1 reloads the level list from the Japanese data. Unlike SwitchLanguage, it does not
        // save the language or broadcast RefreshLanguage, so existing labels keep their text.
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, external entities and DTDs referenced by the XML are not fetched.
            xmlDoc.XmlResolver = null;
            xmlDoc.LoadXml(levelDataJapanese.text); // load the file.
            LevelData.levels = new List<LevelData>();

            // Matching elements come back in document order, which fixes each level's index below.
            XmlNodeList levelsList = xmlDoc.GetElementsByTagName("level"); // array of the level nodes.                       

            foreach (XmlNode levelInfo in levelsList)
            {

                LevelData currentLevel = new LevelData();
                // Name, hint and description are read by position, so they must be the first three
                // child nodes of each level element, in that order.
                currentLevel.levelName = levelInfo.ChildNodes[0].InnerText; //levels name


                currentLevel.hint = levelInfo.ChildNodes[1].InnerText;

                currentLevel.description = levelInfo.ChildNodes[2].InnerText;

                // The index is the count before Add, so levels are numbered 0, 1, 2… in file
                // order.
                currentLevel.levelIndex = LevelData.levels.Count; //number

                // A missing attribute leaves Attributes[...] null and the .Value access throws; a
                // non-integer value makes int.Parse throw.
                currentLevel.star1Score = int.Parse(levelInfo.Attributes["star1"].Value);

                currentLevel.star2Score = int.Parse(levelInfo.Attributes["star2"].Value);

                currentLevel.guideChar = int.Parse(levelInfo.Attributes["guidechar"].Value);
                currentLevel.posNum = int.Parse(levelInfo.Attributes["pos"].Value);

                // "3,7,9" becomes ["3","7","9"]; an empty attribute gives one empty string.
                currentLevel.itemIds = levelInfo.Attributes["items"].Value.Split(','); //item ids of each level

                currentLevel.hairIds = levelInfo.Attributes["hair"].Value.Split(',');//hair ids of each level



                LevelData.levels.Add(currentLevel);


            }
        }

        // A move of more than 50 pixels counts as a swipe. Pressing at x = 300 and releasing at
        // 380 gives +80, so PrevPage runs; a move within ±50 does nothing.
        if (Input.GetMouseButtonUp(0) && currentWindow == AllWindows.LEVEL_SELECT)
        {
            if (Input.mousePosition.x - startPos > 50)
                PrevPage();
            else if (Input.mousePosition.x - startPos < -50)
                NextPage();

        }

        // Only in the Windows editor, a right click reloads the current scene.
        if (Application.platform == RuntimePlatform.WindowsEditor)
            if (Input.GetMouseButtonDown(1))
                Application.LoadLevel(Application.loadedLevel);


        // Each frame the pages rect covers a share 5 × deltaTime of the remaining x distance; at
        // 60 fps that is about 8%. y is unchanged.
        pages.anchoredPosition = Vector2.Lerp(pages.anchoredPosition, new Vector2(pagePos[counter], pages.anchoredPosition.y), 5 * Time.deltaTime);

        // Escape goes back one step. Options, store and not-enough-stars return to level select;
        // the VIP panel returns to whichever window opened it. On level select, scene 1 is loaded.
        // UNLOCKPANEL and OTHER ignore Escape.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (currentWindow == AllWindows.OPTIONS)
            {
                OpenLevelSelect();

                currentWindow = AllWindows.LEVEL_SELECT;
            }
            else if (currentWindow == AllWindows.STORE)
            {
                OpenLevelSelect();

                currentWindow = AllWindows.LEVEL_SELECT;
            }
            else if (currentWindow == AllWindows.VIPPANEL)
            {
                // ShowVipPanel(false) only hides the panel, so the window state is reset here.
                ShowVipPanel(false);
                currentWindow = AllWindows.LEVEL_SELECT;
            }
            else if (currentWindow == AllWindows.VIP_PANEL_FROM_OPTIONS)
            {
                // The VIP panel sits over the options panel, so closing it leaves options as the
                // current window.
                ShowVipPanelFromOptions(false);
                currentWindow = AllWindows.OPTIONS;
            }
            else if (currentWindow == AllWindows.NOT_ENOUGH_STARS)
            {
                OpenLevelSelect();
                currentWindow = AllWindows.LEVEL_SELECT;
            }
            else if (currentWindow == AllWindows.LEVEL_SELECT)
            {
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    Application.LoadLevel(1);
                }
            }

        }

    }



    /// <summary>
    /// Logs an analytics event, then does the same as OpenOptions2.
    /// </summary>
    public void OpenOptions()
    {

        FlurryHelper.LogEvent("Open Options");

        starsCount.SetActive(false);
        levelSelectPanel.SetActive(false);
        storePanel.SetActive(false);
        optionsPanel.SetActive(true);
        currentWindow = AllWindows.OPTIONS;


    }

    /// <summary>
    /// The same as OpenOptions without the event; SwitchLanguage uses it to return to options.
    /// </summary>
    public void OpenOptions2()
    {

        starsCount.SetActive(false);
        levelSelectPanel.SetActive(false);
        storePanel.SetActive(false);
        optionsPanel.SetActive(true);
        currentWindow = AllWindows.OPTIONS;


    }

    /// <summary>
    /// Hides every overlay, including unlockLevel and notEnoughStarsToPlay, which the other Open
    /// methods leave as they are.
    /// </summary>
    public void OpenLevelSelect()
    {
        starsCount.SetActive(true);
        levelSelectPanel.SetActive(true);
        storePanel.SetActive(false);
        optionsPanel.SetActive(false);
        unlockLevel.SetActive(false);
        notEnoughStarsToPlay.SetActive(false);
        currentWindow = AllWindows.LEVEL_SELECT;
    }

    public void OpenStore()
    {
        FlurryHelper.LogEvent("view get more hints", "Source", "Level select screen");

        starsCount.SetActive(false);
        levelSelectPanel.SetActive(false);
        storePanel.SetActive(true);
        optionsPanel.SetActive(false);
        currentWindow = AllWindows.STORE;
    }

    /// <summary>
    /// Overlays the unlock panel on the level list; Escape has no branch for UNLOCKPANEL.
    /// </summary>
    public void OpenUnlockLevel()
    {

        levelSelectPanel.SetActive(true);
        unlockLevel.SetActive(true);
        currentWindow = AllWindows.UNLOCKPANEL;
    }

    /// <summary>
    /// Swaps the level list for the not-enough-stars message; hiding it restores the list and
    /// LEVEL_SELECT.
    /// </summary>
    public void ShowNotEnoughStars(bool show)
    {
        if (show)
        {
            notEnoughStarsToPlay.SetActive(true);
            levelSelectPanel.SetActive(false);

            currentWindow = AllWindows.NOT_ENOUGH_STARS;
        }
        else
        {
            notEnoughStarsToPlay.SetActive(false);
            levelSelectPanel.SetActive(true);

            currentWindow = AllWindows.LEVEL_SELECT;
        }
    }

    /// <summary>
    /// Never moves past the last page. With four pagePos entries and counter 2, counter becomes 3,
    /// rightButton is disabled and leftButton is enabled.
    /// </summary>
    public void NextPage()
    {

        if (counter < pagePos.Length - 1)
            counter++;
        leftButton.interactable = true;
        if (counter >= pagePos.Length - 1)
        {
            rightButton.interactable = false;
        }

        else
            rightButton.interactable = true;

        RefreshDots();

    }

    /// <summary>
    /// Lerp is applied once with t = 5 × deltaTime, not animated. At 60 fps t ≈ 0.083, so the
    /// current dot gets scale ≈ 1.3 − 0.3 × 0.083 ≈ 1.275 and the others ≈ 1.025.
    /// </summary>
    private void RefreshDots()
    {

        for (int i = 0; i < dots.Length; i++)
        {
            if (i == counter)
            {
                dots[i].localScale = Vector3.Lerp(Vector3.one * 1.3f, Vector3.one, 5 * Time.deltaTime);
                dots[i].GetComponent<Image>().sprite = dotHightLight;
            }
            else
            {
                dots[i].localScale = Vector3.Lerp(Vector3.one, new Vector3(1.3f, 1.3f, 1.3f), 5 * Time.deltaTime);
                dots[i].GetComponent<Image>().sprite = dotSimple;
            }
        }
    }

    /// <summary>
    /// Mirrors NextPage: never goes below page 0 and disables leftButton there.
    /// </summary>
    public void PrevPage()
    {
        if (counter > 0)
            counter--;
        rightButton.interactable = true;
        if (counter <= 0)
        {
            leftButton.interactable = false;

        }
        else
            leftButton.interactable = true;

        RefreshDots();
    }

    /// <summary>
    /// Only opening sets currentWindow; callers that close the panel set it themselves, as Update
    /// does.
    /// </summary>
    public void ShowVipPanel(bool show)
    {
        if (show)
        {
            FlurryHelper.LogEvent("Open Feedback", "Source", "Level selection");
            vipPanel.SetActive(true);
            currentWindow = AllWindows.VIPPANEL;
        }
        else
            vipPanel.SetActive(false);
    }

    public void ShowVipPanelFromOptions(bool show)
    {
        if (show)
        {
            FlurryHelper.LogEvent("Open Feedback", "Source", "Options Screen");

            vipPanel.SetActive(true);
            currentWindow = AllWindows.VIP_PANEL_FROM_OPTIONS;
        }
        else
            vipPanel.SetActive(false);
    }

    /// <summary>
    /// Offline, an alert is shown. Online, the "rated" PlayerPrefs flag allows this only once: it
    /// stores the flag, grants 3 hints, disables the button and opens the rating page. Once rated,
    /// the call does nothing.
    /// </summary>
    public void RateUs()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            int check = PlayerPrefs.GetInt("rated", 0);

            if (check != 1)
            {
                FlurryHelper.LogEvent("Rate Us", "Source", "Options Menu");
                GameConstants.gameRated = true;
                PlayerPrefs.SetInt("rated", 1);
                PlayerPrefs.Save();

                SaveData.HintCount += 3;

                rateUsButton.interactable = false;

                Application.OpenURL(GameConstants.RATE_US);
            }
        }
        else
        {
            EtceteraAndroid.showAlert("No Internet", "You are not connected to internet.", "OK");
        }
    }


    /// <summary>
    /// Opens the rating page with no reward and no flag, so it can be used any number of times.
    /// </summary>
    public void RateUs2()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            FlurryHelper.LogEvent("Rate Us", "Source", "Options Menu");
            Application.OpenURL(GameConstants.RATE_US);
        }
        else
        {
            EtceteraAndroid.showAlert("No Internet", "You are not connected to internet.", "OK");
        }
    }
    public void ShowAchievements()
    {

        FlurryHelper.LogEvent("Achievements", "Source", "Options Menu");

        GameServicesHelper.ShowAchievements();

    }

    /// <summary>
    /// The early return on no connection makes the else branch reachable only when online.
    /// </summary>
    public void MoreGames()
    {

        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            EtceteraAndroid.showAlert("No Internet", "You are not connected to internet.", "OK");
            return;
        }
        else
        {

            FlurryHelper.LogEvent("More Games");
            Share.MoreGames();
        }


    }

    /// <summary>
    /// Indices 0–3 select a language asset. Any other value leaves xmlDoc empty, so no level
    /// elements are found and LevelData.levels ends up empty, though the index is still saved.
    /// </summary>
    public void SwitchLanguage(int lang)
    {

        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.XmlResolver = null;
        if (lang == 0)
        {
            xmlDoc.LoadXml(levelDataEnglish.text);

        }
        else if (lang == 1)
        {
            xmlDoc.LoadXml(levelDataSpanish.text);

        }
        else if (lang == 2)
        {
            xmlDoc.LoadXml(levelDataJapanese.text);
        }
        else if (lang == 3)
        {
            xmlDoc.LoadXml(levelDataCombodian.text);
        }

        PlayerPrefs.SetInt("Language", lang);

        PlayerPrefs.Save();


        LevelData.levels = new List<LevelData>();

        XmlNodeList levelsList = xmlDoc.GetElementsByTagName("level"); // array of the level nodes.                       

        foreach (XmlNode levelInfo in levelsList)
        {

            LevelData currentLevel = new LevelData();
            currentLevel.levelName = levelInfo.ChildNodes[0].InnerText; //levels name


            currentLevel.hint = levelInfo.ChildNodes[1].InnerText;

            currentLevel.description = levelInfo.ChildNodes[2].InnerText;

            currentLevel.levelIndex = LevelData.levels.Count; //number

            currentLevel.star1Score = int.Parse(levelInfo.Attributes["star1"].Value);

            currentLevel.star2Score = int.Parse(levelInfo.Attributes["star2"].Value);

            currentLevel.guideChar = int.Parse(levelInfo.Attributes["guidechar"].Value);
            currentLevel.posNum = int.Parse(levelInfo.Attributes["pos"].Value);

            currentLevel.itemIds = levelInfo.Attributes["items"].Value.Split(','); //item ids of each level

            currentLevel.hairIds = levelInfo.Attributes["hair"].Value.Split(',');//hair ids of each level



            LevelData.levels.Add(currentLevel);


        }

        // Not passed to PlayerPrefs.Save here, unlike "Language" above.
        PlayerPrefs.SetInt("FromLang", 1);

        // BroadcastMessage does not reach inactive GameObjects. The level-select panel is
        // therefore made active first so its buttons receive RefreshLanguage, and then the options
        // panel is reopened.
        OpenLevelSelect();

    

        BroadcastMessage("RefreshLanguage", SendMessageOptions.DontRequireReceiver);

        OpenOptions2();
    }

    public void SwitchLanguageFirst(int lang)
    {

       

    }

    /// <summary>
    /// Also called from Start when GameConstants.emailIDSent is set.
    /// </summary>
    public void HideFeedbackButtons()
    {
        feedbackButtons[0].SetActive(false);
        feedbackButtons[1].SetActive(false);
    }

    /// <summary>
    /// The event is logged before the connection check, so it also fires when offline.
    /// </summary>
    public void PromoteBtn()
    {
        FlurryHelper.LogEvent("Cross Promo - Also Play");

        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            Application.OpenURL("http://crosspromo.example/also-play");
        }
        else
        {
            EtceteraAndroid.showAlert("Not Connected", "Unable to connect to internet!", "OK");
        }
    }


    /// <summary>
    /// OTHER is not set anywhere in this class.
    /// </summary>
    public enum AllWindows
    {
        LEVEL_SELECT,
        OPTIONS,
        STORE,
        UNLOCKPANEL,
        VIPPANEL,
        VIP_PANEL_FROM_OPTIONS,
        NOT_ENOUGH_STARS,
        OTHER
    };

}
