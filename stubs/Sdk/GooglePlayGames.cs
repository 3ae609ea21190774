// Stand-in for the Google Play Games plugin (and its Play services wrappers): the platform is Unity's Local one,
// so sign-in gives the local player; achievements and scores are kept and events reported.
using System;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Events;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : Local, IEventsClient
    {
        static PlayGamesPlatform instance;

        public static PlayGamesPlatform Instance
        {
            get { return instance ?? (instance = new PlayGamesPlatform()); }
        }

        // the configuration has no settings here
        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
        }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public IEventsClient Events
        {
            get { return this; }
        }

        public void Authenticate(Action<bool> callback, bool silent)
        {
            localUser.Authenticate(callback);
        }

        public void SignOut()
        {
            user.authenticated = false;
            Engine.Report("social: signed out");
        }

        public void ShowLeaderboardUI(string leaderboardId)
        {
            ShowLeaderboardUI();
        }

        public void IncrementEvent(string eventId, uint stepsToIncrement)
        {
            if (!user.authenticated)
                return;
            Engine.Report("social: event " + eventId + " +" + stepsToIncrement);
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public struct PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration();
            }
        }
    }

    // Named by src/GooglePlayGames/IClientImpl.cs only.
    public enum CommonStatusCodes
    {
    }

    public class PlayerStats
    {
    }
}

namespace GooglePlayGames.BasicApi.Events
{
    public interface IEventsClient
    {
        void IncrementEvent(string eventId, uint stepsToIncrement);
    }
}

namespace GooglePlayGames.Native.PInvoke
{
    // Named by src/GooglePlayGames/IClientImpl.cs only.
    public class PlatformConfiguration
    {
    }
}

// The Play services wrappers named by src/Com/Google/Android/Gms/*; no Java side runs here.
namespace Com.Google.Android.Gms.Common.Api
{
    public class Status
    {
    }

    public class GoogleApiClient
    {
    }

    public class PendingResult<R>
    {
    }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public class Stats_LoadPlayerStatsResultObject
    {
    }
}
