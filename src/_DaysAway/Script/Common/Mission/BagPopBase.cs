/*
 * Pop tied to a bag item. Init takes the item name from the first parameter. On close, when
 * m_IsDelete is set, it deletes that item from the bag and destroys the pop; otherwise it tells
 * the bag that the pop closed.
 */
using UnityEngine;

/// <summary>
/// 背包弹窗基类
/// </summary>
public class BagPopBase : PopBase
{
    public string m_BagItemName { get; protected set; }

    /// <summary>
    /// 是否在关闭时，摧毁背包道具
    /// </summary>
    internal bool m_IsDelete;
    public override void Init(params string[] parameters)
    {
        base.Init(parameters);
        if (parameters.Length > 0)
            m_BagItemName = parameters[0];
    }

    public override void Close()
    {
        base.Close();
        // A pop opened without parameters has no item name and skips the bag update.
        if (!string.IsNullOrEmpty(m_BagItemName))
        {
            if (m_IsDelete)
            {
                WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag).DeleteItem(m_BagItemName);
                MissionManager.Instance.DestroyBagPop(m_BagItemName);
            }
            else
                WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag).CloseBagPop(m_BagItemName);
        }
    }
}
