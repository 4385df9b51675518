/*
 * Static social and promotion actions. Each first checks network reachability, then logs a
 * FlurryHelper event and opens a GameConstants link or the email composer. Without a connection,
 * each shows the shared no-network message through WP8Bridge instead.
 */
using UnityEngine;

public class Share
{

    public static void FBShare()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
        FlurryHelper.LogEvent("FB Share");
        Application.OpenURL(GameConstants.FB);
        }
        else
        {
            WP8Bridge.NoInternetConnectivity();
        }
    }

    public static void TwitterShare()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
        FlurryHelper.LogEvent("Twitter Share");
        Application.OpenURL(GameConstants.TWITTER);
        }
        else
        {
            WP8Bridge.NoInternetConnectivity();
        }
    }

    public static void EmailShare()
    {

        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            FlurryHelper.LogEvent("Email Share");
            // The body joins three paragraphs with newline characters and ends with the
            // GameConstants.BIT_LY link; the composer is opened with an empty recipient.
            string message = @"Here’s this great game where you have to survive high school by using your sense of style!" + '\n' +
        @"Sounds so much like real life, nah? The dresses and accessories are just so gorgeous! And it’s really fun to attend all the crazy high school events!" + '\n' + '\n' +
        @"I cannot get enough of it! You should totally try it out!" + '\n' + '\n' +
        GameConstants.BIT_LY;
            string subject = @"Time to make new BFFs!";
            EtceteraAndroid.showEmailComposer(string.Empty, subject, message, false);
        }
        else
        {
            WP8Bridge.NoInternetConnectivity();
        }
    }

    /// <summary>
    /// Follows the same pattern as the share actions, but opens the MORE_GAMES link.
    /// </summary>
    public static void MoreGames()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
        FlurryHelper.LogEvent("More Games");
        Application.OpenURL(GameConstants.MORE_GAMES);
        }
        else
        {
            WP8Bridge.NoInternetConnectivity();
        }
    }
}
