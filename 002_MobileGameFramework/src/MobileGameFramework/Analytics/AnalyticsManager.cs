/*
 * Sends analytics events to one provider chosen at startup. The shared AnalyticsManager instance
 * must get Init first: Init builds a factory for each provider, creates the handler named by an
 * AnalyticsConfiguration component and passes that configuration to it. Each TrackEvent overload
 * rejects an empty event ID and forwards the call to that handler.
 */
using System;
using System.Collections.Generic;
using MobileGameFramework.Analytics;
using UnityEngine;

namespace MobileGameFramework.Analytics
{
    public class AnalyticsManager
    {
        /// <summary>
        /// Created with the class; the private constructor keeps this the only instance.
        /// </summary>
        private static readonly AnalyticsManager _instance = new AnalyticsManager();

        public static AnalyticsManager instance
        {
            get { return _instance; }
        }

        private Dictionary<AnalyticsProvider.ServiceProvider, Func<IAnalyticsHandler>> handler;

        /// <summary>
        /// Null until Init runs, so calling TrackEvent before Init throws a NullReferenceException.
        /// </summary>
        private IAnalyticsHandler analyticsHandler;

        private AnalyticsManager() { }

        public void Init(AnalyticsConfiguration configuration)
        {
            handler = new Dictionary<AnalyticsProvider.ServiceProvider, Func<IAnalyticsHandler>>();
            handler.Add(AnalyticsProvider.ServiceProvider.UnityAnalytics, HandlerCreator<AnalyticsHandlerUnityAnalytics>.Create);
            handler.Add(AnalyticsProvider.ServiceProvider.GameAnalytics, HandlerCreator<AnalyticsHandlerGameAnalytics>.Create);
            handler.Add(AnalyticsProvider.ServiceProvider.Adjust, HandlerCreator<AnalyticsHandlerAdjust>.Create);
            handler.Add(AnalyticsProvider.ServiceProvider.Debug, HandlerCreator<AnalyticsHandlerDebug>.Create);
            // A provider without an entry here, such as an out-of-range enum value cast in, throws
            // KeyNotFoundException before any handler is set.
            analyticsHandler = handler[configuration.serviceProvider]();
            analyticsHandler.Init(configuration);
        }

        public void TrackEvent(string eventID)
        {
            // Only the empty string is rejected; a null eventID passes this check and reaches the
            // handler.
            if (eventID == string.Empty) throw new ArgumentException("eventID must not be an empty string", "eventID");
            // Only this overload writes the event to the Unity console.
            Debug.Log("TRACK EVENT: " + eventID);
            analyticsHandler.TrackEvent(eventID);
        }

        public void TrackEvent(string eventID, float value)
        {
            if (eventID == string.Empty) throw new ArgumentException("eventID must not be an empty string", "eventID");
            analyticsHandler.TrackEvent(eventID, value);
        }

        public void TrackEvent(string eventID, int value)
        {
            if (eventID == string.Empty) throw new ArgumentException("eventID must not be an empty string", "eventID");
            analyticsHandler.TrackEvent(eventID, value);
        }
    }

    /// <summary>
    /// Inspector component whose serviceProvider picks the handler in Init; the headers group the
    /// provider-specific objects.
    /// </summary>
    public class AnalyticsConfiguration : MonoBehaviour
    {
        public AnalyticsProvider.ServiceProvider serviceProvider;
        [Header("Game Analytics Configurations")]
        public GameObject gameAnalyticsObject;
        [Header("Adjust Configurations")]
        public GameObject adjustObject;
    }

    [System.Serializable]
    public class AnalyticsProvider
    {
        public enum ServiceProvider
        {
            UnityAnalytics,
            GameAnalytics,
            Adjust,
            Debug
        }
    }

    [System.Serializable]
    public class GameAnalyticsKeys
    {
        public string gameKey;
        public string secretKey;
    }
}
