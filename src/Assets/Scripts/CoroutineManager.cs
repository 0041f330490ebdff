/*
 * Runs coroutines on one shared component: named ones are kept in m_Coroutines so they can be
 * replaced or stopped, while delayed callbacks run by frame count or by seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CoroutineManager : MonoBehaviour
{
    /// <summary>
    /// Entries stay after their coroutine finishes, until the same name is removed or reused.
    /// </summary>
    private Dictionary<string, Coroutine> m_Coroutines = new Dictionary<string, Coroutine>();

    private static CoroutineManager m_Instance;

    public static CoroutineManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = GameManager.Instance.gameObject.AddComponent<CoroutineManager>();
            }

            return m_Instance;
        }
    }

    /// <summary>
    /// 增加一个携程
    /// </summary>
    /// <param name="name"></param>
    /// <param name="action"></param>
    public void AddCoroutine(string name, IEnumerator action)
    {
        // Stopping any earlier coroutine under the same name first keeps names unique, so the Add
        // below cannot hit a duplicate key.
        RemoveCoroutine(name);
        Coroutine coroutine = StartCoroutine(action);

        m_Coroutines.Add(name, coroutine);
    }


    /// <summary>
    /// 移除一个协程
    /// </summary>
    /// <param name="name">名字</param>
    public void RemoveCoroutine(string name)
    {
        Coroutine coroutine;

        if (m_Coroutines.TryGetValue(name, out coroutine))
        {
            StopCoroutine(coroutine);
            m_Coroutines.Remove(name);
        }
    }

    /// <summary>
    /// 帧数延迟执行
    /// </summary>
    /// <param name="Frame"></param>
    /// <param name="Action"></param>
    public void DelayStart(int Frame, System.Action Action)
    {
        // An int argument picks this overload and a float the other, e.g. DelayStart(3, f) waits
        // three frames while DelayStart(3f, f) waits three seconds.
        StartCoroutine(Delay(Frame, Action));
    }

    /// <summary>
    /// 时间延迟执行
    /// </summary>
    /// <param name="Time"></param>
    /// <param name="Action"></param>
    public void DelayStart(float Time, System.Action Action)
    {
        StartCoroutine(Delay(Time, Action));
    }

    /// <summary>
    /// 帧数延迟
    /// </summary>
    /// <param name="Frame"></param>
    /// <param name="Action"></param>
    IEnumerator Delay(int Frame, System.Action Action)
    {
        // With Frame zero or less there is no yield, so Action runs at once inside the DelayStart
        // call.
        for (int i = 0; i < Frame; i++) yield return null;

        Action.Invoke();
    }

    /// <summary>
    /// 时间延迟
    /// </summary>
    /// <param name="Time"></param>
    /// <param name="Action"></param>
    IEnumerator Delay(float Time, System.Action Action)
    {
        // WaitForSeconds uses scaled time, so GameTimeScale stretches or shortens this delay.
        yield return new WaitForSeconds(Time);

        Action.Invoke();
    }

}
