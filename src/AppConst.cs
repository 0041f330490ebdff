/*
 * Groups the advertising and store-link settings as static fields on a MonoBehaviour, so any code
 * can read them through the class name without an instance: an ad cooldown, a test-mode switch,
 * two endpoint variants, three store links, and the identifiers for Unity Ads, AdMob and Vungle
 * placements.
 */
using UnityEngine;


/// <summary>
/// 应用层常量
/// </summary>

public class AppConst : MonoBehaviour
{

    //普通广告CD时间
    public static readonly int NormalAdCd = 180;

    //Sdk测试模式
    public static readonly bool AdTestMode = false;

    //游戏id
    public static readonly string AdUrlCN = "http://api.minigames-cn.example/littlegame.php?gameid=78";
    public static readonly string AdUrl = "http://api.minigames.example/littlegame.php?gameid=78";

    //Unity激励视频广告id
    public static readonly string UnityRewardPlaceId = "rewardedVideo";

    public static readonly string LikeUrl = "https://www.taptap.com/developer/00000";
    public static readonly string AppraiseUrl = "https://www.taptap.com/app/00000";
    /// <summary>
    /// Unlike the other links, this one is not readonly, so it can be reassigned at run time.
    /// </summary>
    public static string MoreGameUrl = "https://www.taptap.com/developer/00000";

    //Unity Ads
    public static readonly string UnityAdId = "UNITY_ADS_GAME_ID";

    //MobAd
    public static readonly string MobBannerId = "ADMOB_BANNER_ID";
    public static readonly string MobRectBannerId = "ADMOB_RECT_BANNER_ID";
    public static readonly string MobInterstitialId = "ADMOB_INTERSTITIAL_ID";

    //Vungle Ads
    public static readonly string VungleId = "VUNGLE_APP_ID";
    /// <summary>
    /// The array order fixes the index at which each placement is read.
    /// </summary>
    public static readonly string[] VungleAdIds = { "VUNGLE_PLACEMENT_DEFAULT", "VUNGLE_PLACEMENT_REWARDED" };
}
