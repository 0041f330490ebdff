// 第 1 至 13 关：从开始窗口进关，按各关的玩法走到胜利与失败的结果窗口。
using UnityEngine;
using Xunit;

public class Levels1To13Tests
{
    [Fact]
    public void Mission1WinsByErasingAndDrawing()
    {
        var m = Game.Level<Mission1>(1);
        // Both tables are opened to pick up the eraser and the pen. The eraser is used first, and
        // one second passes before drawing with the pen.
        m.Btn_OpenTable(1); m.Btn_GetEraser(); m.Btn_OpenTable(0); m.Btn_GetPen();
        Game.Select("Eraser"); m.Btn_Eraser(); Game.Wait(1);
        Game.Select("Pen"); m.Btn_Draw();
        Game.Won(9);
    }

    [Fact]
    public void Mission2WinsByTheDoveAndLosesByTheCrow()
    {
        var m = Game.Level<Mission2>(2);
        // Three seconds pass after the dove cage opens before the exam is taken.
        m.Btn_OpenDoveCage(); Game.Wait(3); m.Btn_GetExam(); m.Btn_ExamClick();
        Game.Won(7);
        // Opening the crow cage instead leads to the failed result.
        Game.Level<Mission2>(2).Btn_OpenCrowCage();
        Game.Lost(6.5f);
    }

    [Fact]
    public void Mission3WinsByTheEggAndLosesByTheFlower()
    {
        var m = Game.Level<Mission3>(3);
        m.Btn_OpenQuilt(); m.Btn_GetEgg(); Game.Select("Egg"); m.Btn_ManClick();
        Game.Won(6);
        m = Game.Level<Mission3>(3);
        m.Btn_GetFlower(); Game.Select("Flower"); m.Btn_ManClick();
        Game.Lost(5);
    }

    [Fact]
    public void Mission4WinsByHammerAndBrickAndLosesByTheText()
    {
        var m = Game.Level<Mission4>(4);
        // M4Bible is selected before Give hands over the hammer. The poster is hit once without
        // the brick and again with it selected.
        m.Btn_GetBible(); Game.Select("M4Bible");
        Game.Give(m, "M4Hummer"); m.Btn_BreakWall(); m.Btn_GetBrike();
        m.Btn_BreakPoster(); Game.Select("Brike"); m.Btn_BreakPoster();
        Game.Won(4);
        Game.Level<Mission4>(4).Btn_EraserText();
        Game.Lost(5);
    }

    [Fact]
    public void Mission5WinsByShootingTheManAndLosesByTheBird()
    {
        var m = Game.Level<Mission5>(5);
        // Two taps on the man, a second apart, put him in the bag as "Man", and he then goes in
        // the slingshot.
        m.Btn_ManClick(); Game.Wait(1); m.Btn_ManClick();
        Game.Select("Man"); m.Btn_SetSlingShot(); m.Btn_XClick(); Game.Wait(0.5f); m.Btn_BallPlayerClick();
        Game.Won(4.4f);
        m = Game.Level<Mission5>(5);
        // Putting the bird in the slingshot instead loses.
        m.Btn_GetBird(); Game.Select("Bird"); m.Btn_SetSlingShot(); m.Btn_ManClick();
        Game.Lost(4.1f);
    }

    [Fact]
    public void Mission6WinsByShakingAndLosesByAPoker()
    {
        var m = Game.Level<Mission6>(6);
        // After 2.3 s the y reading drops to -1 and then to -0.4, one frame each, and then the
        // flat reading is restored.
        m.Btn_Start(); Game.Wait(2.3f);
        Host.SetAcceleration(new Vector3(0, -1, 0)); Host.Frame();
        Host.SetAcceleration(new Vector3(0, -0.4f, 0)); Host.Frame();
        Host.SetAcceleration(new Vector3(0, 0, -1));
        Game.Won(4.1f);
        Game.Level<Mission6>(6).Btn_PokerClick(0);
        Game.Lost(4);
    }

    [Fact]
    public void Mission7WinsByTheEyeAndLosesByAPoker()
    {
        var m = Game.Level<Mission7>(7);
        // The eye is opened twice before picking poker 2. Picking poker 0 alone loses.
        m.Btn_Start(); Game.Wait(1.5f); m.Btn_OpenEye(); m.Btn_OpenEye(); m.Btn_PokerClick(2);
        Game.Won(4);
        m = Game.Level<Mission7>(7);
        m.Btn_Start(); Game.Wait(1.5f); m.Btn_PokerClick(0);
        Game.Lost(4);
    }

    [Fact]
    public void Mission8WinsByTheAlarmAfterTheSafeAndLosesByTheAlarmAlone()
    {
        var m = Game.Level<Mission8>(8);
        // The safe box is opened a second before the alarm. The alarm alone loses.
        m.Btn_OpenSafeBox(); Game.Wait(1); m.Btn_OpenAlarm();
        Game.Won(5);
        Game.Level<Mission8>(8).Btn_OpenAlarm();
        Game.Lost(7.5f);
    }

