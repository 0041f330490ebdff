/*
 * Drags a UI element in its parent's local space and snaps it into a fixed slot for Mission32.
 * Start records the starting position. While dragging, a pointer inside the box x -205..-120, y
 * -306..-235 snaps the element to (-165, -272); elsewhere it follows the pointer. Releasing inside
 * the box sets m_MovePos and turns off the element's raycasts; releasing elsewhere sends it back
 * to the start.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class M32DragWhite : MonoBehaviour, IDragHandler, IEndDragHandler
{
    public Mission32 m_Mission;
    public RectTransform m_Parent;

    private Vector2 m_RegionPos;
    private RectTransform m_Trans;

    void Start()
    {
        m_Trans = GetComponent<RectTransform>();
        m_RegionPos = m_Trans.anchoredPosition;
    }

    public void OnDrag(PointerEventData eventData)
    {
        Vector2 p;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(m_Parent, eventData.position, Camera.main, out p);

        if (p.x > -205 && p.x < -120 && p.y > -306f && p.y < -235f)
        {
            m_Trans.anchoredPosition = new Vector2(-165, -272);
        }
        else
        {
            m_Trans.anchoredPosition = p;
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        Vector2 p;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(m_Parent, eventData.position, Camera.main, out p);

        if (p.x > -205 && p.x < -120 && p.y > -306f && p.y < -235f)
        {
            m_Mission.m_MovePos = true;
            GetComponent<Image>().raycastTarget = false;

            m_Trans.anchoredPosition = new Vector2(-165, -272);
        }
        else
        {
            m_Trans.anchoredPosition = m_RegionPos;
        }
    }
}
