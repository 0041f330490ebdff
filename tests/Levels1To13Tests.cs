// 第 1 至 13 关：从开始窗口进关，按 LEVELS.md 的玩法走到胜利与失败的结果窗口。
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class Levels1To13Tests
{
    /// <summary>进第 n 关，并先锁上下一关，好看出胜利解锁了它。</summary>
    static T Open<T>(int n) where T : MissionBase
    {
        T level = Game.Level<T>(n);
        PlayerPrefs.SetInt(((MissionName)n).ToString(), 0);
        return level;
    }

    /// <summary>等结局（跳舞窗口点一下），返回结果窗口的成败。</summary>
    static bool? End(float seconds)
    {
        Game.Wait(seconds + 3);
        if (Game.IsOpen(WindowName.Window_Dance)) Game.Window<Window_Dance>(WindowName.Window_Dance).Btn_BgClick();
        return Game.Result();
    }

    static void Won(int n, float seconds)
    {
        Assert.True(End(seconds));
        Assert.True(Game.Unlocked((MissionName)n));
    }

    static void Lost(float seconds) => Assert.False(End(seconds));

    static PointerEventData Pointer(Vector2 press, Vector2 position) =>
        new PointerEventData(EventSystem.current) { pressPosition = press, position = position, delta = position - press };

    [Fact]
    public void Mission1WinsByErasingAndDrawing()
    {
        var m = Open<Mission1>(1);
        m.Btn_OpenTable(1); m.Btn_GetEraser(); m.Btn_OpenTable(0); m.Btn_GetPen();
        Game.Select("Eraser"); m.Btn_Eraser(); Game.Wait(1);
        Game.Select("Pen"); m.Btn_Draw();
        Won(1, 6);
    }

    [Fact]
    public void Mission2WinsByTheDoveAndLosesByTheCrow()
    {
        var m = Open<Mission2>(2);
        m.Btn_OpenDoveCage(); Game.Wait(3); m.Btn_GetExam(); m.Btn_ExamClick();
        Won(2, 4);
        Open<Mission2>(2).Btn_OpenCrowCage();
        Lost(3.5f);
    }

    [Fact]
    public void Mission3WinsByTheEggAndLosesByTheFlower()
    {
        var m = Open<Mission3>(3);
        m.Btn_OpenQuilt(); m.Btn_GetEgg(); Game.Select("Egg"); m.Btn_ManClick();
        Won(3, 3);
        m = Open<Mission3>(3);
        m.Btn_GetFlower(); Game.Select("Flower"); m.Btn_ManClick();
        Lost(2);
    }

    [Fact]
    public void Mission4WinsByHammerAndBrickAndLosesByTheText()
    {
        var m = Open<Mission4>(4);
        m.Btn_GetBible(); Game.Select("M4Bible");
        // 锤子由预制体里的 OperationGetItem 给出
        var get = m.gameObject.GetComponent<OperationGetItem>();
        get.m_GetItemName = new[] { "M4Hummer" };
        get.OnPointerClick(null);
        Game.Select("M4Hummer"); m.Btn_BreakWall(); m.Btn_GetBrike();
        m.Btn_BreakPoster(); Game.Select("Brike"); m.Btn_BreakPoster();
        Won(4, 1);
        Open<Mission4>(4).Btn_EraserText();
        Lost(2);
    }

    [Fact]
    public void Mission5WinsByShootingTheManAndLosesByTheBird()
    {
        var m = Open<Mission5>(5);
        m.Btn_ManClick(); Game.Wait(1); m.Btn_ManClick();
        Game.Select("Man"); m.Btn_SetSlingShot(); m.Btn_XClick(); Game.Wait(0.5f); m.Btn_BallPlayerClick();
        Won(5, 1.4f);
        m = Open<Mission5>(5);
        m.Btn_GetBird(); Game.Select("Bird"); m.Btn_SetSlingShot(); m.Btn_ManClick();
        Lost(1.1f);
    }

    [Fact]
    public void Mission6WinsByShakingAndLosesByAPoker()
    {
        var m = Open<Mission6>(6);
        m.Btn_Start(); Game.Wait(2.3f);
        Host.SetAcceleration(new Vector3(0, -1, 0)); Host.Frame();
        Host.SetAcceleration(new Vector3(0, -0.4f, 0)); Host.Frame();
        Host.SetAcceleration(new Vector3(0, 0, -1));
        Won(6, 1.1f);
        Open<Mission6>(6).Btn_PokerClick(0);
        Lost(1);
    }

    [Fact]
    public void Mission7WinsByTheEyeAndLosesByAPoker()
    {
        var m = Open<Mission7>(7);
        m.Btn_Start(); Game.Wait(1.5f); m.Btn_OpenEye(); m.Btn_OpenEye(); m.Btn_PokerClick(2);
        Won(7, 1);
        m = Open<Mission7>(7);
        m.Btn_Start(); Game.Wait(1.5f); m.Btn_PokerClick(0);
        Lost(1);
    }

    [Fact]
    public void Mission8WinsByTheAlarmAfterTheSafeAndLosesByTheAlarmAlone()
    {
        var m = Open<Mission8>(8);
        m.Btn_OpenSafeBox(); Game.Wait(1); m.Btn_OpenAlarm();
        Won(8, 2);
        Open<Mission8>(8).Btn_OpenAlarm();
        Lost(4.5f);
    }

    [Fact]
    public void Mission9WinsByAllFourItemsAndLosesByOneOnThePlayer()
    {
        var m = Open<Mission9>(9);
        string[] items = { "Egg", "Box", "Banana", "Magazine" };
        for (int i = 0; i < 4; i++) { m.Btn_GetItem(i); Game.Select(items[i]); m.Btn_SetItems(); }
        m.Btn_Go();
        Won(9, 2.3f);
        m = Open<Mission9>(9);
        m.Btn_GetItem(0); Game.Select("Egg"); m.Btn_SetPlayer();
        Lost(1.8f);
    }

    [Fact]
    public void Mission10WinsByDraggingTheCircleAndLosesWithout()
    {
        var m = Open<Mission10>(10);
        m.m_BlueCircle2.raycastTarget = true;
        // 拖动助手在预制体里挂在蓝圈 2 上
        var drag = m.m_BlueCircle2.gameObject.AddComponent<DragToPoint>();
        drag.m_Mission = m; drag.m_TargetPos = new Vector2(150, -200);
        drag.m_Min = new Vector2(-320, -568); drag.m_Max = new Vector2(320, 568);
        Host.Frame();
        Transform parent = drag.transform.parent;
        var e = Pointer(Game.ScreenPoint(parent, Vector2.zero), Game.ScreenPoint(parent, drag.m_TargetPos));
        drag.OnBeginDrag(e); drag.OnDrag(e); drag.OnEndDrag(e);
        m.Btn_JumpManClick();
        Won(10, 2);
        m = Open<Mission10>(10);
        m.m_BlueCircle2.raycastTarget = true;
        m.Btn_JumpManClick();
        Lost(2);
    }

    [Fact]
    public void Mission11WinsByGrowingAndHittingThriceAndLosesByGold()
    {
        var m = Open<Mission11>(11);
        m.Btn_GetSetStairs(1); m.Btn_Move(1); m.Btn_Move(1); m.Btn_Jump(); Game.Wait(0.6f);
        Game.Select("Stairs"); m.Btn_GetSetStairs(2); m.Btn_Jump(); Game.Wait(1.6f);
        m.Btn_Down(); Game.Wait(0.6f);
        m.Btn_GetSetStairs(2); Game.Select("Stairs"); m.Btn_Move(-1); m.Btn_GetSetStairs(1); m.Btn_Jump();
        for (int i = 0; i < 3; i++) { Game.Wait(0.6f); m.Btn_Jump(); }
        Won(11, 1.5f);
        m = Open<Mission11>(11);
        for (int i = 0; i < 5; i++) { m.Btn_Jump(); Game.Wait(0.6f); }
        Lost(1);
    }

    [Fact]
    public void Mission12WinsByThePocketDoorAndLosesByTheDoor()
    {
        var m = Open<Mission12>(12);
        m.Btn_Start(); Game.Wait(1);
        m.Btn_GetPoketDoor(); Game.Select("PoketDoor"); m.Btn_SetSuccessDimension(); m.Btn_SuccessDimensionClick();
        Won(12, 3);
        Open<Mission12>(12).Btn_DoorClick();
        Lost(2);
    }

    [Fact]
    public void Mission13WinsByTheOtherCarAndLosesByTheFirst()
    {
        var m = Open<Mission13>(13);
        m.Btn_UpSleepMan(); m.Btn_GetWrench(); Game.Select("Wrench"); m.Btn_RemoveDamp();
        Game.Select("Wrench"); m.Btn_ExchangeCar(); m.Btn_Value2Change(); m.Btn_Go();
        Won(13, 2.2f);
        m = Open<Mission13>(13);
        m.Btn_Value2Change(); m.Btn_Go();
        Lost(2.2f);
    }
}
