// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.EventSystems, UnityEngine.Events) and IMGUI (GUI, GUILayout),
// which draws nothing.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> m_Listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => m_Listeners.Add(call);
        public void Invoke() { foreach (var l in m_Listeners.ToArray()) l(); }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }

    public class EventSystem : UIBehaviour
    {
        private static EventSystem s_Current;
        /// <summary>
        /// Unity returns null when the scene has no EventSystem; this stub creates one on first
        /// access and keeps it.
        /// </summary>
        public static EventSystem current => s_Current ?? (s_Current = new GameObject("EventSystem").AddComponent<EventSystem>());
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public Color color { get; set; } = Color.white;
        /// <summary>
        /// Defaults to false here, unlike Unity, where a new Graphic is a raycast target by
        /// default, so Raycast skips a graphic until this is set to true.
        /// </summary>
        public bool raycastTarget { get; set; }
        public RectTransform rectTransform => (RectTransform)transform;
        public virtual bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera) => true;
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
        public Sprite overrideSprite { get { return m_Override ?? sprite; } set { m_Override = value; } }
        private Sprite m_Override;
        public float fillAmount { get; set; } = 1;
        /// <summary>
        /// Empty in this stub; Unity resizes the rect to the sprite's pixel size.
        /// </summary>
        public void SetNativeSize() { }
    }

    public class RawImage : Graphic { }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
        public int fontSize { get; set; } = 14;
        /// <summary>
        /// Estimated from the line count only (three lines at size 14 give 48.3), with no font
        /// measuring or word wrap as in Unity.
        /// </summary>
        public float preferredHeight => (text.Split('\n').Length) * fontSize * 1.15f;
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : Events.UnityEvent { }
        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
    }

    public class Outline : UIBehaviour { }
    public class RectMask2D : UIBehaviour { }
    public class HorizontalLayoutGroup : UIBehaviour { public float spacing { get; set; } }

    public class ScrollRect : UIBehaviour
    {
        public enum MovementType { Unrestricted, Elastic, Clamped }
        public MovementType movementType { get; set; } = MovementType.Elastic;
    }

    public class CanvasScaler : UIBehaviour
    {
        public Vector2 referenceResolution { get; set; } = new Vector2(800, 600);
        public float matchWidthOrHeight { get; set; }
    }

    public class GraphicRaycaster : UIBehaviour
    {
        /// <summary>The active raycast-target graphics under the point, front-most first.</summary>
        public void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            var drawn = new List<Graphic>();
            foreach (var root in Host.s_Roots.ToArray()) Collect(root.transform, drawn);
            Vector2 p = eventData.position;
            for (int i = drawn.Count - 1; i >= 0; i--)
            {
                var g = drawn[i];
                if (!g.raycastTarget || !g.enabled) continue;
                RectTransformUtility.ScreenPointToLocalPointInRectangle(g.rectTransform, p, Camera.main, out var local);
                Vector2 half = g.rectTransform.sizeDelta / 2;
                // Tests the point against sizeDelta centred on the local origin, unlike Unity,
                // which uses the full rect and its pivot, so a graphic with an off-centre pivot or
                // stretched anchors is hit in a different area than in Unity.
                if (Mathf.Abs(local.x) > half.x || Mathf.Abs(local.y) > half.y) continue;
                if (g.IsRaycastLocationValid(p, Camera.main)) resultAppendList.Add(new RaycastResult { gameObject = g.gameObject });
            }
        }

        static void Collect(Transform t, List<Graphic> drawn)
        {
            if (!t.gameObject.activeInHierarchy) return;
            drawn.AddRange(t.gameObject.m_Components.OfType<Graphic>());
            foreach (var child in t.m_Children) Collect(child, drawn);
        }
    }
}

namespace UnityEngine
{
    public class Canvas : Behaviour { public Camera worldCamera { get; set; } }

    public class GUIContent
    {
        public GUIContent(string text, string tooltip) { }
    }

    public class GUIStyleState { public Color textColor; }

    public class GUIStyle
    {
        public int fontSize;
        public float fixedWidth, fixedHeight;
        public GUIStyleState normal = new GUIStyleState();
    }

    public class GUISkin
    {
        public GUIStyle label = new GUIStyle(), button = new GUIStyle(), toggle = new GUIStyle();
        public GUIStyle verticalScrollbar = new GUIStyle(), horizontalScrollbar = new GUIStyle();
        public GUIStyle verticalScrollbarThumb = new GUIStyle(), horizontalScrollbarThumb = new GUIStyle();
    }

    public static class GUI
    {
        public delegate void WindowFunction(int id);
        public static GUISkin skin { get; } = new GUISkin();
    }

    public static class GUILayout
    {
        /// <summary>
        /// Unity calls the window function to lay out the contents; this stub never calls func and
        /// returns the rect unchanged.
        /// </summary>
        public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text) => screenRect;
        public static Vector2 BeginScrollView(Vector2 scrollPosition) => scrollPosition;
        public static void EndScrollView() { }
        public static void BeginHorizontal() { }
        public static void EndHorizontal() { }
        public static void Label(string text) { }
        /// <summary>
        /// Always false, so no IMGUI button ever reports a click in this stub.
        /// </summary>
        public static bool Button(GUIContent content) => false;
        public static bool Toggle(bool value, GUIContent content) => value;
    }
}