    [Fact]
    public void Mission9WinsByAllFourItemsAndLosesByOneOnThePlayer()
    {
        var m = Game.Level<Mission9>(9);
        string[] items = { "Egg", "Box", "Banana", "Magazine" };
        // Each of the four items is picked up, selected and set in turn before Btn_Go.
        for (int i = 0; i < 4; i++) { m.Btn_GetItem(i); Game.Select(items[i]); m.Btn_SetItems(); }
        m.Btn_Go();
        Game.Won(5.3f);
        m = Game.Level<Mission9>(9);
        // Setting just the egg on the player loses.
        m.Btn_GetItem(0); Game.Select("Egg"); m.Btn_SetPlayer();
        Game.Lost(4.8f);
    }

    [Fact]
    public void Mission10WinsByDraggingTheCircleAndLosesWithout()
    {
        var m = Game.Level<Mission10>(10);
        // raycastTarget is turned on so the circle can be dragged.
        m.m_BlueCircle2.raycastTarget = true;
        // 拖动助手在预制体里挂在蓝圈 2 上
        var drag = m.m_BlueCircle2.gameObject.AddComponent<DragToPoint>();
        drag.m_Mission = m; drag.m_TargetPos = new Vector2(150, -200);
        // Bounds of ±320 by ±568 keep the target (150, -200) inside.
        drag.m_Min = new Vector2(-320, -568); drag.m_Max = new Vector2(320, 568);
        // One frame lets the added component start before the drag.
        Host.Frame();
        Transform parent = drag.transform.parent;
        // The press is at the parent's origin and the position at the target, both in screen
        // coordinates. One event is passed to begin, drag and end.
        var e = Game.Pointer(Game.ScreenPoint(parent, Vector2.zero), Game.ScreenPoint(parent, drag.m_TargetPos));
        drag.OnBeginDrag(e); drag.OnDrag(e); drag.OnEndDrag(e);
        m.Btn_JumpManClick();
        Game.Won(5);
        m = Game.Level<Mission10>(10);
        m.m_BlueCircle2.raycastTarget = true;
        // Jumping without dragging the circle loses.
        m.Btn_JumpManClick();
        Game.Lost(5);
    }

    [Fact]
    public void Mission11WinsByGrowingAndHittingThriceAndLosesByGold()
    {
        var m = Game.Level<Mission11>(11);
        // A fixed run of stair moves and jumps, waiting for each jump to land. Three more jumps at
        // 0.6 s spacing follow before the win.
        m.Btn_GetSetStairs(1); m.Btn_Move(1); m.Btn_Move(1); m.Btn_Jump(); Game.Wait(0.6f);
        Game.Select("Stairs"); m.Btn_GetSetStairs(2); m.Btn_Jump(); Game.Wait(1.6f);
        m.Btn_Down(); Game.Wait(0.6f);
        m.Btn_GetSetStairs(2); Game.Select("Stairs"); m.Btn_Move(-1); m.Btn_GetSetStairs(1); m.Btn_Jump();
        for (int i = 0; i < 3; i++) { Game.Wait(0.6f); m.Btn_Jump(); }
        Game.Won(4.5f);
        m = Game.Level<Mission11>(11);
        // Five jumps with no stairs end in the failed result.
        for (int i = 0; i < 5; i++) { m.Btn_Jump(); Game.Wait(0.6f); }
        Game.Lost(4);
    }

    [Fact]
    public void Mission12WinsByThePocketDoorAndLosesByTheDoor()
    {
        var m = Game.Level<Mission12>(12);
        m.Btn_Start(); Game.Wait(1);
        // One second after the start, the pocket door is picked up, set and tapped. The plain door
        // loses.
        m.Btn_GetPoketDoor(); Game.Select("PoketDoor"); m.Btn_SetSuccessDimension(); m.Btn_SuccessDimensionClick();
        Game.Won(6);
        Game.Level<Mission12>(12).Btn_DoorClick();
        Game.Lost(5);
    }

    [Fact]
    public void Mission13WinsByTheOtherCarAndLosesByTheFirst()
    {
        var m = Game.Level<Mission13>(13);
        // The wrench is selected twice, once for Btn_RemoveDamp and once for Btn_ExchangeCar.
        m.Btn_UpSleepMan(); m.Btn_GetWrench(); Game.Select("Wrench"); m.Btn_RemoveDamp();
        Game.Select("Wrench"); m.Btn_ExchangeCar(); m.Btn_Value2Change(); m.Btn_Go();
        Game.Won(5.2f);
        m = Game.Level<Mission13>(13);
        // Changing the value and going without exchanging the car loses.
        m.Btn_Value2Change(); m.Btn_Go();
        Game.Lost(5.2f);
    }
}
