// 第 14 至 27 关：从开始窗口进关，赢到成功结果（下一关解锁），输到失败结果。
using System.Reflection;
using UnityEngine;
using Xunit;

public class Levels14To27Tests
{
    /// <summary>像玩家一样隔一会儿再点背包道具（拾取的道具先飞进背包）。</summary>
    static void Select(string item)
    {
        Game.Wait(0.5f);
        Game.Select(item);
    }

    /// <summary>
    /// Looked up anew on each use rather than stored.
    /// </summary>
    static Window_Common Hud => Game.Window<Window_Common>(WindowName.Window_Common);

    [Fact]
    public void Mission14TiltAwayFromTheFallingPhoneWinsTheFridgeLoses()
    {
        var m = Game.Level<Mission14>(14);
        m.Btn_GetManPhone(); Select("Phone"); m.Btn_WindowClick();
        // Two seconds in, a sideways tilt of x = 1 is applied and left on until the win.
        Game.Wait(2); Host.SetAcceleration(new Vector3(1, 0, 0));
        Game.Won(12);
        // Puts back the flat reading (0, 0, -1) before the losing run.
        Host.SetAcceleration(new Vector3(0, 0, -1));
        m = Game.Level<Mission14>(14);
        // In the losing run the phone goes on the fridge, and opening the fridge a second later
        // ends in the failed result.
        m.Btn_GetManPhone(); Select("Phone"); m.Btn_SetRefrigerator(); Game.Wait(1); m.Btn_OpenRefrigerator();
        Game.Lost(1);
    }

    [Fact]
    public void Mission15ExchangeFromTheHudThenAttackWins()
    {
        var m = Game.Level<Mission15>(15);
        // The exchange is made from the HUD's other panel, which is closed again before attacking.
        // Attacking without the exchange loses.
        Hud.Btn_OtherOpen(); Hud.Btn_Exchange(); Hud.Btn_OtherClose(); m.Btn_Attack();
        Game.Won(4);
        Game.Level<Mission15>(15).Btn_Attack();
        Game.Lost(1.5f);
    }

    [Fact]
    public void Mission16PhoneThrownOnTheFieldWinsTheBallLoses()
    {
        var m = Game.Level<Mission16>(16);
        m.Btn_DropPhone(); Game.Wait(0.5f); m.Btn_GetPhone(); Select("Phone");
        // The mouse is placed 100 units right of the panel's origin, in screen coordinates, before
        // the field click.
        Host.SetMouse(Game.ScreenPoint(m.m_PanelTrans, new Vector2(100, 0)), false);
        m.Btn_PlayFieldClick();
        Game.Won(4);
        m = Game.Level<Mission16>(16);
        m.Btn_GetBasketBall(); Select("BasketBall"); m.Btn_SetPenalty(); m.Btn_PlayFieldClick();
        Game.Lost(1.3f);
    }

    [Fact]
    public void Mission17HoldingTheBombTwoSecondsStopsTheTimer()
    {
        var m = Game.Level<Mission17>(17);
        m.Btn_Start();
        // Boom is added by hand and pointed at the level. Holding it 2.1 s, just over two seconds,
        // makes the broken line clickable.
        var boom = m.gameObject.AddComponent<Boom>();
        boom.m_Mission = m;
        boom.OnPointerDown(Game.Pointer(Vector2.zero, Vector2.zero)); Game.Wait(2.1f); boom.OnPointerUp(Game.Pointer(Vector2.zero, Vector2.zero));
        Assert.True(m.m_BoomLineBreakImage.raycastTarget);
        m.Btn_CompleteLine();
        Game.Won(4);
        // 倒计时中接好线：赢了之后倒计时不再炸
        m = Game.Level<Mission17>(17);
        m.Btn_Start();
        m.Btn_CompleteLine();
        Game.Won(4);
        // Three more seconds pass, and no dance window may open after the win.
        Game.Wait(3);
        Assert.False(Game.IsOpen(WindowName.Window_Dance));
        // Starting and doing nothing lets the countdown run out within six seconds.
        Game.Level<Mission17>(17).Btn_Start();
        Game.Lost(6);
    }

    [Fact]
    public void Mission18SecondCarTapWhileTheManIsOnTheRoadWins()
    {
        var m = Game.Level<Mission18>(18);
        // Two taps, with the second landing while the man is on the road.
        m.Btn_CarClick(); m.Btn_CarClick();
        Game.Won(4);
        Game.Level<Mission18>(18).Btn_LightClick();
        Game.Lost(3);
    }

    [Fact]
    public void Mission19KiteBeforeTheStormWinsWaitingLoses()
    {
        var m = Game.Level<Mission19>(19);
        m.Btn_Start(); m.Btn_GetKite(); Select("Kite"); m.Btn_ManClick();
        Game.Won(5);
        Game.Level<Mission19>(19).Btn_Start();
        Game.Lost(3.8f);
    }

