/*
 * Declares the shared enums and the asset-load callback delegate used across the game; there is no
 * state or logic here.
 */
using UnityEngine;
using UnityEngine.UI;

public enum SoundName
{
    bgm_ = 0,
    effect_button = 1,
    effect_pickup = 2,
    effect_failed = 3,
    effect_success = 4,
    effect_wakeup = 5,
}
public enum AssetBundleNames
{
    gamedatas = 0,
    textures = 1,
    prefabs =2,
    sounds=3,
}
/// <summary>
/// Object resolves to UnityEngine.Object through the using directive, not System.Object.
/// </summary>
public delegate void LoadFinishCallBack(Object Asset);
public enum PlayFrameType
{
    Forward,
    PingPong,
}
//播放动画结束后（物体Action动作结束）
public enum PlayFrameEndType
{
    None,
    Disable,
    Destroy,
}
public enum ItemType
{
    Normal,
    BagPop,
    Tip,
    Combi,
    Split,
}

public enum CallBackStatus
{
    SUCCEED,
    FAILURE,
}

public enum Depth
{
    Down,
    Mid,
    Top,
}
/// <summary>
/// Members after Language count up by one from 100, so SettingTitle is 101 and TipText is 125;
/// adding a member mid-block shifts every later value.
/// </summary>
public enum TextID
{
    Language=100,
    SettingTitle,
    PurchaseSuccess,
    PurchaseFailed,
    TrapedTitle,
    UseGoldContent,
    AdRewardGold,
    AdEnough,
    AdNotReady,
    SkipContent,
    RewardGold,
    GoldNotEnough,
    ConnectionFailedTitle,
    ConnectionFailedContent,
    CongratulationTitle,
    CongratulationContent,
    RestoreSuccess,
    RestoreFailed,
    ApriseContent,
    LanguageTitle,
    SoundTitle,
    StoreTitle,
    DeleteSaveContent,
    TipTitle,
    Build,
    TipText,


    /// <summary>
    /// Button ids restart at 200, so the two blocks only share a value if the first grows past 199.
    /// </summary>
    BtnRestorePurchase = 200,
    BtnRemoveAd,
    BtnYes,
    BtnCancel,
    BtnBuyGold,
    BtnFreeGold,
    BtnGetGold,
    BtnWatchAd,
    BtnSkip,
    BtnAppraise,
    BtnRestry,
    BtnBackToStart,
    BtnMoreGame,
    BtnTip,
}
/// <summary>
/// UNKNOW is 0, so it is the default value of any unset Gender field.
/// </summary>
public enum Gender
{
    UNKNOW,
    MALE,
    FEMALE
}
public enum WindowName
{
    Window_Start,
    Window_Bag,
    Window_Result,
    Window_Tips,
    Window_CW,
    Window_AdRemove,
    Window_Common,
    Window_Pause,
    Window_WakeUp,
    Window_Dance,
    Window_Cry,
    Window_GirlSleep,
    Window_ShowTip,
}
/// <summary>
/// Numbering starts at zero, so Mission1 is 0 and Mission40 is 39, one less than the number in the
/// name.
/// </summary>
public enum MissionName
{
    Mission1,
    Mission2,
    Mission3,
    Mission4,
    Mission5,
    Mission6,
    Mission7,
    Mission8,
    Mission9,
    Mission10,
    Mission11,
    Mission12,
    Mission13,
    Mission14,
    Mission15,
    Mission16,
    Mission17,
    Mission18,
    Mission19,
    Mission20,
    Mission21,
    Mission22,
    Mission23,
    Mission24,
    Mission25,
    Mission26,
    Mission27,
    Mission28,
    Mission29,
    Mission30,
    Mission31,
    Mission32,
    Mission33,
    Mission34,
    Mission35,
    Mission36,
    Mission37,
    Mission38,
    Mission39,
    Mission40,
}
