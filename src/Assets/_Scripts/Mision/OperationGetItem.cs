/*
 * Click handler that trades bag items and then changes images. A click goes through only when
 * m_NeedItemName is empty or the bag reports that item as selected. It then adds each listed item
 * from GameDataManager, deletes each listed item, flags the linked bag pop as deleted, and lets
 * SmoothHandle update the images.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class OperationGetItem : MonoBehaviour, IPointerClickHandler
{
    public string m_NeedItemName;
    public string[] m_GetItemName;
    public string[] m_DeleteItemName;
    public BagPopBase m_DeleteBagPop;
    public Image[] m_HideImages;
    public Image[] m_RayCastFalseImages;
    public Image[] m_ShowImages;
    public Image[] m_RayCastTrueImages;
    public Image[] m_InVisiableImages;
    public Image[] m_VisiableImages;


    public void OnPointerClick(PointerEventData eventData)
    {
        Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);

        if (!string.IsNullOrEmpty(m_NeedItemName)) if (!bag.IsSelect(m_NeedItemName)) return;

        for (int i = 0; i < m_GetItemName.Length; i++)
        {
            bag.GetItem(GameDataManager.GetItemInfo(m_GetItemName[i]));
        }

        for (int i = 0; i < m_DeleteItemName.Length; i++)
        {
            bag.DeleteItem(m_DeleteItemName[i]);
        }

        if (m_DeleteBagPop != null)
        {
            m_DeleteBagPop.m_IsDelete = true;
        }

        SmoothHandle();
    }

    public void SmoothHandle()
    {
        // Fades start first, then instant alpha changes, then raycast flags. The instant helpers
        // call DOComplete, so an image listed in both m_HideImages and m_VisiableImages ends at
        // full alpha.
        for (int i = 0; i < m_HideImages.Length; i++)
        {
            m_HideImages[i].HideImage();
        }
        for (int i = 0; i < m_ShowImages.Length; i++)
        {
            m_ShowImages[i].ShowImage();
        }
        for (int i = 0; i < m_VisiableImages.Length; i++)
        {
            m_VisiableImages[i].Visiable();
        }
        for (int i = 0; i < m_InVisiableImages.Length; i++)
        {
            m_InVisiableImages[i].InVisiable();
        }
        for (int i = 0; i < m_RayCastTrueImages.Length; i++)
        {
            m_RayCastTrueImages[i].raycastTarget = true;
        }
        for (int i = 0; i < m_RayCastFalseImages.Length; i++)
        {
            m_RayCastFalseImages[i].raycastTarget = false;
        }
    }
}
