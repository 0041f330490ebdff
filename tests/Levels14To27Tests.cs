// 第 14 至 27 关：从开始窗口进关，赢到成功结果（下一关解锁），输到失败结果。
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class Levels14To27Tests
{
    static T Open<T>(int n) where T : MissionBase
    {
        T mission = Game.Level<T>(n);
        PlayerPrefs.SetInt(((MissionName)n).ToString(), 0);
        return mission;
    }

    static void Won(int n, float seconds)
    {
        Game.Wait(seconds);
        Assert.True(Game.Result());
        Assert.True(Game.Unlocked((MissionName)n));
        Assert.False(Game.IsOpen(WindowName.Window_Dance));
    }

    /// <summary>等到跳舞窗口，点它，得失败结果。</summary>
    static void Lost(int n, float seconds)
    {
        Game.Wait(seconds);
        Assert.True(Game.IsOpen(WindowName.Window_Dance));
        Game.Window<Window_Dance>(WindowName.Window_Dance).Btn_BgClick();
        Assert.False(Game.Result());
        Assert.False(Game.Unlocked((MissionName)n));
    }

    /// <summary>像玩家一样隔一会儿再点背包道具（拾取的道具先飞进背包）。</summary>
    static void Select(string item)
    {
        Game.Wait(0.5f);
        Game.Select(item);
    }

    static PointerEventData Pointer(Vector2 delta) => new PointerEventData(EventSystem.current) { delta = delta };

    /// <summary>预制体上给道具的 OperationGetItem：挂在关卡的子物体上，点它。</summary>
    static void Get(MissionBase mission, string item)
    {
        var go = new GameObject(item);
        go.transform.SetParent(mission.transform, false);
        var get = go.AddComponent<OperationGetItem>();
        get.m_NeedItemName = "";
        get.m_GetItemName = new[] { item };
        get.m_DeleteItemName = new string[0];
        get.m_HideImages = get.m_ShowImages = get.m_VisiableImages = get.m_InVisiableImages = get.m_RayCastTrueImages = get.m_RayCastFalseImages = new UnityEngine.UI.Image[0];
        get.OnPointerClick(Pointer(Vector2.zero));
    }

    static Window_Common Hud => Game.Window<Window_Common>(WindowName.Window_Common);

    [Fact]
    public void Mission14TiltAwayFromTheFallingPhoneWinsTheFridgeLoses()
    {
        var m = Open<Mission14>(14);
        m.Btn_GetManPhone(); Select("Phone"); m.Btn_WindowClick();
        Game.Wait(2); Host.SetAcceleration(new Vector3(1, 0, 0));
        Won(14, 12);
        Host.SetAcceleration(new Vector3(0, 0, -1));
        m = Open<Mission14>(14);
        m.Btn_GetManPhone(); Select("Phone"); m.Btn_SetRefrigerator(); Game.Wait(1); m.Btn_OpenRefrigerator();
        Lost(14, 1);
    }

    [Fact]
    public void Mission15ExchangeFromTheHudThenAttackWins()
    {
        var m = Open<Mission15>(15);
        Hud.Btn_OtherOpen(); Hud.Btn_Exchange(); Hud.Btn_OtherClose(); m.Btn_Attack();
        Won(15, 4);
        Open<Mission15>(15).Btn_Attack();
        Lost(15, 1.5f);
    }

    [Fact]
    public void Mission16PhoneThrownOnTheFieldWinsTheBallLoses()
    {
        var m = Open<Mission16>(16);
        m.Btn_DropPhone(); Game.Wait(0.5f); m.Btn_GetPhone(); Select("Phone");
        Host.SetMouse(Game.ScreenPoint(m.m_PanelTrans, new Vector2(100, 0)), false);
        m.Btn_PlayFieldClick();
        Won(16, 4);
        m = Open<Mission16>(16);
        m.Btn_GetBasketBall(); Select("BasketBall"); m.Btn_SetPenalty(); m.Btn_PlayFieldClick();
        Lost(16, 1.3f);
    }

    [Fact]
    public void Mission17HoldingTheBombTwoSecondsStopsTheTimer()
    {
        var m = Open<Mission17>(17);
        m.Btn_Start();
        var boom = m.gameObject.AddComponent<Boom>();
        boom.m_Mission = m;
        boom.OnPointerDown(Pointer(Vector2.zero)); Game.Wait(2.1f); boom.OnPointerUp(Pointer(Vector2.zero));
        Assert.True(m.m_BoomLineBreakImage.raycastTarget);
        m.Btn_CompleteLine();
        Won(17, 4);
        Open<Mission17>(17).Btn_Start();
        Lost(17, 6);
    }

    [Fact]
    public void Mission18SecondCarTapWhileTheManIsOnTheRoadWins()
    {
        var m = Open<Mission18>(18);
        m.Btn_CarClick(); m.Btn_CarClick();
        Won(18, 4);
        Open<Mission18>(18).Btn_LightClick();
        Lost(18, 3);
    }

    [Fact]
    public void Mission19KiteBeforeTheStormWinsWaitingLoses()
    {
        var m = Open<Mission19>(19);
        m.Btn_Start(); m.Btn_GetKite(); Select("Kite"); m.Btn_ManClick();
        Won(19, 5);
        Open<Mission19>(19).Btn_Start();
        Lost(19, 3.8f);
    }

    [Fact]
    public void Mission20BearWinsTheTankSleepsToTheFailedResult()
    {
        var m = Open<Mission20>(20);
        m.Btn_GetBear(); Select("Bear"); m.Btn_GirlClick();
        Won(20, 4.6f);
        Open<Mission20>(20).Btn_TankClick();
        Game.Wait(1.3f);
        Assert.True(Game.IsOpen(WindowName.Window_GirlSleep));
        Game.Wait(2.1f);
        Assert.False(Game.Result());
    }

    [Fact]
    public void Mission21TiltOnTheSecondPanelThenGreenLightWins()
    {
        var m = Open<Mission21>(21);
        Hud.Btn_PanelMove(1); Game.Wait(0.5f);
        Host.SetAcceleration(new Vector3(-0.6f, 0, 0)); Host.Frame(); Host.SetAcceleration(new Vector3(0, 0, -1));
        m.Btn_LightClick();
        Won(21, 5);
        Open<Mission21>(21).Btn_LightClick();
        Lost(21, 2);
    }

    [Fact]
    public void Mission22HoleTwiceWinsHidingBehindTheWallLoses()
    {
        var m = Open<Mission22>(22);
        m.Btn_HoleClick(); Game.Wait(1); m.Btn_HoleClick();
        Won(22, 4);
        Open<Mission22>(22).Btn_HideWall();
        Lost(22, 5);
    }

    static int Cell(Mission23 m)
    {
        int F(string name) => (int)typeof(Mission23).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(m);
        return F("m_PosY") * 3 + F("m_PosX");
    }

    [Fact]
    public void Mission23HittingTheManWinsFiveMissesLose()
    {
        var m = Open<Mission23>(23);
        m.Btn_HoleClick(Cell(m));
        Won(23, 4);
        m = Open<Mission23>(23);
        for (int i = 0; i < 5; i++) { m.Btn_HoleClick((Cell(m) + 1) % 9); Game.Wait(0.4f); }
        Lost(23, 1.1f);
    }

    [Fact]
    public void Mission24RopeThenBrickWinsTheSoccerBallLoses()
    {
        var m = Open<Mission24>(24);
        Get(m, "M24Brick"); Select("M24Brick"); m.Btn_GetSoccer();
        Get(m, "M24Rope"); Select("M24Rope"); m.Btn_ManClick();
        Select("M24Brick"); m.Btn_ManClick();
        Won(24, 4);
        m = Open<Mission24>(24);
        m.Btn_GetSoccer(); Select("M24Soccer"); m.Btn_ManClick();
        Lost(24, 1.5f);
    }

    [Fact]
    public void Mission25FaceTapAndTwoSlapsBothLose()
    {
        Open<Mission25>(25).Btn_FaceClick(1);
        Lost(25, 1);
        var m = Open<Mission25>(25);
        var face = m.gameObject.AddComponent<M25DragFace>();
        face.m_Mission = m;
        face.OnDrag(Pointer(new Vector2(20, 0))); face.OnDrag(Pointer(new Vector2(-20, 0)));
        Lost(25, 1);
    }

    [Fact]
    public void Mission26ThreeWheelsThenDragDownWins()
    {
        var m = Open<Mission26>(26);
        m.Btn_AddWhell(0); m.Btn_AddWhell(1); m.Btn_AddWhell(2);
        var down = m.gameObject.AddComponent<M26Down>();
        down.m_Mission = m;
        down.OnDrag(Pointer(new Vector2(0, -101)));
        Won(26, 4);
        Open<Mission26>(26).Btn_ManClick();
        Lost(26, 3.2f);
    }

    [Fact]
    public void Mission27SwitchFromThreeSelfTapsWinsThreeChannelsLose()
    {
        var m = Open<Mission27>(27);
        m.Btn_ManClick(); m.Btn_ManClick(); m.Btn_ManClick(); Select("M27Switch"); m.Btn_ManClick();
        Won(27, 4);
        m = Open<Mission27>(27);
        for (int i = 0; i < 3; i++) { m.Btn_ScreenClick(); Game.Wait(0.8f); }
        Lost(27, 2);
    }
}
