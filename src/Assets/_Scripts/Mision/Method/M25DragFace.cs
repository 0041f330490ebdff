/*
 * Turns horizontal drags into slaps on a sleeping figure for Mission25, using the mission's
 * m_FacePos as state. The first swipe of more than 10 units in one drag event picks a side. It
 * hides the sleep image and the dream objects and counts one. After that, only a swipe the other
 * way counts again. When the count reaches exactly 2, the input mask starts blocking raycasts and
 * the wake window opens.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class M25DragFace : MonoBehaviour, IDragHandler
{
    public Mission25 m_Mission;

    public virtual void OnDrag(PointerEventData eventData)
    {
        if (m_Mission.m_FacePos == 0)
        {
            if (eventData.delta.x > 10)
            {
                m_Mission.m_ManRightHit.enabled = true;
                m_Mission.m_FacePos = 1;
            }
            else if (eventData.delta.x < -10)
            {
                m_Mission.m_ManLeftHit.enabled = true;
                m_Mission.m_FacePos = -1;
            }
            else
            {

                return;
            }
            m_Mission.m_Count += 1;
            m_Mission.m_ManSleep.enabled = false;
            for (int i = 0; i < m_Mission.m_DreamGos.Length; i++)
            {
                m_Mission.m_DreamGos[i].SetActive(false);
            }
        }
        else
        {
            // Example: a right swipe sets position 1 and count 1; a left swipe then sets position
            // 2 and count 2, which opens the wake window.
            if (m_Mission.m_FacePos == 1)
            {
                if (eventData.delta.x < -10)
                {
                    m_Mission.m_ManLeftHit.enabled = true;
                    m_Mission.m_ManRightHit.enabled = false;
                    m_Mission.m_FacePos = 2;
                    m_Mission.m_Count += 1;
                    if (m_Mission.m_Count == 2)
                    {
                        UIRoot.Instance.m_InputMask.raycastTarget = true;
                        m_Mission.OpenWakeWindow();
                    }
                }
            }
            else
            {
                // Reached for positions -1 and 2, both of which wait for a rightward swipe.
                if (eventData.delta.x > 10)
                {
                    m_Mission.m_ManRightHit.enabled = true;
                    m_Mission.m_ManLeftHit.enabled = false;
                    m_Mission.m_FacePos = 1;
                    m_Mission.m_Count += 1;
                    if (m_Mission.m_Count == 2)
                    {
                        UIRoot.Instance.m_InputMask.raycastTarget = true;
                        m_Mission.OpenWakeWindow();
                    }
                }
            }
        }
    }
}
