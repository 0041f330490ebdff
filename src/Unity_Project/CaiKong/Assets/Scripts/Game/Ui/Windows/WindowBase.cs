/*
 * UI window base: Open moves the window last among its siblings so it draws in front, then shows
 * it; Close only hides it.
 */
using UnityEngine;

public class WindowBase : MonoBehaviour
{
    /// <summary>窗口层级</summary>
    public Depth m_Depth;

    public virtual void Init(WindowName Name)
    {

    }

    public virtual void Open()
    {
        //放到最前面
        transform.SetAsLastSibling();
        gameObject.SetActive(true);
    }

    public virtual void Close()
    {
        gameObject.SetActive(false);
    }
}
