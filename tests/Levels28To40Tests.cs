// 第 28 至 40 关：从开始窗口进关，赢到成功结果（下一关解锁），输到失败结果。
using UnityEngine;
using Xunit;

public class Levels28To40Tests
{
    /// <summary>
    /// Screen point (20, 20), used by the level 36 and 38 tests wherever a press is needed but no
    /// named object is aimed at.
    /// </summary>
    static readonly Vector2 s_Empty = new Vector2(20, 20);

    /// <summary>
    /// Puts the mouse button down at point and lets the given seconds pass with it held. It then
    /// releases at the same point and runs one more frame, so the release has been handled before
    /// the caller goes on.
    /// </summary>
    static void Press(Vector2 point, float seconds)
    {
        Host.SetMouse(point, true);
        Game.Wait(seconds);
        Host.SetMouse(point, false);
        Host.Frame();
    }

    /// <summary>上下摇四次。</summary>
    static void Shake()
    {
        // Vertical acceleration goes +0.6, -0.6, +0.6, -0.6, with one frame after each value, so
        // every change of direction is seen on its own frame.
        foreach (float y in new[] { 0.6f, -0.6f, 0.6f, -0.6f })
        {
            Host.SetAcceleration(new Vector3(0, y, 0));
            Host.Frame();
        }
        // Ends at (0, 0, -1), the same rest value the tilt step in the level 36 test restores.
        // Later frames therefore read no motion.
        Host.SetAcceleration(new Vector3(0, 0, -1));
    }

    /// <summary>
    /// Clicks item index 3, the fourth item, and waits 1.2 s. It then drives an M28DragLine built
    /// here by hand through begin, drag and end, and expects the win. A fresh level 28 where item 0
    /// is clicked expects the loss.
    /// </summary>
    [Fact]
    public void Mission28FourthItemThenPullingTheLineWinsTheFirstItemLoses()
    {
        Mission28 level = Game.Level<Mission28>(28);
        level.BtnItemClick(3);
        Game.Wait(1.2f);
        // The drag component is added to the level object and linked through m_Mission, not taken
        // from the prefab.
        M28DragLine line = level.gameObject.AddComponent<M28DragLine>();
        line.m_Mission = level;
        line.OnBeginDrag(Game.Pointer(Vector2.zero, Vector2.zero));
        // Only the second Pointer argument differs from the other two calls: (0, -100), a pull of
        // 100 units straight down.
        line.OnDrag(Game.Pointer(Vector2.zero, new Vector2(0, -100)));
        line.OnEndDrag(Game.Pointer(Vector2.zero, Vector2.zero));
        Game.Won(8);

        Game.Level<Mission28>(28).BtnItemClick(0);
        Game.Lost(6.3f);
    }

    [Fact]
    public void Mission29ManClickWinsTheTargetLoses()
    {
        Game.Level<Mission29>(29).Btn_ManClick();
        Game.Won(4.5f);

        Game.Level<Mission29>(29).Btn_TargerClick(0);
        Game.Lost(2.3f);
    }

    [Fact]
    public void Mission30ThreeFingersOnTheCellsWinTheSignLoses()
    {
        Mission30 level = Game.Level<Mission30>(30);
        // 三指各按一格，一直按着：只赢一次
        Host.SetTouches(Game.ScreenPoint(level.m_Parent, new Vector2(-160, -140)), Game.ScreenPoint(level.m_Parent, new Vector2(-30, -140)), Game.ScreenPoint(level.m_Parent, new Vector2(105, -140)));
        Game.Won(3.5f);
        // Calling SetTouches with no points lifts every finger before the losing run opens the
        // level again.
        Host.SetTouches();

        Game.Level<Mission30>(30).Btn_SignClick(0);
        Game.Lost(1.6f);
    }

    /// <summary>
    /// Door 0 is clicked twice, with 1.1 s after each click. Then the arrow is given, the block is
    /// clicked, and door 0 is clicked a third time. Only after these steps does the same door win.
    /// Door 1 on a fresh level loses.
    /// </summary>
    [Fact]
    public void Mission31ArrowOnTheBlockThenTheDoorWinsTheOtherDoorLoses()
    {
        Mission31 level = Game.Level<Mission31>(31);
        level.Btn_DoorClick(0);
        Game.Wait(1.1f);
        level.Btn_DoorClick(0);
        Game.Wait(1.1f);
        Game.Give(level, "M31Arrow");
        level.Btn_BlockClick();
        Game.Wait(0.6f);
        level.Btn_DoorClick(0);
        Game.Won(3.5f);

        Game.Level<Mission31>(31).Btn_DoorClick(1);
        Game.Lost(1.1f);
    }

    [Fact]
    public void Mission32BatDraggedUnderTheFeetWinsTheEnemyAloneLoses()
    {
        Mission32 level = Game.Level<Mission32>(32);
        // The drag object is made under the level and wired by hand. m_Parent is the level's
        // RectTransform, the space in which the feet point below is given.
        GameObject white = new GameObject("White");
        white.transform.SetParent(level.transform, false);
        M32DragWhite drag = white.AddComponent<M32DragWhite>();
        drag.m_Mission = level;
        drag.m_Parent = (RectTransform)level.transform;
        Host.Frame();
        // 把球棒拖进脚下的区域
        Vector2 feet = Game.ScreenPoint(drag.m_Parent, new Vector2(-165, -272));
        // No begin or drag events are sent. OnEndDrag at (-165, -272) in m_Parent space is the
        // only drop.
        drag.OnEndDrag(Game.Pointer(feet, feet));
        level.Btn_EnemyClick();
        Game.Won(4);

        Game.Level<Mission32>(32).Btn_EnemyClick();
        Game.Lost(1.3f);
    }

