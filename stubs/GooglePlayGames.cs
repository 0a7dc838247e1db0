// Stand-in for the Google Play Games sign-in service (GooglePlayGames, GooglePlayGames.BasicApi) and Unity's
// Social API (not their code). This device has no Google account: sign-in and achievement reports answer false,
// unless a test puts an account on the device with PlayGamesPlatform.SetDeviceAccount.
using System;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        string userName { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
    }
}

namespace UnityEngine
{
    public static class Social
    {
        /// <summary>
        /// Here the Play Games platform is active from the start, while in Unity Social.Active
        /// holds a default platform until PlayGamesPlatform.Activate replaces it.
        /// </summary>
        public static ISocialPlatform Active = GooglePlayGames.PlayGamesPlatform.Instance;
        public static ILocalUser localUser { get { return Active.localUser; } }
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Active.ReportProgress(achievementID, progress, callback);
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesLocalUser : ILocalUser
    {
        public bool authenticated { get; internal set; }
        public string userName { get; internal set; } = "";

        public void Authenticate(Action<bool> callback)
        {
            authenticated = PlayGamesPlatform.deviceAccount != null;
            userName = authenticated ? PlayGamesPlatform.deviceAccount : "";
            callback(authenticated);
        }
    }

    public class PlayGamesPlatform : ISocialPlatform
    {
        internal static string deviceAccount;
        static PlayGamesClientConfiguration configuration;
        public static bool DebugLogEnabled;
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();
        readonly PlayGamesLocalUser user = new PlayGamesLocalUser();

        // For tests only: a Google account on the device, which sign-in then finds.
        public static void SetDeviceAccount(string name) { deviceAccount = name; }

        public static void InitializeInstance(PlayGamesClientConfiguration config) { configuration = config; }

        public static PlayGamesPlatform Activate()
        {
            UnityEngine.Social.Active = Instance;
            if (DebugLogEnabled) UnityEngine.Debug.Log("GPGS activated" + (configuration != null ? " with its configuration" : ""));
            return Instance;
        }

        public ILocalUser localUser { get { return user; } }

        public void SignOut()
        {
            user.authenticated = false;
            user.userName = "";
            if (DebugLogEnabled) UnityEngine.Debug.Log("GPGS signed out");
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            // Achievement ID and progress are ignored; the answer is only whether the user is
            // signed in, where the real platform sends the report to its service.
            callback(user.authenticated);
        }
    }
}
