/*
 * Plays a fight in which the attack or skill button drains m_VestManHpImage and then opens the
 * wake window. Btn_ChangeMan and Btn_Exchange each hide m_ExchangeGo and set a flag. The drain
 * callback in Btn_Attack and Btn_Skill reads those flags when the bar reaches zero. Only the
 * exchange path passes true, true to OpenWakeWindow; the change path and the default path both
 * pass false, false.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Mission15 : MissionBase
{
    public Image m_OneManImage;
    public Image m_VestManImage;
    public Image m_VestDown;

    public Image m_OneManExchangeImage;
    public Image m_OneManExchangeDown;
    public Image m_VestManExchangeImage;

    public Image m_ChangeImage;
    public Image m_ChangeDown;

    public Image m_OneManHpImage;
    public Image m_VestManHpImage;

    public Image m_DefendImage;
    public Image m_AttackImage1;
    public Image m_AttackImage2;
    public Image m_AttackImage3;

    public GameObject m_ExchangeGo;

    /// <summary>
    /// Set by Btn_Exchange and tested before m_Change, so if both are true the exchange outcome
    /// wins.
    /// </summary>
    internal bool m_Exchange;

    internal bool m_Change;

    /// <summary>
    /// Btn_Defend later snaps the image back to (96, 232) and repeats this same 0.5 s move.
    /// </summary>
    private void Start()
    {
        m_DefendImage.rectTransform.DOAnchorPos(new Vector2(-8, 137.5f), 0.5f);
    }

    public void Btn_Defend()
    {
        // Killing any running tween first keeps a quick second click from leaving two moves
        // fighting over the position. It also stops an earlier OnComplete from hiding the image
        // while it is still moving.
        m_DefendImage.rectTransform.DOKill();
        m_DefendImage.Visiable();

        m_DefendImage.rectTransform.anchoredPosition = new Vector2(96, 232);
        m_DefendImage.rectTransform.DOAnchorPos(new Vector2(-8, 137.5f), 0.5f).OnComplete(() =>
        {
            m_DefendImage.InVisiable();
        });
    }

    public void Btn_Attack()
    {
        // Turning on raycasts for the input mask lets it take the clicks, so the scene's buttons
        // cannot fire again while the hit resolves. Nothing here turns it back off.
        UIRoot.Instance.m_InputMask.raycastTarget = true;

        m_AttackImage1.Visiable();
        m_AttackImage1.rectTransform.DOAnchorPos(new Vector2(90, 268), 0.5f).OnComplete(() =>
        {
            m_AttackImage1.InVisiable();
        });

        // The bar empties in 0.5 s, the same time as the projectile's flight, so the swap to the
        // downed image lands as the hit arrives.
        m_VestManHpImage.DOFillAmount(0, 0.5f).OnComplete(() =>
        {
            if (m_Exchange)
            {
                m_OneManExchangeImage.InVisiable();
                m_OneManExchangeDown.Visiable();
                OpenWakeWindow(true, true);
            }
            else if (m_Change)
            {
                m_ChangeImage.InVisiable();
                m_ChangeDown.Visiable();
                OpenWakeWindow(false, false);
            }
            else
            {
                m_VestManImage.InVisiable();
                m_VestDown.Visiable();
                OpenWakeWindow(false, false);
            }
        });
    }

    public void Btn_Skill()
    {
        UIRoot.Instance.m_InputMask.raycastTarget = true;

        m_AttackImage1.Visiable();
        m_AttackImage1.rectTransform.DOAnchorPos(new Vector2(90, 268), 0.5f).OnComplete(() =>
        {
            m_AttackImage1.InVisiable();
        });

        // The delayed projectiles are shown in OnStart rather than at once, so each one appears
        // only when its 0.1 s or 0.2 s delay ends and it begins to move.
        m_AttackImage2.rectTransform.DOAnchorPos(new Vector2(212, 136), 0.5f).SetDelay(0.1f).OnStart(() =>
        {
            m_AttackImage2.Visiable();
        }).OnComplete(() =>
        {
            m_AttackImage2.InVisiable();
        });

        m_AttackImage3.rectTransform.DOAnchorPos(new Vector2(110, 15), 0.5f).SetDelay(0.2f).OnStart(() =>
        {
            m_AttackImage3.Visiable();
        }).OnComplete(() =>
        {
            m_AttackImage3.InVisiable();
        });

        m_VestManHpImage.DOFillAmount(0, 0.5f).OnComplete(() =>
        {
            if (m_Exchange)
            {
                m_OneManExchangeImage.InVisiable();
                m_OneManExchangeDown.Visiable();
                OpenWakeWindow(true, true);
            }
            else if (m_Change)
            {
                m_ChangeImage.InVisiable();
                m_ChangeDown.Visiable();
                OpenWakeWindow(false, false);
            }
            else
            {
                m_VestManImage.InVisiable();
                m_VestDown.Visiable();
                OpenWakeWindow(false, false);
            }
        });
    }

    public void Btn_ChangeMan()
    {
        m_VestManImage.InVisiable();
        m_ChangeImage.Visiable();
        m_ExchangeGo.SetActive(false);
        m_Change = true;
    }

    public void Btn_Exchange()
    {
        m_OneManImage.InVisiable();
        m_VestManImage.InVisiable();

        m_OneManExchangeImage.Visiable();
        m_VestManExchangeImage.Visiable();

        m_ExchangeGo.SetActive(false);
        m_Exchange = true;
    }
}