    [Fact]
    public void Mission33GunThenShotWinsTheShotAloneLoses()
    {
        Mission33 level = Game.Level<Mission33>(33);
        level.Btn_GunClick();
        level.Btn_ShotEnemy();
        Game.Won(3.5f);

        Game.Level<Mission33>(33).Btn_ShotEnemy();
        Game.Lost(1.1f);
    }

    /// <summary>
    /// The hammer is given and the assistant clicked before the curtain. Clicking the curtain
    /// without these steps loses.
    /// </summary>
    [Fact]
    public void Mission34HammerToTheAssistantThenTheCurtainWinsTheCurtainAloneLoses()
    {
        Mission34 level = Game.Level<Mission34>(34);
        Game.Give(level, "M34Hummer");
        level.Btn_AssistantClick();
        level.Btn_CurtainClick();
        Game.Won(6);

        Game.Level<Mission34>(34).Btn_CurtainClick();
        Game.Lost(3.9f);
    }

    [Fact]
    public void Mission35HammerOnTheHoleWinsTheSwitchLoses()
    {
        Mission35 level = Game.Level<Mission35>(35);
        Game.Give(level, "M35Hummer");
        level.Btn_Hole();
        Game.Won(4.5f);

        Game.Level<Mission35>(35).Btn_SwitchCLick();
        Game.Lost(1.1f);
    }

    [Fact]
    public void Mission36ShakingUpsideDownWinsWaitingLoses()
    {
        // Winning run: the man is clicked, there is one 0.1 s press, and then the shake comes
        // while he hangs.
        Game.Level<Mission36>(36).Btn_ManClick();
        Press(s_Empty, 0.1f);
        Shake();  // 倒挂时上下摇四次
        Game.Won(3.5f);

        // Losing run: only the brief press, then waiting for the loss.
        Game.Level<Mission36>(36);
        Press(s_Empty, 0.1f);
        Game.Lost(5.2f);
        // 走完之后再倾斜：不再跳舞
        Host.SetAcceleration(new Vector3(1, 0, 0));
        Host.Frame();
        // The sideways tilt lasts one frame before the rest value comes back. The 1.2 s wait then
        // shows that no dance window opened.
        Host.SetAcceleration(new Vector3(0, 0, -1));
        Game.Wait(1.2f);
        Assert.False(Game.IsOpen(WindowName.Window_Dance));

        // 站着时上下摇四次：输，走路的动画不再让他跳第二次舞
        Game.Level<Mission36>(36);
        Press(s_Empty, 0.1f);
        Shake();
        Game.Lost(1.2f);
        // Five more seconds after the loss give any later animation time to open the dance window.
        // The window must still be closed.
        Game.Wait(5);
        Assert.False(Game.IsOpen(WindowName.Window_Dance));
    }

    [Fact]
    public void Mission37SpringFromTheHudWinsTheLeftArrowLoses()
    {
        // The spring is taken through the HUD's other menu: open it, press Btn_Spring, close it.
        // M37Spring is then selected before Btn_SetSpring uses it.
        Mission37 level = Game.Level<Mission37>(37);
        Window_Common common = Game.Window<Window_Common>(WindowName.Window_Common);
        common.Btn_OtherOpen();
        common.Btn_Spring();
        common.Btn_OtherClose();
        Game.Select("M37Spring");
        level.Btn_SetSpring();
        Game.Won(6.5f);

        Game.Level<Mission37>(37).Btn_LeftArrowClick();
        Game.Lost(4);
    }

    [Fact]
    public void Mission38CuttingTheRopeWinsTheLongFallLoses()
    {
        // After a 0.1 s press the man is clicked three times. An M38Cut added by hand then gets a
        // single OnDrag of (100, 0) to the right. The losing run only presses and waits.
        Mission38 level = Game.Level<Mission38>(38);
        Press(s_Empty, 0.1f);
        level.Btn_ManClick();
        level.Btn_ManClick();
        level.Btn_ManClick();
        M38Cut cut = level.gameObject.AddComponent<M38Cut>();
        cut.m_Mission = level;
        cut.OnDrag(Game.Pointer(Vector2.zero, new Vector2(100, 0)));
        Game.Won(10.5f);

        Game.Level<Mission38>(38);
        Press(s_Empty, 0.1f);
        Game.Lost(16.3f);
    }

    [Fact]
    public void Mission39HoldingTheTopWinsTheBackgroundLoses()
    {
        Mission39 level = Game.Level<Mission39>(39);
        // The press is held 1.1 s at (0, 117) in m_BgTrans local space. A plain Btn_BgClick on a
        // fresh level loses.
        Press(Game.ScreenPoint(level.m_BgTrans, new Vector2(0, 117)), 1.1f);
        Game.Won(5);

        Game.Level<Mission39>(39).Btn_BgClick();
        Game.Lost(1.6f);
    }

    [Fact]
    public void Mission40TwoFingersWinTheFurnitureLoses()
    {
        Mission40 level = Game.Level<Mission40>(40);
        // 两指一直按着：只赢一次
        Host.SetTouches(Game.ScreenPoint(level.m_PartentTrans, new Vector2(-100, 0)), Game.ScreenPoint(level.m_PartentTrans, new Vector2(100, 0)));
        Game.Won(4);
        Host.SetTouches();
        // 最后一关：没有下一关
        Assert.False(Game.Window<Window_Result>(WindowName.Window_Result).m_OverImage.gameObject.activeSelf);

        // The losing run clicks stump, table and chair, in that order.
        level = Game.Level<Mission40>(40);
        level.Btn_StumpClick();
        level.Btn_TableClick();
        level.Btn_ChairClick();
        Game.Lost(1.1f);
    }
}
