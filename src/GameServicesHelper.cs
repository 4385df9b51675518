/*
 * The game's calls to the sign-in and achievements service.
 */
public class GameServicesHelper
{
    /// <summary>
    /// The service is asked on every call and no sign-in state is kept here, so the answer is
    /// whatever the service reports at that moment.
    /// </summary>
    public static bool isAuthenticated()
    {
        return PlayGameServices.isSignedIn();
    }

    public static void authenticate()
    {
        PlayGameServices.authenticate();
    }

    public static void SignOut()
    {
        PlayGameServices.signOut();
    }

    /// <summary>
    /// The id is handed on unchanged; what a repeat unlock does is left to the service.
    /// </summary>
    public static void UnlockAchievement(string id)
    {
        PlayGameServices.unlockAchievement(id);
    }

    public static void ShowAchievements()
    {
        PlayGameServices.showAchievements();
    }
}
