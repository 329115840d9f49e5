/*
 * One text entry: the ID used for lookup and its value on each platform; the editor uses
 * stringIOS.
 */
using UnityEngine;

namespace MobileGameFramework.PlatformString
{
    [System.Serializable]
    public class PlatformStringData
    {
        public string id;
        public string stringIOS;
        public string stringAndroid;
        public string stringFireOS;
    }
}
