/*
 * Shows the level-select page: each page of buttons maps to a run of consecutive MissionName
 * values, locked levels show a lock and ignore clicks, and paging or unlocking redraws the page. A
 * level counts as unlocked when PlayerPrefs holds 1 under its enum name.
 */
using UnityEngine;
using UnityEngine.UI;

public class Window_Start : WindowBase
{
    public Image[] m_MissionBtns;
    public Image[] m_Locks;
    public Text[] m_MissionTexts;

    private int m_PageIndex = 0;

    /// <summary>关卡总数</summary>
    private int MissionCount
    {
        get { return System.Enum.GetValues(typeof(MissionName)).Length; }
    }

    /// <summary>页数</summary>
    private int PageCount
    {
        // Ceiling division: 10 levels on 4 buttons gives (10 + 3) / 4 = 3 pages.
        get { return (MissionCount + m_MissionBtns.Length - 1) / m_MissionBtns.Length; }
    }

    public override void Open()
    {
        base.Open();
        RefreshMission();
    }

    /// <summary>
    /// 刷新当前页的关卡按钮
    /// </summary>
    void RefreshMission()
    {
        for (int i = 0; i < m_MissionBtns.Length; i++)
        {
            // With 4 buttons, button 2 on page 1 is level index 6, labelled "7".
            int index = m_PageIndex * m_MissionBtns.Length + i;
            if (index >= MissionCount)
            {
                m_MissionBtns[i].SetActive(false);
                continue;
            }

            m_MissionBtns[i].SetActive(true);
            m_MissionTexts[i].text = (index + 1).ToString();
            //未解锁显示锁
            m_Locks[i].SetActive(PlayerPrefs.GetInt(((MissionName)index).ToString(), 0) != 1);
        }
    }

    public void Btn_MissionClick(int index)
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_button);

        int mission = m_PageIndex * m_MissionBtns.Length + index;
        if (mission >= MissionCount) return;

        MissionName name = (MissionName)mission;
        //关卡未解锁
        if (PlayerPrefs.GetInt(name.ToString(), 0) != 1) return;

        GameManager.Instance.StartMission(name, true);
    }

    public void Btn_NextPrePage(int dir)
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_button);

        // Any dir is clamped to the first or last page, so paging past either end stays put.
        m_PageIndex = Mathf.Clamp(m_PageIndex + dir, 0, PageCount - 1);
        RefreshMission();
    }

    /// <summary>
    /// 解锁下一关
    /// </summary>
    public void UnLockMission()
    {
        if (MissionManager.Instance.m_MissionNow == null) return;

        // The next level is the current enum value plus one; after the last level IsDefined is
        // false and nothing is saved, but the page is still redrawn.
        MissionName nextName = MissionManager.Instance.m_MissionNow.m_MissionName + 1;
        if (System.Enum.IsDefined(typeof(MissionName), nextName))
        {
            PlayerPrefs.SetInt(nextName.ToString(), 1);
        }
        RefreshMission();
    }
}
