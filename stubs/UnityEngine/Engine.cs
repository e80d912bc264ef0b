// Stand-in for the Unity player loop: the scene's objects, life-cycle messages, coroutines, scene loads, Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static TextWriter Output = Console.Out;
        public static readonly List<string> Errors = new List<string>();
        public static string DataPath = Path.Combine(Directory.GetCurrentDirectory(), "save");
        public static string ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
        public static RuntimePlatform Platform = RuntimePlatform.LinuxPlayer;
        public static int ScreenWidth = 1136;
        public static int ScreenHeight = 640;
        public static float Dpi = 0;
        public static bool QuitRequested;

        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static List<GameObject> objects = new List<GameObject>();
        static List<Component> components = new List<Component>();
        static List<Component> pending = new List<Component>();
        static List<Object> destroyQueue = new List<Object>();
        static int building;
        static string pendingLoad;
        static bool pendingAdditive;

        internal static string loadedLevelName = string.Empty;
        internal static Vector3 mousePosition;
        internal static bool mouseHeld, mouseWasHeld;
        internal static int frameCount;
        static Collider pressedCollider;

        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        public static void RegisterResource(string path, Object asset)
        {
            resources[path] = asset;
        }

        public static Object FindResource(string path)
        {
            Object asset;
            return resources.TryGetValue(path, out asset) ? asset : null;
        }

        /// <summary>Marks a tree as a template outside the scene: no messages, not found, survives loads.</summary>
        public static GameObject MakePrefab(GameObject root)
        {
            foreach (Transform t in root.GetComponentsInChildren<Transform>(true))
            {
                t.gameObject.isAsset = true;
                objects.Remove(t.gameObject);
                foreach (Component c in t.gameObject.components)
                {
                    components.Remove(c);
                    pending.Remove(c);
                }
            }
            return root;
        }

        public static void SetMouse(Vector3 position, bool held)
        {
            mousePosition = position;
            mouseHeld = held;
        }

        /// <summary>Destroys everything, the kept objects too, and starts the clock again.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToList())
                DestroyNow(go);
            objects = new List<GameObject>();
            components = new List<Component>();
            pending = new List<Component>();
            destroyQueue = new List<Object>();
            resources.Clear();
            Errors.Clear();
            building = 0;
            pendingLoad = null;
            loadedLevelName = string.Empty;
            mouseHeld = mouseWasHeld = false;
            pressedCollider = null;
            frameCount = 0;
            Time.time = 0;
            Time.deltaTime = 0;
            Random.Restart();
            QuitRequested = false;
        }

        public static void LoadScene(string name)
        {
            Load(name, false);
        }

        internal static void RequestLoad(string name, bool additive)
        {
            pendingLoad = name;
            pendingAdditive = additive;
        }

        static void Load(string name, bool additive)
        {
            Action build;
            if (!scenes.TryGetValue(name, out build))
            {
                Debug.LogError("Level '" + name + "' couldn't be loaded because it is not added to the build settings.");
                return;
            }
            if (!additive)
            {
                foreach (GameObject go in objects.ToList())
                {
                    // Only root objects are destroyed here. Before each root goes, any descendant
                    // flagged to survive loads is detached to the root and kept. In Unity the keep
                    // flag works only on root objects, so a flagged child is destroyed along with
                    // its root.
                    if (go.destroyed || go.transform.parent != null || go.dontDestroyOnLoad)
                        continue;
                    foreach (Transform kept in go.GetComponentsInChildren<Transform>(true).Where(t => t.gameObject.dontDestroyOnLoad).ToList())
                        kept.parent = null;
                    DestroyNow(go);
                }
                loadedLevelName = name;
            }
            building++;
            try
            {
                build();
            }
            catch (Exception e)
            {
                Report(e);
            }
            EndBuild();
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        internal static IEnumerable<GameObject> LiveObjects()
        {
            return objects.Where(go => !go.destroyed && !go.isAsset).ToList();
        }

        internal static IEnumerable<Component> LiveComponents(Type type, bool includeInactive)
        {
            return components.Where(c => type.IsInstanceOfType(c) && !c.destroyed && !c.gameObject.isAsset
                && (includeInactive || c.gameObject.activeInHierarchy)).ToList();
        }

        internal static void ComponentAdded(Component c)
        {
            if (c.gameObject.isAsset)
                return;
            components.Add(c);
            if (building > 0)
                pending.Add(c);
            else if (c.gameObject.activeInHierarchy)
                Activate(c);
        }

        static void EndBuild()
        {
            if (--building > 0)
                return;
            List<Component> list = pending;
            pending = new List<Component>();
            foreach (Component c in list)
                if (!c.destroyed && !c.gameObject.isAsset && c.gameObject.activeInHierarchy)
                    Activate(c);
        }

        static void Activate(Component c)
        {
            if (!c.awoken)
            {
                c.awoken = true;
                Invoke(c, "Awake");
            }
            Behaviour b = c as Behaviour;
            if (b != null && b.enabled && !b.onEnableCalled && !c.destroyed && c.gameObject.activeInHierarchy)
            {
                b.onEnableCalled = true;
                Invoke(c, "OnEnable");
            }
        }

        static void Deactivate(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b != null && b.onEnableCalled)
            {
                b.onEnableCalled = false;
                Invoke(c, "OnDisable");
            }
        }

        internal static void ActivationChanged(GameObject go, bool wasActive)
        {
            if (go.isAsset || wasActive == go.activeInHierarchy)
                return;
            List<Component> list = go.GetComponentsInChildren(typeof(Component), true).ToList();
            if (go.activeInHierarchy)
            {
                if (building > 0)
                {
                    pending.AddRange(list);
                    return;
                }
                foreach (Component c in list)
                    if (!c.destroyed && c.gameObject.activeInHierarchy)
                        Activate(c);
            }
            else
            {
                foreach (Component c in list)
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null)
                        mb.StopAllCoroutines();
                    Deactivate(c);
                }
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!b.awoken || b.destroyed || !b.gameObject.activeInHierarchy)
                return;
            if (b.enabled)
                Activate(b);
            else
                Deactivate(b);
        }

        internal static void QueueDestroy(Object obj)
        {
            if (!destroyQueue.Contains(obj))
                destroyQueue.Add(obj);
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
                return;
            GameObject go = obj as GameObject;
            if (go == null)
            {
                Component c = obj as Component;
                if (c == null)
                {
                    obj.destroyed = true;
                    return;
                }
                if (c is Transform)
                {
                    DestroyNow(c.gameObject);
                    return;
                }
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
                return;
            }
            foreach (Transform child in go.transform.children.ToList())
                DestroyNow(child.gameObject);
            foreach (Component c in go.components.ToList())
                DestroyComponent(c);
            go.destroyed = true;
            go.transform.SetParentLocal(null);
            objects.Remove(go);
        }

        /// <summary>
        /// No OnDestroy message is sent here or anywhere else in this stub, so scripts only ever
        /// get OnDisable. Unity calls OnDestroy on a destroyed MonoBehaviour that had run Awake.
        /// </summary>
        static void DestroyComponent(Component c)
        {
            if (c.destroyed)
                return;
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
                mb.StopAllCoroutines();
            if (c.gameObject.activeInHierarchy)
                Deactivate(c);
            c.destroyed = true;
            components.Remove(c);
        }

        /// <summary>Runs one frame of dt seconds, in the order of the Unity player loop.</summary>
        public static void Step(float dt)
        {
            frameCount++;
            Time.deltaTime = dt;
            Time.time += dt;

            foreach (Component c in Running())
            {
                if (!c.started && IsLive(c))
                {
                    c.started = true;
                    object result = Call(c, "Start");
                    if (result is IEnumerator && c is MonoBehaviour)
                        ((MonoBehaviour)c).StartCoroutine((IEnumerator)result);
                }
            }
            // FixedUpdate runs exactly once per step, whatever dt is, while Unity runs it zero or
            // more times per frame to keep pace with its fixed timestep. OnGUI also runs once
            // here, where Unity calls it for each GUI event, at least one layout and one repaint
            // pass.
            Broadcast("FixedUpdate");
            SendMouseEvents();
            Broadcast("Update");
            RunCoroutines(false);
            Broadcast("LateUpdate");
            Broadcast("OnGUI");
            RunCoroutines(true);

            while (destroyQueue.Count > 0)
            {
                List<Object> list = destroyQueue;
                destroyQueue = new List<Object>();
                foreach (Object obj in list)
                    DestroyNow(obj);
            }
            if (pendingLoad != null && !QuitRequested)
            {
                string name = pendingLoad;
                pendingLoad = null;
                Load(name, pendingAdditive);
            }
            mouseWasHeld = mouseHeld;
        }

        static List<Component> Running()
        {
            return components.Where(c => c is Behaviour).ToList();
        }

        static bool IsLive(Component c)
        {
            return !c.destroyed && c.awoken && ((Behaviour)c).enabled && c.gameObject.activeInHierarchy;
        }

        static void Broadcast(string message)
        {
            foreach (Component c in Running())
                if (c.started && IsLive(c))
                    Call(c, message);
        }

        /// <summary>
        /// Only OnMouseUpAsButton is sent, and only when the press and the release both hit the
        /// same collider seen by the main camera. Unity also sends OnMouseDown, OnMouseUp,
        /// OnMouseEnter, OnMouseOver, OnMouseExit and OnMouseDrag, none of which this stub raises.
        /// </summary>
        static void SendMouseEvents()
        {
            bool down = mouseHeld && !mouseWasHeld, up = !mouseHeld && mouseWasHeld;
            if (!down && !up)
                return;
            Camera cam = Camera.main;
            Collider hitCollider = null;
            RaycastHit hit;
            if (cam != null && Physics.Raycast(cam.ScreenPointToRay(mousePosition), out hit, float.MaxValue, cam.cullingMask))
                hitCollider = hit.collider;
            if (down)
            {
                pressedCollider = hitCollider;
                return;
            }
            Collider pressed = pressedCollider;
            pressedCollider = null;
            if (pressed == null)
                return;
            if (pressed == hitCollider)
                pressed.gameObject.SendMessage("OnMouseUpAsButton", SendMessageOptions.DontRequireReceiver);
        }

        static void RunCoroutines(bool endOfFrame)
        {
            List<Coroutine> list = components.OfType<MonoBehaviour>().SelectMany(m => m.coroutines).ToList();
            foreach (Coroutine co in list)
            {
                if (co.done || co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
                    continue;
                object wait = co.waitFor;
                bool ready;
                if (wait is WaitForEndOfFrame)
                    ready = endOfFrame;
                else if (endOfFrame || co.yieldFrame >= frameCount)
                    ready = false;
                else if (wait is WaitForSeconds)
                    ready = Time.time >= co.resumeTime;
                else if (wait is Coroutine)
                    ready = ((Coroutine)wait).done;
                else if (wait is WWW)
                    ready = ((WWW)wait).isDone;
                else
                    ready = true;
                if (ready)
                    Advance(co);
            }
        }

        internal static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Report(e);
                    more = false;
                    co.stack.Clear();
                    co.stack.Push(top);
                }
                if (co.done)
                    return;
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0)
                        Finish(co);
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator)
                {
                    co.stack.Push((IEnumerator)current);
                    continue;
                }
                co.waitFor = current;
                co.yieldFrame = frameCount;
                if (current is WaitForSeconds)
                    co.resumeTime = Time.time + ((WaitForSeconds)current).seconds;
                return;
            }
        }

        internal static void Finish(Coroutine co)
        {
            co.done = true;
            co.owner.coroutines.Remove(co);
        }

        /// <summary>Calls a message method by name, public or not; true when the component had it.</summary>
        internal static bool Invoke(Component c, string name)
        {
            MethodInfo m = Find(c.GetType(), name);
            if (m == null)
                return false;
            try
            {
                object result = m.Invoke(c, null);
                if (result is IEnumerator && c is MonoBehaviour)
                    ((MonoBehaviour)c).StartCoroutine((IEnumerator)result);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
            }
            return true;
        }

        static object Call(Component c, string name)
        {
            MethodInfo m = Find(c.GetType(), name);
            if (m == null)
                return null;
            try
            {
                return m.Invoke(c, null);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
                return null;
            }
        }

        /// <summary>
        /// Only parameterless, non-generic methods are found, so a message method that takes an
        /// argument is never called. Unity's SendMessage can also call a method with one parameter.
        /// </summary>
        static MethodInfo Find(Type type, string name)
        {
            MethodInfo found;
            if (methods.TryGetValue((type, name), out found))
                return found;
            for (Type t = type; t != null && t != typeof(Component) && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == 0 && !m.IsGenericMethodDefinition);
            methods[(type, name)] = found;
            return found;
        }

        internal static void Report(Exception e)
        {
            string text = "Exception: " + e.GetType().Name + ": " + e.Message + Environment.NewLine + e.StackTrace;
            Errors.Add(text);
            Output.WriteLine(text);
        }

        /// <summary>Instantiate: a whole tree with its components and their fields, references inside the tree remapped.</summary>
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            // Anything other than a game object, a component or a material comes back as the same
            // instance. Unity's Instantiate copies any Object, including ScriptableObject assets.
            if (source == null)
                return original is Material ? new Material((Material)original) : original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<Component> pairs = new List<Component>();
            building++;
            GameObject copy = CloneTree(source, null, map, pairs);
            copy.name = source.name + "(Clone)";
            if (position.HasValue)
                copy.transform.position = position.Value;
            if (rotation.HasValue)
                copy.transform.rotation = rotation.Value;
            foreach (Component c in pairs)
                CopyFields(c, (Component)map[c], map);
            EndBuild();
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map, List<Component> pairs)
        {
            GameObject go = new GameObject(source.name);
            go.layer = source.layer;
            go.tag = source.tag;
            go.SetActiveSilently(source.activeSelf);
            go.transform.SetParentLocal(parent);
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.components.Skip(1))
            {
                if (c.destroyed)
                    continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObject = go;
                if (c is Behaviour)
                    ((Behaviour)copy).enabled = ((Behaviour)c).enabled;
                go.components.Add(copy);
                map[c] = copy;
                pairs.Add(c);
            }
            foreach (Transform child in source.transform.children)
                CloneTree(child.gameObject, go.transform, map, pairs);
            foreach (Component c in go.components.Skip(1))
                ComponentAdded(c);
            return go;
        }

        static void CopyFields(Component source, Component target, Dictionary<Object, Object> map)
        {
            for (Type t = source.GetType(); t != typeof(Behaviour) && t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                bool nativeType = t.Assembly == typeof(Engine).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType))
                        continue;
                    if (!nativeType && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)
                        continue;
                    f.SetValue(target, Remap(f.GetValue(source), map));
                }
            }
        }

        /// <summary>
        /// A field holding an instance of a plain class, or a dictionary, keeps the same reference,
        /// so the clone shares it with the original. Unity serializes and deep-copies fields of
        /// Serializable classes and does not copy dictionaries at all.
        /// </summary>
        static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object obj = value as Object;
            if (!ReferenceEquals(obj, null))
            {
                Object mapped;
                return map.TryGetValue(obj, out mapped) ? mapped : value;
            }
            Array array = value as Array;
            if (array != null)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    copy.SetValue(Remap(array.GetValue(i), map), i);
                return copy;
            }
            IList list = value as IList;
            if (list != null && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                    copy.Add(Remap(item, map));
                return copy;
            }
            return value;
        }
    }
}
