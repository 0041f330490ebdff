/*
 * Base for pop-ups: its buttons send open and close requests through MissionManager, and Open
 * activates the pop and moves it to the front.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopBase : MonoBehaviour
{
    /// <summary>
    /// 是否裁剪显示
    /// </summary>
    public bool m_CutOut;

    public virtual void Init(params string[] Parameters)
    {
    }

    public virtual void Btn_Open()
    {
        MissionManager.Instance.OpenPop(this);
    }

    public virtual void Btn_Close()
    {
        MissionManager.Instance.ClosePop();
    }

    public virtual void Open()
    {
        // Being the last sibling draws this pop above its siblings.
        transform.SetAsLastSibling();
        gameObject.SetActive(true);
    }

    public virtual void Close()
    {
        gameObject.SetActive(false);
    }
}
