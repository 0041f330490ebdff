/*
 * Wraps Unity's asynchronous asset and scene loads as IEnumerator objects that a coroutine can
 * yield on. MoveNext returns true, which keeps the coroutine waiting, until the subclass's IsDone
 * sees that the underlying request has finished. Current is always null and Reset does nothing, so
 * an operation is polled through once and not replayed.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 已加载的AssetBundle
/// </summary>
public class LoadedAssetBundle
{
	public AssetBundle m_AssetBundle;

	public LoadedAssetBundle(AssetBundle assetBundle)
	{
		m_AssetBundle = assetBundle;
	}
}

/// <summary>
/// 加载操作基类（协程执行直到加载完毕）
/// </summary>
public abstract class LoadOperationBase : IEnumerator
{
	public object Current
	{
		get
		{
			return null;
		}
	}

	public bool MoveNext()
	{
		return !IsDone();
	}

	public void Reset()
	{
	}

	public abstract bool IsDone();
}

/// <summary>
/// 加载资源操作基类
/// </summary>
public abstract class LoadAssetOperationBase : LoadOperationBase
{
}

/// <summary>
/// 异步加载资源
/// </summary>
public class LoadAssetOperation : LoadAssetOperationBase
{
	private AssetBundleRequest m_Request;
	private LoadFinishCallBack m_CallBack;
	private bool m_IsDone;

	public LoadAssetOperation(AssetBundleRequest request, LoadFinishCallBack callBack)
	{
		m_Request = request;
		m_CallBack = callBack;
	}

	public override bool IsDone()
	{
		// m_IsDone latches the first time the request reports done. The callback, which receives
		// the loaded asset, therefore fires once however often IsDone is polled.
		if (!m_IsDone && m_Request.isDone)
		{
			m_IsDone = true;
			//加载完毕回调
			if (m_CallBack != null) m_CallBack(m_Request.asset);
		}
		return m_IsDone;
	}
}

/// <summary>
/// 异步加载关卡场景
/// </summary>
public class LoadLevelOperation : LoadOperationBase
{
	private AsyncOperation m_Request;
	private Action m_CallBack;
	private bool m_IsDone;

	public LoadLevelOperation(string levelName, LoadSceneMode mode, Action callBack)
	{
		// The scene load starts here in the constructor, before anything yields on or polls this
		// operation.
		m_Request = SceneManager.LoadSceneAsync(levelName, mode);
		m_CallBack = callBack;
	}

	public override bool IsDone()
	{
		if (!m_IsDone && m_Request.isDone)
		{
			m_IsDone = true;
			//加载完毕回调
			if (m_CallBack != null) m_CallBack();
		}
		return m_IsDone;
	}
}
