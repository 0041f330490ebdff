// 游戏的服务：结局窗口、语言与提示、声音、协程、网络请求、帧动画、多边形点击、拖动、日志控制台、存档数据。
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class ServiceTests
{
    /// <summary>
    /// Both shorthands call Game.Window on every access, so after a level change they return the
    /// window as it is now.
    /// </summary>
    static Window_Common Hud => Game.Window<Window_Common>(WindowName.Window_Common);
    static Window_ShowTip Tip => Game.Window<Window_ShowTip>(WindowName.Window_ShowTip);

    /// <summary>
    /// Drives each ending window to its result. The dance window after the wake window gives a
    /// loss, and the cry window gives a win. The sleeping wake-up window and the girl-sleep window
    /// each give a loss only after a delay, so Game.Result is null first and false afterwards.
    /// </summary>
    [Fact]
    public void EndingWindowsLeadToTheirResults()
    {
        Game.Level<MissionBase>(2).OpenWakeWindow();  // 失败：一秒后跳舞
        Game.Wait(1.1f);
        Game.Window<Window_Dance>(WindowName.Window_Dance).Btn_BgClick();
        Assert.False(Game.Result());
        WindowManager.Instance.OpenWindow<Window_Cry>(WindowName.Window_Cry).Btn_BgClick();
        Assert.True(Game.Result());
        WindowManager.Instance.OpenWindow<Window_WakeUp>(WindowName.Window_WakeUp).Open(false, false);  // 睡去
        // The previous result window is closed before each later ending, so Game.Result goes back
        // to null.
        Game.Window<Window_Result>(WindowName.Window_Result).Close();
        Game.Wait(1.2f);
        Assert.Null(Game.Result());
        // The result is still null at 1.2 s and false at 1.5 s, so the sleep ending reports its
        // loss between those two times.
        Game.Wait(0.3f);
        Assert.False(Game.Result());
        Game.Window<Window_Result>(WindowName.Window_Result).Close();
        WindowManager.Instance.OpenWindow<Window_GirlSleep>(WindowName.Window_GirlSleep);  // 一秒后变黑一秒
        Game.Wait(1.8f);
        // For girl-sleep the result is null at 1.8 s and false at 2.2 s, and by then the window
        // itself has closed.
        Assert.Null(Game.Result());
        Game.Wait(0.4f);
        Assert.False(Game.Result());
        Assert.False(Game.IsOpen(WindowName.Window_GirlSleep));
    }

    /// <summary>
    /// Checks levels 1 to 40. The HUD banner must match the LanguageText row whose first column is
    /// the zero-based index i, read in the saved language's column (1 to 7). The help title must
    /// match the Tipsword TextCN with ID 1000 + 2i; for level 3, i = 2 gives 1004.
    /// </summary>
    [Fact]
    public void EveryLevelShowsItsTitleAndHintInTheSavedLanguageAndAMissingTextIdLogsAnError()
    {
        Game.Home();
        // The log is cleared first, so the later Contains check sees only the missing-id message
        // from this test.
        Logged.Lines.Clear();
        LanguageManager.Instance.RefreshTexts();  // 再次刷新
        int language = GameDataManager.Language;
        Assert.InRange(language, 1, 7);
        GameDatas texts = JsonUtility.FromJson<GameDatas>(AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.gamedatas, "LanguageText").text);
        TipsData tips = JsonUtility.FromJson<TipsData>(AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.gamedatas, "Tipsword").text);
        for (int i = 0; i < 40; i++)
        {
            Game.Level<MissionBase>(i + 1);
            Assert.Equal(texts.Infos.First(t => t.Texts[0] == i.ToString()).Texts[language], Hud.m_LoadingText.text);
            Hud.Btn_Help();
            Assert.Equal(tips.tipsword.First(t => t.ID == 1000 + 2 * i).TextCN, Tip.m_title.text);
            Assert.NotEmpty(Tip.m_title.text);
        }
        // An unknown id returns null and writes the message checked on the next line.
        Assert.Null(LanguageManager.Instance.GetText("nope"));
        Assert.Contains("ID = nope Language Not Found", Logged.Lines);
    }

    [Fact]
    public void MusicLoopsStaysSilentWhileSoundIsOffAndFollowsTheGameSpeed()
    {
        Game.Home();
        SoundManager sound = SoundManager.Instance;
        Assert.True(sound.m_ASBGM.loop);
        // While IsOpenSound is false, neither PlayBGM overload starts the music. After it is set
        // back to true, PlayBGM plays.
        sound.PauseBGM();
        GameDataManager.IsOpenSound = false;
        sound.PlayBGM();
        sound.PlayBGM(SoundName.bgm_);
        Assert.False(sound.m_ASBGM.isPlaying);
        GameDataManager.IsOpenSound = true;
        sound.PlayBGM();
        Assert.True(sound.m_ASBGM.isPlaying);
        // GameTimeScale(0.5) sets the pitch of both the music source and the effect source to 0.5.
        // Speed is set back to 1 afterwards.
        GameManager.Instance.GameTimeScale(0.5f);
        Assert.Equal(0.5f, sound.m_ASBGM.pitch);
        Assert.Equal(0.5f, sound.m_ASEffect.pitch);
        GameManager.Instance.GameTimeScale(1);
    }

    [Fact]
    public void NamedCoroutinesReplaceAndRemoveAndAFrameDelayWaitsItsFrames()
    {
        Game.Home();
        CoroutineManager manager = CoroutineManager.Instance;
        int first = 0, second = 0;
        bool delayed = false, delayed3 = false;
        // The second coroutine added under "count" replaces the first. After one frame, first is 1
        // and second is 2: the first ran once, when it was added, and the second ran when added
        // and again on the frame.
        manager.AddCoroutine("count", Count(() => first++));
        manager.AddCoroutine("count", Count(() => second++));  // 同名替换
        // A delay of 1 has fired after one frame. A delay of 3 is still false after the second
        // frame and true after the third.
        manager.DelayStart(1, () => delayed = true);
        manager.DelayStart(3, () => delayed3 = true);
        Assert.False(delayed);
        Host.Frame();
        Assert.Equal(1, first);
        Assert.Equal(2, second);
        Assert.True(delayed);
        // Removing "count" a second time, when it no longer exists, must not throw. A further
        // frame leaves second at 2.
        manager.RemoveCoroutine("count");
        manager.RemoveCoroutine("count");
        Host.Frame();
        Assert.Equal(2, second);
        Assert.False(delayed3);
        Host.Frame();
        Assert.True(delayed3);
    }

    /// <summary>
    /// Never finishes: it calls tick, yields one frame, and repeats until it is removed.
    /// </summary>
    static IEnumerator Count(Action tick)
    {
        while (true) { tick(); yield return null; }
    }

    /// <summary>
    /// A local listener answers one request with the Base64 text of a JSON body. Request decodes it
    /// into AdInfo, with time 7 and moregame "more". Two further requests go to a port where
    /// nothing listens. Without the third argument the callback never runs. With true, it gets a
    /// new AdInfo with showInters set and time 0.
    /// </summary>
    [Fact]
    public void RequestTurnsBase64JsonIntoItsTypeAndOnRefusalGivesANewOneOnlyWhenAsked()
    {
        Game.Home();
        string url = "http://127.0.0.1:" + FreePort() + "/";
        var server = new HttpListener();
        server.Prefixes.Add(url);
        server.Start();
        server.GetContextAsync().ContinueWith(t =>
        {
            byte[] body = Encoding.UTF8.GetBytes(Convert.ToBase64String(Encoding.UTF8.GetBytes("{\"time\":7,\"moregame\":\"more\"}")));
            t.Result.Response.OutputStream.Write(body);
            t.Result.Response.Close();
        });
        GameManager.AdInfo info = null, fallback = null;
        bool dropped = false;
        // FreePort stops its listener before returning, so nothing accepts connections on this
        // second port.
        string refused = "http://127.0.0.1:" + FreePort() + "/";
        HttpRequestManager.Instance.Request<GameManager.AdInfo>(url + "ad", i => info = i);
        HttpRequestManager.Instance.Request<GameManager.AdInfo>(refused, i => dropped = true);
        HttpRequestManager.Instance.Request<GameManager.AdInfo>(refused, i => fallback = i, true);
        // Frames keep running for up to 10000 ms, until both callbacks that carry data have fired.
        SpinWait.SpinUntil(() => { Host.Frame(); return info != null && fallback != null; }, 10000);
        server.Stop();
        Assert.Equal(7, info.time);
        Assert.Equal("more", info.moregame);
        Assert.True(fallback.showInters && fallback.time == 0);
        // One more frame gives the refused request without fallback a chance to call back; dropped
        // must still be false.
        Host.Frame();
        Assert.False(dropped);
    }

    /// <summary>
    /// Binding to port 0 lets the system pick a free loopback port. The listener is stopped so the
    /// port is released for the caller.
    /// </summary>
    static int FreePort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    [Fact]
    public void FrameAnimationPlaysForwardOrPingPongThenEndsAndStopsWhenAsked()
    {
        Game.Home();
        Sprite[] frames = { Frame("f0"), Frame("f1"), Frame("f2") };
        // Two sprites, forward, repeat 2, delay 0.3. The Image is hidden during the delay, and the
        // frames shown are f0 f1 f0 f1. Then the Image is enabled again and the object is
        // inactive.
        PlayFrameBySprites forward = Animation(frames.Take(2).ToArray(), PlayFrameType.Forward, PlayFrameEndType.Disable, 2, 0.3f);
        Assert.False(forward.GetComponent<Image>().enabled);  // 延时中隐藏
        Assert.Equal(new[] { "f0", "f1", "f0", "f1" }, Shown(forward));
        Assert.True(forward.GetComponent<Image>().enabled);
        Assert.False(forward.gameObject.activeSelf);
        // Ping-pong over three sprites with repeat 2 shows f0 f1 f2 f1 f0. The Destroy end type
        // leaves the reference equal to null under Unity's comparison for destroyed objects.
        PlayFrameBySprites pingPong = Animation(frames, PlayFrameType.PingPong, PlayFrameEndType.Destroy, 2, 0);
        Assert.Equal(new[] { "f0", "f1", "f2", "f1", "f0" }, Shown(pingPong));
        Assert.True(pingPong == null);
        // With repeat -1, Stop straight after enabling keeps the animation on f0 for all 60 frames
        // Shown samples.
        PlayFrameBySprites stopped = Animation(frames, PlayFrameType.Forward, PlayFrameEndType.Disable, -1, 0);
        stopped.Stop();
        Assert.Equal(new[] { "f0" }, Shown(stopped));
        Object.Destroy(stopped.gameObject);
    }

    static Sprite Frame(string name) => AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, name);

    /// <summary>像预制体一样：图片与动画在同一物体上，字段在启用前已填好。</summary>
    static PlayFrameBySprites Animation(Sprite[] sprites, PlayFrameType type, PlayFrameEndType end, int repeat, float delay)
    {
        var go = new GameObject("Animation");
        // The object is inactive while the components are added and filled. The animation's enable
        // step only runs at SetActive(true), after every field is set.
        go.SetActive(false);
        go.AddComponent<Image>();
        PlayFrameBySprites animation = go.AddComponent<PlayFrameBySprites>();
        animation.m_SpriteList = sprites;
        animation.m_PlayType = type;
        animation.m_EndType = end;
        animation.m_RepeatTime = repeat;
        animation.m_PlaySpd = 0.1f;
        animation.m_Delay = delay;
        go.SetActive(true);
        return animation;
    }

    /// <summary>两秒内依次显示过的帧。</summary>
    static List<string> Shown(PlayFrameBySprites animation)
    {
        Image image = animation.GetComponent<Image>();
        var shown = new List<string>();
        // Samples at most 60 frames and stops early once the component is destroyed or its object
        // goes inactive. It records overrideSprite names, skipping null and any repeat of the last
        // name, so a frame held over several ticks counts once.
        for (int i = 0; i < 60 && animation != null && animation.gameObject.activeSelf; i++, Host.Frame())
        {
            string name = image.overrideSprite?.name;
            if (name != null && (shown.Count == 0 || shown[shown.Count - 1] != name)) shown.Add(name);
        }
        return shown;
    }

    [Fact]
    public void PolygonImageIsHitInsideItsPolygonOnly()
    {
        Game.Home();
        var go = new GameObject("Polygon");
        go.transform.SetParent(UIRoot.Instance.m_MissionPanel, false);
        PolygonImage image = go.AddComponent<PolygonImage>();
        image.m_Poligon = go.GetComponent<PolygonCollider2D>();
        // Triangle inside a 200 by 200 rect. At y = 90 the left edge, from (-100, -100) to (0,
        // 100), lies at x = -5. So (-90, 90) is inside the rect but outside the triangle, while
        // (0, -50) is inside the triangle.
        image.m_Poligon.points = new[] { new Vector2(-100, -100), new Vector2(100, -100), new Vector2(0, 100) };
        image.raycastTarget = true;
        image.rectTransform.sizeDelta = new Vector2(200, 200);
        Assert.True(Hits(image, new Vector2(0, -50)));
        Assert.False(Hits(image, new Vector2(-90, 90)));  // 方框内、三角形外
        Object.Destroy(go);
    }

    /// <summary>
    /// Raycasts at the screen point for local through the UI root's graphic raycaster, and reports
    /// whether the graphic's own object is among the results.
    /// </summary>
    static bool Hits(Graphic graphic, Vector2 local)
    {
        var results = new List<RaycastResult>();
        var e = new PointerEventData(EventSystem.current) { position = Game.ScreenPoint(graphic.transform, local) };
        UIRoot.Instance.m_GraphicRaycast.Raycast(e, results);
        return results.Any(r => r.gameObject == graphic.gameObject);
    }

    [Fact]
    public void DragFollowsWithinItsBoundsAndOnlyADropOnTheTargetShowsTheBlueCircle()
    {
        Mission10 level = Game.Level<Mission10>(10);
        level.m_BlueCircle.InVisiable();  // 预制体里蓝圈 1 先隐藏，蓝圈 2 可点
        level.m_BlueCircle2.raycastTarget = true;
        DragToPoint drag = level.m_BlueCircle2.gameObject.AddComponent<DragToPoint>();
        drag.m_Mission = level;
        // Bounds are x from -200 to 200 and y from -300 to 300. A drag to x = 500 is clamped to
        // 200. A drop away from the target leaves circle 2 clickable and circle 1 clear. A drop at
        // the target makes circle 2 unclickable and clear and circle 1 opaque.
        drag.m_TargetPos = new Vector2(150, -200);
        drag.m_Min = new Vector2(-200, -300);
        drag.m_Max = new Vector2(200, 300);
        Host.Frame();
        Transform parent = drag.transform.parent;
        // The press starts at the circle's current screen position, so the drag is measured from
        // where the circle is.
        var e = new PointerEventData(EventSystem.current) { pressPosition = Game.ScreenPoint(parent, level.m_BlueCircle2.rectTransform.anchoredPosition) };
        drag.OnBeginDrag(e);
        e.position = Game.ScreenPoint(parent, new Vector2(500, 0));
        drag.OnDrag(e);
        drag.OnEndDrag(e);
        Assert.Equal(200, level.m_BlueCircle2.rectTransform.anchoredPosition.x);
        Assert.True(level.m_BlueCircle2.raycastTarget);
        Assert.Equal(0, level.m_BlueCircle.color.a);
        e.position = Game.ScreenPoint(parent, drag.m_TargetPos);
        drag.OnDrag(e);
        drag.OnEndDrag(e);
        Assert.False(level.m_BlueCircle2.raycastTarget);
        Assert.Equal(0, level.m_BlueCircle2.color.a);
        Assert.Equal(1, level.m_BlueCircle.color.a);
    }

    [Fact]
    public void LogConsoleCollectsMessagesAndAnErrorOrExceptionReopensIt()
    {
        Game.Home();
        LogToScreen console = new GameObject("Console").AddComponent<LogToScreen>();
        // Reads the console's private logs list by reflection, so the assertion can count the
        // stored entries.
        var logs = (IList)typeof(LogToScreen).GetField("logs", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(console);
        console.m_DrawWindow = false;  // 按过关闭
        Debug.Log("一条");
        Debug.LogWarning("一条警告");
        // With the window closed, a log and a warning leave it closed. An error or an exception
        // opens it again, and all four entries are kept.
        Assert.False(console.m_DrawWindow);
        Debug.LogError("一个错误");
        Assert.True(console.m_DrawWindow);
        console.m_DrawWindow = false;
        Debug.LogException(new InvalidOperationException("异常"));
        Assert.True(console.m_DrawWindow);
        Assert.Equal(4, logs.Count);
        Host.Frame();
        Object.Destroy(console.gameObject);
    }

    [Fact]
    public void ItemInfoComesFromBagItemsAndTheHintIsRewardedAndKeptPerLevel()
    {
        Game.Home();
        Logged.Lines.Clear();
        // M37Spring is built with a sprite of the same name, type Normal and no big sprite. An
        // unknown name returns null and logs the message checked below.
        ItemInfo spring = GameDataManager.GetItemInfo("M37Spring");
        Assert.Equal("M37Spring", spring.m_Sprite.name);
        Assert.Equal(ItemType.Normal, spring.m_ItemType);
        Assert.Null(spring.m_BigSprite);
        Assert.Null(GameDataManager.GetItemInfo("Nothing"));
        Assert.Contains("没有道具:Nothing的信息", Logged.Lines);
        // 第 5 关起未评价过先请评价
        GameDataManager.IsApprise = false;
        Game.Level<Mission5>(5);
        GameDataManager.IsGetTip = false;
        Hud.Btn_Help();
        // While IsApprise is false, OnClickHint opens the confirm dialog and does not grant the
        // hint. Once it is true, the hint shows and the booster use is logged.
        Tip.OnClickHint();
        Assert.True(Game.IsOpen(WindowName.Window_CW));
        Assert.False(GameDataManager.IsGetTip);
        GameDataManager.IsApprise = true;
        Tip.OnClickHint();
        Assert.True(Tip.m_titleBg.gameObject.activeSelf);
        Assert.Contains("ASCSDKInterface.UserUseBoosterInfo Tip1 1 100", Logged.Lines);
        // The granted hint belongs to its level. Level 6 starts without it, and going back to
        // level 5 shows it again.
        Game.Level<Mission6>(6);
        GameDataManager.IsGetTip = false;
        Hud.Btn_Help();
        Assert.False(Tip.m_titleBg.gameObject.activeSelf);
        Game.Level<Mission5>(5);
        Hud.Btn_Help();
        Assert.True(Tip.m_titleBg.gameObject.activeSelf);
    }
}
