/*
 * Static game data and saved settings: item definitions read from the BagItems table, plus flags
 * and options stored in PlayerPrefs, some of them keyed by the current mission. The static
 * constructor runs on first use of any member, so the gamedatas bundle must be loaded before then.
 */
using System.Collections.Generic;
using UnityEngine;

public static class GameDataManager
{
    public enum ProductName
    {
        r17_remove_ad
    }

    private static Dictionary<string, string[]> m_BagItemDic = new Dictionary<string, string[]>();

    public static bool ServerBackInfo = false;
    public static bool IsShowAd = true;

    static GameDataManager()
    {
        GameDatas BagItems = JsonUtility.FromJson<GameDatas>(AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.gamedatas, "BagItems").text);

        for (int i = 0; i < BagItems.Infos.Length; i++)
        {
            // Rows are keyed by their first column and kept whole for GetItemInfo.
            m_BagItemDic.Add(BagItems.Infos[i].Texts[0], BagItems.Infos[i].Texts);
        }
    }

    public static ItemInfo GetItemInfo(string ItemName)
    {
        string[] strs;

        // Row layout read here: [1] sprite name, [2] ItemType as an integer, [3] optional large
        // sprite name. E.g. a row {"X","x_icon","2",""} gives ItemType 2 and no large sprite. Each
        // call builds a new ItemInfo and loads its sprites from the textures bundle again.
        if (m_BagItemDic.TryGetValue(ItemName, out strs))
        {
            ItemInfo info = new ItemInfo(ItemName, (ItemType)int.Parse(strs[2]));
            info.m_Sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, strs[1]);
            if (!string.IsNullOrEmpty(strs[3]))
            {
                info.m_BigSprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, strs[3]);
            }
            return info;
        }

        Debug.LogError("没有道具:" + ItemName + "的信息");
        return null;

    }

    public static bool IsGetTip
    {
        get
        {
            // Key is the current mission's name plus "Tip", e.g. "Mission1Tip", so MissionManager
            // must have a mission open.
            return PlayerPrefs.GetInt(MissionManager.Instance.m_MissionNow.m_MissionName.ToString() + "Tip", 0) == 1;
        }

        set
        {
            PlayerPrefs.SetInt(MissionManager.Instance.m_MissionNow.m_MissionName.ToString() + "Tip", value ? 1 : 0);
        }
    }

    public static bool IsGetTipFull
    {
        get
        {
            return PlayerPrefs.GetInt(MissionManager.Instance.m_MissionNow.m_MissionName.ToString() + "TipFull", 0) == 1;
        }

        set
        {
            PlayerPrefs.SetInt(MissionManager.Instance.m_MissionNow.m_MissionName.ToString() + "TipFull", value ? 1 : 0);
        }
    }

    public static bool IsBuyAd
    {
        get
        {
            return PlayerPrefs.GetInt(ProductName.r17_remove_ad.ToString(), 0) == 1;
        }

        // Writes 1 whatever value is assigned.
        set
        {
            PlayerPrefs.SetInt(ProductName.r17_remove_ad.ToString(), 1);
        }
    }

    public static bool IsApprise                                                    //是否已经评价过
    {
        get
        {
            return PlayerPrefs.GetInt("IsApprise", 0) == 1;
        }
        set
        {
            PlayerPrefs.SetInt("IsApprise", value ? 1 : 0);
        }
    }

    public static bool IsOpenSound                                                    //是否开启声音
    {
        get
        {
            // Defaults to on when nothing is saved.
            return PlayerPrefs.GetInt("Sound", 1) == 1;
        }
        set
        {
            PlayerPrefs.SetInt("Sound", value ? 1 : 0);
        }
    }

    public static int Language                                                    //语言
    {
        get
        {
            // Returns -1 when unset; LanguageManager then detects a code and stores it.
            return PlayerPrefs.GetInt("Language", -1);
        }
        set
        {
            PlayerPrefs.SetInt("Language", value);
        }
    }

}
