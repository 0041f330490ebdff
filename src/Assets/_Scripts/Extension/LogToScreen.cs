/*
 * Shows Unity log messages in an on-screen IMGUI window covering the top quarter of the screen.
 * Awake subscribes HandleLog to Application.logMessageReceived, and HandleLog appends each message
 * to the list. OnGUI draws the window on every GUI pass, with the scrollable list above a toolbar
 * of Clear, Close and Collapse. Closing the window does not stop logging, and an error or
 * exception reopens it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class LogToScreen : MonoBehaviour
{
    /// <summary>
    /// Static, so every instance shares one window rectangle; Awake recomputes it from the current
    /// screen size.
    /// </summary>
    private static Rect windowRect = new Rect(0, 0, Screen.width, Screen.height / 4);

    private static readonly GUIContent clearLabel = new GUIContent("Clear", "Clear the contents of the console.");

    private static readonly GUIContent collapseLabel = new GUIContent("Collapse", "Hide repeated messages.");

    private static readonly GUIContent closeLabel = new GUIContent("Close", "Hide Consolo.");

    /// <summary>
    /// Text color per log type; all five LogType values have an entry, so the lookup in
    /// DrawLogsList finds every type.
    /// </summary>
    private Dictionary<LogType, Color> logTypeColors = new Dictionary<LogType, Color>
    {
        {LogType.Assert, Color.white},
        {LogType.Error, Color.red},
        {LogType.Exception, Color.red},
        {LogType.Log, Color.white},
        {LogType.Warning, Color.yellow }

    };

    private List<Log> logs = new List<Log>();

    private Vector2 scrollPosition;
    private bool collapse;

    public bool m_DrawWindow = true;
    //运行时截取打印
    private void Awake()
    {
        Application.logMessageReceived += HandleLog;

        windowRect = new Rect(0, 0, Screen.width, Screen.height / 4);
    }

    private void OnDestroy()
    {
        // Unsubscribing stops the static event from calling into this destroyed component.
        Application.logMessageReceived -= HandleLog;
    }

    //把所有的GUI都在这里呈现
    private void OnGUI()
    {
        // The actual window
        // by GUILayout.Window(ID, rect, func, content)
        // ID不可以相同, content是GUIContent是对这个window的描述
        GUI.skin.label.fontSize = 30;
        // Skin sizes are set on each GUI pass, before the window is laid out, to enlarge labels,
        // buttons, toggles and scrollbars.
        GUI.skin.toggle.fontSize = GUI.skin.button.fontSize = 40;
        GUI.skin.verticalScrollbar.fixedWidth = GUI.skin.horizontalScrollbar.fixedHeight = 50;
        GUI.skin.verticalScrollbarThumb.fixedWidth = GUI.skin.horizontalScrollbarThumb.fixedHeight = 50;

        GUI.skin.toggle.fixedWidth = 200;

        if (m_DrawWindow)
            windowRect = GUILayout.Window(1, windowRect, DrawConsoleWindow, "Console");
    }

    /// <summary>
    /// 具体的窗口打印内容
    /// </summary>
    private void DrawConsoleWindow(int windowID)
    {
        DrawLogsList();
        DrawToolbar();
    }

    //首先把日志打印
    private void DrawLogsList()
    {
        // 开始窗口内容打印允许下滑
        scrollPosition = GUILayout.BeginScrollView(scrollPosition);

        // 迭代器将所有的日志打印
        for (int i = 0; i < logs.Count; i++)
        {
            var log = logs[i];

            // 如果需要的话将相同的日志进行折叠
            if (collapse && i > 0)
            {
                var previousMessage = logs[i - 1].message;

                if (log.message == previousMessage)
                {
                    continue;
                }
            }


            GUI.skin.label.normal.textColor = logTypeColors[log.type];

            // Only exceptions show their stack trace, on the lines after the message.
            if (log.type == LogType.Exception)
            {
                string text = log.message + "\n" + log.stackTrace;
                GUILayout.Label(text);
            }
            else
            {
                GUILayout.Label(log.message);
            }
        }

        // 停止打印
        GUILayout.EndScrollView();
    }

    //然后呈现那两个button和一个小窗口
    private void DrawToolbar()
    {
        // 开始横向布局
        GUILayout.BeginHorizontal();

        // 清除按钮
        if (GUILayout.Button(clearLabel))
        {
            logs.Clear();
        }

        if (GUILayout.Button(closeLabel))
        {
            // Closing only stops drawing; HandleLog keeps collecting messages and can reopen the
            // window.
            m_DrawWindow = false;
        }

        // 折叠开关
        collapse = GUILayout.Toggle(collapse, collapseLabel);

        // 结束布局
        GUILayout.EndHorizontal();
    }

    private void HandleLog(string message, string stackTrace, LogType type)
    {
        if (!m_DrawWindow)
        {
            // While the window is closed, an Error or Exception reopens it; other types leave it
            // closed.
            m_DrawWindow = type == LogType.Exception || type == LogType.Error;
        }
        logs.Add(new Log
        {
            message = message,
            stackTrace = stackTrace,
            type = type
        });
    }

    struct Log
    {
        public string message;
        public string stackTrace;
        public LogType type;
    }
}
