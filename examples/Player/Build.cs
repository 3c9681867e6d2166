// The engine's part: small helpers that build scene objects the way the engine's scene files
// would, with blank placeholder art.
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Player
{
    /// <summary>
    /// Helpers that build one scene object each and return it, so a scene can be built in nested
    /// calls. Other files call them by bare name through a static import, and Get is an extension
    /// method so calls chain, as in UI(...).Get&lt;Button&gt;().
    /// </summary>
    public static class Build
    {
        public static GameObject Obj(string name, Transform parent = null, params Type[] components)
        {
            var go = new GameObject(name, components);
            // Passing false keeps the local transform as it is, so positions set later are in the
            // parent's space, not in world space.
            if (parent != null) go.transform.SetParent(parent, false);
            return go;
        }

        /// <summary>A UI element at (x, y) in its parent's pixels, w by h pixels.</summary>
        public static GameObject UI(string name, Transform parent, float x, float y, float w, float h, params Type[] components)
        {
            // RectTransform goes first so the object is created with a RectTransform and not a
            // plain Transform, which the cast below needs. For example, UI(..., typeof(Image))
            // builds {RectTransform, Image}.
            var types = new Type[components.Length + 1];
            types[0] = typeof(RectTransform);
            components.CopyTo(types, 1);
            var go = Obj(name, parent, types);
            go.transform.localPosition = new Vector3(x, y, 0);
            ((RectTransform)go.transform).sizeDelta = new Vector2(w, h);
            return go;
        }

        /// <summary>A canvas laid out in screen pixels, centred on the screen.</summary>
        public static Canvas Canvas(string name, bool enabled = true, Transform parent = null)
        {
            // For a 1920 by 1080 screen this puts the canvas at (960, 540) with size 1920 by 1080.
            var go = UI(name, parent, Screen.width / 2f, Screen.height / 2f, Screen.width, Screen.height, typeof(Canvas), typeof(CanvasScaler));
            // Under a parent the screen-centre offset would be wrong, so a nested canvas sits at
            // its parent's origin.
            if (parent != null) go.transform.localPosition = Vector3.zero;
            var canvas = go.GetComponent<Canvas>();
            canvas.enabled = enabled;
            return canvas;
        }

        public static T Add<T>(GameObject go) where T : Component => go.AddComponent<T>();

        public static T Get<T>(this GameObject go) => go.GetComponent<T>();

        /// <summary>
        /// Returns the same object so it can be deactivated inline, inside a field assignment.
        /// </summary>
        public static GameObject Inactive(GameObject go) { go.SetActive(false); return go; }

        /// <summary>
        /// Field names are strings, so the compiler does not check them against the target's
        /// fields.
        /// </summary>
        public static void Set(object target, string field, object value) { Engine.SetField(target, field, value); }

        public static Button Button(string name, Transform parent, float x, float y, Action onClick)
        {
            // Every button is 160 by 40 and carries an Image, an Animator and a ButtonAnimation
            // besides the Button.
            var button = UI(name, parent, x, y, 160, 40, typeof(Image), typeof(Button), typeof(Animator), typeof(ButtonAnimation)).Get<Button>();
            button.onClick.AddListener(() => onClick());
            // The label fills the button and shows the object's name.
            UI("Text", button.transform, 0, 0, 160, 40, typeof(TextMeshProUGUI)).Get<TMP_Text>().text = name;
            return button;
        }

        public static Text Text(string name, Transform parent, float x = 0, float y = 0)
            => UI(name, parent, x, y, 200, 40, typeof(Text)).Get<Text>();

        public static TMP_Text TMP(string name, Transform parent, float x = 0, float y = 0)
            => UI(name, parent, x, y, 200, 40, typeof(TextMeshProUGUI)).Get<TMP_Text>();

        public static Image Image(string name, Transform parent, float x = 0, float y = 0, float w = 100, float h = 100)
            => UI(name, parent, x, y, w, h, typeof(Image)).Get<Image>();

        public static Slider Slider(string name, Transform parent, float x, float y, float min = 0, float max = 1)
        {
            var slider = UI(name, parent, x, y, 200, 20, typeof(Slider)).Get<Slider>();
            slider.minValue = min;
            slider.maxValue = max;
            return slider;
        }

        public static AudioSource Sound(string name, Transform parent = null) => Obj(name, parent, typeof(AudioSource)).Get<AudioSource>();

        /// <summary>
        /// A square texture, 64 pixels on a side unless given.
        /// </summary>
        public static Texture2D Texture(int size = 64) => new Texture2D(size, size) { name = "placeholder" };

        /// <summary>
        /// The sprite covers the whole texture, with its pivot at the bottom-left corner.
        /// </summary>
        public static Sprite Sprite() { var t = Texture(); return UnityEngine.Sprite.Create(t, new Rect(0, 0, t.width, t.height), Vector2.zero); }

        /// <summary>A template object outside the scene.</summary>
        public static GameObject Prefab(GameObject go) => Engine.MakePrefab(go);

        /// <summary>
        /// A root object holding only a LineRenderer, turned into a template.
        /// </summary>
        public static GameObject LinePrefab(string name) => Prefab(Obj(name, null, typeof(LineRenderer)));
    }
}
