/*
 * The hint window for the current mission. It offers a basic hint and a full answer, each unlocked
 * by a rewarded ad and recorded in GameDataManager flags. UpdateHint maps those flags onto which
 * widgets are visible and interactive. Window_CW calls it from outside after unlocking a hint
 * through its own flows. Ad results are logged to analytics through ShowHint and ShowAdsFail.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class Window_ShowTip : WindowBase
{
    public RectTransform m_MaskTrans;
    public RectTransform m_TweenTrans;

    public Button m_hintBtn;
    public Button m_fullHintBtn;
    public Image m_titleBg;
    public Text m_title;
    public Image m_fullIcon;
    public Text m_fullHintText;
    public Text m_haveFullHintText;
    public Text m_contentText;

    public override void Init(WindowName Name)
    {
        base.Init(Name);
        m_MaskTrans.sizeDelta = UIRoot.Instance.m_FullScreenSize;
        m_TweenTrans.DOAnchorPosY(0, 0.25f).SetAutoKill(false).Pause();
    }

    public override void Close()
    {
        base.Close();
    }

    public override void Open()
    {
        base.Open();

        m_TweenTrans.DORestart();

        // Tip IDs step by 2 per mission from 1000; for example, mission value 4 reads tip 1008.
        TipsInfo tipForMission = LanguageManager.tipData.GetTipInfoByID(1000 + (int)MissionManager.Instance.m_MissionNow.m_MissionName*2);
        m_title.text = tipForMission.TextCN;

        UpdateHint();
    }

    public void UpdateHint()
    {
        // The content text stays visible until the basic hint is obtained. The full-answer button
        // becomes clickable, and the title background appears, only after that.
        m_contentText.SetActive(!GameDataManager.IsGetTip);
        m_fullHintBtn.interactable = GameDataManager.IsGetTip;
        m_titleBg.gameObject.SetActive(GameDataManager.IsGetTip);

        m_fullIcon.SetActive(!GameDataManager.IsGetTipFull);
        m_fullHintText.SetActive(!GameDataManager.IsGetTipFull);
        m_haveFullHintText.SetActive(GameDataManager.IsGetTipFull);
    }

    public void OnClickHint()
    {
        // From Mission5 on, a user who has not yet rated is sent to the rating prompt instead;
        // accepting that prompt unlocks the hint.
        if (MissionManager.Instance.m_MissionNow.m_MissionName >= MissionName.Mission5)
        {
            if (!GameDataManager.IsApprise)
            {
                WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowAppraiseConfirm();
                return;
            }
        }

        if (!UIRoot.Instance.m_isRemoveAllAd)
        {
            // If the hint is already owned, no ad plays and the view is only refreshed.
            if (GameDataManager.IsGetTip)
            {
                UpdateHint();
                return;
            }

            AdManager.Instance.ShowRewardAd((bool isSc) =>
            {
                if (isSc)
                {
                    ShowHint("提示");
                    ASCSDKInterface.Instance.UserUseBoosterInfo("Tip1", 1, 100);
                    TDGAItem.OnUse("提示"+MissionManager.Instance.m_MissionNow.m_MissionName.ToString(), 1);
                    GameDataManager.IsGetTip = true;
                    UpdateHint();
                }
                else
                {
                    // This passes no callback, so OK on that dialog only closes it.
                    WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowAdNotReady(null);
                    ShowAdsFail();
                }
            });
        }
        else
        {
            // With all ads removed, the hint is granted with no ad.
            GameDataManager.IsGetTip = true;
            UpdateHint();
        }
    }

    public void OnClickFullHint()
    {
        // Once the full answer is owned, further clicks go straight to the tips window with no ad.
        if (GameDataManager.IsGetTipFull)
        {
            WindowManager.Instance.OpenWindow<Window_Tips>(WindowName.Window_Tips);
            Close();
        }
        else
        {
            AdManager.Instance.ShowRewardAd((bool isSc) =>
            {
                if (isSc)
                {
                    ShowHint("答案");
                    ASCSDKInterface.Instance.UserUseBoosterInfo("Tip2", 1, 100);
                    TDGAItem.OnUse("答案" + MissionManager.Instance.m_MissionNow.m_MissionName.ToString(), 1);

                    GameDataManager.IsGetTipFull = true;
                    WindowManager.Instance.OpenWindow<Window_Tips>(WindowName.Window_Tips);
                    Close();
                }
                else
                {
                    WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowAdNotReady(null);
                    ShowAdsFail();
                }
            });
        }
    }

    void ShowHint(string tipName)
    {
        // Sends a single "reg" event whose one entry names the kind of tip that was unlocked.
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("看广告", tipName);
        TalkingDataGA.OnEvent("reg", dic);
    }

    void ShowAdsFail()
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("看广告失败", "广告为准备好");
        TalkingDataGA.OnEvent("reg", dic);
    }
}
