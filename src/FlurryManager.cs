/*
 * Keeps one persistent object that starts a Flurry analytics session when it is enabled and marks
 * the session stopped when it is disabled, plus static helpers that send events. sessionRunning is
 * shared static state: OnEnable calls Init only while it is false, and OnDisable clears it so the
 * next enable starts a new session.
 */
using UnityEngine;
using System.Collections.Generic;

public class FlurryManager : MonoBehaviour
{
    private static FlurryManager _instance = null;
    public static bool sessionRunning = false;

    void Awake()
    {
    	if (!_instance)
    	{
    		DontDestroyOnLoad(gameObject);
    		_instance = this;
    	}
    	else
    	{
    		DestroyImmediate(gameObject);
    	}
    }

	void OnEnable()
	{
		if (!sessionRunning)
			Init ();
	}

	void OnDisable()
	{
		sessionRunning = false;
	}

    public static void Init()
    {
        FlurryAndroid.onStartSession(GameConstants.FLURRY_ID, false, false);
        FlurryAndroid.setLogEnabled(false);

        sessionRunning = true;
        
        if (Application.isEditor)
        {
            EDebug.Log("Flurry Init");
        }
    }

    public static void LogEvent(string eventId)
    {
        FlurryAndroid.logEvent(eventId);
        if (Application.isEditor)
        {
            EDebug.Log("Flurry LogEvent : " + eventId);
        }
    }

    public static void LogEvent(string eventId,Dictionary<string,string> parameters)
    {
        FlurryAndroid.logEvent(eventId,parameters);
        if (Application.isEditor )
        {
            string p = "Flurry LogEvent : " + eventId;
            // Each parameter is added as a new "key : value" line to the single editor log
            // message; parameters must not be null, because the foreach over a null dictionary
            // throws.
            foreach (KeyValuePair<string, string> pair in parameters)
            {
                p += "\n" + pair.Key + " : " + pair.Value;
            }
            EDebug.Log(p);
        }
    }
}
