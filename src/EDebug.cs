/*
 * Static logging helpers that check Application.isEditor, so warnings are written only inside the
 * editor.
 */
using UnityEngine;

public class EDebug : MonoBehaviour
{
    public static void Log(string msg)
    {
        if (Application.isEditor)
        {
        }
    }

    public static void LogWarning(string msg)
    {
        if (Application.isEditor)
        {
            Debug.LogWarning(msg);
        }
    }
}
