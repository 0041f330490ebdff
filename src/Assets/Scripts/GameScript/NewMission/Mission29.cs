/*
 * Plays an archery scene with two outcomes. Clicking a target flies m_FlyArrow1 to it, knocks the
 * hit target down and hands it to the man before OpenWakeWindow(false, false). Clicking the man
 * shoots m_FlyArrow2 straight up, brings it back down onto him and calls OpenWakeWindow(true,
 * true).
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 射箭
/// </summary>
public class Mission29 : MissionBase
{
    /// <summary>
    /// 中箭男
    /// </summary>
    public Image m_ManHurt;
    public Image m_ManStand;
    public Image m_ManUp;
    public Image m_ManGet;

    /// <summary>
    /// 弓图
    /// </summary>
    public Image m_BowImage;
    public Image m_ArrowImage;

    /// <summary>
    /// 靶子
    /// </summary>
    public Image[] m_Targets;
    /// <summary>
    /// 受击后的靶子
    /// </summary>
    public Image[] m_TargetsHurts;
    public Image m_FlyArrow1;
    public Image m_FlyArrow2;

        public void Btn_TargerClick(int index)
    {
        UIRoot.Instance.m_InputMask.raycastTarget = true;
        m_ArrowImage.enabled = false;
        m_FlyArrow1.enabled = true;
        // Index 0 keeps the arrow's current rotation, while 1 and 2 set it to -30 and -45 degrees
        // about Z. Any other index starts no flight but still reads m_Targets and m_TargetsHurts
        // at that index.
        if (index ==0)
        {
            m_FlyArrow1.rectTransform.DOAnchorPos(new Vector2(192, 104.5f), 0.1f);
        }
        else if (index == 1)
        {
            m_FlyArrow1.rectTransform.rotation = Quaternion.Euler(0, 0, -30);
            m_FlyArrow1.rectTransform.DOAnchorPos(new Vector2(26, 132), 0.1f);
        }
        else if (index == 2)
        {
            m_FlyArrow1.rectTransform.rotation = Quaternion.Euler(0, 0, -45);
            m_FlyArrow1.rectTransform.DOAnchorPos(new Vector2(117.5f, 300), 0.1f);
        }
        CoroutineManager.Instance.DelayStart(0.2f, () =>
        {
            m_Targets[index].enabled =m_FlyArrow1.enabled = false;
            m_TargetsHurts[index].enabled = true;
            // The target falls to Y -340 over 1 s, is then re-parented under m_ManGet and placed
            // at (-8, 212) relative to it.
            m_TargetsHurts[index].rectTransform.DOAnchorPosY(-340, 1).OnComplete(()=> {
                m_ManGet.enabled = true;
                m_BowImage.enabled = m_ManStand.enabled = false;
                m_TargetsHurts[index].rectTransform.SetParent(m_ManGet.rectTransform);
                m_TargetsHurts[index].rectTransform.anchoredPosition = new Vector2(-8, 212);
                OpenWakeWindow(false, false);
            });
        });
    }

    public void Btn_ManClick()
    {
        UIRoot.Instance.m_InputMask.raycastTarget = true;
        m_ManStand.enabled = m_BowImage.enabled = m_ArrowImage.enabled = false;
        m_ManUp.enabled = m_FlyArrow2.enabled = true;
        // Two Yoyo loops of 0.5 s take the arrow up to Y 350 and back. The step callback flips its
        // Y scale to -1 so it points down on the fall, and running that again at the end changes
        // nothing.
        m_FlyArrow2.rectTransform.DOAnchorPosY(350, 0.5f).SetLoops(2, LoopType.Yoyo).OnStepComplete(()=> {
            m_FlyArrow2.rectTransform.localScale = new Vector3(1, -1, 1);
        }).OnComplete(()=> {
            m_ManUp.enabled = m_FlyArrow2.enabled = false;
            m_ManHurt.enabled = true;
            OpenWakeWindow(true, true);
        });
    }
}
