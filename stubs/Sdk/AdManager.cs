// Stand-in for the ad SDK's AdManager (banner, interstitial, rewarded and "clue" ads): shows no ad; a rewarded ad reports as watched.
using System;

public class AdManager
{
    private static AdManager m_Instance;

    public static AdManager Instance
    {
        get
        {
            if (m_Instance == null) m_Instance = new AdManager();
            return m_Instance;
        }
    }

    public void Init() { }

    public void ShowBannerAd() { }

    public void HideBannerAd() { }

    public void ShowInterstitialAd_WaitTime(bool waitTime) { }

    /// <summary>Reports the rewarded ad as watched, at once.</summary>
    public void ShowRewardAd(Action<bool> callBack)
    {
        if (callBack != null) callBack(true);
    }

    public void ShowClueAd() { }

    public void HideClueAd() { }
}
