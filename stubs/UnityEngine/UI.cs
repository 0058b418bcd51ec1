// Engine stand-in: UnityEngine.Events (UnityEvent with runtime and persistent listeners), the UI
// controls that the scripts use, and immediate-mode GUI for OnGUI. They keep their values; the
// start reads them for `show`, presses buttons and types text.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        /// <summary>A call saved with the scene: a method of a target by name, with fixed arguments or the event's own.</summary>
        internal readonly List<(Object target, string method, object[] args)> persistent = new List<(Object, string, object[])>();

        public void AddPersistentListener(Object target, string method, params object[] args) { persistent.Add((target, method, args)); }

        protected void InvokePersistent(object[] dynamic)
        {
            foreach (var (target, method, args) in persistent.ToList())
            {
                if (!target) continue;
                object[] given = args.Length > 0 ? args : dynamic;
                MethodInfo m = Engine.Pick(target.GetType(), method, given);
                if (m == null) { Debug.LogError("Missing method " + method + " on " + target.name); continue; }
                Engine.CallWith(target, m, given);
            }
        }

        internal UnityEventBase CloneFor(Dictionary<Object, Object> map)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType());
            foreach (var (target, method, args) in persistent)
                copy.persistent.Add((map.TryGetValue(target, out var n) ? n : target, method, args));
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveListener(UnityAction call) { listeners.Remove(call); }
        public void Invoke()
        {
            foreach (UnityAction a in listeners.ToList()) Safe(() => a());
            InvokePersistent(new object[0]);
        }
        internal static void Safe(Action a) { try { a(); } catch (Exception e) { Engine.Report(e); } }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { listeners.Remove(call); }
        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> a in listeners.ToList()) UnityEvent.Safe(() => a(arg0));
            InvokePersistent(new object[] { arg0 });
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;
    using UnityEngine.EventSystems;

    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
        /// <summary>Half the font size a character, the rich-text tags left out.</summary>
        public float preferredWidth => System.Text.RegularExpressions.Regex.Replace(text ?? "", "<[^>]*>", "").Length * fontSize * 0.5f;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
        /// <summary>
        /// This does nothing here; Unity's Select makes this the selected object of the current
        /// EventSystem.
        /// </summary>
        public virtual void Select() { }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        /// <summary>A click, as the UI sends it, when the button is interactable.</summary>
        public void Press() { if (interactable && enabled && gameObject.activeInHierarchy) onClick.Invoke(); }
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleGroup group;
        public ToggleEvent onValueChanged = new ToggleEvent();
        [SerializeField] bool m_IsOn;
        public bool isOn
        {
            get => m_IsOn;
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                if (value && group != null)
                    foreach (Toggle t in Engine.All.SelectMany(g => g.components).OfType<Toggle>().Where(t => t != this && t.group == group).ToList()) t.isOn = false;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class ToggleGroup : UIBehaviour { }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        [SerializeField] float m_Value;
        /// <summary>
        /// Any value is kept and none is clamped, unlike Unity's Slider, which clamps value to
        /// minValue through maxValue (0 to 1 by default).
        /// </summary>
        public float value { get => m_Value; set { if (m_Value == value) return; m_Value = value; onValueChanged.Invoke(value); } }
    }

    public class Scrollbar : Selectable
    {
        public class ScrollEvent : UnityEvent<float> { }
        public ScrollEvent onValueChanged = new ScrollEvent();
        [SerializeField] float m_Value;
        /// <summary>
        /// Any number is kept here, unlike Unity's Scrollbar, which clamps value to 0 through 1.
        /// </summary>
        public float value { get => m_Value; set { if (m_Value == value) return; m_Value = value; onValueChanged.Invoke(value); } }
    }

    public class InputField : Selectable
    {
        /// <summary>The field that typed text goes into.</summary>
        public static InputField focused;
        public string text = "";
        public bool isFocused => focused == this;
        public void ActivateInputField() { focused = this; }
        public override void Select() { focused = this; }
        /// <summary>
        /// This is empty here, while Unity moves the caret to the end of the text.
        /// </summary>
        public void MoveTextEnd(bool shift) { }
    }
}

namespace UnityEngine
{
    public struct GUILayoutOption { internal float value; }

    public sealed class Event
    {
        public KeyCode keyCode;
        public static Event current { get; internal set; } = new Event();
    }

    public static class GUILayout
    {
        public static GUILayoutOption Width(float width) => new GUILayoutOption { value = width };
        public static GUILayoutOption Height(float height) => new GUILayoutOption { value = height };
        /// <summary>
        /// The text comes back unchanged, so GUI.Type never reaches a text area, while Unity's
        /// TextArea returns the text as edited.
        /// </summary>
        public static string TextArea(string text, params GUILayoutOption[] options) { GUI.Show(text); return text; }
    }

    /// <summary>Immediate-mode GUI: one pass a frame; what it shows is kept, and the start clicks its buttons and types into its fields.</summary>
    public static class GUI
    {
        static readonly List<string> drawing = new List<string>();
        static string click, typed;
        /// <summary>What the last OnGUI pass showed: labels, text areas, fields and buttons.</summary>
        public static IReadOnlyList<string> shown { get; private set; } = new List<string>();
        public static GUISkin skin;

        /// <summary>The button with this text returns true in the next pass.</summary>
        public static void ClickButton(string text) { click = text; }
        /// <summary>The next text field drawn gets this text typed at its end.</summary>
        public static void Type(string text) { typed = (typed ?? "") + text; }

        internal static void Show(string text) { drawing.Add(text); }
        internal static void Begin() { drawing.Clear(); Event.current = new Event { keyCode = Input.FirstKey }; }
        internal static void End() { shown = drawing.ToList(); click = null; }

        public static void Label(Rect position, string text) { Show(text); }
        public static string TextField(Rect position, string text, int maxLength)
        {
            if (typed != null) { text += typed; typed = null; if (text.Length > maxLength) text = text.Substring(0, maxLength); }
            Show("[" + text + "]");
            return text;
        }
        public static bool Button(Rect position, string text)
        {
            Show("<" + text + ">");
            return click == text;
        }
    }
}
