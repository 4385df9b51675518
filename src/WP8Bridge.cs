/*
 * Passes messages and quit requests on to the subscribers of its static events; when nothing is
 * subscribed, ShowMessage and ShowQuitConfirmation raise nothing.
 */
using UnityEngine;

public class WP8Bridge
{
    public static event System.Action<string> OnShowMessage;
    public static event System.Action OnShowQuitConfirm;

    public static void ShowQuitConfirmation()
    {
        if (OnShowQuitConfirm != null)
            OnShowQuitConfirm();
    }

    public static void ShowMessage(string msg)
    {
        EDebug.Log("MessageBox : " + msg);
        if (OnShowMessage != null)
            OnShowMessage(msg);
    }

    public static void NoInternetConnectivity() {
        ShowMessage ("Network not available!");
    }
}
