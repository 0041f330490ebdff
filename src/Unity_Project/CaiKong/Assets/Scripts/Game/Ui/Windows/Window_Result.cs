/*
 * The end-of-level screen, with success and failure variants. When it opens it collapses other
 * overlays, shows a clue ad, reports the result to the SDK and analytics, and plays the matching
 * tweens. Close rewinds every tween so the next Open starts from the initial poses. The buttons
 * lead home, restart the level, go to the next level, or open the hint window.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class Window_Result : WindowBase
{
    public Image m_OverImage;
    public GameObject m_SuccessGo;
    public GameObject m_FailedGo;
    public RectTransform m_BgTrans;
    public RectTransform m_FailedTextTrans;
    public RectTransform m_SuccessTextTrans;
    public RectTransform m_SuccessTrans;
    public RectTransform m_FailedTrans;

    Sequence m_FailedTweener;

    public override void Init(WindowName Name)
    {
        base.Init(Name);
        m_SuccessTextTrans.DOAnchorPosY(300, 0.5f).SetEase(Ease.OutFlash).SetAutoKill(false).Pause();
        // SetLoops(-1) makes the spin repeat without end, one full turn every 3 s, until Close
        // rewinds it.
        m_SuccessTrans.DORotate(new Vector3(0, 0, -360), 3f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1).SetAutoKill(false).Pause();

        // Insert at 0 makes the failed panel's 1 s slide run alongside the 0.5 s text slide.
        m_FailedTweener = DOTween.Sequence().Append(m_FailedTextTrans.DOAnchorPosY(300, 0.5f).SetEase(Ease.OutFlash)).Insert(0,m_FailedTrans.DOAnchorPosY(0,1)).SetAutoKill(false).Pause();
    }

    /// <summary>
    /// This is a new overload rather than an override, so the caller must pass the outcome.
    /// </summary>
    public void Open(bool isSuccess)
    {
        // Tips, ad-removal and the common menu are put away first so they do not overlap the
        // result.
        WindowManager.Instance.CloseWindow(WindowName.Window_Tips);
        WindowManager.Instance.CloseWindow(WindowName.Window_AdRemove);
        WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).Btn_OtherClose();

        if (!UIRoot.Instance.m_isRemoveAllAd) AdManager.Instance.ShowClueAd();

        m_SuccessTextTrans.gameObject.SetActive(false);
        m_FailedTextTrans.gameObject.SetActive(false);

        if (isSuccess)
        {
            // Levels are reported as 1-based numbers, so enum value 0 is sent as "1".
            ASCSDKInterface.Instance.FinishLevel(((int)MissionManager.Instance.m_MissionNow.m_MissionName + 1).ToString());
            TDGAMission.OnCompleted(((int)(MissionManager.Instance.m_MissionNow.m_MissionName + 1)).ToString());
            m_SuccessTextTrans.gameObject.SetActive(true);
            WindowManager.Instance.GetWindow<Window_Start>(WindowName.Window_Start).UnLockMission();
            m_SuccessGo.SetActive(true);
            m_FailedGo.SetActive(false);
            m_SuccessTextTrans.DORestart();
            m_SuccessTrans.DORestart();

            MissionName nextName = MissionManager.Instance.m_MissionNow.m_MissionName + 1;
            // Past the last defined mission, ToString of the incremented value gives a number
            // rather than a name, so IsDefined returns false and the image is hidden.
            if (System.Enum.IsDefined(typeof(MissionName), nextName.ToString()))
            {
                m_OverImage.SetActive(true);
            }
            else
            {
                m_OverImage.SetActive(false);
            }
        }
        else
        {
            ASCSDKInterface.Instance.FailLevel(((int)MissionManager.Instance.m_MissionNow.m_MissionName + 1).ToString());
            TDGAMission.OnFailed(((int)(MissionManager.Instance.m_MissionNow.m_MissionName + 1)).ToString(),"Failed");
            m_FailedTextTrans.gameObject.SetActive(true);
            m_FailedGo.SetActive(true);
            m_SuccessGo.SetActive(false);
            m_FailedTweener.Restart();
        }
    }

    public override void Close()
    {
        // Rewinding before base.Close returns the texts and panels to their start positions for
        // the next Open.
        AdManager.Instance.HideClueAd();
        m_SuccessTextTrans.DORewind();
        m_SuccessTrans.DORewind();
        m_FailedTweener.Rewind();
        base.Close();
    }

    public void Btn_Home()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_button);
        GameManager.Instance.BackToStart();
        Close();
    }

    public void Btn_Restart()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_button);
        GameManager.Instance.GoTo(MissionManager.Instance.m_MissionNow.m_MissionName);
        Close();
    }

    public void Btn_Next()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_button);
        GameManager.Instance.GoNext();
        Close();
    }

    public void Btn_Over()
    {
        GameManager.Instance.BackToStart();
        Close();
        // Back on the start screen, the mission list is paged forward by one and the ad-removal
        // window is opened.
        WindowManager.Instance.GetWindow<Window_Start>(WindowName.Window_Start).Btn_NextPrePage(1);
        WindowManager.Instance.OpenWindow<Window_AdRemove>(WindowName.Window_AdRemove);
    }

    public void Btn_GetHint()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_button);
        // The clue ad is hidden before the hint window opens, and Btn_GetHint does not show it
        // again.
        AdManager.Instance.HideClueAd();
        WindowManager.Instance.OpenWindow<Window_ShowTip>(WindowName.Window_ShowTip);
    }
}
