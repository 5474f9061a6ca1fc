// The host side of the engine stand-in: what Unity's player loop does for the game's scripts.
// It wakes components, sends messages found by name, runs frames with fixed steps, coroutines,
// Invoke timers, the vendor stand-ins' timers and delayed destroys, loads scenes, clones objects
// and fills serialized fields.
// player/ and tests/ drive it. Written for this project; it is not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static partial class Host
    {
        private const BindingFlags InstanceMembers = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private static readonly List<GameObject> _objects = new List<GameObject>();
        private static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        private static readonly List<(MonoBehaviour owner, string method, float time)> _invokes = new List<(MonoBehaviour, string, float)>();
        private static readonly List<(Object target, float time)> _destroys = new List<(Object, float)>();
        private static readonly List<(float time, Action action)> _afters = new List<(float, Action)>();
        private static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();
        private static int _building, _frame, _fixedStep;
        private static float _fixedAccumulator;
        private static bool _inFrame, _quitRequested;
        private static string _pendingScene;
        private static Collider2D _mouseOver;

        /// <summary>The builders of the scenes by name: what a scene file would hold.</summary>
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();

        /// <summary>The assets Resources.LoadAll finds.</summary>
        public static readonly List<Object> Resources = new List<Object>();

        /// <summary>Exceptions the engine caught and logged while running messages, as Unity does.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        /// <summary>Where Debug writes; null keeps it quiet.</summary>
        public static System.IO.TextWriter Log;

        /// <summary>Length of one frame when the host waits.</summary>
        public static float FrameTime = 1f / 30f;

        public static string ActiveSceneName { get; private set; } = "";
        public static bool HasQuit { get; private set; }

        /// <summary>Destroys everything, scenes kept across loads too, and clears time and input.</summary>
        public static void Reset()
        {
            foreach (var go in _objects.ToList()) DestroyNow(go);
            _objects.Clear();
            _coroutines.Clear();
            _invokes.Clear();
            _destroys.Clear();
            _afters.Clear();
            Errors.Clear();
            Resources.Clear();
            Scenes.Clear();
            _pendingScene = null;
            _quitRequested = HasQuit = false;
            _fixedAccumulator = 0;
            _mouseOver = null;
            ActiveSceneName = "";
            Time.Reset();
            Input.Clear();
            Physics2D.Reset();
            GoogleMobileAds.Api.MobileAds.Reset();
            Application.systemLanguage = SystemLanguage.English;
        }

        // ---- serialized values ----

        /// <summary>
        /// Sets a serialized field by name, as the inspector would have saved it; it saves no other.
        /// </summary>
        public static T Set<T>(this T target, string field, object value)
        {
            var f = FindField(target.GetType(), field) ?? throw new ArgumentException($"{target.GetType().Name} has no field {field}");
            // Unlike Unity, this counts any public or [SerializeField] field as saved whatever its
            // type, so it accepts a field of a type Unity never saves, such as a Dictionary or an
            // interface.
            if (!IsSerialized(f)) throw new ArgumentException($"{target.GetType().Name}.{field} is not serialized");
            f.SetValue(target, value);
            return target;
        }

        /// <summary>Creates an asset of type T as its asset file would load: values set, then awake.</summary>
        public static T Asset<T>(string name, Action<T> values = null) where T : ScriptableObject
        {
            var asset = (T)NewObject(typeof(T));
            asset.name = name;
            values?.Invoke(asset);
            SendMessage(asset, "Awake");
            SendMessage(asset, "OnEnable");
            return asset;
        }

        /// <summary>A prefab: an object that lives as an asset and never gets messages.</summary>
        public static GameObject Prefab(string name)
        {
            var go = new GameObject(name);
            go._asset = true;
            return go;
        }

        /// <summary>Runs a scene builder: no messages while it builds, then everything wakes.</summary>
        public static void Build(Action build)
        {
            _building++;
            try
            {
                build();
            }
            finally
            {
                _building--;
            }
            if (_building == 0)
            {
                foreach (var go in _objects.ToList()) Wake(go, false);
            }
        }

        private static FieldInfo FindField(Type type, string name)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                var f = t.GetField(name, InstanceMembers);
                if (f != null) return f;
            }
            return null;
        }

        private static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(InstanceMembers))
                {
                    if (IsSerialized(f)) yield return f;
                }
            }
        }

        private static bool IsSerialized(FieldInfo f) =>
            !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), false));

        private static bool IsSerializableClass(Type t) =>
            t.IsClass && !t.IsAbstract && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
            && t != typeof(string) && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly
            && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;

        private static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        /// <summary>Gives every null serialized array, List and [Serializable] class an empty instance.</summary>
        internal static void FillSerialized(object obj, int depth = 0)
        {
            // Nesting stops after eight levels of [Serializable] classes. Unity's serializer goes
            // to ten levels before it warns and stops.
            if (depth > 7) return;
            foreach (var f in SerializedFields(obj.GetType()))
            {
                var value = f.GetValue(obj);
                var ft = f.FieldType;
                if (value == null)
                {
                    if (ft.IsArray) value = Array.CreateInstance(ft.GetElementType(), 0);
                    else if (IsList(ft) || IsSerializableClass(ft)) value = Activator.CreateInstance(ft, true);
                    else continue;
                    f.SetValue(obj, value);
                }
                if (IsSerializableClass(ft)) FillSerialized(value, depth + 1);
            }
        }

        internal static object NewObject(Type type)
        {
            var obj = Activator.CreateInstance(type, true);
            FillSerialized(obj);
            return obj;
        }

        private static object CopyValue(object value, Dictionary<object, object> map)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out var mapped) ? mapped : o;
                case Array a:
                    var array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) array.SetValue(CopyValue(a.GetValue(i), map), i);
                    return array;
                case IList l when IsList(value.GetType()):
                    var list = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in l) list.Add(CopyValue(item, map));
                    return list;
            }
            // A persistent call on an object of the cloned hierarchy calls the copy, as in Unity.
            if (value is Delegate d && d.Target is Object target && map.TryGetValue(target, out var copied)) return Delegate.CreateDelegate(d.GetType(), copied, d.Method);
            // A saved field whose type Unity cannot serialize, such as a Dictionary, is shared by
            // reference between original and clone here. In Unity the clone would keep that
            // field's initializer value instead.
            if (!IsSerializableClass(value.GetType())) return value;
            var copy = Activator.CreateInstance(value.GetType(), true);
            CopyFields(value, copy, map);
            return copy;
        }

        private static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            foreach (var f in SerializedFields(source.GetType())) f.SetValue(target, CopyValue(f.GetValue(source), map));
        }

        // ---- objects ----

        internal static void Register(GameObject go) => _objects.Add(go);

        internal static Component NewComponent(GameObject go, Type type)
        {
            var c = (Component)NewObject(type);
            c._gameObject = go;
            return c;
        }

        private static bool IsAsset(GameObject go) => go.transform.root.gameObject._asset;

        private static bool Quiet(GameObject go) => _building > 0 || IsAsset(go);

        internal static void WakeNew(Component c)
        {
            if (!Quiet(c.gameObject) && c.gameObject.activeInHierarchy) WakeComponent(c);
        }

        private static void WakeComponent(Component c)
        {
            if (!c._awoken)
            {
                c._awoken = true;
                SendMessage(c, "Awake");
            }
            if (c is Behaviour b && b.enabled && !c._enabledCalled && !c._destroyed && c.gameObject.activeInHierarchy)
            {
                c._enabledCalled = true;
                SendMessage(c, "OnEnable");
            }
        }

        private static void Wake(GameObject go, bool children)
        {
            if (go._destroyed || IsAsset(go) || !go.activeInHierarchy) return;
            foreach (var c in go._components.ToList()) WakeComponent(c);
            if (children)
            {
                foreach (Transform child in go.transform) Wake(child.gameObject, true);
            }
        }

        internal static void ActivationChanged(GameObject go)
        {
            if (Quiet(go)) return;
            if (go.activeInHierarchy)
            {
                Wake(go, true);
                return;
            }
            foreach (var c in go.GetComponentsInChildren<Component>(true))
            {
                if (c._enabledCalled)
                {
                    c._enabledCalled = false;
                    SendMessage(c, "OnDisable");
                }
                if (c is MonoBehaviour m) StopCoroutines(m);
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b._gameObject == null || Quiet(b.gameObject) || !b._awoken || !b.gameObject.activeInHierarchy) return;
            if (b.enabled) WakeComponent(b);
            else if (b._enabledCalled)
            {
                b._enabledCalled = false;
                SendMessage(b, "OnDisable");
            }
        }

        /// <summary>Live components of the running scenes, in creation order.</summary>
        public static IEnumerable<Component> LiveComponents() =>
            _objects.Where(go => !go._destroyed && !IsAsset(go)).SelectMany(go => go._components.ToList()).Where(c => !c._destroyed);

        /// <summary>Root objects of the running scenes (including those kept across loads), in order.</summary>
        public static IEnumerable<GameObject> Roots() =>
            _objects.Where(go => !go._destroyed && !IsAsset(go) && go.transform.parent == null);

        /// <summary>Finds a live, active object by name.</summary>
        public static GameObject Find(string name) =>
            _objects.FirstOrDefault(go => !go._destroyed && !IsAsset(go) && go.activeInHierarchy && go.name == name);

        internal static Object Clone(Object original, Transform parent)
        {
            if (original is ScriptableObject so)
            {
                var asset = (ScriptableObject)NewObject(so.GetType());
                CopyFields(so, asset, new Dictionary<object, object>());
                asset.name = so.name + "(Clone)";
                SendMessage(asset, "Awake");
                SendMessage(asset, "OnEnable");
                return asset;
            }
            var source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root;
            _building++;
            try
            {
                root = CloneTree(source, map);
                foreach (var pair in map.ToList())
                {
                    if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map);
                }
                root.name = source.name + "(Clone)";
                root.transform.SetParent(parent, false);
            }
            finally
            {
                _building--;
            }
            if (_building == 0) Wake(root, true);
            return (Object)map[original];
        }

        private static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            var go = new GameObject(source.name, source.transform.GetType())
            {
                tag = source.tag,
                layer = source.layer,
                hideFlags = source.hideFlags,
                _activeSelf = source._activeSelf,
            };
            go.transform.CopyFrom(source.transform);
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (var c in source._components.Skip(1).Where(c => !c._destroyed))
            {
                var copy = NewComponent(go, c.GetType());
                go._components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform)
            {
                CloneTree(child.gameObject, map).transform.SetParent(go.transform, false);
            }
            return go;
        }

        internal static void ReplaceTransform(GameObject go)
        {
            var old = go.transform;
            var rect = (RectTransform)NewComponent(go, typeof(RectTransform));
            rect.CopyFrom(old);
            rect._parent = old._parent;
            if (old._parent != null) old._parent._children[old._parent._children.IndexOf(old)] = rect;
            foreach (var child in old._children)
            {
                child._parent = rect;
                rect._children.Add(child);
            }
            go._components[0] = rect;
            old._destroyed = true;
        }

        internal static void ScheduleDestroy(Object target, float delay)
        {
            if (_destroys.Any(d => ReferenceEquals(d.target, target))) return;
            _destroys.Add((target, Time.time + delay));
        }

        private static void DestroyNow(Object target)
        {
            if (target._destroyed) return;
            switch (target)
            {
                case GameObject go:
                    foreach (Transform child in go.transform) DestroyNow(child.gameObject);
                    foreach (var c in go._components.ToList()) DestroyComponent(c);
                    go.transform.SetParent(null, false);
                    go._destroyed = true;
                    _objects.Remove(go);
                    break;
                case Transform t:
                    DestroyNow(t.gameObject);
                    break;
                case Component c:
                    DestroyComponent(c);
                    c.gameObject._components.Remove(c);
                    break;
                default:
                    SendMessage(target, "OnDisable");
                    SendMessage(target, "OnDestroy");
                    target._destroyed = true;
                    break;
            }
        }

        private static void DestroyComponent(Component c)
        {
            if (c._enabledCalled)
            {
                c._enabledCalled = false;
                SendMessage(c, "OnDisable");
            }
            if (c._awoken) SendMessage(c, "OnDestroy");
            if (c is MonoBehaviour m)
            {
                StopCoroutines(m);
                CancelInvoke(m);
            }
            c._destroyed = true;
        }

        // ---- messages ----

        private static MethodInfo FindMethod(Type type, string name, int args)
        {
            if (_methods.TryGetValue((type, name + args), out var cached)) return cached;
            MethodInfo found = null;
            for (var t = type; t != null && found == null; t = t.BaseType)
            {
                found = t.GetMethods(InstanceMembers).FirstOrDefault(m => m.Name == name && !m.IsGenericMethod && m.GetParameters().Length == args)
                    ?? t.GetMethods(InstanceMembers).FirstOrDefault(m => m.Name == name && !m.IsGenericMethod && m.GetParameters().Length == 0);
            }
            return _methods[(type, name + args)] = found;
        }

        /// <summary>Calls the named message if the object's class or a base class has it; errors are logged.</summary>
        public static void SendMessage(object target, string name, params object[] args)
        {
            var m = FindMethod(target.GetType(), name, args.Length);
            if (m == null) return;
            Catch(() => m.Invoke(target, m.GetParameters().Length == 0 ? null : args));
        }

        /// <summary>Runs a call as the engine runs game code: an exception is logged, not thrown.</summary>
        public static void Catch(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e is TargetInvocationException t && t.InnerException != null ? t.InnerException : e);
            }
        }

        private static void Broadcast(string message, params object[] args)
        {
            foreach (var c in LiveComponents().ToList())
            {
                if (c._destroyed || !c._awoken || !(c is Behaviour b) || !b.enabled || !c.gameObject.activeInHierarchy) continue;
                if (message == "Start")
                {
                    if (c._started) continue;
                    c._started = true;
                }
                else if (!c._started && !message.StartsWith("OnApplication")) continue;
                SendMessage(c, message, args);
            }
        }

        /// <summary>Sends OnApplicationPause to every live script.</summary>
        public static void Pause(bool paused) => Broadcast("OnApplicationPause", paused);

        // ---- coroutines and invokes ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { _owner = owner };
            co._stack.Push(routine);
            _coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutine(Coroutine co)
        {
            if (co == null) return;
            co._done = true;
            _coroutines.Remove(co);
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var co in _coroutines.Where(c => c._owner == (object)owner).ToList()) StopCoroutine(co);
        }

        private static void Advance(Coroutine co)
        {
            while (!co._done && co._stack.Count > 0)
            {
                var top = co._stack.Peek();
                bool more = false;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    co._stack.Clear();
                }
                if (!more)
                {
                    if (co._stack.Count > 0) co._stack.Pop();
                    continue;
                }
                if (top.Current is IEnumerator nested)
                {
                    co._stack.Push(nested);
                    continue;
                }
                co._waitFor = top.Current;
                co._frame = _frame;
                co._fixedStep = _fixedStep;
                if (top.Current is WaitForSeconds w) co._resumeAt = Time.time + w._seconds;
                return;
            }
            StopCoroutine(co);
        }

        private static void ResumeCoroutines(bool fixedStep)
        {
            foreach (var co in _coroutines.ToList())
            {
                if (co._done) continue;
                // Any yield not handled below waits until the next frame. That includes
                // WaitForEndOfFrame, which Unity resumes late in the same frame.
                bool ready = co._waitFor switch
                {
                    WaitForFixedUpdate _ => fixedStep && co._fixedStep < _fixedStep,
                    WaitForSeconds _ => !fixedStep && co._frame < _frame && Time.time >= co._resumeAt,
                    Coroutine other => !fixedStep && other._done,
                    _ => !fixedStep && co._frame < _frame,
                };
                if (ready) Advance(co);
            }
        }

        internal static void Invoke(MonoBehaviour owner, string method, float delay) => _invokes.Add((owner, method, Time.time + delay));

        internal static void CancelInvoke(MonoBehaviour owner) => _invokes.RemoveAll(i => i.owner == (object)owner);

        /// <summary>For the vendor stand-ins: runs an action once this much real time has passed.</summary>
        internal static void After(float seconds, Action action) => _afters.Add((Time.realtimeSinceStartup + seconds, action));

        // ---- frames and scenes ----

        /// <summary>Loads a scene now (the first scene, or a test's start); otherwise use SceneManager.</summary>
        public static void LoadScene(string name)
        {
            if (!Scenes.TryGetValue(name, out var build))
            {
                Debug.LogError($"Scene '{name}' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            // sceneUnloaded is raised here before the old roots get OnDisable and OnDestroy. In
            // Unity the event comes after the old scene's objects are destroyed.
            if (ActiveSceneName != "") SceneManagement.SceneManager.RaiseUnloaded(new SceneManagement.Scene(ActiveSceneName));
            foreach (var root in Roots().Where(go => !go._keep).ToList()) DestroyNow(root);
            ActiveSceneName = name;
            Build(build);
            SceneManagement.SceneManager.RaiseLoaded(new SceneManagement.Scene(name));
        }

        internal static void RequestScene(string name)
        {
            if (_inFrame) _pendingScene = name;
            else LoadScene(name);
        }

        internal static void RequestQuit()
        {
            _quitRequested = true;
            if (!_inFrame) Quit();
        }

        private static void Quit()
        {
            if (HasQuit) return;
            HasQuit = true;
            Broadcast("OnApplicationQuit");
        }

        /// <summary>Runs frames for the given game time (at least one frame).</summary>
        public static void Wait(float seconds)
        {
            var frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
            for (int i = 0; i < frames && !HasQuit; i++) Frame(FrameTime);
        }

        /// <summary>One frame of Unity's player loop.</summary>
        public static void Frame(float dt)
        {
            _inFrame = true;
            try
            {
                _frame++;
                Time.BeginFrame(dt);
                var frameDelta = Time.deltaTime;
                _fixedAccumulator += frameDelta;
                while (_fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
                {
                    _fixedAccumulator -= Time.fixedDeltaTime;
                    Time.SetDelta(Time.fixedDeltaTime);
                    // Broadcast skips scripts that have not yet had Start, and Start is sent only
                    // after this loop. A script created or enabled this frame gets its first
                    // FixedUpdate on the next frame, whereas Unity calls Start ahead of that
                    // frame's FixedUpdate.
                    Broadcast("FixedUpdate");
                    Physics2D.Step(Time.fixedDeltaTime);
                    _fixedStep++;
                    ResumeCoroutines(true);
                }
                Time.SetDelta(frameDelta);
                MouseMessages();
                Broadcast("Start");
                Broadcast("Update");
                ResumeCoroutines(false);
                foreach (var after in _afters.Where(a => a.time <= Time.realtimeSinceStartup).ToList())
                {
                    _afters.Remove(after);
                    Catch(after.action);
                }
                foreach (var call in _invokes.Where(i => i.time <= Time.time).ToList())
                {
                    _invokes.Remove(call);
                    if (call.owner) SendMessage(call.owner, call.method);
                }
                Broadcast("LateUpdate");
                foreach (var d in _destroys.Where(d => d.time <= Time.time).ToList())
                {
                    _destroys.Remove(d);
                    DestroyNow(d.target);
                }
            }
            finally
            {
                _inFrame = false;
                Input.EndFrame();
            }
            if (_pendingScene != null)
            {
                var scene = _pendingScene;
                _pendingScene = null;
                LoadScene(scene);
            }
            if (_quitRequested) Quit();
        }

        private static void MouseMessages()
        {
            var world = Camera.main ? (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition) : Vector2.zero;
            // A trigger (such as a dragged sponge) does not take the pointer from what lies under it.
            var over = Physics2D.OverlapPointAll(world).LastOrDefault(c => !c.isTrigger);
            if (_mouseOver && _mouseOver != over) SendMessage(_mouseOver.gameObject.GetComponents<MonoBehaviour>(), "OnMouseExit");
            _mouseOver = over;
            if (!over) return;
            // Only OnMouseExit, OnMouseOver and OnMouseUp are sent by this stub. OnMouseEnter,
            // OnMouseDown, OnMouseDrag and OnMouseUpAsButton, which Unity also sends, never
            // arrive.
            SendMessage(over.gameObject.GetComponents<MonoBehaviour>(), "OnMouseOver");
            // OnMouseUp goes to whatever collider is under the pointer on release. Unity sends it
            // to the collider the press began on, even if the pointer has left it.
            if (Input.GetMouseButtonUp(0)) SendMessage(over.gameObject.GetComponents<MonoBehaviour>(), "OnMouseUp");
        }

        private static void SendMessage(MonoBehaviour[] targets, string name)
        {
            foreach (var t in targets.Where(t => t.isActiveAndEnabled)) SendMessage(t, name);
        }
    }
}
