// Stand-in for the maker's video ad wrapper RewardAd: no ad is ever ready.
using System;

public static class RewardAd
{
    public static bool IsAdInterstitialReward(string placement)
    {
        return false;
    }

    public static void ShowVideoAds(string placement, Action<bool> callback)
    {
        if (callback != null)
        {
            callback(false);
        }
    }
}
