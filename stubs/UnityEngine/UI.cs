// Stand-in for Unity's UI (UnityEngine.UI, EventSystems), not Unity's code: graphics that hold their
// values, Button, Toggle and ToggleGroup, ScrollRect, CanvasGroup, pointer event handlers, and the
// player's click, drag and show commands (Engine.Click, Engine.Drag, Engine.Show). No raycasts: an
// event goes to the named object, or bubbles up to the nearest ancestor that handles it, as in Unity.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    /// <summary>The pointer's movement since the previous drag event, in screen pixels.</summary>
    public class PointerEventData
    {
        public Vector2 delta;
    }

    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    /// <summary>Base of the UI components; subclasses override Awake and call base.Awake(), as in Unity.</summary>
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        /// <summary>Enabled, on an object that is active in the hierarchy.</summary>
        public virtual bool IsActive() => enabled && gameObject.activeInHierarchy;
    }
}

namespace UnityEngine
{
    /// <summary>Fades (alpha, clamped to 0..1) and gates input for its object and everything below it.</summary>
    public sealed class CanvasGroup : Behaviour
    {
        float m_Alpha = 1;
        public float alpha { get => m_Alpha; set => m_Alpha = Mathf.Clamp01(value); }
        public bool interactable = true;
        public bool blocksRaycasts = true;

        // The enabled groups on this object and its ancestors.
        internal static IEnumerable<CanvasGroup> Above(GameObject go)
        {
            for (Transform t = go.transform; t != null; t = t.parent)
                foreach (CanvasGroup g in t.GetComponents<CanvasGroup>())
                    if (g.enabled) yield return g;
        }
    }

    public static partial class Engine
    {
        /// <summary>Clicks the active object whose path ends with pathSuffix: its Button (when interactable)
        /// is invoked, its Toggle flipped, and every other click handler there gets OnPointerClick.</summary>
        public static bool Click(string pathSuffix)
        {
            List<GameObject> found = Matching(pathSuffix);
            GameObject target = found.FirstOrDefault(go => Usable(go) && Clickable(go)) ?? found.FirstOrDefault();
            if (target == null) return Fail("click: no active object at " + pathSuffix);
            if (!Usable(target)) return Fail("click: " + PathOf(target) + " is behind a CanvasGroup that blocks input");
            if (!Clickable(target)) return Fail("click: " + PathOf(target) + " has no interactable Button or Toggle");
            var data = new PointerEventData();
            foreach (IPointerClickHandler h in Handlers<IPointerClickHandler>(target)) Guard(() => h.OnPointerClick(data));
            return true;
        }

        /// <summary>Drags on the active object whose path ends with pathSuffix: begin, one drag of (dx, dy),
        /// end, to the drag handlers of it or of its nearest ancestor that handles drags (a ScrollRect too).</summary>
        public static bool Drag(string pathSuffix, float dx, float dy)
        {
            List<GameObject> found = Matching(pathSuffix);
            GameObject target = found.FirstOrDefault(go => Usable(go) && Handlers<IDragHandler>(go).Count > 0) ?? found.FirstOrDefault();
            if (target == null) return Fail("drag: no active object at " + pathSuffix);
            if (!Usable(target)) return Fail("drag: " + PathOf(target) + " is behind a CanvasGroup that blocks input");
            List<IDragHandler> drags = Handlers<IDragHandler>(target);
            if (drags.Count == 0) return Fail("drag: " + PathOf(target) + " has no drag handler");
            GameObject owner = ((Component)drags[0]).gameObject;
            var data = new PointerEventData { delta = new Vector2(dx, dy) };
            foreach (IBeginDragHandler h in Live<IBeginDragHandler>(owner)) Guard(() => h.OnBeginDrag(data));
            foreach (IDragHandler h in Live<IDragHandler>(owner)) Guard(() => h.OnDrag(data));
            foreach (IEndDragHandler h in Live<IEndDragHandler>(owner)) Guard(() => h.OnEndDrag(data));
            return true;
        }

        /// <summary>Every visible object under each root "Canvas", one a line as its path, with a Text's text
        /// in quotes, an Image's sprite and its fill when below 1. Inactive objects and CanvasGroups at alpha 0
        /// are left out. Then, in place of a renderer, each active root object with a Collider that the main
        /// camera sees in front of it and inside the screen: "world NAME #TAG at (X, Y)" in screen pixels.</summary>
        public static string Show()
        {
            var sb = new StringBuilder();
            foreach (GameObject root in ActiveObjects().Where(go => go.transform.parent == null && go.name == "Canvas"))
                if (Visible(root))
                    foreach (Transform child in root.transform.children) ShowTree(child.gameObject, root.name, sb);
            Camera camera = Camera.main;
            if (camera != null)
                foreach (GameObject go in ActiveObjects().Where(go => go.transform.parent == null && go.GetComponent<Collider>() != null))
                {
                    Vector3 p = camera.WorldToScreenPoint(go.transform.position);
                    if (p.z > 0 && p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height)
                        sb.Append(string.Format(CultureInfo.InvariantCulture, "world {0} #{1} at ({2:0}, {3:0})\n", go.name, go.tag, p.x, p.y));
                }
            return sb.ToString();
        }

