/*
 * Ends the scene through the curtain or the glass. With the hammer selected, Btn_AssistantClick
 * sets m_HitAssistant, which changes what Btn_CurtainClick plays. Btn_GlassClick, also with the
 * hammer, breaks the glass and drains the water before playing the same curtain animation.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Mission34 : MissionBase
{
    public Image m_ManWater;
    public Image m_ManDie;
    public Image m_ManDoorStand;
    public Image m_CurtainImage;
    public Image m_DoorOpenImage;
    public Image m_GlassBreakImage;
    public Image m_WaterImage;
    public Image m_AssistantStand;
    public Image m_AssistantHit;

    bool m_HitAssistant;
    public void Btn_GlassClick()
    {
        if (m_Bag.IsSelect("M34Hummer"))
        {
            UIRoot.Instance.m_InputMask.raycastTarget = true;
            m_Bag.UseItem(true);
            m_GlassBreakImage.enabled = true;
            m_WaterImage.DOFillAmount(0, 2);
            // Yoyo with two loops fills the curtain over 1 s and empties it over 1 s, after a 0.25
            // s delay. OnStepComplete fires at the end of each loop, so m_ManWater is hidden at
            // 1.25 s while the curtain is fully filled. OnComplete follows at 2.25 s, and the door
            // shows 0.5 s later.
            m_CurtainImage.DOFillAmount(1, 1).SetLoops(2, LoopType.Yoyo).SetDelay(.25f).OnComplete(() =>
            {
                CoroutineManager.Instance.DelayStart(.5f, () =>
                {
                    m_ManDoorStand.enabled = true;
                    m_DoorOpenImage.color = Color.white;
                    OpenWakeWindow(false, false);
                });
            }).OnStepComplete(() =>
             {
                 m_ManWater.enabled = false;
             });
        }
    }

    public void Btn_AssistantClick()
    {
        if (m_Bag.IsSelect("M34Hummer"))
        {
            m_Bag.UseItem(true);
            m_AssistantStand.enabled = false;
            m_AssistantHit.enabled = m_HitAssistant = true;
        }
    }

    public void Btn_CurtainClick()
    {
        UIRoot.Instance.m_InputMask.raycastTarget = true;
        // No item is needed here; m_HitAssistant alone picks the ending.
        if (m_HitAssistant)
        {
            m_CurtainImage.DOFillAmount(1, 1).SetLoops(2, LoopType.Yoyo).SetDelay(.25f).OnComplete(() =>
            {
                OpenWakeWindow(true, true);
            }).OnStepComplete(() =>
            {
                // Swapped when the curtain is fully filled after its first loop, and set again
                // after the second.
                m_ManWater.enabled = false;
                m_ManDie.enabled = true;
            });
            return;
        }
        m_CurtainImage.DOFillAmount(1, 1).SetLoops(2, LoopType.Yoyo).SetDelay(.25f).OnComplete(() =>
        {
            CoroutineManager.Instance.DelayStart(.5f, () =>
            {
                m_ManDoorStand.enabled = true;
                m_DoorOpenImage.color = Color.white;
                OpenWakeWindow(false, false);
            });
        }).OnStepComplete(() =>
        {
            m_ManWater.enabled = false;
        });
    }

    public void Btn_DoorClick()
    {

    }
}
