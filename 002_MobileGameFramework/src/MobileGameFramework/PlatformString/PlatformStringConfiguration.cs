/*
 * Inspector component listing the entries that PlatformStringManager resolves for the current
 * platform.
 */
using UnityEngine;

namespace MobileGameFramework.PlatformString
{
    public class PlatformStringConfiguration : MonoBehaviour
    {
        public PlatformStringData[] stringData;
    }
}