    [Fact]
    public void Mission20BearWinsTheTankSleepsToTheFailedResult()
    {
        var m = Game.Level<Mission20>(20);
        m.Btn_GetBear(); Select("Bear"); m.Btn_GirlClick();
        Game.Won(4.6f);
        Game.Level<Mission20>(20).Btn_TankClick();
        // This loss shows the girl-sleep window at 1.3 s and then the failed result without a
        // dance window, so Game.Lost is not used.
        Game.Wait(1.3f);
        Assert.True(Game.IsOpen(WindowName.Window_GirlSleep));
        Game.Wait(2.1f);
        Assert.False(Game.Result());
    }

    [Fact]
    public void Mission21TiltOnTheSecondPanelThenGreenLightWins()
    {
        var m = Game.Level<Mission21>(21);
        Hud.Btn_PanelMove(1); Game.Wait(0.5f);
        // The tilt of x = -0.6 lasts one frame and is then reset to the flat reading.
        Host.SetAcceleration(new Vector3(-0.6f, 0, 0)); Host.Frame(); Host.SetAcceleration(new Vector3(0, 0, -1));
        m.Btn_LightClick();
        Game.Won(5);
        Game.Level<Mission21>(21).Btn_LightClick();
        Game.Lost(2);
    }

    [Fact]
    public void Mission22HoleTwiceWinsHidingBehindTheWallLoses()
    {
        var m = Game.Level<Mission22>(22);
        m.Btn_HoleClick(); Game.Wait(1); m.Btn_HoleClick();
        Game.Won(4);
        Game.Level<Mission22>(22).Btn_HideWall();
        Game.Lost(5);
    }

    static int Cell(Mission23 m)
    {
        // Reads the level's private int fields by reflection, and a wrong field name would throw.
        int F(string name) => (int)typeof(Mission23).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(m);
        // Row-major index over the 3 × 3 holes. For example, m_PosY 1 and m_PosX 2 give 5.
        return F("m_PosY") * 3 + F("m_PosX");
    }

    [Fact]
    public void Mission23HittingTheManWinsFiveMissesLose()
    {
        var m = Game.Level<Mission23>(23);
        m.Btn_HoleClick(Cell(m));
        Game.Won(4);
        m = Game.Level<Mission23>(23);
        // Cell is read again each round. (Cell + 1) % 9 is always another hole, for example 8
        // wraps to 0, so all five taps miss.
        for (int i = 0; i < 5; i++) { m.Btn_HoleClick((Cell(m) + 1) % 9); Game.Wait(0.4f); }
        Game.Lost(1.1f);
    }

    [Fact]
    public void Mission24RopeThenBrickWinsTheSoccerBallLoses()
    {
        var m = Game.Level<Mission24>(24);
        // Brick and rope come from Give. The man is tapped first with the rope selected and then
        // with the brick.
        Game.Give(m, "M24Brick"); m.Btn_GetSoccer();
        Game.Give(m, "M24Rope"); m.Btn_ManClick();
        Select("M24Brick"); m.Btn_ManClick();
        Game.Won(4);
        m = Game.Level<Mission24>(24);
        // The losing run uses the soccer ball picked up here instead.
        m.Btn_GetSoccer(); Select("M24Soccer"); m.Btn_ManClick();
        Game.Lost(1.5f);
    }

    [Fact]
    public void Mission25FaceTapAndTwoSlapsBothLose()
    {
        Game.Level<Mission25>(25).Btn_FaceClick(1);
        Game.Lost(1);
        var m = Game.Level<Mission25>(25);
        var face = m.gameObject.AddComponent<M25DragFace>();
        face.m_Mission = m;
        // Two drags of +20 and -20 on x count as the two slaps.
        face.OnDrag(Game.Pointer(Vector2.zero, new Vector2(20, 0))); face.OnDrag(Game.Pointer(Vector2.zero, new Vector2(-20, 0)));
        Game.Lost(1);
    }

    [Fact]
    public void Mission26ThreeWheelsThenDragDownWins()
    {
        var m = Game.Level<Mission26>(26);
        m.Btn_AddWhell(0); m.Btn_AddWhell(1); m.Btn_AddWhell(2);
        var down = m.gameObject.AddComponent<M26Down>();
        down.m_Mission = m;
        // A drag whose delta is 101 units down, made after all three wheels are on.
        down.OnDrag(Game.Pointer(Vector2.zero, new Vector2(0, -101)));
        Game.Won(4);
        Game.Level<Mission26>(26).Btn_ManClick();
        Game.Lost(3.2f);
    }

    [Fact]
    public void Mission27SwitchFromThreeSelfTapsWinsThreeChannelsLose()
    {
        var m = Game.Level<Mission27>(27);
        // Three taps on the man yield M27Switch, which is then used on him.
        m.Btn_ManClick(); m.Btn_ManClick(); m.Btn_ManClick(); Select("M27Switch"); m.Btn_ManClick();
        Game.Won(4);
        m = Game.Level<Mission27>(27);
        // Three screen taps, 0.8 s apart.
        for (int i = 0; i < 3; i++) { m.Btn_ScreenClick(); Game.Wait(0.8f); }
        Game.Lost(2);
    }
}
