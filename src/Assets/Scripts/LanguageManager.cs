/*
 * Holds localized UI strings and tips loaded from the gamedatas bundle. Init picks the language,
 * saving the device language on first run. RefreshTexts then builds an id-to-text map from that
 * language's column, and RefreshTips indexes the tip entries by ID. Both need the gamedatas bundle
 * loaded beforehand.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LanguageManager
{
	//单例
	private static LanguageManager m_Instance;

	public static LanguageManager Instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = new LanguageManager();
			}
			return m_Instance;
		}
	}

	//文本字典
	private Dictionary<string, string> m_TextDic = new Dictionary<string, string>();

    private Dictionary<string, string> m_TipsDic = new Dictionary<string, string>();

	private int m_LanguageNow;

	public static TipsData tipData { get; private set; } 

	public void Init()
	{
		m_LanguageNow = GameDataManager.Language;
		// -1 is the stored default when no language has been saved yet.
		if (m_LanguageNow == -1)
		{
			GameDataManager.Language = GetNowLanguage();
			m_LanguageNow = GameDataManager.Language;
		}
		RefreshTexts();
		RefreshTips();
	}

	/// <summary>
	/// 刷新语言
	/// </summary>
	public void RefreshTexts()
	{
		GameDatas LanguageText = JsonUtility.FromJson<GameDatas>(AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.gamedatas, "LanguageText").text);

		m_TextDic.Clear();
		// Each row's column 0 is the key, and the column at the language code holds the text, e.g.
		// English gives code 2 and reads Texts[2]; a duplicate key makes Add throw.
		for (int i = 0; i < LanguageText.Infos.Length; i++)
		{
			m_TextDic.Add(LanguageText.Infos[i].Texts[0], LanguageText.Infos[i].Texts[m_LanguageNow]);
		}
	}

	/// <summary>
	/// 获取文本
	/// </summary>
	/// <param name="id"></param>
	/// <returns></returns>
	public string GetText(string id)
	{
		string text = string.Empty;
		// TryGetValue overwrites the empty default with null on a miss, so an unknown id logs an
		// error and returns null.
		if (!m_TextDic.TryGetValue(id, out text))
		{
			Debug.LogError(string.Format("ID = {0} Language Not Found", id));
		}

		return text;
	}

	/// <summary>
	/// 刷新tips
	/// </summary>
	public void RefreshTips()
	{
		// Kept in a static property so every caller shares the same tip data.
		tipData = JsonUtility.FromJson<TipsData>(AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.gamedatas, "Tipsword").text);
        tipData.Init();
	}

	/// <summary>
	/// 获取当前设备语言
	/// 1 中文  2 英文  3 德文  4 俄文  5 法文  6 日文  7 韩文
	/// </summary>
	/// <returns></returns>
	private int GetNowLanguage()
	{
		// The returned code doubles as the column index into LanguageText; unlisted languages fall
		// back to 2.
		switch (Application.systemLanguage)
		{
			case SystemLanguage.Chinese:
			case SystemLanguage.ChineseSimplified:
			case SystemLanguage.ChineseTraditional:
				return 1;
			case SystemLanguage.English:
				return 2;
			case SystemLanguage.German:
				return 3;
			case SystemLanguage.Russian:
				return 4;
			case SystemLanguage.French:
				return 5;
			case SystemLanguage.Japanese:
				return 6;
			case SystemLanguage.Korean:
				return 7;
			default:
				return 2;
		}
	}
}

[Serializable]
public class GameDatas
{
	public GameData[] Infos;
}

[Serializable]
public class GameData
{
	public string[] Texts;
}

[Serializable]
public class TipsData
{
    public List<TipsInfo> tipsword;

    private Dictionary<int, TipsInfo> m_Dic;

    public void Init()
    {
        m_Dic = new Dictionary<int, TipsInfo>();
        for (int i = 0; i < tipsword.Count; ++i)
        {
            // Only entries with a non-empty TextCN are indexed; duplicate IDs make Add throw.
            if (tipsword[i].TextCN.Length > 0)
                m_Dic.Add(tipsword[i].ID, tipsword[i]);
        }
    }
    public TipsInfo GetTipInfoByID(int id)
    {
        TipsInfo tip;
        // Returns null for an ID that was not indexed.
        m_Dic.TryGetValue(id, out tip);
        return tip;
    }
}

[Serializable]
public class TipsInfo
{
	public int ID;
	public string TextCN;
	public string TextEN;
    public string TextJP;
}
