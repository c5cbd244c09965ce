// Stand-in for the ad SDK (namespace Together): it records what it is asked; no ad network is
// reached; a shown ad is written on standard error, where the real one would cover the screen.
// An ad can be shown once the SDK is initialized and an ad preloaded.
using System.Collections.Generic;

namespace Together
{
    public static class TGSDK
    {
        public static bool Initialized { get; private set; }
        public static bool Preloaded { get; private set; }
        /// <summary>The ad scenes shown, oldest first.</summary>
        public static readonly List<string> AdsShown = new List<string>();

        public static void Initialize(string appId) => Initialized = true;
        public static void PreloadAd() => Preloaded = true;
        public static bool CouldShowAd(string sceneId) => Initialized && Preloaded;
        public static void ShowAd(string sceneId)
        {
            AdsShown.Add(sceneId);
            System.Console.Error.WriteLine("ad shown: " + sceneId);
        }
    }
}
