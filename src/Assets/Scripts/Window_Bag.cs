/*
 * Runs a horizontal inventory strip built from pooled BagItem slots. GetItem fills the first empty
 * slot, Sort pushes empty slots to the end, and the strip scrolls so that items past the fourth
 * stay in view. Selecting an item either shows its large picture in m_CSIcon or opens a mission
 * pop-up. Clicking the large picture combines or splits items using the CSInfo recipes, which
 * removes the parts and adds the results. m_SelectedItem, m_LastItemSelect and m_ItemCount are
 * shared state that every path must keep consistent.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Window_Bag : WindowBase
{
    public CSInfo[] m_CombiInfos;
    public CSInfo[] m_SplitInfos;
    public Image m_CSBg;
    public Image m_CSIcon;
    public ScrollRect m_ScroolRect;
    public RectTransform m_VerticalTrans;
    public GameObject m_BagItemPrefab;

    private Stack<Image> m_FloatingImageStack = new Stack<Image>();
    private List<BagItem> m_ItemList = new List<BagItem>();
    private BagItem m_LastItemSelect;
    public BagItem m_SelectedItem { get; private set; }

    /// <summary>
    /// Number of slots created up front, and the filled-item count beyond which the strip starts
    /// scrolling.
    /// </summary>
    private const int ItemCount = 4;
    /// <summary>
    /// Count of filled slots: GetItem raises it, RemoveItem lowers it and Clear resets it.
    /// </summary>
    private int m_ItemCount;
    /// <summary>
    /// Scroll step per extra item: the prefab's sizeDelta.y plus the layout spacing, so 120 and 10
    /// give 130.
    /// </summary>
    private int m_ItemSpacing;

    public override void Init(WindowName Name)
    {
        base.Init(Name);
        
        // Computed before the initial slots are added, and used later as the per-item scroll
        // offset.
        m_ItemSpacing = (int)(((RectTransform)m_BagItemPrefab.transform).sizeDelta.y + m_VerticalTrans.GetComponent<HorizontalLayoutGroup>().spacing);
        for (int i = 0; i < ItemCount; i++) AddBagItem();
    }
    
    #region 道具
    
    /// <summary>
    /// With no current selection, Combi and Split items only open a picture that has been
    /// collected. With a selection, clicking the same item toggles it off. A Combi item that is a
    /// recipe partner of the shown item leaves that picture open while becoming selected, with
    /// m_LastItemSelect still set, which is what lets Btn_BigIconClick combine the two.
    /// </summary>
    public void SelectItem(BagItem Item)
    {
        ItemInfo info = Item.m_Info;
        if (m_SelectedItem == null)
        {
            if (info.m_ItemType == ItemType.Combi || info.m_ItemType == ItemType.Split)
            {
                if (info.m_BigSprite != null) // 已收集此图片
                {
                    OpenBig(info);
                    // Remembered as the first part of a possible combination; OpenBig just cleared
                    // it.
                    m_LastItemSelect = Item;
                }
            }
            else if (info.m_ItemType == ItemType.Tip)
            {
                OpenBig(info);
            }
            else if (info.m_ItemType == ItemType.BagPop)
            {
                OpenBagPop(Item.m_Info);
            }
        }
        else
        {
            m_SelectedItem.UnSelect();
            if (m_SelectedItem == Item)
            {
                if (m_CSIcon.enabled)
                {
                    // CloseBig already nulls the selection; it is nulled again below for the
                    // pop-up path.
                    CloseBig();
                }
                else if (m_SelectedItem.m_Info.m_ItemType == ItemType.BagPop)
                {
                    MissionManager.Instance.ClosePop();
                }
                m_SelectedItem = null;
                return;
            }
            if (info.m_ItemType == ItemType.Tip)
            {
                OpenBig(info);
            }
            else if (info.m_ItemType == ItemType.Split)
            {
                OpenBig(info);
            }
            else if (info.m_ItemType == ItemType.Combi)
            {
                if (info.m_BigSprite != null && 
                    (m_LastItemSelect == null || !ContainCombiInfo(m_LastItemSelect.m_Info, info))) // 已收集此图片
                {
                    OpenBig(info);
                    m_LastItemSelect = Item;
                }
            }
            else if (info.m_ItemType == ItemType.BagPop)
            {
                OpenBagPop(info);
            }
            else if (m_CSIcon.enabled)
            {
                CloseBig();
            }
        }
        // Reached for every non-toggle click, including after CloseBig, so the clicked item always
        // ends up selected.
        m_SelectedItem = Item;
        m_SelectedItem.Select();
    }

    /// <summary>
    /// Slot search order is an empty active slot, then any empty slot (slots hidden by RemoveItem),
    /// then a new slot. The count is raised first so the scroll maths includes the new item.
    /// </summary>
    public BagItem GetItem(ItemInfo Info, bool Floating = true)
    {
        m_ItemCount++;
        // 找行李是否有空缺的已激活栏位
        BagItem item = m_ItemList.Find(a => a.m_Info == null && a.gameObject.activeInHierarchy);
        if (item == null) item = m_ItemList.Find(a => a.m_Info == null); // 找行李是否有空缺的栏位
        if (item == null) item = AddBagItem(); // 行李满了
        item.Refresh(Info);

        Sort();

        if (m_ItemCount > ItemCount)
        {
            m_ScroolRect.movementType = ScrollRect.MovementType.Clamped;
            // With 6 items and a spacing of 130, the strip moves to x = -260. It stays Clamped
            // during the 0.1 tween so elastic bounce cannot fight the tween, and switches back to
            // Elastic once the tween finishes.
            int pos = m_ItemSpacing * (m_ItemCount - ItemCount);
            // Kills any running strip tween so quick successive calls do not stack.
            m_VerticalTrans.DOKill();
            m_VerticalTrans.DOAnchorPosX(-pos, 0.1f).OnComplete(() => { m_ScroolRect.movementType = ScrollRect.MovementType.Elastic; });
        }
        else
        {
            m_VerticalTrans.DOAnchorPosX(0, 0.1f);
        }

        if (Floating)
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_pickup);
            
            // The icon is only revealed when the flying copy lands, in FloatingImage.
            CoroutineManager.Instance.DelayStart(1, () =>
            {
                FloatingImage(item);
            });
        }
        else item.m_Icon.enabled = true;
        
        return item;
    }

    /// <summary>
    /// Expects a current selection. Passing false only deselects the item and keeps it in the bag.
    /// </summary>
    public void UseItem(bool Destroy = true)
    {
        m_SelectedItem.UnSelect();
        if (Destroy)
        {
            RemoveItem(m_SelectedItem);
            Sort();
        }
        m_SelectedItem = null;
    }
    
    public bool IsSelect(string Name)
    {
        if (m_SelectedItem != null && m_SelectedItem.m_Info.m_ItemName.Equals(Name)) return true;
        return false;
    }

    public bool GetBagItem(string Name, out BagItem Item)
    {
        // Returns the first filled slot whose item name matches.
        Item = m_ItemList.Find(a => a.m_Info != null && a.m_Info.m_ItemName.Equals(Name));
        if (Item != null) return true;
        return false;
    }

    public void DeleteItem(string name)
    {
        BagItem item;
        if (GetBagItem(name, out item))
        {
            // Clears the selection first so m_SelectedItem never points at an emptied slot.
            if (m_SelectedItem == item)
            {
                item.UnSelect();
                m_SelectedItem = null;
            }
            RemoveItem(item);
            Sort();
        }
    }

    /// <summary>
    /// Moves each empty slot to the end of the sibling order, which the layout group follows, so
    /// filled items stay in front in their existing order.
    /// </summary>
    public void Sort()
    {
        for (int i = 0; i < m_ItemList.Count; i++)
        {
            if (m_ItemList[i].m_Info == null) m_ItemList[i].transform.SetAsLastSibling();
        }
    }

    public void Clear()
    {
        CloseBig();
        
        if (m_SelectedItem != null)
        {
            m_SelectedItem.UnSelect();
        }
        // Empties filled slots only; slots are neither destroyed nor reactivated.
        for (int i = 0; i < m_ItemList.Count; i++)
        {
            if (m_ItemList[i].m_Info != null) m_ItemList[i].Clear();
        }
        m_ItemCount = 0;
    }
    
    #endregion
    #region 私有方法

    /// <summary>
    /// Reuses pooled images from the stack when it can. A new image is parented to the window and
    /// has raycasting off so it never blocks clicks. The image flies for 0.4 seconds from the
    /// pointer to the slot icon, then hides itself and returns to the pool.
    /// </summary>
    void FloatingImage(BagItem Item)
    {
        Image floatingImage;
        if (m_FloatingImageStack.Count > 0) // 从缓存中取出浮动道具
        {
            floatingImage = m_FloatingImageStack.Pop();
        }
        else // 自己生成浮动道具
        {
            floatingImage = new GameObject("Floating", typeof(Image)).GetComponent<Image>();
            floatingImage.raycastTarget = false;
            floatingImage.transform.SetParent(transform, false);
        }
        floatingImage.sprite = Item.m_Info.m_Sprite;
        floatingImage.enabled = true;

        RectTransform rTrans = floatingImage.rectTransform;
        // Converts the pointer from screen space to world space through the main camera, because
        // the move tween works in world positions.
        rTrans.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        rTrans.DOMove(Item.m_IconTrans.position, 0.4f).OnComplete(() =>
        {
            Item.m_Icon.enabled = true;
            floatingImage.enabled = false;
            m_FloatingImageStack.Push(floatingImage);
        });
    }

    BagItem AddBagItem()
    {
        // Parented with worldPositionStays false so the layout group positions it; Init links the
        // slot back to this window.
        Transform item = Instantiate(m_BagItemPrefab).transform;
        item.SetParent(m_VerticalTrans, false);
        BagItem bagItem = item.GetComponent<BagItem>();
        bagItem.Init(this);
        m_ItemList.Add(bagItem);
        return bagItem;
    }

    void RemoveItem(BagItem Item)
    {
        m_ItemCount--;
        Item.Clear();
        
        // Hides the emptied slot only while four or more items remain, so the strip shrinks by one
        // step; 6 items become 5, and the strip moves to one spacing left. Below that, the empty
        // slot stays visible and Sort moves it to the end.
        if (m_ItemCount >= ItemCount)
        {
            Item.gameObject.SetActive(false);

            m_ScroolRect.movementType = ScrollRect.MovementType.Clamped;
            int pos = m_ItemSpacing * (m_ItemCount - ItemCount);
    
            m_VerticalTrans.DOKill();
            m_VerticalTrans.DOAnchorPosX(-pos, 0.1f).OnComplete(() => { m_ScroolRect.movementType = ScrollRect.MovementType.Elastic; });
        }
    }

    /// <summary>
    /// Hides the large picture without changing the selection, then lets MissionManager show the
    /// pop-up by item name.
    /// </summary>
    void OpenBagPop(ItemInfo info)
    {
        if (m_CSIcon.enabled)
        {
            m_CSIcon.sprite = null;
            m_CSIcon.enabled = m_CSBg.enabled = false;
        }
        MissionManager.Instance.OpenBagPop(info.m_ItemName);
    }

    /// <summary>
    /// Called with the pop-up's item name; deselects that item only if it is the current selection.
    /// </summary>
    public void CloseBagPop(string ItemName)
    {
        if (m_SelectedItem != null && ItemName.Equals(m_SelectedItem.m_Info.m_ItemName))
        {
            m_SelectedItem.UnSelect();
            m_SelectedItem = null;
        }
    }

    void OpenBig(ItemInfo Info)
    {
        // Cleared on every open; callers that need a combination anchor set it again afterwards.
        m_LastItemSelect = null;
        m_CSIcon.sprite = Info.m_BigSprite;
        // Sizes the image to the sprite's own pixel size.
        m_CSIcon.SetNativeSize();
        m_CSIcon.enabled = m_CSBg.enabled = true;
    }

    void CloseBig()
    {
        if (m_SelectedItem != null)
        {
            m_SelectedItem.UnSelect();
        }
        m_SelectedItem = m_LastItemSelect = null;
        m_CSIcon.sprite = null;
        m_CSIcon.enabled = m_CSBg.enabled = false;
    }

    /// <summary>
    /// True when any combine recipe pairs the two names, in either order.
    /// </summary>
    bool ContainCombiInfo(ItemInfo last, ItemInfo now)
    {
        for (int i = 0; i < m_CombiInfos.Length; i++)
        {
            if (m_CombiInfos[i].m_Part1Name.Equals(last.m_ItemName) && m_CombiInfos[i].m_Part2Name.Equals(now.m_ItemName))
            {
                return true;
            }
            if (m_CombiInfos[i].m_Part1Name.Equals(now.m_ItemName) && m_CombiInfos[i].m_Part2Name.Equals(last.m_ItemName))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// For Combi, finds the first recipe that pairs m_LastItemSelect with the selection in either
    /// order, so m_LastItemSelect must be set. For Split, it matches the selection against Part1
    /// alone. Any other type finds nothing, which logs a warning and returns false.
    /// </summary>
    bool GetCSInfo(out CSInfo CSInfo)
    {
        CSInfo = null;
        #region Combi
        if (m_SelectedItem.m_Info.m_ItemType == ItemType.Combi)
        {
            for (int i = 0; i < m_CombiInfos.Length; i++)
            {
                // 1+2 & 2+1
                if ((m_CombiInfos[i].m_Part1Name.Equals(m_LastItemSelect.m_Info.m_ItemName) &&
                     m_CombiInfos[i].m_Part2Name.Equals(m_SelectedItem.m_Info.m_ItemName)) ||
                    (m_CombiInfos[i].m_Part2Name.Equals(m_LastItemSelect.m_Info.m_ItemName) &&
                     m_CombiInfos[i].m_Part1Name.Equals(m_SelectedItem.m_Info.m_ItemName)))
                {
                    CSInfo = m_CombiInfos[i];
                    break;
                }
            }
        }
        #endregion
        #region Split
        else if (m_SelectedItem.m_Info.m_ItemType == ItemType.Split)
        {
            for (int i = 0; i < m_SplitInfos.Length; i++)
            {
                if (m_SplitInfos[i].m_Part1Name.Equals(m_SelectedItem.m_Info.m_ItemName))
                {
                    CSInfo = m_SplitInfos[i];
                    break;
                }
            }
        }
        #endregion
        if (CSInfo != null) return true;
        Debug.LogWarning("不存在组合／拆解道具：" + m_SelectedItem.m_Info.m_ItemName);
        return false;
    }

    #endregion
    #region 按钮

    /// <summary>
    /// Tip pictures do nothing when clicked. If nothing was anchored, the selected item acts as
    /// both parts, so a recipe can pair an item with itself. Parts are removed before the results
    /// are added, so the freed slots and the count are reused. The first result becomes the new
    /// selection.
    /// </summary>
    public void Btn_BigIconClick()
    {
        if (m_SelectedItem.m_Info.m_ItemType == ItemType.Tip) return;
        if (m_LastItemSelect == null)
        {
            m_LastItemSelect = m_SelectedItem;
        }
        
        CSInfo csInfo;
        if (!GetCSInfo(out csInfo)) return;

        ItemInfo[] itemInfos;
        // An empty Part2Name marks a split recipe, which always removes the selected item.
        if (string.IsNullOrEmpty(csInfo.m_Part2Name))
        {
            RemoveItem(m_SelectedItem);
        }
        else
        {
            BagItem deleteItem1, deleteItem2;
            // Works out which item is Part1 so that m_Destroy1 and m_Destroy2 apply to the right
            // items.
            if (m_SelectedItem.m_Info.m_ItemName.Equals(csInfo.m_Part1Name))
            {
                deleteItem1 = m_SelectedItem;
                deleteItem2 = m_LastItemSelect;
            }
            else
            {
                deleteItem1 = m_LastItemSelect;
                deleteItem2 = m_SelectedItem;
            }
            if (csInfo.m_Destroy1)
            {
                RemoveItem(deleteItem1);
            }
            if (csInfo.m_Destroy2)
            {
                RemoveItem(deleteItem2);
            }
        }
        itemInfos = new ItemInfo[csInfo.m_CombiName.Length];
        for (int j = 0; j < itemInfos.Length; j++)
        {
            itemInfos[j] = GameDataManager.GetItemInfo(csInfo.m_CombiName[j]);
        }

        Sort();
        var item = GetItem(itemInfos[0]);
        for (int i = 1; i < itemInfos.Length; i++)
        {
            GetItem(itemInfos[i]);
        }

        // CloseBig clears both selection fields, so the new selection is set after it.
        CloseBig();
        m_LastItemSelect = null;
        m_SelectedItem = item;
        m_SelectedItem.Select();
    }

    public void Btn_CloseBig()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_button);
        
        CloseBig();
    }
    #endregion
}

/// <summary>
/// A recipe edited in the inspector, with two part names, two flags for consuming each part, and
/// the names of the items it produces.
/// </summary>
[System.Serializable]
public class CSInfo
{
    public string m_Part1Name;
    public string m_Part2Name;
    public bool m_Destroy1 = true;
    public bool m_Destroy2 = true;
    public string[] m_CombiName;
}
