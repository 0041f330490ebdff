/*
 * Lets the player pull Mission28's line image by dragging, mapping drag distance to a fillAmount
 * between 0.25 and 1 and moving the image to match. A release at 0.95 or more locks it and calls
 * Back.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

public class M28DragLine : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public Mission28 m_Mission;
    private float m_value;

    public void OnDrag(PointerEventData eventData)
    {
        // Dragging down gives a negative delta.y, so it grows the value: 100 units down adds 1.
        m_value += (eventData.delta.y * -0.01f);
        m_value = Mathf.Clamp(m_value, 0.25f, 1);

        m_Mission.m_Line.fillAmount = m_value;
        // y runs from 331 at fill 0.25 down to 82.75 at fill 1.
        m_Mission.m_Line.rectTransform.anchoredPosition = new Vector2(m_Mission.m_Line.rectTransform.anchoredPosition.x, 331 - (m_value - 0.25f) * 331);
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        m_Mission.m_Sequence.Kill();
        m_value = m_Mission.m_Line.fillAmount;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (m_value >= 0.95f)
        {
            m_Mission.m_Line.raycastTarget = false;
            enabled = false;
            m_Mission.Back();
        }
    }
}
