/*
 * Runs a card scene: Btn_Start flips three cards face up, shuffles them and shows the girl images,
 * and then the player either picks a card or shakes the phone. m_open is true while animations run
 * and after an outcome, and FixedUpdate watches acceleration only while it is false. Picking a
 * card calls OpenWakeWindow(false, false). A shake turns every girl image into the grand sprite
 * and calls OpenWakeWindow(true, true).
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Mission6 : MissionBase
{
    public Image[] m_Pokers;

    public Image[] m_DownPokers;

    public Image[] m_GirlImages;

    public Image m_Trigger;

    public Sprite m_GrandMonSprite;

    bool m_open = true;

    float m_lastY;

    public void Btn_Start()
    {
        DOTween.Sequence().AppendCallback(() =>
        {
            UIRoot.Instance.m_InputMask.raycastTarget = true;
            m_Trigger.raycastTarget = false;
            // m_Pokers, m_DownPokers and m_GirlImages are indexed together here and below, so they
            // must be at least as long as the array each loop counts over.
            for (int i = 0; i < m_DownPokers.Length; i++)
            {
                m_DownPokers[i].DOFade(0, 0.1f);
                m_Pokers[i].DOFade(1, 0.1f);
            }

        }).AppendInterval(1).AppendCallback(() =>
        {
            m_GirlImages[1].InVisiable();

            m_Pokers[1].rectTransform.DOAnchorPosX(-200, 0.5f).SetDelay(0.25f);
            m_Pokers[2].rectTransform.DOAnchorPosX(0, 0.5f).SetDelay(0.25f);
            // Card 0 takes 1 s against 0.5 s for the others, so its completion, 1.25 s after this
            // callback, runs last and is what re-enables play.
            m_Pokers[0].rectTransform.DOAnchorPosX(200, 1).SetDelay(0.25f).OnComplete(() =>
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

    public void Btn_PokerClick(int index)
    {
        UIRoot.Instance.m_InputMask.raycastTarget = true;
        // Setting m_open stops shake detection once a card is chosen.
        m_open = true;
        m_Pokers[index].InVisiable();
        m_DownPokers[index].Visiable();
        for (int i = 0; i < m_Pokers.Length; i++)
        {
            m_Pokers[i].raycastTarget = false;
        }
        OpenWakeWindow(false, false);
    }

    void FixedUpdate()
    {
        if (m_open) return;
        // m_lastY is updated only while no shake is seen. A rise in y of at least 0.5 between
        // fixed steps counts, e.g. -0.9 to -0.3 gives -0.6.
        if ((m_lastY - Input.acceleration.y) <= -0.5f)
        {
            m_open = true;
            //当手机的加速度的瞬时值大于给定的值后，认为手机摇动了  
            UIRoot.Instance.m_InputMask.raycastTarget = true;
            CoroutineManager.Instance.DelayStart(1, () =>
            {
                for (int i = 0; i < m_Pokers.Length; i++)
                {
                    // Each girl image takes the grand sprite at its native size while every card
                    // is turned face down.
                    m_GirlImages[i].sprite = m_GrandMonSprite;
                    m_GirlImages[i].SetNativeSize();
                    m_Pokers[i].InVisiable(false);
                    m_DownPokers[i].Visiable();
                }
                OpenWakeWindow(true, true);
            });

        }
        else
        {
            m_lastY = Input.acceleration.y;
        }      
    }
}
