/*
 * Owns mission screens, stacked panels and pop-up windows under UIRoot's mission and pop panels.
 * Init caches mission prefabs by starting an async load for every MissionName. OpenMission closes
 * the current mission, instantiates the requested one from the cache or a synchronous load, and
 * reports the start. Panels close in stack order, while pops are kept with the newest last, and
 * each open or close recomputes the overlay from all open pops.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MissionManager : MonoBehaviour
{
    private static MissionManager m_Instance;

    public static MissionManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                // Needs GameManager.Instance already set.
                m_Instance = GameManager.Instance.gameObject.AddComponent<MissionManager>();
            }

            return m_Instance;
        }
    }

    /// <summary>道具窗口弹窗字典</summary>
    private Dictionary<string, BagPopBase> m_BagPopDic = new Dictionary<string, BagPopBase>();

    /// <summary>弹窗字典</summary>
    private Dictionary<string, PopBase> m_PopDic = new Dictionary<string, PopBase>();

    /// <summary>任务字典</summary>
    private Dictionary<MissionName, MissionBase> m_MissionDic = new Dictionary<MissionName, MissionBase>();

    /// <summary>任务预设体字典</summary>
    private Dictionary<string, GameObject> m_MissionPrefabDic = new Dictionary<string, GameObject>();

    //界面缓存栈
    private Stack<PanelBase> m_PanelCloseStacks = new Stack<PanelBase>();

    /// <summary>弹窗层级堆栈</summary>
    private List<PopBase> m_OpenedPops = new List<PopBase>();

    /// <summary>
    /// Taken from UIRoot in Init, so they are null before then.
    /// </summary>
    public RectTransform m_MissionPanel { get; private set; }
    public RectTransform m_PopPanel { get; private set; }

    /// <summary>当前关卡</summary>
    public MissionBase m_MissionNow { get; private set; }

    public void Init()
    {
        m_MissionPanel = UIRoot.Instance.m_MissionPanel;
        m_PopPanel = UIRoot.Instance.m_PopPanel;

        // Skips names already cached, since OpenMission may have loaded the prefab synchronously
        // before the async load finished.
        LoadFinishCallBack CallBack = delegate(Object asset)
        {
            lock (m_MissionPrefabDic)
            {
                if (m_MissionPrefabDic.ContainsKey(asset.name)) { return; }

                m_MissionPrefabDic.Add(asset.name, asset as GameObject);
            }
        };

        string[] MissionNames = System.Enum.GetNames(typeof(MissionName));

        for (int i = 0; i < MissionNames.Length; i++)
        {
            // Each prefab's asset name must equal its enum name, because OpenMission looks the
            // cache up by Name.ToString().
            StartCoroutine(AssetBundleManager.Instance.LoadAssetAsync<GameObject>(AssetBundleNames.prefabs, MissionNames[i], CallBack));
        }
    }

    /// <summary>
    /// 清除所有数据
    /// </summary>
    public void ClearAll()
    {
        foreach (var item in m_BagPopDic)
        {
            GameObject.Destroy(item.Value.gameObject);
        }

        foreach (var item in m_MissionDic)
        {
            GameObject.Destroy(item.Value.gameObject);
        }

        foreach (var item in m_PopDic)
        {
            GameObject.Destroy(item.Value.gameObject);
        }

        m_BagPopDic.Clear();
        m_MissionDic.Clear();
        m_PopDic.Clear();
        m_OpenedPops.Clear();
    }

    /// <summary>
    /// 打开任务
    /// </summary>
    /// <param name="Name">任务名字</param>
    public void OpenMission(MissionName Name)
    {
        // The previous mission is destroyed on close, so m_MissionDic holds at most the open
        // mission and a reopened mission starts fresh from its prefab.
        if (m_MissionNow != null)
        {
            CloseMissionNow();
        }

        MissionBase mission;

        if (!m_MissionDic.TryGetValue(Name, out mission))
        {
            GameObject MissionPrefab;
            lock (m_MissionPrefabDic)
            {
                // Falls back to a synchronous load when the async preload has not delivered this
                // prefab yet.
                if (!m_MissionPrefabDic.TryGetValue(Name.ToString(), out MissionPrefab))
                {
                    MissionPrefab = AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.prefabs, Name.ToString());
                    m_MissionPrefabDic.Add(Name.ToString(), MissionPrefab);
                }
            }

            mission = Instantiate(MissionPrefab).GetComponent<MissionBase>();
            mission.transform.SetParent(m_MissionPanel, false);
            mission.Init(Name);
            m_MissionDic.Add(Name, mission);
        }

        m_MissionNow = mission;
        mission.Open();

        // Level numbers are enum index plus one, so the first enum value is level 1.
        Debug.Log("star" + ((int)Name + 1).ToString());
        // The key is the mission name, holding 1 once unlocked (GameManager sets it for Mission1).
        if (PlayerPrefs.GetInt(Name.ToString(), 0) == 1)                     //如果关卡已解锁，设置上传服务器关卡等级
            UIRoot.Instance.m_account.SetLevel((int)Name + 1);

        // The start is then passed to the tracking and SDK calls, with an interstitial call to the
        // ad manager in between.
        TDGAMission.OnBegin(((int)Name + 1).ToString());

        AdManager.Instance.ShowInterstitialAd_WaitTime(true);                              //开始时弹出插屏

        ASCSDKInterface.Instance.StartLevel(((int)Name+1).ToString());

    }

    /// <summary>
    /// 关闭当前任务
    /// </summary>
    public void CloseMissionNow()
    {
        // Needs an open mission; the instance is destroyed, not kept hidden.
        m_MissionNow.Close();
        m_MissionDic.Remove(m_MissionNow.m_MissionName);
        Destroy(m_MissionNow.gameObject);
        m_MissionNow = null;
    }

    /// <summary>
    /// 打开面板
    /// </summary>
    /// <param name="PanelBase"></param>
    public void OpenPanel(PanelBase PanelBase)
    {
        // Pushed before opening so that ClosePanel closes panels in reverse order of opening.
        m_PanelCloseStacks.Push(PanelBase);

        // When the first m_IsDrakOpenClose flag is set, the open runs inside ShowBlack's callback
        // and the black cover is hidden afterwards.
        if (PanelBase.m_IsDrakOpenClose[0])
        {
            UIRoot.Instance.ShowBlack(false, delegate
            {
                PanelBase.Open();
                UIRoot.Instance.HideBlack(false);
            });
        }
        else
        {
            PanelBase.Open();
        }
    }

    /// <summary>
    /// 关闭面板
    /// </summary>
    public void ClosePanel()
    {
        // Pop on an empty stack throws InvalidOperationException, so each call needs a matching
        // OpenPanel.
        PanelBase PanelBase = m_PanelCloseStacks.Pop();

        if (PanelBase.m_IsDrakOpenClose[0])
        {
            UIRoot.Instance.ShowBlack(false, delegate
            {
                PanelBase.Close();
                UIRoot.Instance.HideBlack(false);
            });
        }
        else
        {
            PanelBase.Close();
        }
    }

    /// <summary>
    /// 关闭所有面板
    /// </summary>
    public void CloseAllPanel()
    {
        while (m_PanelCloseStacks.Count > 0)
        {
            m_PanelCloseStacks.Pop().Close();
        }
    }

    /// <summary>
    /// 打开弹窗
    /// </summary>
    /// <param name="PopBase">弹窗</param>
    public void OpenPop(PopBase PopBase)
    {
        // The first open registers the pop by name and moves it under the pop panel; later opens
        // reuse it.
        if (!m_PopDic.ContainsKey(PopBase.name))
        {
            m_PopDic.Add(PopBase.name, PopBase);
            PopBase.transform.SetParent(m_PopPanel, false);
        }

        // Remove then Add moves an already open pop to the top without duplicating it.
        m_OpenedPops.Remove(PopBase);
        m_OpenedPops.Add(PopBase);

        bool Cutout = false;

        // The overlay is cut out if any open pop asks for it and is sized to the pop just opened,
        // e.g. reopening A with [A without m_CutOut, B with it] gives [B, A], Cutout true and A's
        // size.
        for (int i = 0; i < m_OpenedPops.Count; i++)
        {
            Cutout |= m_OpenedPops[i].m_CutOut;
        }

        UIRoot.Instance.ShowPops(Cutout, PopBase.GetComponent<RectTransform>().sizeDelta);
        PopBase.Open();
    }

    /// <summary>
    /// 打开道具窗口弹窗
    /// </summary>
    /// <param name="BagPopName">弹窗名字</param>
    public void OpenBagPop(string BagPopName)
    {
        BagPopBase Pop;

        // A bag pop is instantiated from the prefabs bundle by name and initialized once, with
        // that name as its only argument.
        if (!m_BagPopDic.TryGetValue(BagPopName, out Pop))
        {
            Pop = Instantiate(AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.prefabs, BagPopName)).GetComponent<BagPopBase>();
            m_BagPopDic.Add(BagPopName, Pop);
            Pop.Init(new string[] { BagPopName });
            Pop.transform.SetParent(m_PopPanel, false);
        }

        m_OpenedPops.Remove(Pop);
        m_OpenedPops.Add(Pop);

        bool Cutout = false;

        for (int i = 0; i < m_OpenedPops.Count; i++)
        {
            Cutout |= m_OpenedPops[i].m_CutOut;
        }

        UIRoot.Instance.ShowPops(Cutout, Pop.GetComponent<RectTransform>().sizeDelta);
        Pop.Open();
    }

    /// <summary>
    /// 关闭弹窗
    /// </summary>
    public void ClosePop()
    {
        // Closes the newest pop; with none open the index is -1 and this throws.
        m_OpenedPops[m_OpenedPops.Count - 1].Close();
        m_OpenedPops.RemoveAt(m_OpenedPops.Count - 1);

        if (m_OpenedPops.Count <= 0)
        {
            UIRoot.Instance.HidePops();
            return;
        }
        else
        {
            bool Cutout = false;

            for (int i = 0; i < m_OpenedPops.Count; i++)
            {
                Cutout |= m_OpenedPops[i].m_CutOut;
            }
            // Rebuilds the overlay for the remaining pops, sized to the new top.
            UIRoot.Instance.ShowPops(Cutout, m_OpenedPops[m_OpenedPops.Count - 1].GetComponent<RectTransform>().sizeDelta);
        }

    }

    /// <summary>
    /// 关闭所有弹窗
    /// </summary>
    public void CloseAllPop()
    {
        // Instances stay cached in m_PopDic and m_BagPopDic for reuse.
        for (int i = 0; i < m_OpenedPops.Count; i++)
        {
            m_OpenedPops[i].Close();
        }
        m_OpenedPops.Clear();
        UIRoot.Instance.HidePops();
    }

    /// <summary>
    /// 真实关闭弹窗
    /// </summary>
    public void DestroyAllPop()
    {
        // Only pops from m_PopDic are destroyed; cached bag pops remain.
        foreach (var item in m_PopDic.Values)
        {
            GameObject.Destroy(item.gameObject);
        }

        m_OpenedPops.Clear();
        m_PopDic.Clear();
        UIRoot.Instance.HidePops();
    }

    public void DestroyBagPop(string Name)
    {
        if (m_BagPopDic.ContainsKey(Name))
        {
            Destroy(m_BagPopDic[Name].gameObject);
            m_BagPopDic.Remove(Name);
        }

    }
}
