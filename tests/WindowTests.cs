/*
 * Checks the windows around levels by calling their button handlers directly: the start window's
 * level grid and paging, the HUD banner, panel moves and menu, and the result window's buttons.
 * The hint, answer, confirm and info windows are checked too, as is pausing when the app loses
 * focus. Each test reaches its state through Game.Level or Game.Home. It then asserts on fields,
 * on which windows are open, and on MissionManager's current mission. The shorthands at the top
 * are evaluated on every use, so they return the HUD and mission as they are at that moment.
 */
using UnityEngine;
using Xunit;

public class WindowTests
{

    static Window_Common Hud => Game.Window<Window_Common>(WindowName.Window_Common);
    /// <summary>
    /// Null when no level is running, as after Home or Btn_BackToStart.
    /// </summary>
    static MissionBase Now => MissionManager.Instance.m_MissionNow;
    static T Open<T>(WindowName name) where T : WindowBase => WindowManager.Instance.OpenWindow<T>(name);
    /// <summary>
    /// Converts the TextID to its integer, as a string, to use as the language key.
    /// </summary>
    static string Text(TextID id) => LanguageManager.Instance.GetText(((int)id).ToString());

    [Fact]
    public void StartWindowOpensOnlyUnlockedLevelsAWinUnlocksTheNextAndPagesStopAtTheEnds()
    {
        Window_Start start = Game.Home();
        // The key is the mission name, and 0 marks level 2 locked.
        PlayerPrefs.SetInt(MissionName.Mission2.ToString(), 0);  // 开机时的状态
        // Paging -10 from the first page stays on the page that starts at 1. Clicking the locked
        // second cell leaves Now null.
        start.Btn_NextPrePage(-10);
        Assert.Equal("1", start.m_MissionTexts[0].text);
        Assert.True(start.m_Locks[1].gameObject.activeSelf);
        start.Btn_MissionClick(1);
        Assert.Null(Now);
        start.Btn_MissionClick(0);
        Assert.IsType<Mission1>(Now);
        Assert.True(Game.IsOpen(WindowName.Window_Bag) && Game.IsOpen(WindowName.Window_Common) && !Game.IsOpen(WindowName.Window_Start));
        Open<Window_Result>(WindowName.Window_Result).Open(true);
        Assert.True(Game.Unlocked(MissionName.Mission2));
        Game.Window<Window_Result>(WindowName.Window_Result).Btn_Home();
        Assert.False(start.m_Locks[1].gameObject.activeSelf);
        start.Btn_MissionClick(1);
        Assert.IsType<Mission2>(Now);
        start = Game.Home();
        // Paging +10 and then +1 stops on the last page, which starts at 37. Levels end at 40, so
        // cell index 4 is hidden.
        start.Btn_NextPrePage(10);
        start.Btn_NextPrePage(1);
        Assert.Equal("37", start.m_MissionTexts[0].text);
        Assert.False(start.m_MissionBtns[4].gameObject.activeSelf);
    }

