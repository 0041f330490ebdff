/*
 * Drives the bag window through real levels opened from the start window. It covers an item's
 * fly-in, selecting and using it, tip pictures, combine and split recipes, bag pops, scrolling
 * with slot reuse, item operations, and the panel and pop stacks. Items are looked up by name
 * across every BagItem slot, so a null result means the item is no longer in the bag.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BagTests
{
    /// <summary>
    /// Slots whose m_Info is null are skipped as empty. FirstOrDefault gives null when no slot
    /// holds the name, which the tests use to prove an item was removed.
    /// </summary>
    static BagItem Item(string name) => Host.Find<BagItem>().FirstOrDefault(b => b.m_Info != null && b.m_Info.m_ItemName == name);
    /// <summary>
    /// Each call makes fresh small and big sprites, so a check such as sprite == note.m_BigSprite
    /// can only match this item's own picture.
    /// </summary>
    static ItemInfo Info(string name, ItemType type = ItemType.Normal) => new ItemInfo(name, new Sprite(), type, new Sprite());

    /// <summary>像预制体那样在 parent 下放一个未激活的子物体挂上 T。</summary>
    static T Child<T>(Component parent, string name) where T : Component
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        go.SetActive(false);
        return go.AddComponent<T>();
    }

    static OperationGetItem Operation(Component on, string need, string[] get, string[] delete, BagPopBase pop, Image hide, Image show)
    {
        OperationGetItem o = on.gameObject.AddComponent<OperationGetItem>();
        o.m_NeedItemName = need; o.m_GetItemName = get; o.m_DeleteItemName = delete; o.m_DeleteBagPop = pop;
        o.m_HideImages = new[] { hide }; o.m_ShowImages = new[] { show };
        o.m_RayCastFalseImages = o.m_RayCastTrueImages = o.m_InVisiableImages = o.m_VisiableImages = new Image[0];
        return o;
    }

    [Fact]
    public void PickedItemFloatsInSelectsUnselectsIsUsedAndLeavesWithTheLevel()
    {
        Mission1 level = Game.Level<Mission1>(1);
        level.Btn_OpenTable(1);
        level.Btn_GetEraser();
        BagItem eraser = Item("Eraser");
        // At 0.1 s the eraser is still flying, shown by an enabled Floating image with its sprite.
        // 0.4 s later that image is off and the slot icon is on.
        Game.Wait(0.1f);
        Image floating = Host.Find<Image>().First(i => i.name == "Floating" && i.enabled && i.sprite == eraser.m_Info.m_Sprite);
        Game.Wait(0.4f);
        Assert.True(!floating.enabled && eraser.m_Icon.enabled);
        // The first tap selects, turning the outline on and scaling the icon to 1.25. The second
        // tap unselects, turning the outline off and returning the scale to 1.
        Game.Select("Eraser");
        Assert.True(eraser.m_Icon.GetComponent<Outline>().enabled);
        Assert.Equal(1.25f, eraser.m_IconTrans.localScale.x);
        Game.Select("Eraser");
        Assert.False(eraser.m_Icon.GetComponent<Outline>().enabled);
        Assert.Equal(1f, eraser.m_IconTrans.localScale.x);
        // Selected again so that Btn_Eraser has the eraser to consume.
        Game.Select("Eraser");
        level.Btn_Eraser();
        Assert.Null(Item("Eraser"));
        // The pen is picked up and the level reopened, and the pen is gone, so an item does not
        // outlive its level.
        level.Btn_GetPen();
        Game.Level<Mission1>(1);
        Assert.Null(Item("Pen"));
    }

    [Fact]
    public void TipShowsItsPictureRecipesCombineAndSplitAndABagPopOpens()
    {
        Window_Bag bag = Game.Level<Mission1>(1).m_Bag;
        // 预制体上的配方
        bag.m_CombiInfos = new[] { new CSInfo { m_Part1Name = "PartA", m_Part2Name = "PartB", m_CombiName = new[] { "M27Boom" } } };
        // This split recipe has an empty second part and two results, so one Split item becomes
        // M24Brick and M24Rope.
        bag.m_SplitInfos = new[] { new CSInfo { m_Part1Name = "Whole", m_Part2Name = "", m_CombiName = new[] { "M24Brick", "M24Rope" } } };
        ItemInfo note = Info("Note", ItemType.Tip);
        bag.GetItem(note, false);
        Game.Select("Note");
        Assert.True(bag.m_CSIcon.enabled && bag.m_CSIcon.sprite == note.m_BigSprite);
        bag.Btn_CloseBig();
        bag.GetItem(Info("PartA", ItemType.Combi), false);
        bag.GetItem(Info("PartB", ItemType.Combi), false);
        bag.GetItem(Info("Whole", ItemType.Split), false);
        // Both Combi parts are selected before Btn_BigIconClick. Both parts are removed and the
        // recipe's result is added.
        Game.Select("PartA");
        Game.Select("PartB");
        bag.Btn_BigIconClick();
        Assert.True(Item("PartA") == null && Item("PartB") == null && Item("M27Boom") != null);
        Game.Select("Whole");
        bag.Btn_BigIconClick();
        Assert.True(Item("Whole") == null && Item("M24Brick") != null && Item("M24Rope") != null);
        bag.GetItem(Info("Letter", ItemType.BagPop), false);
        Game.Select("Letter");
        // Selecting a BagPop item opens the pop whose m_BagItemName equals the item's name.
        Assert.Contains(Host.Find<BagPopBase>(), p => p.m_BagItemName == "Letter" && p.gameObject.activeInHierarchy);
    }

    [Fact]
    public void AFifthItemScrollsAndAFreedSlotIsReused()
    {
        Window_Bag bag = Game.Level<Mission1>(1).m_Bag;
        for (int i = 0; i < 4; i++) bag.GetItem(Info("Item" + i), false);
        Game.Wait(0.2f);
        Assert.Equal(ScrollRect.MovementType.Elastic, bag.m_ScroolRect.movementType);
        // The fifth item switches the scroll view to Clamped, and 0.2 s later it is Elastic again.
        bag.GetItem(Info("Item4"), false);
        Assert.Equal(ScrollRect.MovementType.Clamped, bag.m_ScroolRect.movementType);
        Game.Wait(0.2f);
        Assert.Equal(ScrollRect.MovementType.Elastic, bag.m_ScroolRect.movementType);
        int slots = Host.Find<BagItem>().Length;
        BagItem freed = Item("Item0");
        // Deleting deactivates the slot rather than destroying it. The next item reuses that slot,
        // so the BagItem count stays the same.
        bag.DeleteItem("Item0");
        Assert.False(freed.gameObject.activeSelf);
        bag.GetItem(Info("Item5"), false);
        Assert.Equal(slots, Host.Find<BagItem>().Length);
        Assert.True(Item("Item5").gameObject.activeInHierarchy);
    }

    [Fact]
    public void ItemOperationGivesAndTakesOnlyWithTheNeededItemAndItsBagPopGoes()
    {
        Mission4 level = Game.Level<Mission4>(4);
        level.Btn_GetBible();
        level.Btn_GetBrike();
        Game.Select("M4Bible");
        BagPopBase pop = Host.Find<BagPopBase>().Single(p => p.m_BagItemName == "M4Bible");
        Image hide = level.m_PosterBreak, show = level.m_HolderImage;
        show.InVisiable();
        OperationGetItem get = Operation(pop, "M4Bible", new[] { "M4Hummer" }, new[] { "Brike" }, pop, hide, show);
        // With the wrong item selected, the click gives and deletes nothing.
        Game.Select("Brike");
        get.OnPointerClick(null);
        Assert.True(Item("M4Hummer") == null && Item("Brike") != null);
        Game.Select("M4Bible");
        get.OnPointerClick(null);
        Game.Wait(1);
        Assert.True(Item("M4Hummer") != null && Item("Brike") == null);
        Assert.True(hide.color.a == 0 && show.color.a == 1);
        pop.Btn_Close();
        Assert.True(Item("M4Bible") == null && pop == null);
        MissionManager.Instance.DestroyBagPop("M4Bible");  // 已摧毁的弹窗
        // With an empty needed name and no pop, the click gives M24Rope with nothing selected.
        Operation(level, "", new[] { "M24Rope" }, new string[0], null, hide, show).OnPointerClick(null);
        Assert.NotNull(Item("M24Rope"));
    }

    [Fact]
    public void PanelsOpenThroughTheFadeAndCloseInStackOrderPopsStackOverTheMask()
    {
        MissionBase level = Game.Level<Mission2>(2);
        PanelBase dark = Child<PanelBase>(level, "Dark"), plain = Child<PanelBase>(level, "Plain");
        // Flag 0 makes this panel open through the black fade. At first it stays inactive while
        // the loading background blocks clicks, and it is active after 0.6 s.
        dark.m_IsDrakOpenClose[0] = true;
        dark.Btn_Open();
        Assert.True(!dark.gameObject.activeSelf && UIRoot.Instance.m_LoadingBg.raycastTarget);
        Game.Wait(0.6f);
        Assert.True(dark.gameObject.activeSelf);
        plain.Btn_Open();
        // ClosePanel shuts the most recently opened panel first, leaving dark open. The second
        // call closes dark through the fade.
        MissionManager.Instance.ClosePanel();
        Assert.True(!plain.gameObject.activeSelf && dark.gameObject.activeSelf);
        MissionManager.Instance.ClosePanel();
        Game.Wait(0.6f);
        Assert.False(dark.gameObject.activeSelf);

        PopBase pop = Child<PopBase>(level, "Pop"), cut = Child<PopBase>(level, "CutPop");
        // A cut-out pop turns on the pop panel's RectMask2D and sizes the panel to the pop's own
        // 300 × 400. A plain pop shows only the close mask.
        cut.m_CutOut = true;
        ((RectTransform)cut.transform).sizeDelta = new Vector2(300, 400);
        RectTransform panel = MissionManager.Instance.m_PopPanel;
        RectMask2D mask = panel.GetComponent<RectMask2D>();
        pop.Btn_Open();
        Assert.True(pop.gameObject.activeSelf && UIRoot.Instance.m_PopCloseMask.enabled && !mask.enabled);
        cut.Btn_Open();
        Assert.True(mask.enabled && panel.sizeDelta == new Vector2(300, 400));
        cut.Btn_Close();
        Assert.True(!cut.gameObject.activeSelf && pop.gameObject.activeSelf && !mask.enabled);
        cut.Btn_Open();
        MissionManager.Instance.CloseAllPop();
        Assert.False(pop.gameObject.activeSelf || cut.gameObject.activeSelf || UIRoot.Instance.m_PopCloseMask.enabled);

        // 弹窗开着时清除所有数据：之后的弹窗关上就收起遮罩
        pop.Btn_Open();
        MissionManager.Instance.ClearAll();
        Host.Frame();
        pop = Child<PopBase>(Game.Level<Mission2>(2), "Pop");
        pop.Btn_Open();
        pop.Btn_Close();
        Assert.False(UIRoot.Instance.m_PopCloseMask.enabled);
    }
}
