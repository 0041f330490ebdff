/*
 * Runs a one-screen scene. Start sets a group of transforms looping forever. Btn_ClockClick steps
 * m_ClockSelect through four states and turns a tag a quarter turn each time. Btn_JumpManClick
 * plays one of five jump animations, chosen by m_BlueCircle2.raycastTarget and then by
 * m_ClockSelect. Each path turns on the shared input mask's raycastTarget at the start, and only
 * clock state 1 turns it back off.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
public class Mission10 : MissionBase
{
    public Image m_JumpManImage;
    public Image m_DownManImage;
    public Image m_GetManImage;
    public Image m_GoldImage;
    public Image m_DiamondImage;
    public Image m_CarImage;
    public Image m_WaterImage;
    public Image m_DiamondBg;
    public Image m_WaterWin;
    public Image m_BlueCircle;
    public Image m_BlueCircle2;
    public RectTransform m_SuperManTrans;
    public RectTransform m_ClockTagTrans;
    /// <summary>
    /// Clock state from 0 to 3; Btn_ClockClick sets it and Btn_JumpManClick reads it to pick the
    /// outcome.
    /// </summary>
    private int m_ClockSelect = 0;
    public RectTransform[] m_ZTrans;

    // Use this for initialization
    void Start()
    {
        // Each element tweens rotation, position and scale over 2 seconds in infinite linear
        // loops. SetAutoKill(false) keeps the tweens after they complete. The delay of i * 0.5
        // staggers the starts, so element 2 begins after 1 second.
        for (int i = 0; i < m_ZTrans.Length; i++)
        {
            m_ZTrans[i].DORotate(new Vector3(0, 0, 30), 2).SetAutoKill(false).SetLoops(-1).SetDelay(i * 0.5f).SetEase(Ease.Linear);
            m_ZTrans[i].DOAnchorPos(new Vector2(190, 43), 2).SetAutoKill(false).SetLoops(-1).SetDelay(i * 0.5f).SetEase(Ease.Linear);
            m_ZTrans[i].DOScale(Vector3.one, 2).SetAutoKill(false).SetLoops(-1).SetDelay(i * 0.5f).SetEase(Ease.Linear);
        }
    }

    public void Btn_JumpManClick()
    {
        UIRoot.Instance.m_InputMask.raycastTarget = true;
        m_JumpManImage.raycastTarget = false;
        // m_BlueCircle2.raycastTarget acts as a switch here. While it is off, the man jumps
        // sideways as the panels slide left, and the callback passes true, true to OpenWakeWindow.
        if (!m_BlueCircle2.raycastTarget)
        {
            m_JumpManImage.rectTransform.DORotate(new Vector3(0, 0, -90), 0.5f);
            m_PanelsTrans.DOAnchorPosX(-640, 0.5f);
            m_JumpManImage.rectTransform.DOJumpAnchorPos(new Vector2(780, -115), 50, 1, 1).OnComplete(() => {
                OpenWakeWindow(true, true, 1);
            });
            m_JumpManImage.DOFade(0, 0.75f).SetDelay(0.25f);
        }
        else
        {
            // States 0, 2 and 3 each choose which background images show, move the panels up to y
            // 950 and end with OpenWakeWindow(false, false, 1). They differ in landing point, jump
            // height and the images revealed.
            if (m_ClockSelect == 0)
            {
                m_DiamondBg.InVisiable();
                m_CarImage.Visiable();
                m_WaterImage.InVisiable();
                m_GetManImage.rectTransform.anchoredPosition = new Vector2(m_GetManImage.rectTransform.anchoredPosition.x, 60);
                m_JumpManImage.rectTransform.DORotate(new Vector3(0, 0, -120), 0.5f);
                m_PanelsTrans.DOAnchorPosY(950, 0.5f).SetDelay(0.25f);
                m_JumpManImage.rectTransform.DOJumpAnchorPos(new Vector2(-21, -1230), 500, 1, 1).OnComplete(() =>
                {
                    m_JumpManImage.InVisiable();
                    m_DownManImage.Visiable();
                    OpenWakeWindow(false, false, 1);
                });
            }
            else if (m_ClockSelect == 1)
            {
                m_JumpManImage.rectTransform.DORotate(new Vector3(0, 0, -120), 0.5f);
                // State 1 is the only path that can be repeated. The man lands on m_SuperManTrans,
                // which flies to (-504, 749) and resets to (504, -613), and the man slides back
                // upright.
                m_SuperManTrans.DOAnchorPos(new Vector2(257, -44), 0.5f);
                m_JumpManImage.rectTransform.DOJumpAnchorPos(new Vector2(257, -44), 200, 1, 0.5f).OnComplete(() => {
                    m_SuperManTrans.DOAnchorPos(new Vector2(-504, 749), 0.5f).OnComplete(() => {
                        m_SuperManTrans.anchoredPosition = new Vector2(504, -613);
                    });
                    m_JumpManImage.rectTransform.DOAnchorPos(new Vector2(105, 100), 0.5f);
                    m_JumpManImage.rectTransform.DORotate(Vector3.zero, 0.5f).OnComplete(() =>
                    {
                        // Both flags come back only after the rotation ends, so a click cannot
                        // start over a running animation.
                        m_JumpManImage.raycastTarget = true;
                        UIRoot.Instance.m_InputMask.raycastTarget = false;
                    });
                });
            }
            else if (m_ClockSelect == 2)
            {
                m_DiamondBg.InVisiable();
                m_CarImage.InVisiable();
                m_WaterImage.Visiable();
                m_GetManImage.rectTransform.anchoredPosition = new Vector2(m_GetManImage.rectTransform.anchoredPosition.x, 60);
                m_JumpManImage.rectTransform.DORotate(new Vector3(0, 0, -120), 0.5f);
                m_PanelsTrans.DOAnchorPosY(950, 0.5f).SetDelay(0.25f);
                m_JumpManImage.rectTransform.DOJumpAnchorPos(new Vector2(250, -1335), 800, 1, 1).OnComplete(() =>
                {
                    m_JumpManImage.InVisiable();
                    m_GetManImage.Visiable();
                    m_GoldImage.Visiable();
                    m_WaterWin.Visiable();
                    OpenWakeWindow(false, false, 1);
                });
            }
            else
            {
                m_DiamondBg.Visiable();
                m_CarImage.InVisiable();
                m_WaterImage.InVisiable();
                m_GetManImage.rectTransform.anchoredPosition = new Vector2(m_GetManImage.rectTransform.anchoredPosition.x, 160);
                m_JumpManImage.rectTransform.DORotate(new Vector3(0, 0, -120), 0.5f);
                m_PanelsTrans.DOAnchorPosY(950, 0.5f).SetDelay(0.25f);
                m_JumpManImage.rectTransform.DOJumpAnchorPos(new Vector2(250, -1335), 800, 1, 1).OnComplete(() =>
                {
                    m_JumpManImage.InVisiable();
                    m_GetManImage.Visiable();
                    m_DiamondImage.Visiable();
                    OpenWakeWindow(false, false, 1);
                });
            }
        }
    }

    public void Btn_ClockClick()
    {
        // Cycles 0, 1, 2, 3, 0; from 3 the increment gives 4, which wraps to 0.
        m_ClockSelect = (++m_ClockSelect) % 4;
        // Finishing any unfinished quarter turn first means each relative -90 starts from a whole
        // step. Four quick clicks still make a full turn, keeping the tag in step with
        // m_ClockSelect.
        m_ClockTagTrans.DOComplete();
        m_ClockTagTrans.DORotate(new Vector3(0, 0, -90), 0.1f, RotateMode.LocalAxisAdd);
    }
}
