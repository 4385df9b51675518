/*
 * The game's ids, addresses, store prices and the counters and flags that the screens share. The
 * flags that the scripts save in PlayerPrefs start from those keys.
 */
using UnityEngine;

public class GameConstants
{
    /// <summary>
    /// Ad placement and analytics ids.
    /// </summary>
    public const string ADMOB_BANNER = "banner.ads.example";
    public const string ADMOB_THIN_BANNER = "thin-banner.ads.example";
    public const string VSERV_INTERSTITIAL = "interstitial.ads.example";
    public const string FLURRY_ID = "analytics.example";

    /// <summary>
    /// Store product ids for the four purchases, in the same order as the price labels that Prices
    /// builds.
    /// </summary>
    public const string ALL_LEVELS = "all-levels.store.example";
    public const string REMOVE_ADS = "remove-ads.store.example";
    public const string HINT_PACK_10 = "hints-10.store.example";
    public const string HINT_PACK_40 = "hints-40.store.example";

    /// <summary>
    /// Achievement ids.
    /// </summary>
    public const string A_Diva_Start = "a-diva-start.achievement.example";
    public const string Conventional_Design = "conventional-design.achievement.example";
    public const string Distracted_Diva = "distracted-diva.achievement.example";
    public const string Diva_on_Break = "diva-on-break.achievement.example";
    public const string Experimental_Diva = "experimental-diva.achievement.example";
    public const string Fashion_Influencer = "fashion-influencer.achievement.example";
    public const string Fashionista_Supreme = "fashionista-supreme.achievement.example";
    public const string Followers_Choice = "followers-choice.achievement.example";
    public const string Followers_Favorite = "followers-favorite.achievement.example";
    public const string Idea_Searcher = "idea-searcher.achievement.example";
    public const string Inspiration_Seeker = "inspiration-seeker.achievement.example";
    public const string Likes_Collector = "likes-collector.achievement.example";
    public const string Popular_Demand = "popular-demand.achievement.example";
    public const string Shares_Queen = "shares-queen.achievement.example";
    public const string Trend_Picker = "trend-picker.achievement.example";
    public const string Trendsetter = "trendsetter.achievement.example";
    public const string Tress_Perfectionist = "tress-perfectionist.achievement.example";
    public const string Voted_Best_Blogger = "voted-best-blogger.achievement.example";

    /// <summary>
    /// Links for sharing, more games, rating and the promo.
    /// </summary>
    public const string BIT_LY = "https://share.example/game";
    public const string FB = "https://social.example/share";
    public const string TWITTER = "https://microblog.example/share";
    public const string MORE_GAMES = "https://store.example/developer";
    public const string RATE_US = "https://store.example/game";
    public const string YOYO_LINK = "http://promo.example/ingame_promo";

    /// <summary>
    /// Localized prices start empty. Nothing here fills them in.
    /// </summary>
    public static string costOfAllLevels = string.Empty;
    public static string costOfNoAds = string.Empty;
    public static string costOf10Hints = string.Empty;
    public static string costOf40Hints = string.Empty;

    /// <summary>
    /// These flags are read from PlayerPrefs once, when the class's static fields initialize. A
    /// stored 1 means true, and a missing key reads as 0, which means false. Later changes to
    /// PlayerPrefs only show up if these fields are assigned again.
    /// </summary>
    public static bool isAdFree = PlayerPrefs.GetInt("AdFree") == 1;
    public static bool gameRated = PlayerPrefs.GetInt("rated") == 1;
    public static bool emailIDSent = PlayerPrefs.GetInt("emailSent") == 1;
    public static bool isEmailSubmitted = PlayerPrefs.GetInt("email submitted") == 1;

    /// <summary>
    /// These counters are mutable statics shared across screens, and they reset only when the
    /// program restarts.
    /// </summary>
    public static int INTERSTITIAL_FREQUENCY = 4;
    public static int gamesPlayed = 0;
    public static int replayCount = 0;
    public static bool isReplay = false;
    /// <summary>
    /// A value of -1 means no level has been played yet.
    /// </summary>
    public static int lastPlayedLevel = -1;
    public static int lastPlayedLevelNumber = -1;
    public static int numberOfTimesPlayedSameLevel = 0;
    public static int numberOfGamesWORetrying = 0;
    public static int numberOfGamesWOUsingHint = 0;

    /// <summary>
    /// The player id and name start empty.
    /// </summary>
    public static string MyPlayerID = string.Empty;
    public static string myName = string.Empty;
}
