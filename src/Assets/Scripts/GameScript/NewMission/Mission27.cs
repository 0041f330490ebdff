/*
 * Plays a television scene driven by clicks on the man, the screen and the off switch, where bag
 * items change the outcome. Clicking the man three times without an item grants M27Switch, and
 * using it on him calls OpenWakeWindow(true, true). A screen click with M27Saw or M27Boom, or a
 * third plain screen click, plays a break-and-repair animation that ends in OpenWakeWindow(false,
 * false). Plain channel flicks turn off raycasts on m_CloseTV and m_TVNormal for 0.75 s and
 * Btn_CloseTV does so for 0.5 s, so these animations cannot overlap.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 情色电视机
/// </summary>
public class Mission27 : MissionBase
{
    public Image m_ManNormal;
    public Image m_ManControl;
    public Image m_ManFix;
    public Image m_ManHited;
    public Image m_HandControl;
    public Image m_HandMagic;
    //电视
    public Image m_TVNormal;
    public Image m_TVScreen1;
    public Image m_TVScreen2;
    public Image m_TVScreenBreak;
    public Image m_TVBreak;
    public Image m_CloseTV;
    public Image m_MagicFix;
    public Image m_FixEffect;
    public Image m_Bandage1;
    public Image m_Bandage2;
    public RectTransform m_BoomTrans;
    //换频道次数
    int m_SwitchScreen;
    //内特打自己的次数
    int m_ManClickTime;
    public void Btn_ManClick()
    {
        if (m_Bag.IsSelect("M27Switch"))
        {
            UIRoot.Instance.m_InputMask.raycastTarget = true;
            m_Bag.UseItem();
            m_ManNormal.enabled = false;
            m_ManHited.enabled = true;
            OpenWakeWindow(true, true);
        }
        else
        {
            m_ManClickTime++;
            // Exact equality grants the item only once, on the third click; later clicks push the
            // count past 3 without granting it again.
            if (m_ManClickTime == 3)
            {
                m_Bag.GetItem(GameDataManager.GetItemInfo("M27Switch"));
            }
        }
    }

    public void Btn_ScreenClick()
    {
        if (m_Bag.IsSelect("M27Saw"))
        {
            UIRoot.Instance.m_InputMask.raycastTarget = true;
            m_Bag.UseItem();
            m_TVScreen2.enabled = m_TVScreen1.enabled = false;
            m_TVScreenBreak.enabled = true;
            // Timeline from the click: the broken screen shows for 0.5 s, the repair pose for
            // another 0.5 s, and then the bandages appear on the restored picture at 1 s.
            CoroutineManager.Instance.DelayStart(0.5f, () =>
            {
                m_ManNormal.enabled = false;
                m_ManFix.enabled = m_FixEffect.enabled = true;
                CoroutineManager.Instance.DelayStart(0.5f, () =>
                {
                    m_ManFix.enabled = m_FixEffect.enabled = m_TVScreenBreak.enabled=false;
                    m_Bandage1.enabled = m_Bandage2.enabled = m_ManNormal.enabled = m_TVScreen1.enabled =true;
                    OpenWakeWindow(false, false);
                });
            });
        }
        else if (m_Bag.IsSelect("M27Boom"))
        {
            UIRoot.Instance.m_InputMask.raycastTarget = true;
            m_Bag.UseItem();
            m_TVScreen2.enabled = m_TVScreen1.enabled = false;
            m_TVBreak.enabled = true;
            // m_BoomTrans grows to full size in 0.25 s and is then reset to zero scale, so a later
            // explosion can replay the same tween.
            m_BoomTrans.DOScale(Vector3.one, 0.25f).OnComplete(()=> { m_BoomTrans.localScale = Vector3.zero; });
            CoroutineManager.Instance.DelayStart(0.75f, () =>
            {
                m_ManNormal.enabled = false;
                m_ManFix.enabled = m_FixEffect.enabled = true;
                CoroutineManager.Instance.DelayStart(0.5f, () =>
                {
                    m_ManFix.enabled = m_FixEffect.enabled =m_TVBreak.enabled=false;
                    m_ManNormal.enabled = m_TVScreen1.enabled = true;
                    OpenWakeWindow(false, false);
                });
            });
        }
        else
        {
            // Counts only clicks made with neither item selected: presses 1 and 2 flick the
            // channel and press 3 breaks the set.
            m_SwitchScreen++;
            if (m_SwitchScreen >= 3)
            {
                UIRoot.Instance.m_InputMask.raycastTarget = true;
                m_TVNormal.enabled = m_TVScreen2.enabled = m_TVScreen1.enabled = false;
                m_TVBreak.enabled = true;
                m_BoomTrans.DOScale(Vector3.one, 0.25f).OnComplete(() => { m_BoomTrans.localScale = Vector3.zero; });
                CoroutineManager.Instance.DelayStart(0.75f, () =>
                {
                    m_TVBreak.enabled = m_ManNormal.enabled = false;
                    m_TVNormal.enabled= m_MagicFix.enabled= m_TVScreen1.enabled= m_HandMagic.enabled= m_ManControl.enabled = true;
                    CoroutineManager.Instance.DelayStart(0.25f, () =>
                    {
                        m_ManNormal.enabled = true;
                        m_MagicFix.enabled = m_HandMagic.enabled = m_ManControl.enabled = false;
                        OpenWakeWindow(false, false);
                    });
                });
            }
            else
            {
                // Turning off raycasts on both TV images stops this 0.75 s flick from being
                // restarted, or interrupted by Btn_CloseTV, until the last step turns them back
                // on.
                m_CloseTV.raycastTarget = m_TVNormal.raycastTarget = false;
                m_TVScreen2.enabled = true;
                CoroutineManager.Instance.DelayStart(0.5f, () =>
                {
                    m_TVScreen2.enabled = m_ManNormal.enabled = false;
                    m_HandControl.enabled = m_ManControl.enabled = true;
                    CoroutineManager.Instance.DelayStart(0.25f, () =>
                    {
                        m_HandControl.enabled = m_ManControl.enabled = false;
                        m_ManNormal.enabled = m_CloseTV.raycastTarget = m_TVNormal.raycastTarget = true;
                    });
                });
            }
        }
    }

    public void Btn_CloseTV()
    {
        // Mirrors the channel flick: both screens go dark, after 0.25 s the hand-control pose
        // shows m_TVScreen1 again, and clicks come back 0.25 s later.
        m_TVScreen1.enabled = m_TVScreen2.enabled = false;
        m_CloseTV.raycastTarget = m_TVNormal.raycastTarget = false;
        CoroutineManager.Instance.DelayStart(0.25f, () =>
        {
            m_ManNormal.enabled = false;
            m_HandControl.enabled =m_ManControl.enabled = m_TVScreen1.enabled =true;
            CoroutineManager.Instance.DelayStart(0.25f, () =>
            {
                m_HandControl.enabled = m_ManControl.enabled = false;
                m_ManNormal.enabled = m_CloseTV.raycastTarget = m_TVNormal.raycastTarget = true;
            });
        });
    }
}
