/*
 * Moves m_Clound over the scene and plays a m_Flash strike whose target depends on what the player
 * clicks before the cloud arrives. Btn_Start begins the 2 s cloud move, whose callback chain runs
 * the default strike at the tree and then the antenna. Each click handler kills that tween, which
 * also removes its callbacks, and then runs its own strike. Only Btn_ManClick with the kite
 * selected passes true, true to OpenWakeWindow.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Mission19 : MissionBase
{
    public Image m_ManStand;

    public Image m_ManFly;

    public Image m_FireTree;

    public Image m_Flash;

    public Image m_KiteImage;

    public Image m_Trigger;

    public Sprite m_KiteSprite;

    public Sprite m_ManFlyFire;

    public RectTransform m_Clound;

    public RectTransform m_Antenna;

    public void Btn_Start()
    {
        m_Trigger.raycastTarget = false;
        m_Clound.DOAnchorPosX(0, 2).OnComplete(() =>
        {
            UIRoot.Instance.m_InputMask.raycastTarget = true;
            m_Flash.Visiable();
            m_Flash.transform.DOMove(m_FireTree.transform.position, 0.4f).OnComplete(() =>
            {
                m_FireTree.Visiable();
                // The flash's anchored position goes back to zero before its second flight, so
                // that flight does not start from the tree.
                m_Flash.rectTransform.anchoredPosition = Vector2.zero;
                m_Flash.transform.DOMove(m_Antenna.position, 0.4f).OnComplete(() =>
                {
                    m_Flash.InVisiable();
                    OpenWakeWindow(false, false);

                    OpenWakeWindow(false, false);
                });
            });
        });
    }

    public void Btn_GetKite()
    {
        m_KiteImage.HideImage(false);
        this.m_Bag.GetItem(new ItemInfo("Kite", m_KiteSprite));

    }

    public void Btn_AntennaClick()
    {
        // This only changes anything while the cloud is still moving. Once the cloud's OnComplete
        // has run, the default strike is already under way.
        m_Clound.DOKill();
        UIRoot.Instance.m_InputMask.raycastTarget = true;
        m_ManStand.DOFade(0, 0.25f).OnComplete(() =>
        {
            m_ManStand.rectTransform.anchoredPosition = new Vector2(-136, 151);
            m_ManStand.DOFade(1, 0.25f).OnComplete(() =>
            {
                // The flash fades to full alpha from 0.9 s and starts its 0.4 s move at 1 s, so it
                // appears just before it travels.
                m_Flash.DOFade(1, 0.1f).SetDelay(0.9f);
                m_Flash.transform.DOMove(m_FireTree.transform.position, 0.4f).SetDelay(1f).OnComplete(() =>
                {
                    m_Flash.InVisiable();
                    m_FireTree.Visiable();
                    OpenWakeWindow(false, false);
                });
            });
        });
    }

    public void Btn_TreeClick()
    {
        m_Clound.DOKill();
        UIRoot.Instance.m_InputMask.raycastTarget = true;
        m_ManStand.rectTransform.DOAnchorPos(new Vector2(198, -256), 0.5f).OnComplete(() =>
        {
            m_Flash.DOFade(1, 0.1f).SetDelay(0.9f);
            // Here the man moves off toward (198, -256) and the flash goes to the antenna instead
            // of the tree.
            m_Flash.transform.DOMove(m_Antenna.transform.position, 0.4f).SetDelay(1).OnComplete(() =>
            {
                m_Flash.InVisiable();
                OpenWakeWindow(false, false);
            });
        });
    }

    public void Btn_ManClick()
    {
        if (this.m_Bag.IsSelect("Kite"))
        {
            this.m_Bag.UseItem();
            m_Clound.DOKill();
            UIRoot.Instance.m_InputMask.raycastTarget = true;
            m_ManStand.InVisiable();
            m_ManFly.Visiable();
            // The flash is sent to the man's world position only after he has risen to y 80, so it
            // meets him at the top of the climb.
            m_ManFly.rectTransform.DOAnchorPosY(80, 1).OnComplete(() =>
            {
                m_Flash.Visiable();
                m_Flash.transform.DOMove(m_ManFly.transform.position, 0.4f).OnComplete(() =>
                {
                    m_Flash.InVisiable();
                    m_ManFly.sprite = m_ManFlyFire;
                    OpenWakeWindow(true, true);
                });
            });
        }
    }
}
