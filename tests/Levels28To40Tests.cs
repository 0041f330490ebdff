using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class Levels28To40Tests
{
    static readonly Vector2 s_Empty = new Vector2(20, 20);

    // 打开第 n 关，并先锁上下一关，好看胜利是否解锁它
    static T Play<T>(int n) where T : MissionBase
    {
        T level = Game.Level<T>(n);
        PlayerPrefs.SetInt(((MissionName)n).ToString(), 0);
        return level;
    }

    static void Won(int n, float seconds)
    {
        Game.Wait(seconds);
        Assert.True(Game.Result());
        Assert.True(n == 40 || Game.Unlocked((MissionName)n));
    }

    // 跳舞窗口点背景才出失败结果
    static void Lost(float seconds)
    {
        Game.Wait(seconds);
        Assert.Null(Game.Result());
        Assert.True(Game.IsOpen(WindowName.Window_Dance));
        Game.Window<Window_Dance>(WindowName.Window_Dance).Btn_BgClick();
        Assert.False(Game.Result());
    }

    static PointerEventData Pointer(Vector2 delta) => new PointerEventData(EventSystem.current) { delta = delta };

    // 预制体上的 OperationGetItem：只给一件道具
    static void Give(MissionBase level, string item)
    {
        OperationGetItem get = level.gameObject.AddComponent<OperationGetItem>();
        get.m_GetItemName = new[] { item };
        get.m_DeleteItemName = new string[0];
        get.m_HideImages = get.m_ShowImages = get.m_VisiableImages = get.m_InVisiableImages = get.m_RayCastTrueImages = get.m_RayCastFalseImages = new Image[0];
        get.OnPointerClick(Pointer(Vector2.zero));
        Game.Select(item);
    }

    static void Press(Vector2 point, float seconds)
    {
        Host.SetMouse(point, true);
        Game.Wait(seconds);
        Host.SetMouse(point, false);
        Host.Frame();
    }

    static void Touch(params Vector2[] points)
    {
        Host.SetTouches(points);
        Host.Frame();
        Host.SetTouches();
    }

    [Fact]
    public void Mission28()
    {
        Mission28 level = Play<Mission28>(28);
        level.BtnItemClick(3);
        Game.Wait(1.2f);
        M28DragLine line = level.gameObject.AddComponent<M28DragLine>();
        line.m_Mission = level;
        line.OnBeginDrag(Pointer(Vector2.zero));
        line.OnDrag(Pointer(new Vector2(0, -100)));
        line.OnEndDrag(Pointer(Vector2.zero));
        Won(28, 8);

        Play<Mission28>(28).BtnItemClick(0);
        Lost(6.3f);
    }

    [Fact]
    public void Mission29()
    {
        Play<Mission29>(29).Btn_ManClick();
        Won(29, 4.5f);

        Play<Mission29>(29).Btn_TargerClick(0);
        Lost(2.3f);
    }

    [Fact]
    public void Mission30()
    {
        Mission30 level = Play<Mission30>(30);
        // 三指各按一格
        Touch(Game.ScreenPoint(level.m_Parent, new Vector2(-160, -140)), Game.ScreenPoint(level.m_Parent, new Vector2(-30, -140)), Game.ScreenPoint(level.m_Parent, new Vector2(105, -140)));
        Won(30, 3.5f);

        Play<Mission30>(30).Btn_SignClick(0);
        Lost(1.6f);
    }

    [Fact]
    public void Mission31()
    {
        Mission31 level = Play<Mission31>(31);
        level.Btn_DoorClick(0);
        Game.Wait(1.1f);
        level.Btn_DoorClick(0);
        Game.Wait(1.1f);
        Give(level, "M31Arrow");
        level.Btn_BlockClick();
        Game.Wait(0.6f);
        level.Btn_DoorClick(0);
        Won(31, 3.5f);

        Play<Mission31>(31).Btn_DoorClick(1);
        Lost(1.1f);
    }

    [Fact]
    public void Mission32()
    {
        Mission32 level = Play<Mission32>(32);
        GameObject white = new GameObject("White");
        white.transform.SetParent(level.transform, false);
        M32DragWhite drag = white.AddComponent<M32DragWhite>();
        drag.m_Mission = level;
        drag.m_Parent = (RectTransform)level.transform;
        Host.Frame();
        // 把球棒拖进脚下的区域
        drag.OnEndDrag(new PointerEventData(EventSystem.current) { position = Game.ScreenPoint(drag.m_Parent, new Vector2(-165, -272)) });
        level.Btn_EnemyClick();
        Won(32, 4);

        Play<Mission32>(32).Btn_EnemyClick();
        Lost(1.3f);
    }

    [Fact]
    public void Mission33()
    {
        Mission33 level = Play<Mission33>(33);
        level.Btn_GunClick();
        level.Btn_ShotEnemy();
        Won(33, 3.5f);

        Play<Mission33>(33).Btn_ShotEnemy();
        Lost(1.1f);
    }

    [Fact]
    public void Mission34()
    {
        Mission34 level = Play<Mission34>(34);
        Give(level, "M34Hummer");
        level.Btn_AssistantClick();
        level.Btn_CurtainClick();
        Won(34, 6);

        Play<Mission34>(34).Btn_CurtainClick();
        Lost(3.9f);
    }

    [Fact]
    public void Mission35()
    {
        Mission35 level = Play<Mission35>(35);
        Give(level, "M35Hummer");
        level.Btn_Hole();
        Won(35, 4.5f);

        Play<Mission35>(35).Btn_SwitchCLick();
        Lost(1.1f);
    }

    [Fact]
    public void Mission36()
    {
        Play<Mission36>(36).Btn_ManClick();
        Press(s_Empty, 0.1f);
        // 倒挂时上下摇四次
        foreach (float y in new[] { 0.6f, -0.6f, 0.6f, -0.6f })
        {
            Host.SetAcceleration(new Vector3(0, y, 0));
            Host.Frame();
        }
        Host.SetAcceleration(new Vector3(0, 0, -1));
        Won(36, 3.5f);

        Play<Mission36>(36);
        Press(s_Empty, 0.1f);
        Lost(5.2f);
    }

    [Fact]
    public void Mission37()
    {
        Mission37 level = Play<Mission37>(37);
        Window_Common common = Game.Window<Window_Common>(WindowName.Window_Common);
        common.Btn_OtherOpen();
        common.Btn_Spring();
        common.Btn_OtherClose();
        Game.Select("M37Spring");
        level.Btn_SetSpring();
        Won(37, 6.5f);

        Play<Mission37>(37).Btn_LeftArrowClick();
        Lost(4);
    }

    [Fact]
    public void Mission38()
    {
        Mission38 level = Play<Mission38>(38);
        Press(s_Empty, 0.1f);
        level.Btn_ManClick();
        level.Btn_ManClick();
        level.Btn_ManClick();
        M38Cut cut = level.gameObject.AddComponent<M38Cut>();
        cut.m_Mission = level;
        cut.OnDrag(Pointer(new Vector2(100, 0)));
        Won(38, 10.5f);

        Play<Mission38>(38);
        Press(s_Empty, 0.1f);
        Lost(16.3f);
    }

    [Fact]
    public void Mission39()
    {
        Mission39 level = Play<Mission39>(39);
        Press(Game.ScreenPoint(level.m_BgTrans, new Vector2(0, 117)), 1.1f);
        Won(39, 5);

        Play<Mission39>(39).Btn_BgClick();
        Lost(1.6f);
    }

    [Fact]
    public void Mission40()
    {
        Mission40 level = Play<Mission40>(40);
        Touch(Game.ScreenPoint(level.m_PartentTrans, new Vector2(-100, 0)), Game.ScreenPoint(level.m_PartentTrans, new Vector2(100, 0)));
        Won(40, 4);
        // 最后一关：没有下一关
        Assert.False(Game.Window<Window_Result>(WindowName.Window_Result).m_OverImage.gameObject.activeSelf);

        level = Play<Mission40>(40);
        level.Btn_StumpClick();
        level.Btn_TableClick();
        level.Btn_ChairClick();
        Lost(1.1f);
    }
}
