/*
 * A DragBase for Mission10 that checks the drop spot against a target zone of m_TargetPos plus or
 * minus half the element's size. A size of (100, 60) around (0, 0) gives x -50..50 and y -30..30.
 * Dropping inside hides this image, disables its raycasts and shows the blue circle at once.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DragToPoint : DragBase, IEndDragHandler
{
    public Mission10 m_Mission;
    public Vector2 m_TargetPos;
    private Vector2 m_MaxTargetPos;
    private Vector2 m_MinTargetPos;

    protected override void Start()
    {
        base.Start();
        var offset = m_trans.sizeDelta / 2;
        m_MaxTargetPos = m_TargetPos + offset;
        m_MinTargetPos = m_TargetPos - offset;
    }

    public virtual void OnEndDrag(PointerEventData eventData)
    {
        if (m_trans.anchoredPosition.x >= m_MinTargetPos.x && m_trans.anchoredPosition.x <= m_MaxTargetPos.x)
        {
            if (m_trans.anchoredPosition.y >= m_MinTargetPos.y && m_trans.anchoredPosition.y <= m_MaxTargetPos.y)
            {
                m_trans.GetComponent<Image>().InVisiable(false);
                m_Mission.m_BlueCircle.Visiable();
            }
        }
    }
}
