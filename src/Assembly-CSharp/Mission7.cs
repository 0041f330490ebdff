/*
 * Runs a card level in which the face-up cards are revealed and slid to new positions, after which
 * the player either picks a card by touch or tilts the device. Btn_Start plays the reveal and
 * slide, then clears m_open so FixedUpdate starts watching the accelerometer. A card click, a
 * qualifying tilt or the second Btn_OpenEye call sets m_open again, which stops that watching.
 * m_Pokers, m_DownPokers and m_GirlImages are indexed together, so the other two must hold at
 * least as many entries as m_Pokers.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 女孩逼婚
/// </summary>
public class Mission7 : MissionBase
{
    public Image[] m_Pokers = null;
    public Image[] m_DownPokers = null;
    public Image[] m_GirlImages = null;
    public Image[] m_EyeImages = null;
    public Image m_EyeTag = null;
    public Image m_Trigger = null;
    public Sprite m_GrandMonSprite = null;

    /// <summary>
    /// Starts true, so FixedUpdate ignores tilt until the slide in Btn_Start has finished.
    /// </summary>
    private bool m_open = true;
    /// <summary>
    /// The last accelerometer y sample that did not count as a tilt; it starts at 0.
    /// </summary>
    private float m_lastY;
    private bool m_showEye;

    /// <summary>
    /// 开始游戏
    /// </summary>
    public void Btn_Start()
    {
        UIRoot.Instance.m_InputMask.raycastTarget = true;
        m_Trigger.raycastTarget = false;

        // The input mask stays blocking for the whole sequence and is released only in the final
        // OnComplete, so cards cannot be clicked mid-slide.
        DOTween.Sequence()
            .AppendCallback(() =>
            {
                for (int i = 0; i < m_DownPokers.Length; i++)
                {
                    m_DownPokers[i].DOFade(0, 0.1f);
                    m_Pokers[i].DOFade(1, 0.1f);
                }
            })
            .AppendInterval(1f)
            .AppendCallback(() =>
            {
                m_GirlImages[1].InVisiable();
                // Cards 1 and 2 reach x = -200 and x = 0 after 0.25 s, while card 0 takes 0.5 s to
                // reach x = 200, so the completion callback waits for the slowest move.
                m_Pokers[1].rectTransform.DOAnchorPosX(-200, 0.25f);
                m_Pokers[2].rectTransform.DOAnchorPosX(0, 0.25f);
                m_Pokers[0].rectTransform.DOAnchorPosX(200, 0.5f).OnComplete(() =>
                {
                    for (int i = 0; i < m_GirlImages.Length; i++)
                    {
                        m_GirlImages[i].Visiable();
                    }

                    UIRoot.Instance.m_InputMask.raycastTarget = false;
                    m_open = false;
                });
            });
    }

    /// <summary>
    /// 扑克牌点击
    /// </summary>
    public void Btn_PokerClick(int index)
    {
        UIRoot.Instance.m_InputMask.raycastTarget = true;

        // While m_open is true (before the slide ends, or after the second eye tap), index 2 gets
        // a different OpenWakeWindow call from the other cards. During the tilt phase any click
        // sets m_open, so FixedUpdate stops checking.
        if (m_open)
        {
            if (index == 2) OpenWakeWindow(true, true, 1);
            else OpenWakeWindow();
        }
        else
        {
            m_open = true;
            m_EyeTag.raycastTarget = false;
            OpenWakeWindow();
        }

        // After any choice, every card stops taking raycasts, so only one card can be turned.
        for (int i = 0; i < m_Pokers.Length; i++)
        {
            m_Pokers[i].raycastTarget = false;
        }
        m_Pokers[index].InVisiable();
        m_DownPokers[index].Visiable();
    }

    /// <summary>
    /// 打开鸽子眼
    /// </summary>
    public void Btn_OpenEye()
    {
        // The first call shows the eye images and tag and arms m_showEye. The second call swaps
        // girl image 1 to m_GrandMonSprite and sets m_open, which ends tilt detection and routes
        // the next card click through the first branch of Btn_PokerClick.
        if (m_showEye)
        {
            m_EyeTag.HideImage();
            m_GirlImages[1].sprite = m_GrandMonSprite;
            m_GirlImages[1].SetNativeSize();

            for (int i = 0; i < m_Pokers.Length; i++)
            {
                m_open = true;
                m_Pokers[i].DOFade(0.75f, 1f);
            }
        }
        else
        {
            m_EyeImages[0].Visiable();
            m_EyeImages[1].Visiable();
            m_EyeTag.Visiable();
            m_showEye = true;
        }
    }

    private void FixedUpdate()
    {
        if (m_open) return;

        // Triggers when y has risen by at least 0.5 since the stored sample: going from 0.1 to 0.7
        // gives 0.1 - 0.7 = -0.6, which passes. A triggering sample is not stored.
        if (m_lastY - Input.acceleration.y <= -0.5f)
        {
            // m_open and the input mask become true in one chained assignment, so this branch runs
            // once and clicks are blocked during the 1 s delay.
            m_open = UIRoot.Instance.m_InputMask.raycastTarget = true;

            CoroutineManager.Instance.DelayStart(1f, () =>
            {
                for (int i = 0; i < m_Pokers.Length; i++)
                {
                    m_GirlImages[i].SetNativeSize();
                    m_Pokers[i].InVisiable(false);
                    m_DownPokers[i].Visiable();
                }
                OpenWakeWindow();
            });
        }
        else
        {
            m_lastY = Input.acceleration.y;
        }
    }
}
