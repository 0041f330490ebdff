// 测试共用的启动与操作：整个测试进程只启动一次游戏，如同游戏每个进程只启动一次。
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Game
{
    /// <summary>
    /// Set once per process. The assembly attribute turns off parallel tests because every test
    /// shares this one booted game.
    /// </summary>
    static bool s_Booted;

    /// <summary>像 Player 一样启动：首个场景的物体挂上 GameManager，跑一秒的帧。</summary>
    public static void Boot()
    {
        if (s_Booted) return;
        s_Booted = true;
        // Deleting the persistent data folder makes the game start from an empty save.
        if (Directory.Exists(Application.persistentDataPath)) Directory.Delete(Application.persistentDataPath, true);
        // Touching Logged here runs its static constructor, so the log callback is registered
        // before GameManager starts logging.
        Logged.Lines.Clear();
        new GameObject("GameManager").AddComponent<GameManager>();
        Host.Run(1);
    }

    /// <summary>关掉关卡与其余窗口，回到开始窗口。</summary>
    public static Window_Start Home()
    {
        Boot();
        // Stopping coroutines and restoring time scale 1 undoes delays and pauses that a previous
        // test left running.
        CoroutineManager.Instance.StopAllCoroutines();
        GameManager.Instance.GameTimeScale(1);
        if (MissionManager.Instance.m_MissionNow != null) GameManager.Instance.BackToStart();
        // Every active window except Window_Start is closed. One frame lets the closes settle
        // before the start window is opened.
        foreach (WindowBase window in Host.Find<WindowBase>().Where(w => w.gameObject.activeInHierarchy && !(w is Window_Start)))
            window.Close();
        Host.Frame();
        return WindowManager.Instance.OpenWindow<Window_Start>(WindowName.Window_Start);
    }

    /// <summary>在开始窗口翻到第 number 关并点它（先按上一关已过解锁它，并锁上下一关，好看出胜利解锁了它）。</summary>
    public static T Level<T>(int number) where T : MissionBase
    {
        Window_Start start = Home();
        // Writes 1 for the enum value at number - 1 and 0 for the one at number. Level 40 has no
        // next level to lock.
        PlayerPrefs.SetInt(((MissionName)(number - 1)).ToString(), 1);
        if (number < 40) PlayerPrefs.SetInt(((MissionName)number).ToString(), 0);
        // Paging back by 10 lands on the first page, and each page holds nine levels. For level
        // 23, that means (23 - 1) / 9 = 2 pages forward and slot 22 % 9 = 4.
        start.Btn_NextPrePage(-10);
        for (int i = 0; i < (number - 1) / 9; i++) start.Btn_NextPrePage(1);
        start.Btn_MissionClick((number - 1) % 9);
        // One frame lets the clicked level load before m_MissionNow is read.
        Host.Frame();
        return (T)MissionManager.Instance.m_MissionNow;
    }

    public static void Wait(float seconds) => Host.Run(seconds);

    /// <summary>点背包里的道具。</summary>
    public static void Select(string item)
    {
        BagItem bagItem = Host.Find<BagItem>().First(b => b.m_Info != null && b.m_Info.m_ItemName == item);
        bagItem.Btn_ItemClick();
    }

    public static T Window<T>(WindowName name) where T : WindowBase => WindowManager.Instance.GetWindow<T>(name);

    public static bool IsOpen(WindowName name)
    {
        WindowBase window = Window<WindowBase>(name);
        return window != null && window.gameObject.activeInHierarchy;
    }

    /// <summary>结果窗口：null 为未打开，true 成功，false 失败。</summary>
    public static bool? Result()
    {
        if (!IsOpen(WindowName.Window_Result)) return null;
        // When the result window is open, this returns true if its success object is active and
        // false otherwise.
        return Window<Window_Result>(WindowName.Window_Result).m_SuccessGo.activeSelf;
    }

    public static bool Unlocked(MissionName name) => PlayerPrefs.GetInt(name.ToString(), 0) == 1;

    /// <summary>等到结局：成功的结果，下一关已解锁（最后一关没有下一关）。</summary>
    public static void Won(float seconds)
    {
        // next is read before waiting, from the level being played. A value of 40 means this was
        // the last level.
        int next = (int)MissionManager.Instance.m_MissionNow.m_MissionName + 1;
        Wait(seconds);
        Assert.True(Result());
        Assert.True(next == 40 || Unlocked((MissionName)next));
    }

    /// <summary>等到跳舞窗口，点它才出失败的结果，下一关仍锁着。</summary>
    public static void Lost(float seconds)
    {
        int next = (int)MissionManager.Instance.m_MissionNow.m_MissionName + 1;
        Wait(seconds);
        // A loss first shows the dance window with no result. Only a click on its background
        // brings the failed result.
        Assert.Null(Result());
        Assert.True(IsOpen(WindowName.Window_Dance));
        Window<Window_Dance>(WindowName.Window_Dance).Btn_BgClick();
        Assert.False(Result());
        Assert.True(next == 40 || !Unlocked((MissionName)next));
    }

    public static PointerEventData Pointer(Vector2 press, Vector2 position) =>
        new PointerEventData(EventSystem.current) { pressPosition = press, position = position, delta = position - press };

    /// <summary>预制体子物体上只给这件道具的 OperationGetItem：点它，再点背包里的它。</summary>
    public static void Give(MissionBase level, string item)
    {
        GameObject holder = new GameObject(item);
        holder.transform.SetParent(level.transform, false);
        OperationGetItem get = holder.GetComponent<OperationGetItem>();
        get.m_GetItemName = new[] { item };
        get.OnPointerClick(null);
        Wait(0.5f);
        Select(item);
    }

    /// <summary>把本地坐标换成屏幕坐标（屏幕原点在左下，世界原点在屏幕中心）。</summary>
    public static Vector2 ScreenPoint(Transform parent, Vector2 local)
    {
        // Example: a parent at (0, 0) with scale 1 and local (100, 0), on a 640 × 1136 screen,
        // gives (420, 568).
        Vector3 p = parent.position + Vector3.Scale(parent.lossyScale, local);
        return new Vector2(p.x + Screen.width / 2f, p.y + Screen.height / 2f);
    }
}

/// <summary>收下所有日志行。</summary>
public static class Logged
{
    public static readonly List<string> Lines = new List<string>();
    /// <summary>
    /// Unity's callback passes message, stack trace and type, and only the message is kept.
    /// </summary>
    static Logged() { Application.RegisterLogCallback((message, stack, type) => Lines.Add(message)); }
}
