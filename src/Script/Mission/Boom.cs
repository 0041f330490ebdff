/*
 * Handles press-and-hold on Mission17's bomb image. Holding for 2 seconds stops the mission's
 * coroutines, shows the completed and broken fuse images and disables the bomb's raycasts. On a
 * shorter press, the release stops all the mission's coroutines and then acts on the selected bag
 * item: an axe or a saw is used up, the bomb breaks and the dance window opens. With any other
 * selection, the bomb is put into the bag and its image and text are hidden.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

public class Boom : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public Mission17 m_Mission;

    bool m_IsDown;

    float m_Timer;

    void Update()
    {
        if (m_IsDown)
        {
            m_Timer += Time.deltaTime;

            // After 2 seconds of holding, clearing m_IsDown here makes the later pointer-up skip
            // its branch, so a long hold never also triggers the release actions.
            if (m_Timer >= 2)
            {
                m_Mission.StopAllCoroutines();
                m_Mission.m_BoomImage.raycastTarget = false;
                m_Mission.m_BoomLineCompleteImage.Visiable();
                m_Mission.m_BoomLineBreakImage.Visiable(true);
                m_IsDown = false;
            }
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        m_IsDown = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // This is false when Update has already finished a long hold.
        if (m_IsDown)
        {
            m_Mission.StopAllCoroutines();
            if (m_Mission.m_Bag.IsSelect("Axe"))
            {

                m_Mission.m_Bag.UseItem(true);

                UIRoot.Instance.m_InputMask.raycastTarget = true;
                m_Mission.m_BoomBreakImage.Visiable();
                // The input mask raised above blocks clicks until the dance window opens after the
                // default 1-second delay.
                m_Mission.OpenWakeWindow(false, false);
            }
            else if (m_Mission.m_Bag.IsSelect("Saw"))
            {

                m_Mission.m_Bag.UseItem(true);

                UIRoot.Instance.m_InputMask.raycastTarget = true;
                m_Mission.m_BoomBreakImage.Visiable();
                m_Mission.OpenWakeWindow(false, false);
            }
            else
            {
                m_Mission.m_Bag.GetItem(new ItemInfo("Boom", m_Mission.m_BoomSprite, ItemType.Normal, null), true);
                m_Mission.m_BoomImage.HideImage();
                m_Mission.m_Text.HideText();
            }
            m_Timer = 0;
        }
        m_IsDown = false;
    }
}
