/*
 * Records when each scheduled local notification is due, keeps those times in PlayerPrefs, and on
 * return to the app reports to analytics which notification most likely brought the player back.
 * RegisterNotification stores an id's due time and saves at once; Start reloads the saved times
 * and drops any already due. On resume, while isFirstStart is still set, the plugin's launch
 * callback supplies the id; otherwise the entry whose due time passed most recently is chosen.
 * Either way, every entry already due is then cancelled and removed, so it is not reported on a
 * later resume.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Assets.SimpleAndroidNotifications;
using Assets.SimpleAndroidNotifications.Internal;
using Assets.SimpleAndroidNotifications.Data;
using MobileGameFramework.Analytics;

public class NotificationTracker : MonoBehaviour
{
    #region Variables

    /// <summary>
    /// Static, so it is shared by all copies; Start clears it, after which resumes use the due-time
    /// search instead of the plugin callback.
    /// </summary>
    private static bool isFirstStart = true;
    /// <summary>
    /// Maps notification id to local due time. It is static so RegisterNotification works without
    /// an instance, and it is saved to PlayerPrefs after every change.
    /// </summary>
    private static Dictionary<int, DateTime> notificationTriggerDates= new Dictionary<int, DateTime>();

    #endregion

    #region Singletion

    private static NotificationTracker _instance { get; set; }    

    #endregion

    #region Unity Functions

    /// <summary>
    /// Reloading replaces the dictionary with the saved copy; because registrations save
    /// immediately, none are lost. Expired entries are then cancelled before the singleton check
    /// runs.
    /// </summary>
    private void Start()
    {
        isFirstStart = false;
        LoadData();
        ClearRegisteredNotifications();

        if (!_instance)
        {
            _instance = this;
        }

        if (_instance && _instance != this)
        {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);
    }


    /// <summary>
    /// Acts only on resume (isPaused false). Clearing afterwards removes every entry that is
    /// already due.
    /// </summary>
    void OnApplicationPause(bool isPaused)
    {
        if (!isPaused)
        {
            if (isFirstStart)
            {
                NotificationCallback notCallback = NotificationManager.GetNotificationCallback();
                if (notCallback != null)
                    TrackNotificationsEvent(notCallback.Data);
            }
            else
            {
                TrackLastFiredNotification();
            }

            ClearRegisteredNotifications();
        }
    }


    #endregion

    #region Public Functions
    /// <summary>
    /// Tracks the analytics event that belongs to the notification id
    /// </summary>
    /// <param name="id"></param>
    private void TrackNotificationsEvent(string id)
    {
        bool notifIsOn = true;
        if (PlayerPrefs.GetInt(PlayerPrefsKeys.OptionsNotificationsOn) == 0)
        {
            notifIsOn = false;
        }

        // Ids 0 to 10 each map to one event through the else-if chain and 100 is tested on its
        // own; any other id reports nothing.
        if (id == "0")
        {
            Debug.Log("Tracking Event: NOTIFICATION_COLLECT_BONUS");
            MGF.analytics.TrackEvent(AnalyticsHandlerAdjust.NOTIFICATION_COLLECT_BONUS);
        }
        else if (id == "1")
        {
            MGF.analytics.TrackEvent(AnalyticsHandlerAdjust.NOTIFICATION_24_HOURS);
            Debug.Log("Tracking Event: NOTIFICATION_24_HOURS");
        }
        else if (id == "2")
        {
            MGF.analytics.TrackEvent(AnalyticsHandlerAdjust.NOTIFICATION_48_HOURS);
            Debug.Log("Tracking Event: NOTIFICATION_48_HOURS");
        }
        else if (id == "3")
        {
            MGF.analytics.TrackEvent(AnalyticsHandlerAdjust.NOTIFICATION_72_HOURS);
            Debug.Log("Tracking Event: NOTIFICATION_72_HOURS");
        }
        else if (id == "4")
        {
            MGF.analytics.TrackEvent(AnalyticsHandlerAdjust.NOTIFICATION_1_WEEK);
            Debug.Log("Tracking Event: NOTIFICATION_1_WEEK");
        }
        else if (id == "5")
        {
            MGF.analytics.TrackEvent(AnalyticsHandlerAdjust.NOTIFICATION_2_WEEKS);
            Debug.Log("Tracking Event: NOTIFICATION_2_WEEKS");
        }
        else if (id == "6")
        {
            MGF.analytics.TrackEvent(AnalyticsHandlerAdjust.NOTIFICATION_3_WEEKS);
            Debug.Log("Tracking Event: NOTIFICATION_3_WEEKS");
        }
        else if (id == "7")
        {
            MGF.analytics.TrackEvent(AnalyticsHandlerAdjust.NOTIFICATION_4_WEEKS);
            Debug.Log("Tracking Event: NOTIFICATION_4_WEEKS");
        }
        else if (id == "8")
        {
            MGF.analytics.TrackEvent(AnalyticsHandlerAdjust.NOTIFICATION_3_VISITS_LEFT);
            Debug.Log("Tracking Event: NOTIFICATION_3_VISITS_LEFT");
        }
        else if (id == "9")
        {
            MGF.analytics.TrackEvent(AnalyticsHandlerAdjust.NOTIFICATION_2_VISITS_LEFT);
            Debug.Log("Tracking Event: NOTIFICATION_2_VISITS_LEFT");
        }
        else if (id == "10")
        {
            MGF.analytics.TrackEvent(AnalyticsHandlerAdjust.NOTIFICATION_1_VISIT_LEFT);
            Debug.Log("Tracking Event: NOTIFICATION_1_VISIT_LEFT");
        }

        if (id == "100")
        {
            Debug.Log("Tracking Event: NOTIFICATION_COLLECT_SPONSORSHIP");
            MGF.analytics.TrackEvent(AnalyticsHandlerAdjust.NOTIFICATION_COLLECT_SPONSORSHIP);
        }
    }

    /// <summary>
    /// Register notification id and delay time
    /// </summary>
    /// <param name="id">notification id</param>
    /// <param name="delay">time delay in seconds</param>
    public static void RegisterNotification(int id, int delay)
    {
        // Uses local time; re-registering an id overwrites its earlier due time instead of adding
        // a second entry. Example: delay 86400 registered at noon is due at noon the next day.
        DateTime triggerDate = DateTime.Now.AddSeconds(delay);
        if (notificationTriggerDates.ContainsKey(id))
        {
            notificationTriggerDates[id] = triggerDate;
        }
        else
        {
            notificationTriggerDates.Add(id, triggerDate);
        }
        SaveData();
    }

    private static void SaveData()
    {
        // Each entry is written as id$date followed by a semicolon, so two entries give
        // id$date;id$date;. The date is written in the sortable form, which LoadData reads back with
        // DateTime.Parse in any culture.
        string data = string.Empty;
        foreach (KeyValuePair<int, DateTime> entry in notificationTriggerDates)
        {
            data += entry.Key.ToString() + "$" + entry.Value.ToString("s") + ";";
        }
        PlayerPrefs.SetString(PlayerPrefsKeys.RegisteredNotifications, data);
    }

    private void LoadData()
    {
        // Rebuilding discards the in-memory entries first. Splitting on ';' leaves an empty last
        // piece after the trailing separator, and the empty-key check skips it.
        notificationTriggerDates = new Dictionary<int, DateTime>();
        if (PlayerPrefs.GetString(PlayerPrefsKeys.RegisteredNotifications) != string.Empty)
        {
            string[] allPrefsEntries = PlayerPrefs.GetString(PlayerPrefsKeys.RegisteredNotifications).Split(';');
            foreach (string entry in allPrefsEntries)
            {
                string[] entryInfo = entry.Split('$');
                if(entryInfo[0] != string.Empty)
                    notificationTriggerDates.Add(Int32.Parse(entryInfo[0]), DateTime.Parse(entryInfo[1]));
            }
        }
    }

    private void TrackLastFiredNotification() {

        Debug.Log("TrackLastFiredNotification");

        bool notifIsOn = true;
        if (PlayerPrefs.GetInt(PlayerPrefsKeys.OptionsNotificationsOn) == 0) {
            notifIsOn = false;
        }

        // A missing PlayerPrefs key reads as 0, so this runs only when notifications are on in the
        // options and a non-zero start count has been stored.
        if (notifIsOn && PlayerPrefs.GetInt(PlayerPrefsKeys.NumberOfStarts) != 0)
        {
            // Keeps the fired entry, meaning seconds until due is zero or less, with the largest
            // such value. Example: entries at -3600 and -60 pick the -60 one, and an entry at +30
            // is ignored. -1 means none passed.
            int lastFiredNotifID = -1;
            int lastFiredNotifSeconds = Int32.MinValue;
            foreach (KeyValuePair<int, DateTime> entry in notificationTriggerDates) {
                TimeSpan deltaTime = entry.Value - DateTime.Now;
                // Flooring counts an entry due within the next second as fired: 0.4 seconds ahead
                // floors to 0.
                int timeInSeconds = Mathf.FloorToInt((float)deltaTime.TotalSeconds);
                Debug.Log(entry.Key + ": " + timeInSeconds);
                if (timeInSeconds <= 0 && timeInSeconds > lastFiredNotifSeconds) {
                    lastFiredNotifSeconds = timeInSeconds;
                    lastFiredNotifID = entry.Key;
                }
            }

            if (lastFiredNotifID != -1)
                TrackNotificationsEvent(lastFiredNotifID.ToString());
        }
    }


    private void ClearRegisteredNotifications() {

        // Keys are collected first because removing from the dictionary while enumerating it would
        // throw.
        List<int> expiredIDs = new List<int>();
        foreach (KeyValuePair<int, DateTime> entry in notificationTriggerDates) {
            TimeSpan deltaTime = entry.Value - DateTime.Now;
            int timeInSeconds = Mathf.FloorToInt((float)deltaTime.TotalSeconds);
            if(timeInSeconds <= 0) {
                expiredIDs.Add(entry.Key);
            }
        }

        foreach(int expiredID in expiredIDs) {
            notificationTriggerDates.Remove(expiredID);
            // Each expired id is also cancelled with the notification plugin. The dictionary is
            // saved afterwards even when nothing was removed.
            NotificationManager.Cancel(expiredID);
        }

        expiredIDs.Clear();
        SaveData();
    }

    #endregion
}
