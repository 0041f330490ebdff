/*
 * Holds the root canvas's shared overlays (input mask, loading and black screen, floating hint,
 * pop panel) and drives them with DOTween tweens. Init builds these tweens once, keeps them with
 * SetAutoKill(false), and the other methods later restart, rewind or reverse them. Init also fits
 * the canvas scaler to the screen's aspect, records the scale and size used for full-screen
 * layers, and starts the ad manager and an analytics account. The single image m_LoadingBg serves
 * as both the loading mask and the black fade, so the loading and black methods share its color
 * and raycast state.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIRoot : MonoBehaviour
{
    /// <summary>
    /// Set in Init rather than Awake, so any code that reads Instance needs Init to have run first.
    /// </summary>
    public static UIRoot Instance { get; private set; }
    /// <summary>
    /// 输入遮罩
    /// </summary>
    public Image m_InputMask;
    /// <summary>
    /// 遮罩背景
    /// </summary>
    public Image m_LoadingBg;
    /// <summary>
    /// 加载进度条
    /// </summary>
    public Image m_LoadingSign;
    /// <summary>
    /// 浮动提示背景
    /// </summary>
    public Image m_FloatingBg;

    public Image m_TopMaskBg;

    /// <summary>
    /// 广告遮罩
    /// </summary>
    public Image m_AdMask;
    /// <summary>
    /// 浮动提示文本
    /// </summary>
    public Text m_FloatingText;
    /// <summary>
    /// 顶部文本
    /// </summary>
    public Text m_TopText;
    /// <summary>
    /// 窗口面板
    /// </summary>
    public RectTransform m_MissionPanel;
    /// <summary>
    /// 窗口面板
    /// </summary>
    public RectTransform[] m_WindowPanels;
    /// <summary>
    /// 根画布的光线投射组件
    /// </summary>
    public GraphicRaycaster m_GraphicRaycast;
    /// <summary>
    /// Pop的关闭遮罩
    /// </summary>
    public Image m_PopCloseMask;
    /// <summary>
    /// Pop面板
    /// </summary>
    public RectTransform m_PopPanel;
    /// <summary>
    /// Pop面板的缩放节点
    /// </summary>
    public RectTransform m_PopScaleTrans;
    /// <summary>
    /// Pop的裁剪遮罩
    /// </summary>
    private RectMask2D m_PopCutOutMask;
    /// <summary>
    /// 浮动提示的节点
    /// </summary>
    private RectTransform m_FloatingTrans;
    /// <summary>
    /// 加载图标旋转动画
    /// </summary>
    private Tweener m_LoadingSignTweener;
    /// <summary>
    /// 关闭加载动画（渐隐）
    /// </summary>
    private Tweener m_CloseLoadingTweener;

    /// <summary>
    /// 掉转黑幕动画（渐隐）
    /// </summary>
    private Tweener m_CloseBlackTweener;
    /// <summary>
    /// Pop面板的缩放动画
    /// </summary>
    private Tweener m_PopScaleTweener;
    /// <summary>
    /// 浮动提示的动画
    /// </summary>
    private Sequence m_FloatingTweener;

    /// <summary>
    /// 画布
    /// </summary>
    public Canvas m_Canvas { get; private set; }
    /// <summary>
    /// 宽屏等比例缩放
    /// </summary>
    internal Vector3 m_FullScreenScale;

    internal Vector2 m_FullScreenSize;

    /// <summary>
    /// True when the screen is taller than about 16:9, that is, when height/width exceeds 1.779 (a
    /// 1080x2340 screen gives 2.17).
    /// </summary>
    public bool m_is16Or9;

    public bool m_isRemoveAllAd;

    public TDGAAccount m_account;

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {

        Instance = this;
        m_isRemoveAllAd=false;
        m_Canvas = GetComponent<Canvas>();
        m_FloatingTrans = m_FloatingBg.rectTransform;
        m_PopCutOutMask = m_PopPanel.GetComponent<RectMask2D>();
        CanvasScaler cs = GetComponent<CanvasScaler>();
        float fCanvasScale = cs.referenceResolution.x / cs.referenceResolution.y;
        float fRealScale = (float)Screen.width / Screen.height;

        #region 宽屏适配
        Debug.Log("Screen.width"+Screen.width+"Screen.height"+Screen.height);
        if((float)Screen.height/Screen.width>1.779)
        {
            m_is16Or9=true;
        }
        // A screen with a narrower ratio than the reference matches width and keeps the reference
        // size; any other screen matches height. For example, a 640x1136 reference (0.5634) and a
        // 1080x1920 screen (0.5625) take the width branch.
        if (fCanvasScale > fRealScale)
        {
            cs.matchWidthOrHeight = 0;
            m_FullScreenScale = Vector3.one;
            m_FullScreenSize = cs.referenceResolution;
        }
        else
        {
            cs.matchWidthOrHeight = 1;
            // fy cancels out: Screen.height / (1136 * Screen.height / 1136) is 1 up to float
            // rounding, so fScale is about 1 and the full-screen size is about 640x1136.
            float fy = Screen.height / 1136f;
            float fScale = Screen.height / (1136 * fy);
            m_FullScreenScale = new Vector3(fScale, fScale, 1);
            m_FullScreenSize = new Vector2(640 * fScale, 1136 * fScale);
        }

        #endregion
        AdManager.Instance.Init();
        SetAccount();


        // Created paused for reuse. Its OnPlay callback enables the spinner image and its OnPause
        // callback disables it, so Restart and Pause in the loading methods also show and hide the
        // icon.
        m_LoadingSignTweener = m_LoadingSign.rectTransform.DORotate(new Vector3(0, 0, -360), 2, RotateMode.FastBeyond360).SetAutoKill(false).SetEase(Ease.Linear).OnPlay(() => { m_LoadingSign.enabled = true; }).OnPause(() => { m_LoadingSign.enabled = false; }).Pause();

        // Over 3 seconds the hint rises 200 units while its background and text fade out; Insert
        // at 0 runs both fades alongside the move.
        m_FloatingTweener = DOTween.Sequence().Append(m_FloatingTrans.DOLocalMoveY(200, 3)).Insert(0, m_FloatingBg.DOFade(0, 3)).Insert(0, m_FloatingText.DOFade(0, 3)).SetAutoKill(false).Pause();

        // This 2-second fade to transparent is used by CloseLoading(true), and ShowBlack and
        // HideBlack complete it first.
        m_CloseLoadingTweener = m_LoadingBg.DOFade(0, 2).SetAutoKill(false).Pause();

        // Completing it at once leaves the mask transparent with the tween at its end. ShowBlack
        // then plays it backwards to fade in black, and HideBlack plays it forward to fade out.
        m_CloseBlackTweener = m_LoadingBg.DOFade(0, 0.5f).SetAutoKill(false);
        m_CloseBlackTweener.Complete();

        m_LoadingBg.enabled = true;

        // Created paused: ShowPops restarts this scale-in and HidePops rewinds it.
        m_PopScaleTweener = m_PopScaleTrans.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack).SetAutoKill(false).Pause();

        // Sizes the pop close mask and the loading mask to the computed full-screen size, so both
        // cover the whole screen.
        m_PopCloseMask.rectTransform.sizeDelta = m_LoadingBg.rectTransform.sizeDelta = m_FullScreenSize;

        GameDataManager.IsApprise = true;
    }


    public void SetAccount()
    {
        // Starts the analytics session and binds an anonymous account keyed to the device ID.
        TalkingDataGA.OnStart("YOUR_TALKINGDATA_APP_ID", "TapTap");
        m_account = TDGAAccount.SetAccount(TalkingDataGA.GetDeviceId());
        m_account.SetAccountType(AccountType.ANONYMOUS);
    }
    #region 浮动提示相关操作（关卡错误提示等等）

    /// <summary>
    /// 显示浮动提示文本
    /// </summary>
    /// <param name="textId"></param>
    public void ShowFloatingText(TextID textId, bool restart = true)
    {
        m_FloatingText.SetText(textId);
        // Grows the hint's height to fit the text plus 50 units of padding and keeps its width.
        m_FloatingTrans.sizeDelta = new Vector2(m_FloatingTrans.sizeDelta.x, m_FloatingText.preferredHeight + 50);
        // With restart set to false, the text and size update without replaying the rise-and-fade.
        if (restart) m_FloatingTweener.Restart();
    }

    public void ShowFloatingText(string text, bool restart = true)
    {
        m_FloatingText.text = text;
        m_FloatingTrans.sizeDelta = new Vector2(m_FloatingTrans.sizeDelta.x, m_FloatingText.preferredHeight + 50);
        if (restart) m_FloatingTweener.Restart();
    }

    /// <summary>
    /// Clears the top text and its background 3 seconds after it starts; it has to be run through
    /// StartCoroutine.
    /// </summary>
    IEnumerator DelayHideText()
    {
        yield return new WaitForSeconds(3);
        m_TopText.enabled = m_TopMaskBg.enabled = false;
    }


    #endregion

    #region 场景相关操作

    /// <summary>
    /// 开启加载徽标
    /// </summary>
    public void ShowTransLoading()
    {
        // Dims to 40% black instead of full black and restarts the spinner, and input stays
        // blocked while raycastTarget is true.
        m_LoadingBg.color = new Color(0, 0, 0, 0.4f);
        m_LoadingBg.raycastTarget = true;
        m_LoadingSignTweener.Restart();
    }


    /// <summary>
    /// 申请遮罩
    /// </summary>
    /// <param name="ShowLoadIcon"></param>
    public void ShowLoading(bool ShowLoadIcon = true)
    {
        m_LoadingBg.color = Color.black;
        m_LoadingBg.raycastTarget = true;
        if (ShowLoadIcon) m_LoadingSignTweener.Restart();
    }

    /// <summary>
    /// 关闭加载遮罩
    /// </summary>
    public void CloseLoading(bool Fade = false)
    {
        // Pausing the spinner hides its image through the OnPause callback. Input is released
        // before the optional 2-second fade, so clicks pass through while the mask fades.
        m_LoadingSignTweener.Pause();
        m_LoadingBg.raycastTarget = false;
        if (Fade) m_CloseLoadingTweener.Restart();
        else m_LoadingBg.color = Color.clear;
    }

    /// <summary>
    /// 显示黑色背景
    /// </summary>
    /// <param name="RightNow">是否立刻播放渐变动画</param>
    /// <param name="FinishCallBack">没有立刻播放渐变动画时 在渐变完成时的回调</param>
    public void ShowBlack(bool RightNow, TweenCallback FinishCallBack = null)
    {
        m_LoadingBg.color = Color.clear;
        // Completing the loading fade first stops a running fade from changing the alpha set
        // below.
        m_CloseLoadingTweener.Complete();
        m_LoadingBg.raycastTarget = true;
        if (RightNow)
        {
            m_LoadingBg.color = Color.black;
            if (FinishCallBack != null) FinishCallBack.Invoke();
        }
        else
        {
            // OnRewind replaces any earlier rewind callback, so only the latest FinishCallBack
            // runs when the backward fade reaches its start.
            m_CloseBlackTweener.OnRewind(FinishCallBack);
            m_CloseBlackTweener.PlayBackwards();
        }
    }

    /// <summary>
    /// 隐藏黑色背景
    /// </summary>
    /// <param name="RightNow">是否立刻播放渐变动画</param>
    /// <param name="FinishCallBack">没有立刻播放渐变动画时 在渐变完成时的回调</param>
    public void HideBlack(bool RightNow, TweenCallback FinishCallBack = null)
    {
        m_CloseLoadingTweener.Complete();
        // Input is released at once, even while the fade-out is still playing.
        m_LoadingBg.raycastTarget = false;
        if (RightNow)
        {
            m_LoadingBg.color = Color.clear;
            if (FinishCallBack != null) FinishCallBack.Invoke();
        }
        else
        {
            // OnComplete likewise replaces the completion callback stored by an earlier HideBlack.
            m_CloseBlackTweener.OnComplete(FinishCallBack);
            m_CloseBlackTweener.PlayForward();
        }
    }

    #endregion

    #region 面板相关操作

    /// <summary>
    /// 打开Pop界面
    /// </summary>
    public void ShowPops(bool CutOut, Vector2 Size)
    {
        // The scale-in plays only when no pop was showing, so switching from one pop to another
        // keeps the current scale.
        if (!m_PopCloseMask.enabled)
        {
            m_PopScaleTweener.Restart();
        }
        m_PopCloseMask.enabled = true;
        m_PopCutOutMask.enabled = CutOut;
        // Size is applied only to cut-out pops; otherwise the panel keeps its last size.
        if (CutOut) m_PopPanel.sizeDelta = Size;
    }

    /// <summary>
    /// 关闭Pop界面
    /// </summary>
    public void HidePops()
    {
        m_PopCloseMask.enabled = false;
        // Rewinding puts the scale node back at the tween's start value at once, ready for the
        // next ShowPops.
        m_PopScaleTweener.Rewind(true);
    }


    /// <summary>
    /// 关闭Pop界面
    /// </summary>
    public void Btn_ClosePop()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_button);
        MissionManager.Instance.ClosePop();
    }
    #endregion

}
