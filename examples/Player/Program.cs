// 代替 Unity 启动游戏：在首个场景的物体上挂 GameManager，按游戏帧率跑帧，并把输入的行当作点击与输入。
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Runs the game once through Host.Run(1) before reading input, then for each command line
    /// echoes it, executes it, advances one frame and prints the state, until standard input ends.
    /// </summary>
    public static void Main()
    {
        // Makes the invariant culture the default for threads, so numbers print with a dot on any
        // machine; F also parses with it explicitly.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        new GameObject("GameManager").AddComponent<GameManager>();
        Host.Run(1);
        PrintState();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Blank lines and lines starting with # are skipped without an echo, a frame or a
            // state line.
            if (words.Length == 0 || words[0].StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            Execute(words);
            // One extra frame runs after every command, so what the command set off shows in the
            // state line; a wait runs its own frames first and then this one.
            Host.Frame();
            PrintState();
        }
    }

    static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    static void Execute(string[] w)
    {
        switch (w[0])
        {
            case "wait": Host.Run(F(w[1])); return;
            // Only x and y come from the line; z is fixed at -1, Input's resting value.
            case "tilt": Host.SetAcceleration(new Vector3(F(w[1]), F(w[2]), -1)); return;
            case "press": Host.SetMouse(new Vector2(F(w[1]), F(w[2])), true); return;
            case "release": Host.SetMouse(Input.mousePosition, false); return;
            case "pause": Host.ApplicationPause(true); return;
            case "resume": Host.ApplicationPause(false); return;
            case "touch":
                // Numbers after the word are read in x y pairs and an odd last number is dropped,
                // so touch 1 2 3 gives one touch at (1, 2); the touches last one frame and are
                // then cleared.
                Host.SetTouches(Enumerable.Range(0, (w.Length - 1) / 2).Select(i => new Vector2(F(w[1 + 2 * i]), F(w[2 + 2 * i]))).ToArray());
                Host.Frame();
                Host.SetTouches();
                return;
            case "select":
                BagItem item = Host.Find<BagItem>().FirstOrDefault(b => b.m_Info != null && b.m_Info.m_ItemName == w[1]);
                if (item == null) Console.WriteLine("no item " + w[1] + " in the bag");
                else item.Btn_ItemClick();
                return;
        }
        // 像按钮的 OnClick 那样按名字调用：最前面的窗口，再是打开的弹窗，再是当前关卡
        var targets = Host.Find<WindowBase>().Where(x => x.gameObject.activeInHierarchy).Reverse<MonoBehaviour>()
            .Concat(Host.Find<PopBase>().Where(x => x.gameObject.activeInHierarchy).Reverse())
            .Concat(new MonoBehaviour[] { MissionManager.Instance.m_MissionNow }.Where(x => x != null));
        foreach (MonoBehaviour target in targets)
        {
            // A method matches by name and argument count only; within a target the first such
            // public method wins.
            MethodInfo method = target.GetType().GetMethods().FirstOrDefault(m => m.Name == w[0] && m.GetParameters().Length == w.Length - 1);
            if (method == null) continue;
            Console.WriteLine("call " + target.GetType().Name + "." + w[0]);
            ParameterInfo[] parameters = method.GetParameters();
            // Each word is converted to its parameter's type, so "2" becomes the int 2; a word
            // that does not convert throws out of Execute.
            method.Invoke(target, w.Skip(1).Select((a, i) => Convert.ChangeType(a, parameters[i].ParameterType)).ToArray());
            return;
        }
        Console.WriteLine("none of the open windows, pops or the level has " + w[0]);
    }

    static void PrintState()
    {
        string windows = string.Join(", ", Host.Find<WindowBase>().Where(x => x.gameObject.activeInHierarchy)
            .Select(x => x is Window_Result r ? (r.m_SuccessGo.activeSelf ? "Window_Result(success)" : "Window_Result(failed)") : x.GetType().Name));
        MissionBase level = MissionManager.Instance.m_MissionNow;
        string items = string.Join(", ", Host.Find<BagItem>().Where(b => b.m_Info != null).Select(b => b.m_Info.m_ItemName));
        // Lists the 1-based numbers of levels whose PlayerPrefs flag is 1, so with the first two
        // levels unlocked this gives 1,2.
        string unlocked = string.Join(",", Enum.GetValues<MissionName>().Where(m => PlayerPrefs.GetInt(m.ToString(), 0) == 1).Select(m => (int)m + 1));
        Console.WriteLine("[windows: " + windows + "] [level: " + (level != null ? level.m_MissionName.ToString() : "-") + "] [bag: " + items + "] [unlocked: " + unlocked + "]");
    }
}
