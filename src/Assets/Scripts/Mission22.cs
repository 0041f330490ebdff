/*
 * Runs a hiding game with a patrolling police figure. Each hiding button marks its spot, hides the
 * man and starts the same patrol through PoliceMove. If that patrol runs to the end, it calls
 * OpenWakeWindow(false, false, 1). The hole takes two clicks, counted in m_Step: the first drops
 * the man in and starts the patrol, and a later click interrupts the patrol and ends with
 * OpenWakeWindow(true, true, 1).
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class Mission22 : MissionBase {

    public Image m_WallImage, m_PhoneImage, m_GarbageTrigger, m_GarbageImage, m_PoleManImage, m_TVImage, m_CoverImage, m_PoleTrigger, m_ManImage, m_ManUp;

    public RectTransform m_PoliceTrans;

    private int m_Step;

    /// <summary>
    /// The patrol walks to x -390 over 2 s, flips the x scale to -1, walks to 1027 over 2 s, and
    /// only then opens the wake window.
    /// </summary>
    private void PoliceMove()
    {
        m_PoliceTrans.DOAnchorPosX(-390, 2.0f).OnComplete(() =>
        {
            m_PoliceTrans.localScale = new Vector3(-1, 1, 1);
            m_PoliceTrans.DOAnchorPosX(1027, 2.0f).OnComplete(() =>
            {
                OpenWakeWindow(false, false, 1.0f);
            });
        });
    }

    public void Btn_HideWall()
    {
        UIRoot.Instance.m_InputMask.raycastTarget = true;
        // Setting the color to white makes the chosen hiding spot show its occupied look.
        m_WallImage.color = Color.white;
        m_ManImage.enabled = false;

        PoliceMove();
    }

    public void Btn_HidePhone()
    {
        UIRoot.Instance.m_InputMask.raycastTarget = true;
        m_PhoneImage.color = Color.white;
        m_ManImage.enabled = false;

        PoliceMove();
    }

    public void Btn_HideGarbage()
    {
        UIRoot.Instance.m_InputMask.raycastTarget = true;
        m_GarbageImage.color = Color.white;
        m_ManImage.enabled = false;

        PoliceMove();
    }

    public void Btn_HidePole()
    {
        UIRoot.Instance.m_InputMask.raycastTarget = true;
        m_PoleManImage.enabled = true;
        m_ManImage.enabled = false;

        PoliceMove();
    }

    public void Btn_HideTV()
    {
        UIRoot.Instance.m_InputMask.raycastTarget = true;
        m_TVImage.color = Color.white;
        m_ManImage.enabled = false;

        PoliceMove();
    }

    public void Btn_HoleClick()
    {
        // m_Step is never reset, so the first click takes the first branch and every later click
        // takes the second.
        m_Step++;
        if (m_Step == 1)
        {
            // The first click locks every other hiding spot and removes the cover so the man can
            // drop to y -310.
            m_TVImage.raycastTarget = m_CoverImage.enabled = m_GarbageTrigger.raycastTarget = m_PhoneImage.raycastTarget = m_WallImage.raycastTarget = m_PoleTrigger.raycastTarget = false;
            m_ManImage.rectTransform.DOAnchorPosY(-310, 0.5f);
            PoliceMove();
        }
        else
        {
            UIRoot.Instance.m_InputMask.raycastTarget = true;
            // DOComplete snaps the man to the end of his drop. DOKill stops the patrol, so its own
            // OpenWakeWindow call never runs.
            m_ManImage.rectTransform.DOComplete();
            m_ManUp.enabled = true;
            m_PoliceTrans.DOKill();
            // The police figure turns toward the side it is on. Right of x -17, it moves to (170,
            // -304) with a scale of 1; otherwise it moves to (-190, -304) with a scale of -1.
            if (m_PoliceTrans.anchoredPosition.x > -17)
            {                
                m_PoliceTrans.DOAnchorPos(new Vector2(170, -304), 0.5f).OnComplete(() =>
                {
                    OpenWakeWindow(true, true, 1.0f);
                });
                m_PoliceTrans.localScale = new Vector3(1, 1, 1);
            }
            else
            {                
                m_PoliceTrans.DOAnchorPos(new Vector2(-190, -304), 0.5f).OnComplete(() =>
                {
                    OpenWakeWindow(true, true, 1.0f);
                });
                m_PoliceTrans.localScale = new Vector3(-1, 1, 1);
            }
        }
    }
}
