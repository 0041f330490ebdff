/*
 * Fetches a URL in a coroutine, decodes the Base64 body into UTF-8 JSON, and passes the object
 * that JsonUtility parses from it to a callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class HttpRequestManager : MonoBehaviour
{
    private static HttpRequestManager m_Instance;

    public static HttpRequestManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = GameManager.Instance.gameObject.AddComponent<HttpRequestManager>();
            }

            return m_Instance;
        }
    }

    /// <summary>
    /// 请求数据
    /// </summary>
    /// <param name="url">地址</param>
    /// <param name="finishCallBack">请求完毕回调</param>
    /// <param name="FailedToDo">如果失败 是默认赋值后处理还是放弃后续操作</param>
    public void Request<T>(string url,Action<T> finishCallBack =null,bool FailedToDo = false)
    {
        StartCoroutine(RequestCoroutine<T>(url, finishCallBack, FailedToDo));
    }

    IEnumerator RequestCoroutine<T>(string url, Action<T> finishCallBack,bool FailedToDo)
    {
        WWW request = new WWW(url);
        yield return request;
        if (request.isDone && string.IsNullOrEmpty(request.error))
        {

            // A body that is not valid Base64 throws here, which ends the coroutine without
            // calling back.
            byte[] data = Convert.FromBase64String(request.text);
            string backText = Encoding.UTF8.GetString(data);

            Debug.Log(string.Format("Receive:{0}", backText));

            T info = JsonUtility.FromJson<T>(backText);
            if (finishCallBack != null) finishCallBack(info);
        }
        else if (FailedToDo)
        {
            // On failure with FailedToDo set, a default instance built through T's parameterless
            // constructor is passed instead; otherwise the callback is not called.
            Type type = typeof(T);
            T info = (T)type.Assembly.CreateInstance(type.FullName);

            if (finishCallBack != null) finishCallBack(info);
        }
    }

}
