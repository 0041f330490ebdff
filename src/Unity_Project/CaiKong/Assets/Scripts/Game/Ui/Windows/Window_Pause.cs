/*
 * A pause screen that swaps the banner ad for a clue ad, unless all ads are removed, and sets the
 * game time scale to 0 while it is open; Close undoes both changes.
 */
using UnityEngine;

public class Window_Pause : WindowBase
{
    public RectTransform m_BgTrans;
    bool m_PreShowBanner;

    public override void Init(WindowName Name)
    {
        base.Init(Name);
        m_BgTrans.sizeDelta = UIRoot.Instance.m_FullScreenSize;
    }

    public override void Open()
    {
        base.Open();

        AdManager.Instance.HideBannerAd();
        if (!UIRoot.Instance.m_isRemoveAllAd) AdManager.Instance.ShowClueAd();
        // A scale of 0 freezes the game while the pause screen is up; Close sets it back to 1.
        GameManager.Instance.GameTimeScale(0);
    }

    public override void Close()
    {
        base.Close();
        AdManager.Instance.HideClueAd();
        if (!UIRoot.Instance.m_isRemoveAllAd) AdManager.Instance.ShowBannerAd();
        m_PreShowBanner = false;
        GameManager.Instance.GameTimeScale(1);
    }
}
