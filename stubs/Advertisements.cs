// Stand-in for the Unity Ads service (UnityEngine.Advertisements, not Unity's code). No ad network here:
// Initialize marks the service ready, IsReady answers true once initialized, and Show plays no ad but
// calls the result callback with Finished.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        static bool initialized;

        public static void Initialize(string gameId)
        {
            initialized = true;
            Debug.Log("Ads initialized for " + gameId);
        }

        public static bool IsReady() { return initialized; }

        public static void Show(ShowOptions options)
        {
            Debug.Log("Ad shown");
            options.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
