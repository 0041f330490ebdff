// Stand-in for Unity's object model and player loop (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform, RectTransform, coroutines), run on simulated time by Host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool m_Destroyed;
        private string m_Name = "";
        public virtual string name { get { return m_Name; } set { m_Name = value; } }

        static bool IsNull(Object o) => o is null || o.m_Destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object o) => o is Object u ? this == u : o is null && IsNull(this);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;

        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);

        public static Object Instantiate(Object original)
        {
            if (original is Component c) return Prefab.Clone(c.gameObject).GetComponent(c.GetType());
            if (original is GameObject go) return Prefab.Clone(go);
            // Any other Object comes back as the same instance here, while Unity's Instantiate
            // returns a copy.
            return original;
        }

        /// <summary>
        /// Destruction happens at once here; Unity defers Destroy to the end of the frame, so an
        /// object checked right after the call is already gone in this stub but still alive in
        /// Unity.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject go) go.DestroySelf();
            else if (obj is Component c && !(c is Transform)) c.gameObject.RemoveComponent(c);
            else if (!(obj is null)) obj.m_Destroyed = true;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_IsAsset;
        private bool m_ActiveSelf = true;
        public Transform transform { get; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        public GameObject(string name, params Type[] components) : this(name, false) { foreach (var t in components) AddComponent(t); }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            m_IsAsset = asset;
            // Every object gets a RectTransform here, while in Unity a new GameObject has a plain
            // Transform.
            transform = new RectTransform { gameObject = this };
            m_Components.Add(transform);
            if (!asset) Host.s_Roots.Add(this);
        }

        public bool activeSelf => m_ActiveSelf;
        public bool activeInHierarchy => !m_Destroyed && !m_IsAsset && m_ActiveSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            if (was != activeInHierarchy) OnHierarchyActive(!was);
        }

        /// <summary>
        /// Going inactive only stops coroutines here; no OnDisable is sent, unlike Unity, which
        /// calls OnDisable on each enabled script.
        /// </summary>
        internal void OnHierarchyActive(bool active)
        {
            foreach (var c in m_Components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    if (active) { mb.Wake(); if (mb.enabled) mb.Call("OnEnable"); }
                    else mb.StopAllCoroutines();
                }
            }
            foreach (var child in transform.m_Children.ToArray())
                if (child.gameObject.m_ActiveSelf) child.gameObject.OnHierarchyActive(active);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = AddBare(type);
            if (c is MonoBehaviour mb && activeInHierarchy) { mb.Wake(); if (mb.enabled) mb.Call("OnEnable"); }
            return c;
        }

        // 不跑生命周期地加组件（预制体与克隆用）
        internal Component AddBare(Type type)
        {
            if (type == typeof(Transform) || type == typeof(RectTransform)) return transform;
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetExisting(rc.m_Type) == null) AddBare(rc.m_Type);
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            m_Components.Add(c);
            if (c is MonoBehaviour mb && !m_IsAsset) Host.s_Behaviours.Add(mb);
            return c;
        }

        internal Component GetExisting(Type type) => m_Components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.m_Destroyed);

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        // 预制体上缺少的组件，按空白预制体补上
        public Component GetComponent(Type type)
        {
            var c = GetExisting(type);
            // Unity returns null for a missing component; here any concrete Component type is
            // created on demand and filled as a blank prefab, so those lookups never give null.
            if (c != null || type.IsAbstract || type.IsInterface || !typeof(Component).IsAssignableFrom(type)) return c;
            c = AddBare(type);
            var created = new List<GameObject>();
            Prefab.Fill(c, 0, created);
            if (c is MonoBehaviour mb && activeInHierarchy) { mb.Wake(); if (mb.enabled) mb.Call("OnEnable"); }
            foreach (var g in created)
                if (g.transform.parent == transform && g.activeInHierarchy) g.OnHierarchyActive(true);
            return c;
        }

        internal void RemoveComponent(Component c)
        {
            if (c is MonoBehaviour mb) { mb.StopAllCoroutines(); if (mb.m_Awoken) mb.Call("OnDestroy"); }
            c.m_Destroyed = true;
            m_Components.Remove(c);
        }

        internal void DestroySelf()
        {
            if (m_Destroyed) return;
            if (activeInHierarchy) OnHierarchyActive(false);
            foreach (var child in transform.m_Children.ToArray()) child.gameObject.DestroySelf();
            foreach (var c in m_Components)
            {
                if (c is MonoBehaviour mb && mb.m_Awoken) mb.Call("OnDestroy");
                c.m_Destroyed = true;
            }
            transform.SetParent(null, false);
            Host.s_Roots.Remove(this);
            m_Destroyed = true;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
    }

    public class Behaviour : Component
    {
        private bool m_Enabled = true;
        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                // Turning a script off sends no OnDisable here, unlike Unity.
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (value && this is MonoBehaviour mb && gameObject.activeInHierarchy) { mb.Wake(); mb.Call("OnEnable"); }
            }
        }
        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken, m_Started;
        internal readonly List<Coroutine> m_Coroutines = new List<Coroutine>();
        private static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo Find(Type type, string method)
        {
            if (s_Methods.TryGetValue((type, method), out var m)) return m;
            for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == method);
            return s_Methods[(type, method)] = m;
        }

        internal object Call(string method, params object[] args)
        {
            var m = Find(GetType(), method);
            if (m == null) return null;
            try { return m.Invoke(this, m.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }

        internal void Wake()
        {
            if (m_Awoken) return;
            m_Awoken = true;
            Call("Awake");
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine(this, routine);
            m_Coroutines.Add(co);
            co.Step();
            return co;
        }

        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);

        public Coroutine StartCoroutine(string methodName, object value)
        {
            var co = StartCoroutine((IEnumerator)Find(GetType(), methodName).Invoke(this, value == null ? null : new[] { value }));
            co.m_Name = methodName;
            return co;
        }

        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.m_Done = true; }
        public void StopCoroutine(IEnumerator routine) { foreach (var co in m_Coroutines) if (co.m_Stack.Contains(routine)) co.m_Done = true; }
        public void StopCoroutine(string methodName) { foreach (var co in m_Coroutines) if (co.m_Name == methodName) co.m_Done = true; }
        public void StopAllCoroutines() { foreach (var co in m_Coroutines) co.m_Done = true; m_Coroutines.Clear(); }
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal string m_Name;
        internal bool m_Done;
        private object m_Wait;
        private float m_WaitUntil;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { m_Owner = owner; m_Stack.Push(routine); }

        bool Waiting()
        {
            switch (m_Wait)
            {
                case WaitForSeconds _: return Time.time < m_WaitUntil - 1e-4f;
                case AsyncOperation op: return !op.isDone;
                case WWW www: return !www.isDone;
                case Coroutine co: return !co.m_Done;
                default: return false;
            }
        }

        // 执行到下一个 yield
        internal void Step()
        {
            if (m_Done || Waiting()) return;
            while (m_Stack.Count > 0)
            {
                bool more;
                try { more = m_Stack.Peek().MoveNext(); }
                catch (Exception e) { Debug.LogException(e); more = false; m_Stack.Clear(); break; }
                if (m_Done) return;
                if (!more) { m_Stack.Pop(); continue; }
                m_Wait = m_Stack.Peek().Current;
                if (m_Wait is IEnumerator nested) { m_Stack.Push(nested); continue; }
                if (m_Wait is WaitForSeconds w) m_WaitUntil = Time.time + w.m_Seconds;
                return;
            }
            m_Done = true;
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> m_Children = new List<Transform>();
        private Transform m_Parent;
        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Vector3 localEulerAngles { get; set; }

        public Transform parent { get { return m_Parent; } set { SetParent(value, true); } }

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, m_Parent)) return;
            Vector3 world = position;
            bool was = gameObject.activeInHierarchy;
            if (m_Parent is null) Host.s_Roots.Remove(gameObject); else m_Parent.m_Children.Remove(this);
            m_Parent = p;
            if (p is null) { if (!gameObject.m_Destroyed) Host.s_Roots.Add(gameObject); } else p.m_Children.Add(this);
            if (worldPositionStays) position = world;
            if (was != gameObject.activeInHierarchy) gameObject.OnHierarchyActive(!was);
        }

        public void SetAsLastSibling()
        {
            var list = m_Parent is null ? Host.s_Roots.Select(g => g.transform).ToList() : m_Parent.m_Children;
            if (m_Parent is null) { Host.s_Roots.Remove(gameObject); Host.s_Roots.Add(gameObject); }
            else { list.Remove(this); list.Add(this); }
        }

        public Vector3 lossyScale => m_Parent is null ? localScale : Vector3.Scale(m_Parent.lossyScale, localScale);

        // 简单的二维变换：世界坐标 = 父节点世界坐标 + 父节点缩放 * 本地坐标（不计旋转）
        public Vector3 position
        {
            get { return m_Parent is null ? localPosition : m_Parent.position + Vector3.Scale(m_Parent.lossyScale, localPosition); }
            set
            {
                if (m_Parent is null) { localPosition = value; return; }
                Vector3 s = m_Parent.lossyScale, d = value - m_Parent.position;
                localPosition = new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
            }
        }

        public Vector3 eulerAngles
        {
            // Angles are summed per axis; Unity composes the rotations, which gives other results
            // once more than one axis is turned.
            get { return m_Parent is null ? localEulerAngles : m_Parent.eulerAngles + localEulerAngles; }
            set { localEulerAngles = m_Parent is null ? value : value - m_Parent.eulerAngles; }
        }

        public Quaternion rotation { get { return Quaternion.Euler(eulerAngles); } set { eulerAngles = value.eulerAngles; } }
    }

    // 锚点都在父节点中心：anchoredPosition 即本地坐标的 x、y
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        internal Type m_Type;
        public RequireComponent(Type type) { m_Type = type; }
    }
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    /// <summary>
    /// min and max are dropped; Unity's RangeAttribute keeps them as fields.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
}
