/*
 * A modal confirm dialog that slides in on open and reuses one panel for several messages, showing
 * either a single OK button or a Yes/No pair. Each Show method sets the title and content, picks a
 * layout through OpenCWOk or OpenCWYesNo, and then stores the callbacks. Both buttons close the
 * dialog and then run whatever callback is stored for them.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class Window_CW : WindowBase
{
    public Text m_CWTitleText;
    public Text m_CWContent;
    public Text m_CWOKText;
    public Text m_CWYesText;
    public Text m_CWNoText;
    public GameObject m_CWYNGo;
    public GameObject m_CWOkGo;
    public RectTransform m_MaskTrans;
    public RectTransform m_TweenTrans;

    Action m_YesCallback;
    Action m_CancelCallback;

    public override void Init(WindowName Name)
    {
        base.Init(Name);

        m_MaskTrans.sizeDelta = UIRoot.Instance.m_FullScreenSize;
        // The tween is paused and kept alive rather than auto-killed, so Open can replay it from
        // the start each time the dialog appears.
        m_TweenTrans.DOAnchorPosY(0, 0.25f).SetAutoKill(false).Pause();
    }

    public override void Open()
    {
        base.Open();
        m_TweenTrans.DORestart();
    }

    public void Btn_CWYes()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_button);
        // The dialog is closed before the callback runs, so the callback sees the dialog already
        // closed.
        Close();

        if (m_YesCallback != null) m_YesCallback();
    }

    public void Btn_CWCancel()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_button);
        Close();

        if (m_CancelCallback != null) m_CancelCallback();
    }

    private void OpenCWOk()
    {
        m_CWOKText.SetText(TextID.BtnYes);
        m_CWOkGo.SetActive(true);
        m_CWYNGo.SetActive(false);

        // Both callbacks are cleared here, so each Show method has to assign its callbacks after
        // calling this and not before; ShowConnectionFailed assigns none, so OK only closes.
        m_YesCallback = m_CancelCallback = null;
    }

    private void OpenCWYesNo()
    {
        m_CWYesText.SetText(TextID.BtnYes);
        m_CWNoText.SetText(TextID.BtnCancel);
        m_CWOkGo.SetActive(false);
        m_CWYNGo.SetActive(true);

        m_YesCallback = m_CancelCallback = null;
    }

    public void ShowConnectionFailed()
    {
        m_CWTitleText.SetText(TextID.ConnectionFailedTitle);
        m_CWContent.SetText(TextID.ConnectionFailedContent);
        UIRoot.Instance.CloseLoading(false);

        OpenCWOk();
    }

    public void ShowCongratulation(Action SelectFinishCallBack)
    {
        m_CWTitleText.SetText(TextID.CongratulationTitle);
        m_CWContent.SetText(TextID.CongratulationContent);
        OpenCWYesNo();
        // This overrides the BtnYes label that OpenCWYesNo just set, so it must come after that
        // call.
        m_CWYesText.SetText(TextID.BtnTip);

        // Cancel runs BackToStart first and then SelectFinishCallBack. Because OpenCWYesNo left
        // the Yes callback null, the next line makes Yes run the same chain, so both buttons act
        // alike.
        m_CancelCallback = () => { GameManager.Instance.BackToStart(); };

        m_CancelCallback += SelectFinishCallBack;

        m_YesCallback += m_CancelCallback;
    }


    public void ShowADConfirm(Action CancelCallBack = null)
    {
        m_CWTitleText.SetText(TextID.TrapedTitle);
        m_CWContent.SetText(TextID.AdRewardGold);
        OpenCWYesNo();

        m_YesCallback = () =>
        {
            // The hint flag is set and the open tip window refreshes only when the ad reports
            // success; on failure nothing changes.
            AdManager.Instance.ShowRewardAd((bool isSc) =>
            {
                if (isSc)
                {
                    GameDataManager.IsGetTip = true;
                    WindowManager.Instance.GetWindow<Window_ShowTip>(WindowName.Window_ShowTip).UpdateHint();
                }
            });
        };

        m_CancelCallback = CancelCallBack;
    }

    public void ShowAppraiseConfirm(Action CancelFinishCallBack = null)
    {
        m_CWTitleText.SetText(TextID.TrapedTitle);
        m_CWContent.SetText(TextID.ApriseContent);
        OpenCWYesNo();

        m_YesCallback = () =>
        {
            Application.OpenURL(AppConst.AppraiseUrl);
            // Both flags are set as soon as the link is opened, with no check of what the user did
            // there.
            GameDataManager.IsGetTip = GameDataManager.IsApprise = true;
            WindowManager.Instance.GetWindow<Window_ShowTip>(WindowName.Window_ShowTip).UpdateHint();
        };

        m_CancelCallback = CancelFinishCallBack;
    }

    public void ShowAdNotReady(Action YesCallBack)
    {
        m_CWTitleText.text = string.Empty;
        m_CWContent.text = "广告尚未就绪，请稍后再试！";
        OpenCWOk();

        // This runs after OpenCWOk, which would otherwise clear it.
        m_YesCallback = YesCallBack;
    }
}
