// Plain stand-in for the Unity engine (the host): UnityEngine.Events (UnityEvent), UnityEngine.UI
// (graphics, selectables, canvas) and UnityEngine.EventSystems (pointer events through EventTrigger
// and the IPointer...Handler interfaces to the topmost active object under the mouse). Nothing is
// drawn; colours, texts, values and flags are kept.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.UI;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>Listeners added while the host builds a scene or prefab are the persistent (inspector) ones:
    /// Instantiate binds them to the cloned objects.</summary>
    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized] internal List<Delegate> m_Persistent = new List<Delegate>();
        [NonSerialized] internal List<Delegate> m_Runtime = new List<Delegate>();

        protected void Add(Delegate d)
        {
            if (Engine.BuildingAsset > 0 || Engine.Loading > 0) m_Persistent.Add(d); else m_Runtime.Add(d);
        }
        protected void Remove(Delegate d) { m_Runtime.Remove(d); }
        public void RemoveAllListeners() { m_Runtime.Clear(); }
        public int GetPersistentEventCount() { return m_Persistent.Count; }
        protected IEnumerable<Delegate> Calls() { return m_Persistent.Concat(m_Runtime).ToList(); }

        protected static void Run(Action call)
        {
            try { call(); }
            catch (TargetInvocationException e) { Engine.LogException(e.InnerException); }
        }

        internal UnityEventBase CloneFor(Dictionary<object, object> map)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach (Delegate d in m_Persistent)
            {
                // A call with an argument set in the inspector is a closure: it is copied with its references mapped.
                object target = Cloner.IsClosure(d.Target) ? Cloner.CopyClosure(d.Target, map) : Cloner.Map(d.Target, map);
                copy.m_Persistent.Add(target == d.Target || d.Target == null ? d : Delegate.CreateDelegate(d.GetType(), target, d.Method));
            }
            return copy;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { Add(call); }
        public void RemoveListener(UnityAction call) { Remove(call); }
        public void Invoke()
        {
            foreach (UnityAction d in Calls()) Run(() => d());
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Add(call); }
        public void RemoveListener(UnityAction<T0> call) { Remove(call); }
        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> d in Calls()) Run(() => d(arg0));
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;
    using UnityEngine.EventSystems;

    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }

    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        public Material material;
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
        public Canvas canvas { get { return GetComponentInParent<Canvas>(); } }
        /// <summary>
        /// Unlike Unity, which fades the canvas renderer's alpha over the duration and leaves color
        /// as it is, this stub writes alpha into color.a at once and ignores duration and
        /// ignoreTimeScale.
        /// </summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { color.a = alpha; }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public Sprite sprite;
        /// <summary>
        /// In Unity the override sprite is kept apart from sprite, and the getter falls back to
        /// sprite only when no override is set. Here both names share one field, so setting either
        /// one replaces the other.
        /// </summary>
        public Sprite overrideSprite { get { return sprite; } set { sprite = value; } }
        public Type type;
        public float fillAmount = 1f;
        public bool preserveAspect;
        /// <summary>
        /// The body is empty in this stub, while Unity resizes the RectTransform to the sprite's
        /// native pixel size.
        /// </summary>
        public void SetNativeSize() { }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture;
    }

    public class Text : MaskableGraphic
    {
        string m_Text = "";
        /// <summary>As in Unity, null is kept as an empty text.</summary>
        public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
        public int fontSize = 14;
        public bool supportRichText = true;
        /// <summary>Width of the text at a fixed advance per character (no fonts are measured).</summary>
        public float preferredWidth { get { return (text ?? "").Length * fontSize * 0.5f; } }
        /// <summary>
        /// Unity measures the laid-out text for this value; here it is always fontSize, one line
        /// high whatever the text.
        /// </summary>
        public float preferredHeight { get { return fontSize; } }
    }

    public class UIBehaviour : MonoBehaviour { }

    public class Selectable : UIBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler
    {
        public bool interactable = true;
        public Graphic targetGraphic;
        public bool IsInteractable()
        {
            foreach (CanvasGroup g in GetComponentsInParent<CanvasGroup>())
            {
                if (!g.interactable) return false;
                if (g.ignoreParentGroups) break;
            }
            return interactable && enabled;
        }
        public virtual void Select() { if (EventSystem.current) EventSystem.current.SetSelectedGameObject(gameObject); }
        public virtual void OnPointerEnter(PointerEventData eventData) { }
        public virtual void OnPointerExit(PointerEventData eventData) { }
        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (IsInteractable() && eventData.button == PointerEventData.InputButton.Left) Select();
        }
        public virtual void OnPointerUp(PointerEventData eventData) { }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left && IsActive() && IsInteractable()) onClick.Invoke();
        }
        bool IsActive() { return isActiveAndEnabled; }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        public ToggleGroup group;
        public Graphic graphic;
        [SerializeField] bool m_IsOn = true;
        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                if (value && group) group.NotifyToggleOn(this);
                onValueChanged.Invoke(value);
            }
        }
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !isActiveAndEnabled || !IsInteractable()) return;
            if (isOn && group && !group.allowSwitchOff) return;
            isOn = !isOn;
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        public bool allowSwitchOff;
        internal void NotifyToggleOn(Toggle on)
        {
            foreach (Toggle t in FindObjectsOfType<Toggle>()) if (t.group == this && t != on) t.isOn = false;
        }
        public bool AnyTogglesOn() { return FindObjectsOfType<Toggle>().Any(t => t.group == this && t.isOn); }
    }

    public class Slider : Selectable, IPointerClickHandler
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        public float minValue = 0f;
        public float maxValue = 1f;
        public bool wholeNumbers;
        [SerializeField] float m_Value;
        public float value
        {
            get { return m_Value; }
            set
            {
                float v = Mathf.Clamp(wholeNumbers ? Mathf.Round(value) : value, minValue, maxValue);
                if (m_Value == v) return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }
        public float normalizedValue
        {
            get { return maxValue == minValue ? 0f : (m_Value - minValue) / (maxValue - minValue); }
            set { this.value = Mathf.Lerp(minValue, maxValue, value); }
        }
        /// <summary>A click sets the value where the slider is clicked, left to right.</summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            // Unity's Slider does not take clicks: it sets the value on pointer down and while
            // dragging, along its direction. This stub moves it only on a click, always left to
            // right across the whole screen rect.
            if (!IsInteractable()) return;
            Rect r = ((RectTransform)transform).ScreenRect;
            normalizedValue = Mathf.Clamp01((eventData.position.x - r.xMin) / r.width);
        }
    }

    public class InputField : Selectable, IPointerClickHandler
    {
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public SubmitEvent onEndEdit = new SubmitEvent();
        public int characterLimit;
        public Text textComponent;
        public Graphic placeholder;
        [SerializeField] string m_Text = "";
        public bool isFocused { get; private set; }
        public int caretPosition { get; set; }
        public string text
        {
            get { return m_Text; }
            set
            {
                string v = value ?? "";
                if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
                if (m_Text == v) return;
                m_Text = v;
                if (textComponent) textComponent.text = v;
                onValueChanged.Invoke(v);
            }
        }
        [NonSerialized] bool m_AllSelected;
        /// <summary>As in Unity, a field that gets the focus has all its text selected: typing replaces it.</summary>
        public void ActivateInputField()
        {
            if (!isFocused || !EventSystem.current || EventSystem.current.currentSelectedGameObject != gameObject) m_AllSelected = true;
            isFocused = true;
            Select();
        }
        public void DeactivateInputField() { isFocused = false; onEndEdit.Invoke(m_Text); }
        public void OnPointerClick(PointerEventData eventData) { if (IsInteractable()) ActivateInputField(); }
        /// <summary>Typed characters go to the selected field; the first one replaces a selected text.</summary>
        internal void Type(string typed)
        {
            foreach (char c in typed)
            {
                string before = m_AllSelected ? "" : m_Text;
                bool replaced = m_AllSelected;
                m_AllSelected = false;
                text = c == '\b' ? (replaced || before.Length == 0 ? before : before.Substring(0, before.Length - 1)) : before + c;
            }
        }
    }

    public class GridLayoutGroup : UIBehaviour
    {
        public Vector2 cellSize = new Vector2(100, 100);
        public Vector2 spacing;
    }

    public class GraphicRaycaster : UIBehaviour { }
    public class Mask : UIBehaviour { }
    public class Outline : UIBehaviour { public Color effectColor; }
}

