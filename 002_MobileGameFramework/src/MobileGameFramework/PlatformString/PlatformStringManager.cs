/*
 * Singleton that resolves per-platform text by ID. Init keeps only the current platform's value
 * for each configured entry, with the editor taking the iOS text, and GetString then looks it up.
 * Init must run before GetString.
 */
using UnityEngine;
using System.Collections.Generic;

namespace MobileGameFramework.PlatformString
{
    public class PlatformStringManager
    {
        Dictionary<string, string> stringsInConfiguration;
        Dictionary<string, string> platformStrings;

        private PlatformStringManager() {}

        public static PlatformStringManager instance { get { return _instance; } }
        private static readonly PlatformStringManager _instance = new PlatformStringManager();

        public void Init(PlatformStringConfiguration configuration)
        {
            platformStrings = new Dictionary<string, string>();
            stringsInConfiguration = new Dictionary<string, string>();

            foreach (PlatformStringData stringData in configuration.stringData)
            {
                // Scratch table filled and cleared for each entry; without Clear the next entry's
                // Add would throw. A duplicate ID makes the outer Add throw.
                stringsInConfiguration.Add(CurrentPlatform.IOS, stringData.stringIOS);
                stringsInConfiguration.Add(CurrentPlatform.ANDROID, stringData.stringAndroid);
                stringsInConfiguration.Add(CurrentPlatform.FIREOS, stringData.stringFireOS);
                stringsInConfiguration.Add(CurrentPlatform.EDITOR, stringData.stringIOS);

                // Example: id "rate", stringIOS "Rate on App Store", stringAndroid "Rate on Play"
                // gives "rate" → "Rate on Play" on Android.
                platformStrings.Add(stringData.id, stringsInConfiguration[CurrentPlatform.instance.platform]);
                stringsInConfiguration.Clear();
            }
        }

        public string GetString(string stringID)
        {
            // An unknown ID throws ArgumentException instead of returning null or an empty string.
            if (platformStrings.ContainsKey(stringID) == false)
            {
                throw new System.ArgumentException("stringID " + stringID + " not found. Check PlatformStringConfiguration.", "stringID");
            }

			return platformStrings[stringID];
        }
    }
}
