/*
 * Keeps one persistent instance across scene loads. On start it clears pending notifications; on
 * quit it schedules one of two reminder notifications, ids 12 or 13, chosen at random.
 */
using UnityEngine;

public class NotificationOffline : MonoBehaviour
{

    public static NotificationOffline notificationOffline;

    void Awake()
    {
        // The first instance survives scene loads; a later copy, for example from reloading this
        // scene, destroys itself.
        if (notificationOffline == null)
        {
            DontDestroyOnLoad(gameObject);
            notificationOffline = this;
        }
        else if (notificationOffline != this)
        {
            Destroy(gameObject);
        }
    }

    // Use this for initialization
    void Start()
    {
        //cancel all before scheduling again
        EtceteraAndroid.cancelAllNotifications();

        // The ids match the two notifications scheduled in OnApplicationQuit.
        EtceteraAndroid.cancelNotification(12);
        EtceteraAndroid.cancelNotification(13);
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnApplicationQuit()
    {

        // Range(0, 10) returns integers 0–9, so values 0–4 pick id 12 and 5–9 pick id 13, an even
        // chance.
        if (Random.Range(0, 10) < 5)
        {
            EtceteraAndroid.scheduleNotification(172800, "My High School Fashio Blog", "The blog needs to be updated. Come soon!", "ticker text", "extra data", 12);
        }
        else
            EtceteraAndroid.scheduleNotification(172800, "mhsfb", "Blog fans await a new post. Hurry!", "ticker text", "extra data", 13);
    }
}
