/*
 * Adds up horizontal drag distance in either direction for Mission38 and calls Finish once the
 * total reaches 100.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class M38Cut : MonoBehaviour, IDragHandler
{
    public Mission38 m_Mission;
    private float m_value;

    public void OnDrag(PointerEventData eventData)
    {
        m_value += Mathf.Abs(eventData.delta.x);
        if (m_value >= 100)
        {
            m_Mission.Finish();
        }
    }
}
