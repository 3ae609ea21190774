// Stand-in for the Fyber FairBid ads SDK: a requested ad is available at once; showing it reports shown and finished to the listener.
using System.Collections.Generic;

namespace Fyber
{
    public interface IInterstitialListener
    {
        void OnAvailable(string placementId);
        void OnShow(string placementId);
        void OnShowFailure(string placementId);
        void OnHide(string placementId);
    }

    public interface IRewardedListener
    {
        void OnAvailable(string placementId);
        void OnShow(string placementId);
        void OnShowFailure(string placementId);
        void OnCompletion(string placementId, bool userRewarded);
        void OnHide(string placementId);
    }

    public static class FairBid
    {
        public static void Start(string appId)
        {
            UnityEngine.Engine.Report("ads: started " + appId);
        }
    }

    // The placements of one ad format: a request makes a placement available, a show uses it up.
    class Placements
    {
        string format;
        HashSet<string> available = new HashSet<string>();

        public Placements(string format)
        {
            this.format = format;
        }

        public void Request(string placementId)
        {
            available.Add(placementId);
        }

        public bool IsAvailable(string placementId)
        {
            return available.Contains(placementId);
        }

        public bool Show(string placementId)
        {
            bool shown = available.Remove(placementId);
            UnityEngine.Engine.Report("ads: " + format + " " + placementId + (shown ? " shown and finished" : " not available"));
            return shown;
        }
    }

    public static class Interstitial
    {
        static IInterstitialListener listener;
        static Placements placements = new Placements("interstitial");

        public static void SetInterstitialListener(IInterstitialListener interstitialListener)
        {
            listener = interstitialListener;
        }

        public static void Request(string placementId)
        {
            // The placement becomes available at once and the listener hears of it within the same
            // call, whereas FairBid loads the ad over the network and calls OnAvailable later.
            placements.Request(placementId);
            listener?.OnAvailable(placementId);
        }

        public static bool IsAvailable(string placementId)
        {
            return placements.IsAvailable(placementId);
        }

        public static void Show(string placementId)
        {
            if (!placements.Show(placementId))
            {
                listener?.OnShowFailure(placementId);
                return;
            }
            listener?.OnShow(placementId);
            listener?.OnHide(placementId);
        }
    }

    public static class Rewarded
    {
        static IRewardedListener listener;
        static Placements placements = new Placements("rewarded");

        public static void SetRewardedListener(IRewardedListener rewardedListener)
        {
            listener = rewardedListener;
        }

        public static void Request(string placementId)
        {
            placements.Request(placementId);
            listener?.OnAvailable(placementId);
        }

        public static bool IsAvailable(string placementId)
        {
            return placements.IsAvailable(placementId);
        }

        public static void Show(string placementId)
        {
            if (!placements.Show(placementId))
            {
                listener?.OnShowFailure(placementId);
                return;
            }
            listener?.OnShow(placementId);
            // All three callbacks run before Show returns, and the user is always rewarded; in
            // FairBid they follow the user's viewing of the ad, and userRewarded can be false.
            listener?.OnCompletion(placementId, true);
            listener?.OnHide(placementId);
        }
    }

    public static class Banner
    {
        public static void Show(string placementId)
        {
            UnityEngine.Engine.Report("ads: banner " + placementId + " shown");
        }
    }
}
