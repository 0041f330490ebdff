// 引擎与 DOTween 替身经首版调用方的表现：延时、关卡填充、资源包、黑幕与时间缩放、醒来窗口、窗口与关卡预载。
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class EngineTests
{
    [Fact]
    public void AnOpenedLevelIsFilledAndStartedAndDelayStartWaitsOneSecond()
    {
        Mission18 level = Game.Level<Mission18>(18);
        // Opening Mission18 fills its fields, so all nine red lights are set.
        Assert.Equal(9, level.m_RedLights.Length);
        Assert.All(level.m_RedLights, Assert.NotNull);
        bool done = false;
        // The 1 s delay is checked on both sides: not done at 0.95 s, done at 1.05 s.
        CoroutineManager.Instance.DelayStart(1f, () => done = true);
        Game.Wait(0.95f);
        Assert.False(done);
        Assert.True(level.m_CarTrans[0].anchoredPosition.x > 0);  // Start 让车开动
        Game.Wait(0.1f);
        Assert.True(done);
    }

    [Fact]
    public void BundlesLoadLaterOrAtOnceAndOneNotLoadedLogsAnErrorAndGivesNull()
    {
        Game.Home();
        // Cleared so the Contains checks see only what this test logs.
        Logged.Lines.Clear();
        // This is a separate manager, not the game's Instance, so nothing is loaded in it yet.
        AssetBundleManager bundles = new GameObject("Bundles").AddComponent<AssetBundleManager>();
        bundles.Init();
        Assert.Null(bundles.LoadAsset<TextAsset>(AssetBundleNames.gamedatas, "BagItems"));
        Assert.Null(bundles.LoadLevelAsync(AssetBundleNames.prefabs, "Mission1"));
        Assert.Contains("There is no asset with name \"BagItems\" in loadedAssetBundle gamedatas", Logged.Lines);
        Assert.Contains("There is no AssetBundle with name \"prefabs", Logged.Lines);
        // The async load leaves IsLoadAssetBundle true until a frame passes, while the sync load
        // of prefabs is usable at once.
        bundles.LoadAssetBundleAsync(AssetBundleNames.gamedatas);
        bundles.LoadAssetBundle(AssetBundleNames.prefabs);
        Assert.True(bundles.IsLoadAssetBundle);
        Assert.NotNull(bundles.LoadAsset<GameObject>(AssetBundleNames.prefabs, "Window_Pause"));
        Host.Frame();
        Assert.False(bundles.IsLoadAssetBundle);
        string file = Path.Combine(Application.streamingAssetsPath, "AssetBundles", "Android", "gamedatas", "BagItems.json");
        // The loaded text must match the JSON file under StreamingAssets in the Android bundle
        // folder.
        Assert.Equal(File.ReadAllText(file), bundles.LoadAsset<TextAsset>(AssetBundleNames.gamedatas, "BagItems").text);
        Object.Destroy(bundles.gameObject);
    }

    [Fact]
    public void ShowBlackCallsBackOnlyAfterTheFadeAndAStoppedClockFreezesIt()
    {
        Game.Home();
        bool black = false;
        UIRoot.Instance.ShowBlack(false, () => black = true);
        Game.Wait(0.4f);
        Assert.False(black);
        // With time scale 0, a whole second adds no fade time. The callback fires once 0.2 s more
        // of game time passes, so it falls between 0.4 s and 0.6 s in all.
        GameManager.Instance.GameTimeScale(0);
        Game.Wait(1);
        Assert.False(black);
        GameManager.Instance.GameTimeScale(1);
        Game.Wait(0.2f);
        Assert.True(black);
        // Hiding the black and waiting keeps it from carrying into later tests.
        UIRoot.Instance.HideBlack(false);
        Game.Wait(0.6f);
    }

    [Fact]
    public void WinningWakesUpAfterTheDelayThenShowsTheResultAndLogsBeginAndCompletion()
    {
        Logged.Lines.Clear();
        MissionBase level = Game.Level<MissionBase>(2);
        level.OpenWakeWindow(true, true);
        // The wake window must open between 0.9 s and 1.1 s after the call, and the result between
        // 3.3 s and 3.6 s.
        Game.Wait(0.9f);
        Assert.False(Game.IsOpen(WindowName.Window_WakeUp));
        Game.Wait(0.2f);
        Assert.True(Game.IsOpen(WindowName.Window_WakeUp));
        Game.Wait(2.2f);
        Assert.Null(Game.Result());
        Game.Wait(0.3f);
        Assert.True(Game.Result());
        // Compared as sets, so order and repeats in the log do not matter, and other lines may be
        // present.
        Assert.Subset(new HashSet<string>(Logged.Lines), new HashSet<string> { "TDGAMission.OnBegin 2", "ASCSDKInterface.StartLevel 2",
            "TDGAMission.OnCompleted 2", "ASCSDKInterface.FinishLevel 2" });
        // 点背景：第一下跳到动画末尾，第二下出结果
        Game.Window<Window_Result>(WindowName.Window_Result).Close();
        // Reopened by hand to test clicks on its background.
        Window_WakeUp wake = WindowManager.Instance.OpenWindow<Window_WakeUp>(WindowName.Window_WakeUp);
        wake.Open(true, true);
        wake.Btn_BgClick();
        Assert.False(wake.m_ZGo.activeSelf);
        Assert.Null(Game.Result());
        wake.Btn_BgClick();
        Assert.True(Game.Result());
        Assert.False(Game.IsOpen(WindowName.Window_WakeUp));
    }

    [Fact]
    public void AWindowOpensOnceLevelsArePreloadedAndAScenesActionRunsWhenLoaded()
    {
        Window_Start start = Game.Home();
        WindowManager.Instance.OpenWindow<Window_AdRemove>(WindowName.Window_AdRemove);
        // Opening a window that is already open returns the same instance, places it last among
        // its siblings, and makes no copy.
        Assert.Same(start, WindowManager.Instance.OpenWindow<Window_Start>(WindowName.Window_Start));
        Transform panel = start.transform.parent;
        Assert.Same(start, Host.Find<WindowBase>().Last(w => w.transform.parent == panel));
        Assert.Single(Host.Find<Window_Start>());

        MissionManager missions = new GameObject("Missions").AddComponent<MissionManager>();
        missions.Init();
        // The prefab dictionary is private, so it is read by reflection.
        var prefabs = (Dictionary<string, GameObject>)typeof(MissionManager)
            .GetField("m_MissionPrefabDic", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(missions);
        Assert.Empty(prefabs);
        // Init leaves the dictionary empty. One frame later all 40 level prefabs are in it, keyed
        // by name.
        Host.Frame();
        Assert.Equal(40, prefabs.Count);
        Assert.IsType<Mission40>(prefabs["Mission40"].GetComponent<MissionBase>());
        Object.Destroy(missions.gameObject);

        bool loaded = false;
        LoadOperationBase scene = AssetBundleManager.Instance.LoadLevelAsync(AssetBundleNames.prefabs, "Mission1", LoadSceneMode.Additive, () => loaded = true);
        CoroutineManager.Instance.StartCoroutine(scene);
        // The callback runs only once the coroutine has been stepped by a frame.
        Assert.False(loaded);
        Host.Frame();
        Assert.True(loaded);
    }
}
