/*
 * Plays either a wake-up or a sleep animation and then opens the result window with the stored
 * success flag. Init builds both sequences paused and not auto-killed so Open can restart them
 * each time. It also sets up endless rotate, move and scale tweens on the Z marks, each mark
 * starting half a second after the previous one. Close rewinds and pauses all of these. Background
 * clicks first skip to the end of the animation, and a later click moves on.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Window_WakeUp : WindowBase
{
    public Image[] m_WakeUpImages;
    public RectTransform[] m_ZTrans;
    public GameObject m_ZGo;

    private Sequence m_WakeUpTweener;
    private Sequence m_SleepTweener;

    private Window_Result m_WindowBackUI;
    private bool m_IsSuccess;

    public override void Init(WindowName Name)
    {
        base.Init(Name);
        // The timing is 0.75 s of waiting, then the Z marks are hidden and the sound plays, then
        // two 0.1 s fades separated by waits, making 2.45 s in total.
        m_WakeUpTweener = DOTween.Sequence().AppendInterval(0.75f)
            .AppendCallback(() =>
            {
                m_ZGo.SetActive(false);
                SoundManager.Instance.PlayEffect(SoundName.effect_wakeup);
            })
            .Append(m_WakeUpImages[1].DOFade(1f, 0.1f))
            .AppendInterval(0.5f)
            .Append(m_WakeUpImages[2].DOFade(1f, 0.1f))
            .AppendInterval(1f)
            .OnComplete(() =>
            {
                Close();
                WindowManager.Instance.OpenWindow<Window_Result>(WindowName.Window_Result).Open(m_IsSuccess);
            })
            .SetAutoKill(false)
            .Pause();
        // Moves the paused sequence to its start so it is ready for Restart.
        m_WakeUpTweener.Rewind();
        
        // The sleep version is 0.75 + 0.1 + 0.5 = 1.35 s, with only the first image fading in.
        m_SleepTweener = DOTween.Sequence().AppendInterval(0.75f)
            .Append(m_WakeUpImages[0].DOFade(1f, 0.1f))
            .AppendInterval(0.5f)
            .OnComplete(() =>
            {
                Close();
                WindowManager.Instance.OpenWindow<Window_Result>(WindowName.Window_Result).Open(m_IsSuccess);
            })
            .SetAutoKill(false)
            .Pause();
        m_SleepTweener.Rewind();

        for (int i = 0; i < m_ZTrans.Length; i++)
        {
            m_ZTrans[i].DORotate(new Vector3(0, 0, 30), 2, RotateMode.Fast)
                .SetAutoKill(false)
                .SetLoops(-1)
                .SetDelay(i * 0.5f)
                .SetEase(Ease.Linear)
                .Pause();
            m_ZTrans[i].DOAnchorPos(new Vector2(184.25f, -3.45f), 2)
                .SetAutoKill(false)
                .SetLoops(-1)
                .SetDelay(i * 0.5f)
                .SetEase(Ease.Linear)
                .Pause();
            m_ZTrans[i].DOScale(Vector3.one, 2)
                .SetAutoKill(false)
                .SetLoops(-1)
                .SetDelay(i * 0.5f)
                .SetEase(Ease.Linear)
                .Pause();
        }
    }

    public void Open(bool isWakeUp, bool success)
    {
        if (isWakeUp) m_WakeUpTweener.Restart();
        else m_SleepTweener.Restart();

        m_IsSuccess = success;
        for (int i = 0; i < m_ZTrans.Length; i++)
        {
            // DOPlay resumes every tween on that transform, which covers all three Z tweens.
            m_ZTrans[i].DOPlay();
        }
        m_ZGo.SetActive(true);

        AdManager.Instance.HideBannerAd();
        UIRoot.Instance.m_InputMask.raycastTarget = false;
    }

    public override void Close()
    {
        m_SleepTweener.Rewind();
        m_WakeUpTweener.Rewind();

        for (int i = 0; i < m_ZTrans.Length; i++)
        {
            m_ZTrans[i].DOPause();
        }

        base.Close();
    }

    public void Btn_BgClick()
    {
        // Complete(true) jumps to the end and fires the inner callbacks. onComplete is detached
        // while this happens so the window stays open on the final frame, then restored for the
        // next run.
        if (m_SleepTweener.IsPlaying())
        {
            var callback = m_SleepTweener.onComplete;
            m_SleepTweener.onComplete = null;
            m_SleepTweener.Complete(true);
            m_SleepTweener.onComplete = callback;
            return;
        }
        if (m_WakeUpTweener.IsPlaying())
        {
            var callback = m_WakeUpTweener.onComplete;
            m_WakeUpTweener.onComplete = null;
            m_WakeUpTweener.Complete(true);
            m_WakeUpTweener.onComplete = callback;
            return;
        }

        // Reached once no animation is playing.
        Close();
        WindowManager.Instance.OpenWindow<Window_Result>(WindowName.Window_Result).Open(m_IsSuccess);
    }
}
