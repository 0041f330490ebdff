/*
 * On opening, shows the current level's Chinese tip, whose ID is 1001 + 2 × level value (value 2 →
 * 1005).
 */
using UnityEngine.UI;

public class Window_Tips : WindowBase
{
    public Text m_TipText;

    public override void Open()
    {
        base.Open();

        //显示当前关卡答案
        TipsInfo tipForMission = LanguageManager.tipData.GetTipInfoByID(1001 + (int)MissionManager.Instance.m_MissionNow.m_MissionName * 2);
        m_TipText.text = tipForMission.TextCN;
    }
}
