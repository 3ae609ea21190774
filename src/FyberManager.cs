using UnityEngine;
using Fyber;

// Fyber ads: a rewarded video whose completion pays GameController.showingAds, interstitials and a banner.
public class FyberManager : MonoBehaviour, IRewardedListener, IInterstitialListener
{
    // Ids of the game's Fyber app and placements, set in the scene.
    public string appId;
    public string rewardedPlacement;
    public string interstitialPlacement;
    public string bannerPlacement;

    GameController gc;

    void Awake()
    {
        gc = GameObject.Find("GameController").GetComponent<GameController>();
    }

    void Start()
    {
        FairBid.Start(appId);
        Rewarded.SetRewardedListener(this);
        Interstitial.SetInterstitialListener(this);
        request();
    }

    // Ads not ready yet are requested, so the next show has one.
    void request()
    {
        if (!Rewarded.IsAvailable(rewardedPlacement))
        {
            Rewarded.Request(rewardedPlacement);
        }
        if (!Interstitial.IsAvailable(interstitialPlacement))
        {
            Interstitial.Request(interstitialPlacement);
        }
    }

    public void ShowRewardedVideo()
    {
        Rewarded.Show(rewardedPlacement);
    }

    public void ShowInterstitial()
    {
        Interstitial.Show(interstitialPlacement);
    }

    public void ShowBanner()
    {
        Banner.Show(bannerPlacement);
    }

    public void OnAvailable(string placementId)
    {
    }

    public void OnShow(string placementId)
    {
    }

    public void OnCompletion(string placementId, bool userRewarded)
    {
        if (userRewarded)
        {
            gc.showingAds();
        }
    }

    public void OnShowFailure(string placementId)
    {
        request();
    }

    public void OnHide(string placementId)
    {
        request();
    }
}