        static bool Visible(GameObject go) => go.activeSelf && !go.GetComponents<CanvasGroup>().Any(g => g.enabled && g.alpha <= 0);

        static void ShowTree(GameObject go, string parentPath, StringBuilder sb)
        {
            if (!Visible(go)) return;
            string path = parentPath + "/" + go.name;
            sb.Append(path);
            if (go.GetComponent<Text>() is Text text && text.enabled)
                sb.Append(" \"").Append((text.text ?? "").Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\n", "\\n")).Append('"');
            if (go.GetComponent<Image>() is Image image && image.enabled)
            {
                if (image.sprite != null) sb.Append(" sprite=").Append(image.sprite.name);
                if (image.fillAmount < 1) sb.Append(" fill=").Append(image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
            }
            sb.Append('\n');
            foreach (Transform child in go.transform.children) ShowTree(child.gameObject, path, sb);
        }

        static string PathOf(GameObject go) => go.transform.parent == null ? go.name : PathOf(go.transform.parent.gameObject) + "/" + go.name;

        // Active objects whose full path is pathSuffix or ends with "/" + pathSuffix, in hierarchy order.
        static List<GameObject> Matching(string pathSuffix)
        {
            string suffix = pathSuffix.Trim().Trim('/');
            return ActiveObjects().Where(go => { string p = PathOf(go); return p == suffix || p.EndsWith("/" + suffix); }).ToList();
        }

        static bool Usable(GameObject go) => CanvasGroup.Above(go).All(g => g.blocksRaycasts);

        static bool Clickable(GameObject go) => Handlers<IPointerClickHandler>(go).Any(h => h is not Selectable s || s.IsInteractable());

        // The handlers of T on the object itself or else on its nearest ancestor that has any, as Unity's
        // ExecuteEvents.GetEventHandler finds them.
        static List<T> Handlers<T>(GameObject go)
        {
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                List<T> list = Live<T>(t.gameObject);
                if (list.Count > 0) return list;
            }
            return new List<T>();
        }

        static List<T> Live<T>(GameObject go) =>
            go.GetComponents<T>().Where(h => h is not Behaviour b || (b.enabled && b.gameObject.activeInHierarchy)).ToList();

        static bool Fail(string line)
        {
            Output?.Invoke(line);
            return false;
        }
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        float m_FillAmount = 1;
        /// <summary>Clamped to 0..1.</summary>
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    /// <summary>A UI effect component; it holds no values the game reads.</summary>
    public class Shadow : UIBehaviour { }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;

        /// <summary>Interactable itself and not inside a CanvasGroup that is non-interactable.</summary>
        public virtual bool IsInteractable() => interactable && CanvasGroup.Above(gameObject).All(g => g.interactable);
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable()) onClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }

        public ToggleEvent onValueChanged = new ToggleEvent();
        public ToggleGroup group;
        bool m_IsOn;

        /// <summary>A change fires onValueChanged. Turned on in a group, it turns the group's others off; the
        /// last one on stays on unless the group allows switching off.</summary>
        public bool isOn
        {
            get => m_IsOn;
            set
            {
                bool was = m_IsOn;
                m_IsOn = value;
                if (Engine.building > 0) return;   // read from a layout or copied by Instantiate: no callbacks
                if (group != null && group.IsActive() && IsActive() && (m_IsOn || (!group.allowSwitchOff && !group.AnyTogglesOn())))
                {
                    m_IsOn = true;
                    group.NotifyToggleOn(this);
                }
                if (was != m_IsOn) onValueChanged.Invoke(m_IsOn);
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable()) isOn = !isOn;
        }
    }

    /// <summary>Its toggles are the active, enabled Toggles whose group is this one.</summary>
    public class ToggleGroup : UIBehaviour
    {
        public bool allowSwitchOff;

        IEnumerable<Toggle> Toggles() => Engine.ActiveComponents<Toggle>().Where(t => t.group == this && t.IsActive());

        public bool AnyTogglesOn() => Toggles().Any(t => t.isOn);

        public void NotifyToggleOn(Toggle toggle)
        {
            foreach (Toggle t in Toggles()) if (t != toggle) t.isOn = false;
        }
    }

    /// <summary>A drag moves content from where the drag began by the summed pointer movement (horizontal and
    /// vertical allow each axis). No inertia or elastic bounds.</summary>
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public RectTransform content;
        public bool horizontal = true, vertical = true;
        Vector2 contentStart, dragged;

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (!IsActive() || content == null) return;
            contentStart = content.anchoredPosition;
            dragged = Vector2.zero;
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!IsActive() || content == null) return;
            dragged += eventData.delta;
            Vector2 now = content.anchoredPosition, to = contentStart + dragged;
            content.anchoredPosition = new Vector2(horizontal ? to.x : now.x, vertical ? to.y : now.y);
        }

        public virtual void OnEndDrag(PointerEventData eventData) { }
    }
}
