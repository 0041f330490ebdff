/*
 * Base class for levels. Open brings the level to the front, activates it and opens the bag and
 * common windows, keeping the bag window for subclasses. Close deactivates the level, destroys its
 * pops, clears the bag and hides the banner ad. OpenWakeWindow opens, after a delay, the wake-up
 * window on success or the dance window otherwise.
 */
using UnityEngine;

/// <summary>
/// 关卡基类
/// </summary>
public class MissionBase : MonoBehaviour
{
    /// <summary>
    /// 关卡ID
    /// </summary>
    public MissionName m_MissionName { get; private set; }
    /// <summary>
    /// 背包窗口
    /// </summary>
    public Window_Bag m_Bag { get; private set; }
    /// <summary>
    /// 面板节点
    /// </summary>
    public RectTransform m_PanelsTrans;
    /// <summary>
    /// 面板切换的幅度
    /// </summary>
    public int m_PanelNums;

    public virtual void Init(MissionName Name)
    {
        m_MissionName = Name;
    }

    public virtual void Open()
    {
        transform.SetAsLastSibling();

        gameObject.SetActive(true);

        // m_Bag is assigned here, so subclasses can use it only after Open has run.
        m_Bag = WindowManager.Instance.OpenWindow<Window_Bag>(WindowName.Window_Bag);
        WindowManager.Instance.OpenWindow<Window_Common>(WindowName.Window_Common);
    }
    public virtual void Close()
    {
        gameObject.SetActive(false);


        MissionManager.Instance.DestroyAllPop();
        m_Bag.Clear();
        AdManager.Instance.HideBannerAd();
    }

    public void OpenWakeWindow(bool wakeUp = false, bool success = false, float time = 1f)
    {
        if (success)
        {
            // wakeUp is passed on only in the success path; the other path ignores it.
            CoroutineManager.Instance.DelayStart(time, () => { WindowManager.Instance.OpenWindow<Window_WakeUp>(WindowName.Window_WakeUp).Open(wakeUp, success); });
        }
        else
            CoroutineManager.Instance.DelayStart(time, () => { WindowManager.Instance.OpenWindow<Window_Dance>(WindowName.Window_Dance); });
    }
}
