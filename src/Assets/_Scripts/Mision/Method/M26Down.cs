/*
 * Once Mission26's m_WhellIndex reaches 3, adds up only downward drag deltas and calls Success
 * when the total passes -100, for example -40 then -70.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class M26Down : MonoBehaviour, IDragHandler
{
    public Mission26 m_Mission;
    private float m_value;

    public void OnDrag(PointerEventData eventData)
    {
        if (m_Mission.m_WhellIndex < 3)
        {
            return;
        }
        if (eventData.delta.y < 0)
        {
            m_value += eventData.delta.y;
        }

        if (m_value < -100)
        {
            m_Mission.Success();
        }
    }
}
