// Engine stand-in (not the engine): the player loop that a host drives. It calls Awake, Start,
// FixedUpdate and Update, resumes coroutines, sends pointer events, applies Destroy at the end of
// the frame and switches scenes. An exception in one script's call is logged and the loop goes on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Action> endOfFrame = new List<Action>();
        static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        static readonly HashSet<Component> pointerInside = new HashSet<Component>();
        static readonly HashSet<MonoBehaviour> awoken = new HashSet<MonoBehaviour>();
        internal static string pendingScene;
        internal static Scene activeScene;
        internal static double clock;
        internal static int frame;
        static bool building;

        /// <summary>Set by Application.Quit; the host ends its loop.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>The host registers how each scene is built; the first one is build index 0.</summary>
        public static void RegisterScene(string name, Action build)
        {
            scenes.Add(new KeyValuePair<string, Action>(name, build));
        }

        /// <summary>Fills a [SerializeField] (or any) instance field, as a scene would.</summary>
        public static void SetField(object target, string field, object value)
        {
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (f != null) { f.SetValue(target, value); return; }
            }
            throw new MissingFieldException(target.GetType().Name, field);
        }

        /// <summary>A prefab is a template outside the scene: it gets no calls and Find does not see it.</summary>
        public static GameObject MakePrefab(GameObject go)
        {
            foreach (var o in Tree(go)) objects.Remove(o);
            return go;
        }

        /// <summary>Destroys every object, as the engine does on quit, so each live behaviour's OnDestroy runs.</summary>
        public static void TearDown()
        {
            foreach (var go in objects.Where(o => o.transform.parent == null).ToList()) DestroyNow(go);
        }

        /// <summary>Tears the scene down and forgets every object and scene: a fresh engine for the next run.</summary>
        public static void Reset()
        {
            TearDown();
            objects.Clear(); destroyQueue.Clear(); coroutines.Clear(); endOfFrame.Clear(); scenes.Clear();
            pointerInside.Clear(); awoken.Clear(); pendingScene = null; activeScene = default(Scene);
            clock = 0; frame = 0; QuitRequested = false; Input.Clear(); SceneManager.ClearHandlers();
        }

        /// <summary>Loads a scene at once (the host's start); scripts call SceneManager.LoadScene.</summary>
        public static void LoadScene(string name)
        {
            int index = scenes.FindIndex(s => s.Key == name);
            if (index < 0)
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            foreach (var go in objects.Where(o => o.transform.parent == null && !o.keepOnLoad).ToList()) DestroyNow(go);
            building = true;
            try { scenes[index].Value(); }
            finally { building = false; }
            activeScene = new Scene(name, index);
            foreach (var go in objects.Where(o => o.transform.parent == null).ToList()) AwakeTree(go);
            SceneManager.RaiseLoaded(activeScene);
        }

        /// <summary>Runs one frame of deltaTime seconds with the input the host has set.</summary>
        public static void Step(float deltaTime)
        {
            // Each Step runs FixedUpdate exactly once, with the frame's deltaTime, unlike Unity,
            // which runs it zero or more times per frame on a fixed timestep.
            frame++;
            Time.deltaTime = deltaTime;
            clock += deltaTime;
            foreach (var b in Behaviours().Where(b => !b.started).ToList())
            {
                if (!b.isActiveAndEnabled || b.destroyed) continue;
                b.started = true;
                if (Call(b, "Start") is IEnumerator routine) b.StartCoroutine(routine);
            }
            SendPointerEvents();
            // A behaviour made during this frame's Start pass gets its Start next frame, before its first Update.
            foreach (var b in Behaviours().ToList()) if (b.started && b.isActiveAndEnabled && !b.destroyed) Call(b, "FixedUpdate");
            foreach (var b in Behaviours().ToList()) if (b.started && b.isActiveAndEnabled && !b.destroyed) Call(b, "Update");
            foreach (var c in coroutines.ToList()) if (!c.endOfFrame && c.resumeFrame <= frame && c.waiting()) Advance(c);
            foreach (var c in coroutines.ToList()) if (c.endOfFrame) { c.endOfFrame = false; Advance(c); }
            coroutines.RemoveAll(c => c.done);
            var actions = endOfFrame.ToList();
            endOfFrame.Clear();
            foreach (var a in actions) a();
            foreach (var o in destroyQueue.ToList()) DestroyNow(o);
            destroyQueue.Clear();
            if (pendingScene != null)
            {
                var name = pendingScene;
                pendingScene = null;
                LoadScene(name);
            }
            Input.EndFrame();
        }

        static IEnumerable<MonoBehaviour> Behaviours()
            => objects.ToList().Where(o => !o.destroyed && o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>().ToList());

        internal static IEnumerable<GameObject> Tree(GameObject go)
        {
            yield return go;
            foreach (var child in go.transform.children.ToList())
                foreach (var o in Tree(child.gameObject)) yield return o;
        }

        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        static MethodInfo Method(Type type, string name)
        {
            var key = type.FullName + ":" + name;
            if (methods.TryGetValue(key, out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            return methods[key] = m;
        }

        internal static object Call(object target, string name, params object[] args)
        {
            var m = args.Length == 0 ? Method(target.GetType(), name)
                : target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null) return null;
            try { return m.Invoke(target, args.Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return null;
        }

        internal static void Send(GameObject go, string method)
        {
            foreach (var b in go.components.OfType<MonoBehaviour>().ToList()) Call(b, method);
        }

        internal static void Awake(MonoBehaviour b)
        {
            if (building || !awoken.Add(b)) return;
            Call(b, "Awake");
        }

        internal static void AwakeTree(GameObject go)
        {
            if (building || !objects.Contains(go)) return;
            foreach (var o in Tree(go).ToList())
                if (o.activeInHierarchy && !o.destroyed)
                    foreach (var b in o.components.OfType<MonoBehaviour>().ToList()) Awake(b);
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                foreach (var t in Tree(go).Reverse().ToList())
                {
                    foreach (var c in t.components.ToList()) DestroyComponent(c);
                    t.destroyed = true;
                    objects.Remove(t);
                }
                go.transform.SetParent(null, false);
            }
            else if (o is Component c)
            {
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
            else o.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour b && awoken.Remove(b)) Call(b, "OnDestroy");
            c.destroyed = true;
            pointerInside.Remove(c);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            var c = new Coroutine { owner = owner, methodName = name };
            c.stack.Push(routine);
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; return; }
                var top = c.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); c.done = true; return; }
                if (!moved)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) c.done = true;
                    continue;
                }
                c.resumeFrame = frame + 1;
                switch (top.Current)
                {
                    case IEnumerator nested:
                        c.stack.Push(nested);
                        continue;
                    case WaitForSeconds w:
                        var until = clock + w.seconds - 1e-6;
                        c.waiting = () => clock >= until;
                        return;
                    case WaitForEndOfFrame _:
                        c.endOfFrame = true;
                        return;
                    case Coroutine other:
                        c.waiting = () => other.done;
                        return;
                    // An AsyncOperation lands here and resumes next frame, like null, unlike
                    // Unity, which waits until the operation is done.
                    default:
                        c.waiting = () => true;
                        return;
                }
            }
        }

        /// <summary>Hidden when inactive or under a disabled Canvas.</summary>
        static bool Visible(GameObject go)
        {
            if (!go.activeInHierarchy) return false;
            for (var t = go.transform; t != null; t = t.parent)
            {
                var canvas = t.gameObject.GetComponent<Canvas>();
                if (canvas != null && !canvas.enabled) return false;
            }
            return true;
        }

        /// <summary>A UI element's area in screen pixels: canvases are laid out in pixels.</summary>
        internal static bool UnderPointer(GameObject go)
        {
            if (!(go.transform is RectTransform rt) || !Visible(go)) return false;
            var s = rt.lossyScale;
            var p = rt.position;
            var rect = new Rect(p.x - rt.sizeDelta.x * rt.pivot.x * s.x, p.y - rt.sizeDelta.y * rt.pivot.y * s.y,
                rt.sizeDelta.x * s.x, rt.sizeDelta.y * s.y);
            return rect.Contains(Input.mousePosition);
        }

        /// <summary>A collider's circle (half its scale) seen through the main camera.</summary>
        static bool ColliderUnderPointer(GameObject go)
        {
            var cam = Camera.main;
            if (cam == null || !go.activeInHierarchy) return false;
            var screen = cam.WorldToScreenPoint(go.transform.position);
            if (screen.z <= 0) return false;
            // Every collider is tested as this circle, unlike Unity, which raycasts against the
            // collider's real shape.
            var radius = go.transform.lossyScale.x / 2 * cam.PixelsPerUnit(screen.z);
            var d = (Vector2)screen - (Vector2)Input.mousePosition;
            return d.x * d.x + d.y * d.y <= radius * radius;
        }

        static void SendPointerEvents()
        {
            var data = new PointerEventData { position = Input.mousePosition };
            foreach (var go in objects.ToList())
            {
                if (go.destroyed) continue;
                foreach (var c in go.components.ToList())
                {
                    if (c is IPointerEnterHandler || c is IPointerExitHandler)
                    {
                        // Every visible element under the pointer gets enter and exit events, even
                        // one covered by others, unlike Unity's EventSystem, which sends them
                        // along the topmost raycast hit and its parents.
                        bool hit = UnderPointer(go) && (!(c is Behaviour b) || b.enabled);
                        if (hit && pointerInside.Add(c)) (c as IPointerEnterHandler)?.OnPointerEnter(data);
                        else if (!hit && pointerInside.Remove(c)) (c as IPointerExitHandler)?.OnPointerExit(data);
                    }
                    else if (c is Collider col)
                    {
                        bool hit = col.enabled && ColliderUnderPointer(go);
                        // Only OnMouseOver, sent each frame while hit, and OnMouseExit are sent;
                        // unlike Unity, OnMouseEnter, OnMouseDown and OnMouseUp never reach the
                        // object.
                        if (hit) { pointerInside.Add(c); Send(go, "OnMouseOver"); }
                        else if (pointerInside.Remove(c)) Send(go, "OnMouseExit");
                    }
                }
            }
            if (Input.GetMouseButtonDown(0))
            {
                // The press goes to the last object in tree order with an enabled, interactable
                // Selectable; an element above it without one does not block the press, unlike
                // Unity, where a raycast-target graphic on top takes the click.
                var top = objects.ToList().SelectMany(Tree).Distinct().LastOrDefault(o => !o.destroyed && UnderPointer(o)
                    && o.components.OfType<UI.Selectable>().Any(s => s.enabled && s.interactable));
                // The press comes on button down, whereas Unity's Button clicks when the pointer
                // is released over it.
                top?.GetComponent<UI.Selectable>().Press();
            }
        }

        /// <summary>Instantiate: the clone of a tree, with references inside it pointing to the clones.</summary>
        internal static T Clone<T>(T original, Vector3? position, Quaternion? rotation, Transform parent) where T : Object
        {
            var source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) return (T)(object)CloneValue(original, new Dictionary<object, object>());
            var map = new Dictionary<object, object>();
            var created = new List<GameObject>();
            foreach (var o in Tree(source))
            {
                var copy = (GameObject)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(GameObject));
                InitGameObject(copy, o);
                map[o] = copy;
                foreach (var c in o.components)
                {
                    var cc = (Component)Activator.CreateInstance(c.GetType());
                    cc.gameObject = copy;
                    copy.components.Add(cc);
                    map[c] = cc;
                }
                created.Add(copy);
            }
            foreach (var o in Tree(source))
            {
                var copy = (GameObject)map[o];
                if (o != source) copy.transform.SetParent(((GameObject)map[o.transform.parent.gameObject]).transform, false);
                foreach (var c in o.components) CopyFields(c, (Component)map[c], map);
            }
            var root = (GameObject)map[source];
            root.name = source.name + "(Clone)";
            if (parent != null) root.transform.SetParent(parent, false);
            if (position.HasValue) root.transform.position = position.Value;
            if (rotation.HasValue) root.transform.rotation = rotation.Value;
            objects.AddRange(created);
            AwakeTree(root);
            return (T)(original is GameObject ? (object)root : map[original]);
        }

        static void InitGameObject(GameObject copy, GameObject from)
        {
            foreach (var f in typeof(GameObject).GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public))
                if (f.FieldType == typeof(List<Component>)) f.SetValue(copy, new List<Component>());
            foreach (var f in typeof(Object).GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
                f.SetValue(copy, f.GetValue(from));
            copy.selfActive = from.selfActive;
            copy.tag = from.tag;
            copy.layer = from.layer;
        }

        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            bool engineType = from.GetType().Assembly == typeof(Engine).Assembly;
            for (var t = from.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly) continue;
                    if (!engineType && t.Assembly != typeof(Engine).Assembly && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    f.SetValue(to, CloneValue(f.GetValue(from), map));
                }
            }
        }

        static object CloneValue(object value, Dictionary<object, object> map)
        {
            if (value == null) return null;
            if (map.TryGetValue(value, out var mapped)) return mapped;
            if (value is Material m) return new Material(m);
            if (value is Events.UnityEventBase e) return e.Copy();
            if (value is IList list && value.GetType().IsGenericType && !(value is Array))
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list) copy.Add(CloneValue(item, map));
                return copy;
            }
            // Arrays and plain serializable objects come back as the same reference, so original
            // and clone share them, unlike Unity, which copies serialized arrays and such objects
            // for each instance.
            return value;
        }
    }
}
