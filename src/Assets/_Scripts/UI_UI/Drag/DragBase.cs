/*
 * Base drag behaviour for UI elements. The element follows the pointer in its parent's local
 * space, keeps the point where it was grabbed, and stays inside the m_Min to m_Max box. Start
 * caches the transforms and the canvas camera and must run before any drag.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DragBase : MonoBehaviour, IDragHandler, IBeginDragHandler
{
    public Vector2 m_Max;
    public Vector2 m_Min;

    protected RectTransform m_trans;
    protected RectTransform m_parent;
    protected Camera m_camera;
    protected Vector2 m_offset;

    //初始化获取原始数据
    protected virtual void Start()
    {
        m_trans = transform as RectTransform;
        m_parent = m_trans.parent.transform as RectTransform;
        m_camera = UIRoot.Instance.m_Canvas.worldCamera;
    }

    //拖动中：
    public virtual void OnDrag(PointerEventData eventData)
    {
        Vector2 pos;
        //父ui：输入点相机：修改值
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(
            m_parent, eventData.position, m_camera, out pos))
        //父系ui到它的递归关系转换
        {
            pos += m_offset;//修正值
        }

        pos.x = Mathf.Clamp(pos.x, m_Min.x, m_Max.x);
        pos.y = Mathf.Clamp(pos.y, m_Min.y, m_Max.y);

        //有效值：自己的坐标
        m_trans.anchoredPosition = pos;
    }

    //拖动前：
    public virtual void OnBeginDrag(PointerEventData eventData)
    {
        RectTransformUtility.ScreenPointToLocalPointInRectangle(
            m_parent, eventData.pressPosition, m_camera, out m_offset);
        // Offset from pointer to element: an element at (100, 50) pressed at (90, 40) gives (10,
        // 10), so a pointer at (200, 100) places it at (210, 110) before clamping.
        m_offset = m_trans.anchoredPosition - m_offset;
    }
}
