/*
 * Loads Unity AssetBundles from a per-platform folder under StreamingAssets and serves assets and
 * scenes from them. Init must run first: it builds the folder path and reads the manifest bundle.
 * LoadAssetBundleAsync parks each request in m_AssetBundleRequests, Update moves finished ones
 * into m_LoadedAssetBundles, and IsLoadAssetBundle reports whether any are still pending. The
 * asset and level loaders only work for bundles already in m_LoadedAssetBundles.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AssetBundleManager : MonoBehaviour
{
	/// <summary>
	/// Created lazily by Instance as a component on the GameManager object.
	/// </summary>
	private static AssetBundleManager m_Instance;

	public const string AssetBundlesFolderName = "AssetBundles";

	/// <summary>
	/// AssetBundle加载路径
	/// </summary>
	private string m_LoadingAssetPath;

	/// <summary>
	/// 已加载的AssetBundle字段
	/// </summary>
	private Dictionary<AssetBundleNames, LoadedAssetBundle> m_LoadedAssetBundles = new Dictionary<AssetBundleNames, LoadedAssetBundle>();

	/// <summary>
	/// 正在加载的AB包线程字典
	/// </summary>
	private Dictionary<AssetBundleNames, AssetBundleCreateRequest> m_AssetBundleRequests = new Dictionary<AssetBundleNames, AssetBundleCreateRequest>();

	/// <summary>
	/// AssetBundle清单文件对象
	/// </summary>
	private AssetBundleManifest m_AssetBundleManifest;

	/// <summary>
	/// AssetBundleManager实例对象
	/// </summary>
	public static AssetBundleManager Instance
	{
		// Needs GameManager.Instance already assigned. Unity's overloaded null check treats a
		// destroyed component as null, so a fresh one is added in that case.
		get
		{
			if (m_Instance == null)
			{
				m_Instance = GameManager.Instance.gameObject.AddComponent<AssetBundleManager>();
			}

			return m_Instance;
		}
	}

	/// <summary>
	/// 是否正在加载AssetBundle
	/// </summary>
	public bool IsLoadAssetBundle
	{
		// Turns false only after Update has moved every finished request out; GameManager polls
		// this before starting the game.
		get
		{
			return m_AssetBundleRequests.Count > 0;
		}
	}

	/// <summary>
	/// 根据平台处理路径
	/// </summary>
	/// <returns></returns>
	public static string GetPlatformName()
	{
		// Names both the per-platform subfolder and the manifest bundle inside it; each editor
		// shares its desktop player's folder. Any other platform gives null, and Init needs a
		// non-null name.
		switch (Application.platform)
		{
			case RuntimePlatform.Android:
				return "Android";
			case RuntimePlatform.IPhonePlayer:
				return "iOS";
			case RuntimePlatform.WebGLPlayer:
				return "WebGL";
			case RuntimePlatform.WindowsPlayer:
			case RuntimePlatform.WindowsEditor:
				return "Windows";
			case RuntimePlatform.OSXPlayer:
			case RuntimePlatform.OSXEditor:
				return "OSX";
			default:
				return null;
		}
	}

	#region 获取AssetBundle

	/// <summary>
	/// 获取之前加载过的AB包
	/// </summary>
	/// <param name="AssetBundleName"></param>
	/// <param name="LoadedAssetBundle"></param>
	/// <returns></returns>
	public bool GetLoadedAssetBundle(AssetBundleNames AssetBundleName, out LoadedAssetBundle LoadedAssetBundle)
	{
		LoadedAssetBundle = null;
		if (!m_LoadedAssetBundles.TryGetValue(AssetBundleName, out LoadedAssetBundle))
		{
			return false;
		}
		return true;
	}
	#endregion

	public void Init()
	{
		// Builds ".../StreamingAssets/AssetBundles/<platform>/"; the trailing slash lets the load
		// methods append bundle names directly.
		m_LoadingAssetPath = System.IO.Path.Combine(Application.streamingAssetsPath, AssetBundlesFolderName);
		m_LoadingAssetPath = System.IO.Path.Combine(m_LoadingAssetPath, GetPlatformName()) + "/";
		// The manifest bundle shares the platform's name, e.g. on Android the file
		// ".../AssetBundles/Android/Android".
		AssetBundle manifestBundle = AssetBundle.LoadFromFile(m_LoadingAssetPath + GetPlatformName());
		m_AssetBundleManifest = manifestBundle.LoadAsset<AssetBundleManifest>("AssetBundleManifest");
		// Unload(false) frees the bundle itself while the manifest object already loaded from it
		// stays usable.
		manifestBundle.Unload(false);
	}

	/// <summary>
	/// 异步加载bundle
	/// </summary>
	/// <param name="assetBundleName">assetbundle的名字</param>
	/// <returns></returns>
	public AssetBundleCreateRequest LoadAssetBundleAsync(AssetBundleNames assetBundleName)
	{
		// A bundle sits in at most one of the two dictionaries: a loaded one gives null and one
		// still loading gives its existing request, so no bundle is opened twice and the Add below
		// never meets a duplicate key.
		if (m_LoadedAssetBundles.ContainsKey(assetBundleName))
		{
			return null;
		}
		else
		{
			AssetBundleCreateRequest request;
			if (m_AssetBundleRequests.TryGetValue(assetBundleName, out request))
			{
				return request;
			}
		}

		var request2 = AssetBundle.LoadFromFileAsync(m_LoadingAssetPath + assetBundleName);
		m_AssetBundleRequests.Add(assetBundleName, request2);
		return request2;
	}

	/// <summary>
	/// 加载assetbundle
	/// </summary>
	/// <param name="assetBundleName">加载的assetbundle名字</param>
	public void LoadAssetBundle(AssetBundleNames assetBundleName)
	{
		// Skips the synchronous load while an async request for the same bundle is pending, so the
		// bundle only becomes available once Update finishes that request.
		if (m_LoadedAssetBundles.ContainsKey(assetBundleName))
		{
			return;
		}
		else
		{
			AssetBundleCreateRequest request;
			if (m_AssetBundleRequests.TryGetValue(assetBundleName, out request))
			{
				return;
			}

			var assetBundle = AssetBundle.LoadFromFile(m_LoadingAssetPath + assetBundleName);
			m_LoadedAssetBundles.Add(assetBundleName, new LoadedAssetBundle(assetBundle));
		}
	}


	/// <summary>
	/// 更新正在下载的bundle
	/// </summary>
	void Update()
	{
		// Finished keys are collected first because removing from a dictionary while enumerating
		// it throws.
		List<AssetBundleNames> loadedAssetBundles = new List<AssetBundleNames>();
		foreach (KeyValuePair<AssetBundleNames, AssetBundleCreateRequest> request in m_AssetBundleRequests)
		{
			if (request.Value.isDone)
			{
				// Once isDone is set, the request's assetBundle holds the bundle, which is visible
				// to every lookup method from here on.
				m_LoadedAssetBundles.Add(request.Key, new LoadedAssetBundle(request.Value.assetBundle));
				loadedAssetBundles.Add(request.Key);
			}
		}
		for (int i = 0; i < loadedAssetBundles.Count; i++)
		{
			m_AssetBundleRequests.Remove(loadedAssetBundles[i]);
		}

	}

	#region 加载资源
	/// <summary>
	/// 加载资源
	/// </summary>
	/// <typeparam name="T"></typeparam>
	/// <param name="assetBundleName">bundle名字</param>
	/// <param name="assetName">资源名字</param>
	/// <returns></returns>
	public T LoadAsset<T>(AssetBundleNames AssetBundleName, string AssetName) where T : UnityEngine.Object
	{
		LoadedAssetBundle assetBundle;
		// A missing bundle logs an error and returns null; a missing asset in a loaded bundle also
		// yields null from Unity's LoadAsset, without this log.
		if (GetLoadedAssetBundle(AssetBundleName, out assetBundle))
		{
			return assetBundle.m_AssetBundle.LoadAsset<T>(AssetName);
		}
		else
		{
			Debug.LogError("There is no asset with name \"" + AssetName + "\" in loadedAssetBundle " + AssetBundleName.ToString());
		}
		return null;
	}

	/// <summary>
	/// 异步加载资源
	/// </summary>
	/// <typeparam name="T"></typeparam>
	/// <param name="assetBundleName"></param>
	/// <param name="assetName"></param>
	/// <returns></returns>
	public LoadAssetOperationBase LoadAssetAsync<T>(AssetBundleNames AssetBundleName, string AssetName, LoadFinishCallBack CallBack = null) where T : UnityEngine.Object
	{
		LoadAssetOperationBase request = null;
		LoadedAssetBundle assetBundle;
		// Returns null without logging when the bundle is not loaded; otherwise Unity's request is
		// wrapped with the callback in a LoadAssetOperation.
		if (GetLoadedAssetBundle(AssetBundleName, out assetBundle))
		{
			request = new LoadAssetOperation(assetBundle.m_AssetBundle.LoadAssetAsync<T>(AssetName), CallBack);
		}
		return request;
	}

	/// <summary>
	/// 加载关卡场景
	/// </summary>
	/// <param name="assetBundleName">AssetBundle的名字</param>
	/// <param name="levelName">资源名字</param>
	/// <param name="LoadMode">加载模式</param>
	/// <returns></returns>
	public void LoadLevel(AssetBundleNames AssetBundleName, string LevelName, LoadSceneMode LoadMode = LoadSceneMode.Single)
	{
		// Only the bundle's presence is checked; the scene itself is loaded by name through
		// SceneManager.
		if (m_LoadedAssetBundles.ContainsKey(AssetBundleName))
		{
			SceneManager.LoadScene(LevelName, LoadMode);
		}
		else
		{
			Debug.LogError("There is no AssetBundle with name \"" + AssetBundleName);
		}
	}

	/// <summary>
	/// 异步加载关卡
	/// </summary>
	/// <param name="assetBundleName">AssetBundle的名字</param>
	/// <param name="levelName">资源名字</param>
	/// <param name="LoadMode">加载类型</param>
	/// <param name="CallBack">回调</param>
	/// <returns></returns>
	public LoadOperationBase LoadLevelAsync(AssetBundleNames AssetBundleName, string LevelName, LoadSceneMode LoadMode = LoadSceneMode.Single, Action CallBack = null)
	{
		LoadOperationBase request = null;
		// Same check as LoadLevel; on failure the error is logged and null returned, so callers
		// must handle null.
		if (m_LoadedAssetBundles.ContainsKey(AssetBundleName))
		{
			request = new LoadLevelOperation(LevelName, LoadMode, CallBack);
		}
		else
		{
			Debug.LogError("There is no AssetBundle with name \"" + AssetBundleName.ToString());
		}
		return request;
	}

	#endregion
}
