/*
 * Bootstraps the game on one GameObject that also hosts the other managers. Awake sets Instance
 * and starts async loads of every AssetBundle. A coroutine then waits until none are pending,
 * after which Init creates the UI root and initializes the window, mission, sound and language
 * managers in order. The remaining methods route mission start, advance and return to the start
 * screen through MissionManager and WindowManager, scale game speed, and open the pause window
 * when the app is paused.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public static GameManager Instance { get; private set; }

    [Serializable]
    public class AdInfo
    {
        public long time;
        public bool showInters = true;
        public string chinaView = string.Empty;
        public string moregame = string.Empty;
    }

    private void Awake()
    {
        // Must come first, because the other managers' Instance getters add themselves to this
        // object.
        Instance = this;

        Application.targetFrameRate = 30;
        Application.backgroundLoadingPriority = ThreadPriority.High;
        Application.runInBackground = true;

        AssetBundleManager.Instance.Init();

        // Requests each bundle named in the enum; AssetBundleManager.Update finishes them over the
        // next frames.
        foreach (AssetBundleNames assetBundleName in Enum.GetValues(typeof(AssetBundleNames)))
        {
            AssetBundleManager.Instance.LoadAssetBundleAsync(assetBundleName);
        }

        StartCoroutine(WaitForLoadAllAssetBundles());
    }


    public void Init()
    {
        // Marks the first mission unlocked; MissionManager.OpenMission reads the same key.
        PlayerPrefs.SetInt(MissionName.Mission1.ToString(), 1);
        // UIRoot is created and initialized before the managers below, since MissionManager.Init
        // reads UIRoot.Instance's panels.
        UIRoot UIRoot = Instantiate(AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.prefabs, "UIRoot")).GetComponent<UIRoot>();

        UIRoot.Init();

        WindowManager.Instance.Init();

        MissionManager.Instance.Init();

        SoundManager.Instance.Init();

        LanguageManager.Instance.Init();

        //打开开始窗口
        WindowManager.Instance.OpenWindow<Window_Start>(WindowName.Window_Start);

        if (UIRoot.Instance.m_isRemoveAllAd)
        {
            GameDataManager.IsBuyAd = true;
        }
    }

    void ServerBackInfo(AdInfo info)
    {
        //标注已经获取到广告信息
        GameDataManager.ServerBackInfo = true;

        //是否显示广告
        GameDataManager.IsShowAd = true;

    }

    /// <summary>
    /// 等待加载完毕AssetBundle
    /// </summary>
    /// <returns></returns>
    IEnumerator WaitForLoadAllAssetBundles()
    {

        while (AssetBundleManager.Instance.IsLoadAssetBundle)
        {
            // Yields one frame per check.
            yield return 0;
        }

        Init();
    }


    /// <summary>
    /// 开始任务
    /// </summary>
    public void StartMission(MissionName MissionIndex, bool showInter)
    {
        WindowManager.Instance.CloseWindow(WindowName.Window_Start);
        MissionManager.Instance.OpenMission(MissionIndex);
    }

    /// <summary>
    /// 开始下一关
    /// </summary>
    public void GoNext()
    {
        // The next mission is the following enum value, so a mission must be open and the enum
        // must list missions in play order.
        MissionManager.Instance.OpenMission(MissionManager.Instance.m_MissionNow.m_MissionName + 1);
    }

    public void GoTo(MissionName MissionIndex)
    {
        MissionManager.Instance.OpenMission(MissionIndex);
    }

    /// <summary>
    /// 开始窗口
    /// </summary>
    public void BackToStart()
    {
        // CloseMissionNow needs an open mission.
        MissionManager.Instance.CloseMissionNow();

        WindowManager.Instance.CloseWindow(WindowName.Window_Bag);

        WindowManager.Instance.CloseWindow(WindowName.Window_Common);

        WindowManager.Instance.OpenWindow<Window_Start>(WindowName.Window_Start);
    }

    /// <summary>
    /// 游戏转速
    /// </summary>
    /// <param name="Scale"></param>
    public void GameTimeScale(float Scale)
    {
        Time.timeScale = Scale;
        // Audio pitch follows the time scale, e.g. 2 doubles both game speed and pitch.
        SoundManager.Instance.m_ASBGM.pitch = SoundManager.Instance.m_ASEffect.pitch = Scale;
    }

    private void OnApplicationPause(bool value)
    {
        // On going to the background, the pause window opens unless the result, pause or start
        // window is already active.
        if (value)
        {
            Window_Result Window_Result = WindowManager.Instance.GetWindow<Window_Result>(WindowName.Window_Result);

            if (Window_Result != null && Window_Result.gameObject.activeInHierarchy)
            {
                return;
            }

            Window_Pause Window_Pause = WindowManager.Instance.GetWindow<Window_Pause>(WindowName.Window_Pause);

            if (Window_Pause != null && Window_Pause.gameObject.activeInHierarchy)
            {
                return;
            }

            Window_Start Window_Start = WindowManager.Instance.GetWindow<Window_Start>(WindowName.Window_Start);

            if (Window_Start != null && Window_Start.gameObject.activeInHierarchy)
            {
                return;
            }

            WindowManager.Instance.OpenWindow<Window_Pause>(WindowName.Window_Pause);
        }
    }
}
