/*
 * Creates and tracks UI windows by WindowName. Init starts an async load of a prefab for each enum
 * name from the prefabs bundle into a cache. OpenWindow creates a window once, parents it under
 * the UIRoot panel for its depth, and reuses it after that. A prefab not yet cached when its
 * window is first opened is loaded synchronously. CloseWindow only calls the window's Close, so
 * windows stay in the dictionary and GetWindow can return hidden ones.
 */
using System.Collections.Generic;
using UnityEngine;

public class WindowManager : MonoBehaviour
{
    private static WindowManager m_Instance;

    /// <summary>
    /// Adds the component to the GameManager object on first access, in the same way as
    /// SoundManager.
    /// </summary>
    public static WindowManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = GameManager.Instance.gameObject.AddComponent<WindowManager>();
            }
            return m_Instance;
        }
    }

    /// <summary>
    /// 开启的窗口群
    /// </summary>
    private Dictionary<WindowName, WindowBase> m_WindowDic = new Dictionary<WindowName, WindowBase>();
    private Dictionary<string, GameObject> m_WindowPrefabDic = new Dictionary<string, GameObject>();
    public void Init()
    {
        LoadFinishCallBack LoadFinish = (asset) =>
        {
            lock (m_WindowPrefabDic)
            {
                // Duplicate names are skipped, because OpenWindow may already have loaded the same
                // prefab synchronously.
                if (m_WindowPrefabDic.ContainsKey(asset.name)) return;
                m_WindowPrefabDic.Add(asset.name, asset as GameObject);
            }
        };

        // The enum text is the lookup key, so each WindowName member needs a prefab with the same
        // name in the bundle.
        string[] windowNames = System.Enum.GetNames(typeof(WindowName));

        for (int i = 0; i < windowNames.Length; i++)
        {
            StartCoroutine(AssetBundleManager.Instance.LoadAssetAsync<GameObject>(AssetBundleNames.prefabs, windowNames[i], LoadFinish));
        }
    }

    /// <summary>
    /// 打开窗口
    /// </summary>
    /// <typeparam name="T">窗口类型</typeparam>
    /// <param name="Name">窗口名称枚举</param>
    /// <returns></returns>
    public T OpenWindow<T>(WindowName Name) where T : WindowBase
    {
        WindowBase Window;
        if (!m_WindowDic.TryGetValue(Name, out Window))
        {
            GameObject prefab;
            lock (m_WindowPrefabDic)
            {
                if (!m_WindowPrefabDic.TryGetValue(Name.ToString(), out prefab))
                {
                    prefab = AssetBundleManager.Instance.LoadAsset<GameObject>
                        (AssetBundleNames.prefabs, Name.ToString());
                    m_WindowPrefabDic.Add(Name.ToString(), prefab);
                }
            }

            GameObject go = GameObject.Instantiate(prefab);

            Window = go.GetComponent<WindowBase>();

            // The window's m_Depth value indexes UIRoot.m_WindowPanels, so that array needs an
            // entry for every depth in use.
            Window.transform.SetParent(UIRoot.Instance.m_WindowPanels[(int)Window.m_Depth], false);

            m_WindowDic.Add(Name, Window);
            // Init runs once per window, after it is stored; Open below runs on every call.
            Window.Init(Name);
        }
        Window.Open();
        // Returns null when the window component is not of type T.
        return Window as T;
    }

    /// <summary>
    /// 关闭窗口
    /// </summary>
    /// <param name="Name"></param>
    public void CloseWindow(WindowName Name)
    {
        WindowBase Window;
        if (!m_WindowDic.TryGetValue(Name, out Window))
        {
            Debug.LogWarning("不存在可关闭窗口：" + Name);
            return;
        }
        // Closing keeps the instance cached, so a later OpenWindow reuses it.
        Window.Close();
    }

    /// <summary>
    /// 获得窗口
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="Name"></param>
    /// <returns></returns>
    public T GetWindow<T>(WindowName Name) where T : WindowBase
    {
        WindowBase Window;
        if (!m_WindowDic.TryGetValue(Name, out Window))
        {
            Debug.LogWarning("不存在已打开窗口：" + Name);
            // Returns null, with a warning, for a window that was never opened.
            return default(T);
        }
        return Window as T;
    }


}
