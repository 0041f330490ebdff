// Stand-in for Unity's player loop and prefab instantiation: Host runs frames on simulated time and takes the
// input a device would give; Prefab clones objects and fills what a blank prefab would hold.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> s_Roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();

        /// <summary>Runs one frame: Start, FixedUpdate, Update, coroutines, tweens, OnGUI.</summary>
        public static void Frame()
        {
            Time.Advance();
            Input.BeginFrame();
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
            var list = s_Behaviours.ToArray();
            foreach (var b in list)
            {
                if (b.m_Started || b.m_Destroyed || !b.isActiveAndEnabled) continue;
                b.m_Started = true;
                if (b.Call("Start") is IEnumerator routine) b.StartCoroutine(routine);
            }
            // Each frame here calls FixedUpdate exactly once and never calls LateUpdate. Unity
            // instead runs FixedUpdate zero or more times per frame on its fixed timestep and
            // calls LateUpdate after Update. OnGUI also runs once per frame here, where Unity may
            // call it several times per frame for its events.
            Each(list, "FixedUpdate");
            Each(list, "Update");
            foreach (var b in list)
            {
                foreach (var co in b.m_Coroutines.ToArray()) co.Step();
                b.m_Coroutines.RemoveAll(co => co.m_Done);
            }
            DG.Tweening.DOTween.Update(Time.deltaTime);
            Each(list, "OnGUI");
            Input.EndFrame();
        }

        static void Each(MonoBehaviour[] list, string method)
        {
            foreach (var b in list)
                if (b.m_Started && !b.m_Destroyed && b.isActiveAndEnabled) b.Call(method);
        }

        /// <summary>Runs the frames of the given seconds at Application.targetFrameRate.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds * Time.FrameRate - 1e-3);
            for (int i = 0; i < frames; i++) Frame();
        }

        public static void SetMouse(Vector2 position, bool pressed) { Input.s_Mouse = position; Input.s_Pressed = pressed; }
        public static void SetAcceleration(Vector3 acceleration) { Input.s_Acceleration = acceleration; }
        public static void SetTouches(params Vector2[] positions) { Input.s_Touches = positions.Select(p => new Touch { position = p }).ToArray(); }

        /// <summary>The live components of type T in the scene, in drawing order (the front-most last).</summary>
        public static T[] Find<T>()
        {
            var found = new List<T>();
            void Walk(Transform t)
            {
                found.AddRange(t.gameObject.m_Components.OfType<T>());
                foreach (var child in t.m_Children) Walk(child);
            }
            foreach (var root in s_Roots.ToArray()) Walk(root.transform);
            return found.ToArray();
        }

        /// <summary>The application loses (true) or regains (false) focus.</summary>
        public static void ApplicationPause(bool paused)
        {
            foreach (var b in s_Behaviours.ToArray())
                if (!b.m_Destroyed && b.gameObject.activeInHierarchy) b.Call("OnApplicationPause", paused);
        }
    }

    internal static class Prefab
    {
        internal static GameObject Clone(GameObject src)
        {
            var map = new Dictionary<object, object>();
            var clone = CopyTree(src, null, map);
            var created = new List<GameObject>();
            foreach (var pair in map.ToArray())
            {
                if (!(pair.Value is Component c) || c is Transform) continue;
                CopyFields(pair.Key, c, map);
                Fill(c, 0, created);
            }
            if (clone.activeInHierarchy) clone.OnHierarchyActive(true);
            return clone;
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            var go = new GameObject(parent is null ? src.name + "(Clone)" : src.name);
            if (!(parent is null)) go.transform.SetParent(parent, false);
            map[src] = go;
            var st = (RectTransform)src.transform;
            var t = (RectTransform)go.transform;
            t.localPosition = st.localPosition; t.localScale = st.localScale; t.localEulerAngles = st.localEulerAngles; t.sizeDelta = st.sizeDelta;
            map[st] = t;
            foreach (var c in src.m_Components)
                if (!(c is Transform)) map[c] = go.AddBare(c.GetType());
            foreach (var child in st.m_Children) CopyTree(child.gameObject, t, map);
            if (!src.activeSelf) go.SetActive(false);
            return go;
        }

        static bool IsEngine(Type t) => t.Assembly == typeof(Object).Assembly;

        static IEnumerable<FieldInfo> Fields(Type type, bool serializedOnly)
        {
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute))) continue;
                    bool serialized = f.IsPublic || f.IsDefined(typeof(SerializeField));
                    if ((IsEngine(t) && !serializedOnly) || serialized) yield return f;
                }
        }

        static void CopyFields(object src, Component dst, Dictionary<object, object> map)
        {
            foreach (var f in Fields(dst.GetType(), false).Concat(IsEngine(dst.GetType()) ? new[] { typeof(Behaviour).GetField("m_Enabled", BindingFlags.Instance | BindingFlags.NonPublic) } : new FieldInfo[0]))
            {
                object v = f.GetValue(src);
                if (v is Object o && map.TryGetValue(o, out var m)) v = m;
                else if (v is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
                {
                    var copy = (Array)a.Clone();
                    for (int i = 0; i < copy.Length; i++)
                        if (copy.GetValue(i) is Object e && map.TryGetValue(e, out var me)) copy.SetValue(me, i);
                    v = copy;
                }
                // Values that are neither engine objects nor arrays of them are assigned as they
                // are. A List or a serializable class instance therefore ends up shared between
                // source and clone, unlike Unity's Instantiate, which gives the clone its own
                // copy.
                f.SetValue(dst, v);
            }
        }

        /// <summary>Fills the null serialized fields of a project component as a blank prefab would.</summary>
        internal static void Fill(Component c, int depth, List<GameObject> created)
        {
            if (IsEngine(c.GetType())) return;
            // Unlike Unity, which leaves an unassigned object reference null and an unassigned
            // array empty, this stub puts a new blank object into each such field. Arrays of
            // concrete object types get nine blank elements.
            foreach (var f in Fields(c.GetType(), true))
            {
                if (f.GetValue(c) != null) continue;
                Type t = f.FieldType;
                if (t == typeof(string)) f.SetValue(c, "");
                else if (t.IsArray)
                {
                    Type e = t.GetElementType();
                    bool blank = typeof(Object).IsAssignableFrom(e) && !e.IsAbstract;
                    var a = Array.CreateInstance(e, blank ? 9 : 0);
                    for (int i = 0; i < a.Length; i++) a.SetValue(Blank(c, e, f.Name + i, depth, created), i);
                    f.SetValue(c, a);
                }
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(t));
                else if (typeof(Object).IsAssignableFrom(t) && !t.IsAbstract) f.SetValue(c, Blank(c, t, f.Name, depth, created));
                else if (t.IsClass && t.IsSerializable && t.GetConstructor(Type.EmptyTypes) != null) f.SetValue(c, Activator.CreateInstance(t));
            }
        }

        static Object Blank(Component owner, Type type, string name, int depth, List<GameObject> created)
        {
            if (!typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject))
            {
                var asset = (Object)Activator.CreateInstance(type, true);
                asset.name = name;
                return asset;
            }
            var go = new GameObject(name);
            go.transform.SetParent(owner.transform, false);
            created.Add(go);
            if (type == typeof(GameObject)) return go;
            var c = go.AddBare(type);
            if (depth < 1) Fill(c, depth + 1, created);
            return c;
        }
    }
}
