// Engine stand-in (not the engine): plain UI components. Canvases are laid out in screen pixels;
// a click over a control's area presses it (Engine), and value changes raise onValueChanged.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public abstract class UnityEventBase
    {
        internal abstract UnityEventBase Copy();
    }

    public class UnityEvent : UnityEventBase
    {
        List<Action> listeners = new List<Action>();
        public void AddListener(Action call) { listeners.Add(call); }
        public void Invoke() { foreach (var l in listeners.ToArray()) l(); }
        internal override UnityEventBase Copy()
        {
            var copy = (UnityEvent)Activator.CreateInstance(GetType());
            copy.listeners = new List<Action>(listeners);
            return copy;
        }
    }

    public class UnityEvent<T> : UnityEventBase
    {
        List<Action<T>> listeners = new List<Action<T>>();
        public void AddListener(Action<T> call) { listeners.Add(call); }
        public void Invoke(T value) { foreach (var l in listeners.ToArray()) l(value); }
        internal override UnityEventBase Copy()
        {
            var copy = (UnityEvent<T>)Activator.CreateInstance(GetType());
            copy.listeners = new List<Action<T>>(listeners);
            return copy;
        }
    }
}

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public RenderMode renderMode;
        public Camera worldCamera;
        public float planeDistance = 100f;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
    }

    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }

    public class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class CanvasScaler : UnityEngine.EventSystems.UIBehaviour
    {
        public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }
        public ScaleMode uiScaleMode;
        public Vector2 referenceResolution = new Vector2(800, 600);
    }

    public class Graphic : UnityEngine.EventSystems.UIBehaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    /// <summary>A control that the pointer's click presses.</summary>
    public class Selectable : UnityEngine.EventSystems.UIBehaviour
    {
        public bool interactable = true;
        internal virtual void Press() { }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        internal override void Press() { onClick.Invoke(); }
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        [SerializeField] bool m_IsOn;

        public bool isOn
        {
            get => m_IsOn;
            set { if (m_IsOn == value) return; m_IsOn = value; onValueChanged.Invoke(value); }
        }

        internal override void Press() { isOn = !isOn; }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        public float minValue = 0, maxValue = 1;
        public bool wholeNumbers;
        [SerializeField] float m_Value;

        public float value
        {
            get => m_Value;
            set
            {
                var v = Mathf.Clamp(wholeNumbers ? Mathf.Round(value) : value, minValue, maxValue);
                if (m_Value == v) return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    /// <summary>A click focuses it; the host's typed text goes to the focused field.</summary>
    public class InputField : Selectable
    {
        public class OnChangeEvent : UnityEvent<string> { }
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public OnChangeEvent onEndEdit = new OnChangeEvent();
        [SerializeField] string m_Text = "";

        public string text
        {
            get => m_Text;
            set { value = value ?? ""; if (m_Text == value) return; m_Text = value; onValueChanged.Invoke(value); }
        }

        public void ActivateInputField() { Focused = this; }
        internal override void Press() { ActivateInputField(); SelectedAll = true; }

        public static Selectable Focused { get; internal set; }
        /// <summary>A click that focuses a field selects its whole text.</summary>
        internal static bool SelectedAll;

        /// <summary>
        /// The host's keyboard: replaces the selected text of the focused field or appends to it,
        /// then ends the edit (Enter).
        /// </summary>
        public static void Type(string typed)
        {
            if (Focused is InputField f) { f.text = (SelectedAll ? "" : f.text) + typed; f.onEndEdit.Invoke(f.text); }
            else if (Focused is TMPro.TMP_InputField t) { t.text = (SelectedAll ? "" : t.text) + typed; t.onEndEdit.Invoke(t.text); }
            SelectedAll = false;
        }
    }
}

namespace TMPro
{
    using UnityEngine;
    using UnityEngine.Events;

    public class TMP_Text : UnityEngine.UI.Graphic
    {
        public string text = "";
        public float fontSize = 36;
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_InputField : UnityEngine.UI.Selectable
    {
        public class OnChangeEvent : UnityEvent<string> { }
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public OnChangeEvent onEndEdit = new OnChangeEvent();
        [SerializeField] string m_Text = "";

        public string text
        {
            get => m_Text;
            set { value = value ?? ""; if (m_Text == value) return; m_Text = value; onValueChanged.Invoke(value); }
        }

        public void ActivateInputField() { UnityEngine.UI.InputField.Focused = this; }
        internal override void Press() { ActivateInputField(); UnityEngine.UI.InputField.SelectedAll = true; }
    }
}

namespace UnityEngine.Networking
{
    /// <summary>The result servers are not rebuilt: a request keeps its url and fields, and Send ends with an error.</summary>
    public class UnityWebRequest
    {
        public static readonly List<UnityWebRequest> Sent = new List<UnityWebRequest>();

        public string url { get; private set; }
        public Dictionary<string, string> fields { get; private set; }
        public string error { get; private set; }

        /// <summary>
        /// This Post copies the form's fields into a dictionary and sends nothing. Unity's Post
        /// encodes the form as the request body in an upload handler.
        /// </summary>
        public static UnityWebRequest Post(string url, WWWForm form) => new UnityWebRequest { url = url, fields = new Dictionary<string, string>(form.fields) };

        /// <summary>
        /// Send never reaches the network here: every request gets this error and is recorded in
        /// Sent. Unity's Send transmits to url and sets error only when the request fails.
        /// </summary>
        public AsyncOperation Send()
        {
            error = "Cannot resolve destination host (no network in the stand-in)";
            lock (Sent) Sent.Add(this);
            return new AsyncOperation();
        }

        /// <summary>The stand-in holds nothing native to release.</summary>
        public void Dispose() { }
    }
}

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly Dictionary<string, string> fields = new Dictionary<string, string>();
        /// <summary>
        /// A repeated name overwrites the earlier value in this stub. Unity's WWWForm keeps every
        /// field added, duplicates included.
        /// </summary>
        public void AddField(string name, string value) { fields[name] = value; }
    }
}

// The scripts import these namespaces and use nothing from them.
namespace UnityEngine.Video { internal static class Namespace { } }
namespace UnityEngine.Rendering { internal static class Namespace { } }
