/*
 * Runs a level in which the player collects four items and either fits them onto placement slots
 * or uses one on the player figure. Every per-item array is indexed by the position of the item's
 * name in m_itemNames, so m_SetImages, m_ItemImages, m_ItemSprites, m_PlayerSprites and m_IsSet
 * must line up with it. Btn_SetItems and Btn_GetSetItems move items between the bag and the slots,
 * tracking each one in m_IsSet. Btn_Go plays the finishing animation only when all four slots are
 * filled.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 换脸游戏
/// </summary>
public class Mission9 : MissionBase
{
    public Image m_PlayerImage = null;
    public Image m_SetPlayerImage = null;
    public Image[] m_ItemImages = null;
    public Image[] m_SetImages = null;
    public Sprite[] m_ItemSprites = null;
    public Sprite[] m_PlayerSprites = null;
    public Sprite m_PredatorSprite = null;
    public RectTransform m_ManHappy = null;
    private string[] m_itemNames = new string[] { "Egg", "Box", "Banana", "Magazine" };

    /// <summary>
    /// One flag per name in m_itemNames, true while that item sits in its slot.
    /// </summary>
    private bool[] m_IsSet = new bool[4];

    public void Btn_SetItems()
    {
        for (int i = 0; i < m_itemNames.Length; i++)
        {
            // Only the first selected match is placed, and the break limits each click to one
            // item.
            if (m_Bag.IsSelect(m_itemNames[i]))
            {
                m_SetImages[i].ShowImage();
                m_Bag.UseItem();
                m_IsSet[i] = true;
                break;
            }
        }
    }

    public void Btn_GetSetItems(int index)
    {
        m_IsSet[index] = false;
        m_SetImages[index].HideImage();
        m_Bag.GetItem(new ItemInfo(m_itemNames[index], m_ItemSprites[index]));
    }

    public void Btn_Go()
    {
        for (int i = 0; i < m_IsSet.Length; i++)
        {
            // Any empty slot ends the call silently, with no mask change or animation.
            if (!m_IsSet[i]) return;
        }

        UIRoot.Instance.m_InputMask.raycastTarget = true;
        for (int i = 0; i < m_SetImages.Length; i++)
        {
            m_SetImages[i].rectTransform.DOScale(Vector3.zero, 0.25f).SetEase(Ease.InElastic);
        }
        m_SetPlayerImage.sprite = m_PredatorSprite;
        m_SetPlayerImage.SetNativeSize();
        m_SetPlayerImage.rectTransform.localScale = Vector3.zero;
        m_SetPlayerImage.Visiable();
        // The 0.25 s delay lets the slot images finish shrinking before the new figure grows from
        // zero to half scale.
        m_SetPlayerImage.rectTransform.DOScale(new Vector3(0.5f, 0.5f, 0.5f), 1f).SetDelay(0.25f).SetEase(Ease.OutElastic).OnComplete(() =>
        {
            OpenWakeWindow(true, true, 1);
        });
    }

    public void Btn_GetItem(int index)
    {
        m_ItemImages[index].HideImage();
        m_Bag.GetItem(new ItemInfo(m_itemNames[index], m_ItemSprites[index]));
    }

    public void Btn_SetPlayer()
    {
        for (int i = 0; i < m_itemNames.Length; i++)
        {
            if (m_Bag.IsSelect(m_itemNames[i]))
            {
                m_Bag.UseItem();
                UIRoot.Instance.m_InputMask.raycastTarget = true;
                m_SetPlayerImage.sprite = m_ItemSprites[i];
                m_SetPlayerImage.SetNativeSize();
                m_SetPlayerImage.Visiable();
                // The callback reads i after the loop has stopped. Because the break runs straight
                // after this tween starts, i still holds the matched index when the callback
                // fires.
                m_SetPlayerImage.rectTransform.DOScale(new Vector3(0, 1.5f, 0), 0.25f).SetEase(Ease.InElastic).OnComplete(
                                        () =>
                                        {
                                            m_PlayerImage.sprite = m_PlayerSprites[i];
                                            m_PlayerImage.SetNativeSize();
                                            m_PlayerImage.rectTransform.DOScale(Vector3.one, 0.25f).SetEase(Ease.OutElastic);
                                            m_ManHappy.DOAnchorPosY(-75, 0.5f).OnComplete(() =>
                                            {
                                                OpenWakeWindow();
                                            });
                                        });
                break;
            }
        }
    }
}