    [Fact]
    public void HudShowsTheBannerMovesPanelsAndRunsItsMenu()
    {
        Game.Boot();  // 第 21 关的预制体有两屏
        // The prefab asset is changed before the level is built, so the level spawned from it
        // carries m_PanelNums = 1. Boot comes first so the level is built from the changed prefab.
        AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.prefabs, "Mission21").GetComponent<MissionBase>().m_PanelNums = 1;
        MissionBase level = Game.Level<Mission21>(21);
        Window_Common hud = Hud;
        // Level 21 shows text key "20" and sprite Loading20, both zero-based. Two seconds later
        // the banner background is gone.
        Assert.Equal(LanguageManager.Instance.GetText("20"), hud.m_LoadingText.text);
        Assert.Equal("Loading20", hud.m_LoadingImage.sprite.name);
        Assert.True(hud.m_PanelNext.enabled && !hud.m_PanelPre.enabled);
        Game.Wait(2);
        Assert.False(hud.m_LoadingBg.enabled);
        // Moving by 1 puts the panels at x = -640 after 0.5 s and swaps which arrow is enabled.
        // Moving by -1 swaps the arrows back.
        hud.Btn_PanelMove(1);
        Game.Wait(0.5f);
        Assert.Equal(-640, level.m_PanelsTrans.anchoredPosition.x);
        Assert.True(!hud.m_PanelNext.enabled && hud.m_PanelPre.enabled);
        hud.Btn_PanelMove(-1);
        Assert.True(hud.m_PanelNext.enabled && !hud.m_PanelPre.enabled);
        hud.Btn_OtherOpen();
        Assert.True(hud.m_OtherCloseImage.enabled);
        // More-game opens the URL and also closes the other menu.
        hud.Btn_MoreGame();
        Assert.Contains("OpenURL: " + AppConst.MoreGameUrl, Logged.Lines);
        Assert.False(hud.m_OtherCloseImage.enabled);
        hud.Btn_Restart();
        Assert.True(Now is Mission21 && Now != level);
        hud.Btn_BackToStart();
        Assert.True(Now == null && Game.IsOpen(WindowName.Window_Start));
    }

    [Fact]
    public void ResultShowsTheEndAndItsButtonsDoWhatTheySay()
    {
        MissionBase level = Game.Level<Mission1>(1);
        Window_Result result = Open<Window_Result>(WindowName.Window_Result);
        // After a loss, Restart builds a new Mission1 and clears the result. After a win, Next
        // opens Mission2.
        result.Open(false);
        Assert.False(Game.Result());
        result.Btn_Restart();
        Assert.True(Game.Result() == null && Now is Mission1 && Now != level);
        Open<Window_Result>(WindowName.Window_Result).Open(true);
        Assert.True(Game.Result());
        result.Btn_Next();
        Assert.IsType<Mission2>(Now);
        Open<Window_Result>(WindowName.Window_Result).Open(true);
        // GetHint opens the hint window. Home clears the level and the result and shows the start
        // window.
        result.Btn_GetHint();
        Assert.True(Game.IsOpen(WindowName.Window_ShowTip));
        result.Btn_Home();
        Assert.True(Now == null && Game.IsOpen(WindowName.Window_Start) && Game.Result() == null);
        Game.Level<Mission40>(40);
        Open<Window_Result>(WindowName.Window_Result).Open(true);
        // On level 40, Btn_Over returns to start and also opens the ad-remove window.
        result.Btn_Over();
        Assert.True(Now == null && Game.IsOpen(WindowName.Window_Start) && Game.IsOpen(WindowName.Window_AdRemove));
    }

    [Fact]
    public void HintWindowShowsTheTitleThenTheHintAfterAnAdAndTheAnswerAfterAnother()
    {
        Game.Level<Mission3>(3);
        // With both tip flags cleared, level 3 shows tip 1004 as the title. The full-hint button
        // is locked and the hint is hidden.
        GameDataManager.IsGetTip = GameDataManager.IsGetTipFull = false;
        Hud.Btn_Help();
        Window_ShowTip tip = Game.Window<Window_ShowTip>(WindowName.Window_ShowTip);
        Assert.Equal(LanguageManager.tipData.GetTipInfoByID(1004).TextCN, tip.m_title.text);
        Assert.False(tip.m_fullHintBtn.interactable || tip.m_titleBg.gameObject.activeSelf);
        // OnClickHint reveals the hint and unlocks the full hint. The full hint opens the answer
        // window and closes this one, and reopening keeps both states.
        tip.OnClickHint();
        Assert.True(tip.m_fullHintBtn.interactable && tip.m_titleBg.gameObject.activeSelf);
        tip.OnClickFullHint();
        Assert.True(Game.IsOpen(WindowName.Window_Tips) && !Game.IsOpen(WindowName.Window_ShowTip));
        Hud.Btn_Help();  // 再打开时记得已看过
        Assert.True(tip.m_fullHintBtn.interactable && tip.m_haveFullHintText.gameObject.activeSelf);
    }

    [Fact]
    public void AnswerWindowShowsTheLevelsAnswerAndTheResultClosesIt()
    {
        Game.Level<Mission2>(2);
        GameDataManager.IsGetTipFull = true;
        Hud.Btn_Help();
        Game.Window<Window_ShowTip>(WindowName.Window_ShowTip).OnClickFullHint();
        Window_Tips tips = Game.Window<Window_Tips>(WindowName.Window_Tips);
        // Level 2's answer is tip 1003, one above its title tip, 1000 + 2 × 1 = 1002.
        Assert.Equal(LanguageManager.tipData.GetTipInfoByID(1003).TextCN, tips.m_TipText.text);
        tips.Close();
        Assert.False(Game.IsOpen(WindowName.Window_Tips));
        Open<Window_Tips>(WindowName.Window_Tips);
        // Opening a result closes an answer window that is still open.
        Open<Window_Result>(WindowName.Window_Result).Open(false);
        Assert.False(Game.IsOpen(WindowName.Window_Tips));
    }

    [Fact]
    public void ConfirmDialogSetsItsTextsAndRunsItsCallbacks()
    {
        Game.Level<Mission1>(1);
        Hud.Btn_Help();
        Window_CW cw = Open<Window_CW>(WindowName.Window_CW);
        cw.ShowConnectionFailed();
        Assert.Equal(Text(TextID.ConnectionFailedTitle), cw.m_CWTitleText.text);
        Assert.True(cw.m_CWOkGo.activeSelf && !cw.m_CWYNGo.activeSelf);
        bool ran = false;
        // Yes runs the callback passed in and closes the dialog.
        cw.ShowAdNotReady(() => ran = true);
        cw.Btn_CWYes();
        Assert.True(ran && !Game.IsOpen(WindowName.Window_CW));
        // Both flags are cleared, so the ad confirm's Yes can be seen to set IsGetTip.
        GameDataManager.IsGetTip = GameDataManager.IsApprise = false;
        Open<Window_CW>(WindowName.Window_CW).ShowADConfirm();
        cw.Btn_CWYes();
        Assert.True(GameDataManager.IsGetTip);
        Open<Window_CW>(WindowName.Window_CW).ShowAppraiseConfirm(() => ran = false);
        // Cancel still runs the callback, so ran drops from true to false, but it does not set
        // IsApprise. Yes on the plain appraise dialog sets it and opens the appraise URL.
        cw.Btn_CWCancel();
        Assert.False(ran || GameDataManager.IsApprise);
        Open<Window_CW>(WindowName.Window_CW).ShowAppraiseConfirm();
        cw.Btn_CWYes();
        Assert.True(GameDataManager.IsApprise && Logged.Lines.Contains("OpenURL: " + AppConst.AppraiseUrl));
        Open<Window_CW>(WindowName.Window_CW).ShowCongratulation(() => ran = true);
        // The congratulation dialog labels Yes with BtnTip and shows the yes/no buttons. Yes runs
        // the callback and returns to the start window.
        Assert.Equal(Text(TextID.BtnTip), cw.m_CWYesText.text);
        Assert.True(cw.m_CWYNGo.activeSelf && !cw.m_CWOkGo.activeSelf);
        cw.Btn_CWYes();
        Assert.True(ran && Now == null && Game.IsOpen(WindowName.Window_Start));
    }

    [Fact]
    public void InfoWindowFitsItsTextAndClosesOnBuy()
    {
        Game.Level<Mission1>(1);
        Hud.Btn_OtherOpen();
        Hud.Btn_RemoveAd();
        Window_AdRemove info = Game.Window<Window_AdRemove>(WindowName.Window_AdRemove);
        Assert.Equal(Text(TextID.TipText), info.m_TipInfoText.text);
        // The panel's height is the text's preferred height plus 250. Opening the window hides the
        // restore button and closes the HUD menu.
        Assert.Equal(info.m_TipInfoText.preferredHeight + 250f, info.m_TipTrans.sizeDelta.y);
        Assert.False(info.m_RestoreGo.activeSelf || Hud.m_OtherCloseImage.enabled);
        info.Btn_BuyAd();
        Assert.False(Game.IsOpen(WindowName.Window_AdRemove));
    }

    [Fact]
    public void LosingFocusInALevelPausesTimeUntilCloseButNotOverTheResultOrStart()
    {
        Game.Level<Mission1>(1);
        // Pausing inside a level opens the pause window and sets timeScale to 0. Three seconds
        // then pass with the banner still shown.
        Host.ApplicationPause(true);
        Assert.True(Game.IsOpen(WindowName.Window_Pause));
        Assert.Equal(0, Time.timeScale);
        Game.Wait(3);
        Assert.True(Hud.m_LoadingBg.enabled);  // 横幅动画停住
        Game.Window<Window_Pause>(WindowName.Window_Pause).Close();
        // Closing the pause window sets time back to 1, and two seconds later the banner has gone.
        Assert.Equal(1, Time.timeScale);
        Game.Wait(2);
        Assert.False(Hud.m_LoadingBg.enabled);
        // With a result open, and again on the start window, pausing does not open the pause
        // window.
        Open<Window_Result>(WindowName.Window_Result).Open(false);
        Host.ApplicationPause(true);
        Assert.False(Game.IsOpen(WindowName.Window_Pause));
        Game.Home();
        Host.ApplicationPause(true);
        Assert.False(Game.IsOpen(WindowName.Window_Pause));
    }
}
