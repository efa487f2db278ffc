// Stand-ins (not the real packages' code) for the Unity Ads service, which cannot be reached here,
// and for the Standard Assets that the game uses: the bloom image effect, whose drawing is the
// renderer's work, and the on-screen stick's axes, which the host sets.
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        /// <summary>No ad service here: never ready.</summary>
        public static bool IsReady() => false;
        public static void Show() { }
    }
}

namespace UnityStandardAssets.ImageEffects
{
    public class BloomAndFlares : MonoBehaviour { }
}

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static float GetAxis(string name) => axes.TryGetValue(name, out float v) ? v : 0;
    }
}