namespace UnityEngine
{
    using UnityEngine.UI;

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode;
        public int sortingOrder;
        public bool overrideSorting;
        public Camera worldCamera;
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
        public bool ignoreParentGroups;
    }

    public static class RectTransformUtility
    {
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = rect.InverseTransformPoint(screenPoint);
            // Unity casts a ray from cam through the point onto the rectangle's plane and returns
            // false when it misses. This stub ignores cam, takes the screen point as a world point
            // and always returns true.
            return true;
        }
    }
}

namespace UnityEngine.EventSystems
{
    using UnityEngine.Events;

    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

    public class BaseEventData
    {
        public EventSystem currentInputModule;
        public GameObject selectedObject { get { return EventSystem.current ? EventSystem.current.currentSelectedGameObject : null; } }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left = 0, Right = 1, Middle = 2 }
        public InputButton button;
        public Vector2 position;
        public GameObject pointerEnter;
        public GameObject pointerPress;
        public GameObject rawPointerPress;
        public GameObject pointerCurrentRaycast;
        public int clickCount = 1;
    }

    public enum EventTriggerType { PointerEnter = 0, PointerExit = 1, PointerDown = 2, PointerUp = 3, PointerClick = 4 }

    public class EventTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
    {
        [Serializable] public class TriggerEvent : UnityEvent<BaseEventData> { }
        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }
        public List<Entry> triggers = new List<Entry>();
        [Obsolete] public List<Entry> delegates { get { return triggers; } set { triggers = value; } }

        void Execute(EventTriggerType id, BaseEventData data)
        {
            foreach (Entry e in triggers.ToList()) if (e.eventID == id && e.callback != null) e.callback.Invoke(data);
        }
        public virtual void OnPointerEnter(PointerEventData eventData) { Execute(EventTriggerType.PointerEnter, eventData); }
        public virtual void OnPointerExit(PointerEventData eventData) { Execute(EventTriggerType.PointerExit, eventData); }
        public virtual void OnPointerDown(PointerEventData eventData) { Execute(EventTriggerType.PointerDown, eventData); }
        public virtual void OnPointerUp(PointerEventData eventData) { Execute(EventTriggerType.PointerUp, eventData); }
        public virtual void OnPointerClick(PointerEventData eventData) { Execute(EventTriggerType.PointerClick, eventData); }
    }

    /// <summary>Lets the camera's 2D colliders take pointer events, on the layers of eventMask.</summary>
    public class Physics2DRaycaster : MonoBehaviour
    {
        public LayerMask eventMask = -1;
    }

    /// <summary>Each frame sends the mouse to the topmost object under it: UI first (Graphics with
    /// raycastTarget, later in the tree on top), then 2D colliders through the main camera.</summary>
    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }
        public GameObject currentSelectedGameObject { get; private set; }
        public bool sendNavigationEvents = true;
        [NonSerialized] GameObject m_Hovered, m_Pressed;
        [NonSerialized] GameObject[] m_PressedBy = new GameObject[3];

        void OnEnable() { current = this; }
        void OnDisable() { if (current == this) current = null; }

        public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }
        /// <summary>
        /// Unity counts any object that the last processed pointer event entered, including ones
        /// hit by physics raycasters. This stub counts only UI graphics, searched anew at the
        /// current mouse position.
        /// </summary>
        public bool IsPointerOverGameObject() { return UIHit(Input.mousePosition) != null; }

        static int Order(GameObject go)
        {
            Canvas c = go.GetComponentInParent<Canvas>();
            return c ? c.sortingOrder : 0;
        }

        internal static GameObject UIHit(Vector2 pos)
        {
            var order = new Dictionary<GameObject, int>();
            int index = 0;
            foreach (GameObject root in Engine.SceneObjects().Where(g => g.transform.parent == null).ToList())
                Number(root, order, ref index);
            return Object.FindObjectsOfType<Graphic>()
                .Where(g => g.enabled && g.raycastTarget && g.rectTransform.ScreenRect.Contains(pos) && Receives(g, pos))
                .OrderByDescending(g => Order(g.gameObject)).ThenByDescending(g => order.TryGetValue(g.gameObject, out int i) ? i : 0)
                .Select(g => g.gameObject).FirstOrDefault();
        }
        static void Number(GameObject go, Dictionary<GameObject, int> order, ref int index)
        {
            order[go] = index++;
            foreach (Transform child in go.transform.m_Children) Number(child.gameObject, order, ref index);
        }
        static bool Receives(Graphic g, Vector2 pos)
        {
            if (!g.GetComponentInParent<Canvas>()) return false;
            foreach (CanvasGroup group in g.GetComponentsInParent<CanvasGroup>())
            {
                if (!group.blocksRaycasts) return false;
                if (group.ignoreParentGroups) break;
            }
            foreach (ICanvasRaycastFilter filter in g.GetComponents<ICanvasRaycastFilter>())
                if (filter is Behaviour b && b.enabled && !filter.IsRaycastLocationValid(pos, null)) return false;
            return true;
        }

        internal static GameObject WorldHit(Vector2 pos)
        {
            Camera cam = Camera.main;
            Physics2DRaycaster raycaster = cam ? cam.GetComponent<Physics2DRaycaster>() : null;
            if (!raycaster || !raycaster.enabled) return null;
            Collider2D hit = Physics2D.OverlapPointAll(cam.ScreenToWorldPoint(pos), raycaster.eventMask).FirstOrDefault();
            return hit ? hit.gameObject : null;
        }

        static GameObject Handler<T>(GameObject go) where T : IEventSystemHandler
        {
            for (Transform t = go ? go.transform : null; t != null; t = t.parent)
                if (t.gameObject.GetComponents<T>().Any(h => h is Behaviour b && b.isActiveAndEnabled)) return t.gameObject;
            return null;
        }
        static void Send<T>(GameObject go, Action<T> call) where T : IEventSystemHandler
        {
            if (!go) return;
            foreach (T h in go.GetComponents<T>())
                if (h is Behaviour b && b.isActiveAndEnabled)
                {
                    try { call(h); }
                    catch (Exception e) { Engine.LogException(e); }
                }
        }
        static List<GameObject> Chain(GameObject go)
        {
            var list = new List<GameObject>();
            for (Transform t = go ? go.transform : null; t != null; t = t.parent) list.Add(t.gameObject);
            return list;
        }

        /// <summary>Called by the player loop at the start of each frame, after the input was read.</summary>
        internal static void Process()
        {
            EventSystem es = current;
            if (!es || !es.isActiveAndEnabled) return;
            Vector2 pos = Input.mousePosition;
            GameObject hit = UIHit(pos) ?? WorldHit(pos);
            var data = new PointerEventData { position = pos, currentInputModule = es, pointerCurrentRaycast = hit };

            List<GameObject> oldChain = Chain(es.m_Hovered), newChain = Chain(hit);
            if (es.m_Hovered != hit)
            {
                foreach (GameObject go in oldChain.Where(g => !newChain.Contains(g))) Send<IPointerExitHandler>(go, h => h.OnPointerExit(data));
                data.pointerEnter = hit;
                foreach (GameObject go in newChain.Where(g => !oldChain.Contains(g)).Reverse()) Send<IPointerEnterHandler>(go, h => h.OnPointerEnter(data));
                es.m_Hovered = hit;
            }
            // Unity's standalone input module also handles the middle button and sends pointer up
            // for each button. This stub handles only left and right, and sends pointer up only
            // for the left.
            for (int b = 0; b < 2; b++)
            {
                data.button = (PointerEventData.InputButton)b;
                if (Input.GetMouseButtonDown(b))
                {
                    if (b == 0) es.SetSelectedGameObject(null);
                    GameObject down = Handler<IPointerDownHandler>(hit);
                    Send<IPointerDownHandler>(down, h => h.OnPointerDown(data));
                    es.m_PressedBy[b] = Handler<IPointerClickHandler>(hit);
                    if (b == 0) es.m_Pressed = down;
                }
                if (Input.GetMouseButtonUp(b))
                {
                    if (b == 0) Send<IPointerUpHandler>(es.m_Pressed, h => h.OnPointerUp(data));
                    GameObject click = Handler<IPointerClickHandler>(hit);
                    if (click != null && click == es.m_PressedBy[b]) Send<IPointerClickHandler>(click, h => h.OnPointerClick(data));
                    es.m_PressedBy[b] = null;
                }
            }
            SendMouseOver(pos);
        }

        /// <summary>OnMouseOver, as Unity sends it each frame to the collider under the mouse.</summary>
        static void SendMouseOver(Vector2 pos)
        {
            Camera cam = Camera.main;
            if (!cam) return;
            Collider2D col = Physics2D.OverlapPointAll(cam.ScreenToWorldPoint(pos), Physics2D.DefaultRaycastLayers).FirstOrDefault();
            if (col)
                foreach (MonoBehaviour mb in col.GetComponents<MonoBehaviour>())
                    if (mb.isActiveAndEnabled) Engine.Call(mb, "OnMouseOver");
        }

        /// <summary>Text typed by the host goes to the selected input field.</summary>
        public static void Type(string text)
        {
            InputField field = current && current.currentSelectedGameObject ? current.currentSelectedGameObject.GetComponent<InputField>() : null;
            if (field) field.Type(text);
        }
    }
}
