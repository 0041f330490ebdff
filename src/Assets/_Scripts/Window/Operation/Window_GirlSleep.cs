/*
 * Full-screen background that fades to black one second after each Open, then closes and opens
 * Window_Result with Open(false). A background click skips to that end at once.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class Window_GirlSleep : WindowBase
{
    public Image m_Bg;
    public override void Init(WindowName Name)
    {
        base.Init(Name);
        m_Bg.rectTransform.sizeDelta = UIRoot.Instance.m_FullScreenSize;
        // Built once, paused and not auto-killed, so Open can restart it, delay included, each
        // time.
        m_Bg.DOColor(Color.black, 1).SetDelay(1).SetAutoKill(false).Pause().OnComplete(() =>
        {
            Close();
            WindowManager.Instance.OpenWindow<Window_Result>(WindowName.Window_Result).Open(false);
        });
    }
    public override void Open()
    {
        base.Open();
        m_Bg.DORestart(true);
        UIRoot.Instance.m_InputMask.raycastTarget = false;
        AdManager.Instance.HideBannerAd();
    }

    public void Btn_BgClick()
    {
        m_Bg.DOComplete();
    }
}
