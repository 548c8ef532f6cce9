// Stand-in for the Unity player loop: message methods found by name, frames of 1/60 s, Start and
// Update, coroutines, Invoke, delayed Destroy, scene loading through the host's builders, physics
// contacts handed in by the host, application pause and quit. Errors thrown by the game's code are
// printed and the frame goes on, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DG.Tweening;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime, unscaledDeltaTime, time, unscaledTime;
        public static float timeScale = 1;
        public static int frameCount;
    }

    public static class Engine
    {
        /// <summary>
        /// Every frame lasts exactly this long, so Time.deltaTime is the same every frame (scaled
        /// by timeScale); in Unity it follows the real time each frame took.
        /// </summary>
        public const float FrameTime = 1 / 60f;
        public static bool quitRequested;
        public static string activeScene;

        internal static List<GameObject> objects = new List<GameObject>();
        internal static HashSet<KeyCode> keysHeld = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>();
        internal static AsyncOperation loading;
        internal static string loadNext;
        static int building;
        static Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static List<(MonoBehaviour owner, string name, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        static List<Coroutine> coroutines = new List<Coroutine>();
        static List<(Object target, float at)> destroys = new List<(Object, float)>();

        public static void AddScene(string name, Action build) { builders[name] = build; }

        /// <summary>Takes a built object tree out of the scene: it waits, without messages, to be instantiated.</summary>
        public static void MakePrefab(GameObject go)
        {
            go.prefab = true;
            objects.Remove(go);
            foreach (var child in go.transform.children) MakePrefab(child.gameObject);
        }

        /// <summary>Every object in the scene, active or not.</summary>
        public static List<GameObject> Objects { get { return objects.ToList(); } }

        static IEnumerable<GameObject> Roots { get { return objects.Where(o => o.transform.parent is null).ToList(); } }

        public static void Print(string line) { Console.WriteLine(line); }

        public static void Error(string message) { Print("[error] " + message); }

        static void Error(Exception e)
        {
            var site = e.TargetSite;
            Error(e.GetType().Name + ": " + e.Message + (site == null ? "" : " (in " + site.DeclaringType?.Name + "." + site.Name + ")"));
        }

        internal static void Register(GameObject go) { objects.Add(go); }

        static MethodInfo Find(Type type, string name, int argCount)
        {
            var key = (type, name, argCount);
            if (methods.TryGetValue(key, out var found)) return found;
            for (var t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                found = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argCount);
            return methods[key] = found;
        }

        /// <summary>Calls a message method by name, as Unity does; what it throws is printed.</summary>
        public static void Send(Component target, string name, params object[] args)
        {
            var m = Find(target.GetType(), name, args.Length);
            if (m == null) return;
            Guard(() => m.Invoke(target, args));
        }

        internal static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (TargetInvocationException e)
            {
                Error(e.InnerException);
            }
            catch (Exception e)
            {
                Error(e);
            }
        }

        internal static void Awaken(Component c)
        {
            if (building > 0 || c.gameObject.prefab || !(c is Behaviour b) || b.awoken) return;
            b.awoken = true;
            Send(b, "Awake");
            if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Send(b, "OnEnable");
        }

        static void Activate(GameObject go)
        {
            foreach (var c in go.components.ToList())
            {
                if (!(c is Behaviour b) || b.destroyed || !go.activeInHierarchy) continue;
                if (!b.awoken) Awaken(b);
                else if (b.enabled) Send(b, "OnEnable");
            }
            foreach (var child in go.transform.children.ToList())
                if (child.gameObject.active && go.activeInHierarchy) Activate(child.gameObject);
        }

        static void Deactivate(GameObject go)
        {
            foreach (var c in go.components.ToList())
            {
                if (!(c is Behaviour b) || !b.awoken) continue;
                if (b.enabled) Send(b, "OnDisable");
                StopAllCoroutines(b);
            }
            foreach (var child in go.transform.children.ToList())
                if (child.gameObject.active) Deactivate(child.gameObject);
        }

        internal static void ActiveChanged(GameObject go, bool was)
        {
            if (building > 0 || go.prefab || go.destroyed) return;
            bool now = go.activeInHierarchy;
            if (was == now) return;
            if (now) Activate(go);
            else Deactivate(go);
        }

        internal static void Collect<T>(GameObject go, List<T> found)
        {
            if (!go.active) return;
            found.AddRange(go.components.OfType<T>());
            foreach (var child in go.transform.children) Collect(child.gameObject, found);
        }

        internal static GameObject Copy(GameObject source, Dictionary<Object, Object> map, Transform parent)
        {
            building++;
            var go = new GameObject(source.name + (parent is null ? "(Clone)" : ""), source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            go.tag = source.tag;
            go.active = source.active;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (var c in source.components.Where(c => !(c is Transform)))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType());
                copy.gameObject = go;
                go.components.Add(copy);
                map[c] = copy;
            }
            if (parent != null) go.transform.SetParent(parent, false);
            foreach (var child in source.transform.children) Copy(child.gameObject, map, go.transform);
            if (parent is null)
                foreach (var pair in map.Where(p => p.Key is Component).ToList())
                    CopyFields((Component)pair.Key, (Component)pair.Value, map);
            building--;
            return go;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour b) ((Behaviour)to).on = b.on;
            // Only public instance fields are copied. Private fields stay at their defaults, even
            // with SerializeField, which Unity would copy. Arrays that are not Object arrays,
            // lists and other reference values are shared between the original and the clone
            // instead of being duplicated as Unity's Instantiate does. References inside a list
            // are not redirected to the clone's objects.
            foreach (var f in from.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                object value = f.GetValue(from);
                if (value is Object o && map.TryGetValue(o, out var mapped)) value = mapped;
                else if (value is Object[] array)
                {
                    var copy = (Object[])array.Clone();
                    for (int i = 0; i < copy.Length; i++)
                        if (copy[i] != null && map.TryGetValue(copy[i], out var m)) copy[i] = m;
                    value = copy;
                }
                f.SetValue(to, value);
            }
        }

        internal static void Added(GameObject go)
        {
            if (go.activeInHierarchy) Activate(go);
        }

        internal static void Destroy(Object target, float t)
        {
            destroys.Add((target, t > 0 ? Time.time + t : float.MinValue));
        }

        static void DestroyNow(Object target)
        {
            if (target.destroyed) return;
            if (target is GameObject go)
            {
                if (go.activeInHierarchy) Deactivate(go);
                foreach (var b in Subtree(go).SelectMany(o => o.components).OfType<Behaviour>().Where(b => b.awoken).ToList())
                    Send(b, "OnDestroy");
                foreach (var o in Subtree(go).ToList())
                {
                    o.destroyed = true;
                    o.components.ForEach(c => c.destroyed = true);
                    objects.Remove(o);
                }
                go.transform.parent?.children.Remove(go.transform);
            }
            else if (target is Component c && !(c is Transform))
            {
                if (c is Behaviour b && b.awoken)
                {
                    if (b.enabled && c.gameObject.activeInHierarchy) Send(b, "OnDisable");
                    Send(b, "OnDestroy");
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
        }

        static IEnumerable<GameObject> Subtree(GameObject go)
        {
            yield return go;
            foreach (var child in go.transform.children)
                foreach (var o in Subtree(child.gameObject)) yield return o;
        }

        internal static void Invoke(MonoBehaviour owner, string name, float time) { invokes.Add((owner, name, Time.time + time)); }

        internal static void CancelInvoke(MonoBehaviour owner, string name)
        {
            invokes.RemoveAll(i => i.owner == owner && (name == null || i.name == name));
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Error("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine };
            if (Step(co)) coroutines.Add(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine)
        {
            coroutines.RemoveAll(co => co.owner == owner && co.routine == routine);
        }

        internal static void StopAllCoroutines(Behaviour owner)
        {
            coroutines.RemoveAll(co => co.owner == owner);
        }

        static bool Step(Coroutine co)
        {
            bool more = false;
            Guard(() => more = co.routine.MoveNext());
            if (!more) return false;
            // Only WaitForSeconds delays the routine. Any other yielded value, including a
            // Coroutine or another IEnumerator, resumes it on the next frame. In Unity, yielding a
            // started coroutine waits until that coroutine finishes.
            co.resumeAt = co.routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
            co.frame = Time.frameCount;
            return true;
        }

        /// <summary>Runs one frame of 1/60 s.</summary>
        public static void Frame()
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = FrameTime;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.unscaledTime += FrameTime;

            var live = objects.ToList();
            foreach (var b in Behaviours(live).Where(b => !b.started).ToList())
            {
                if (!b.isActiveAndEnabled || b.destroyed) continue;
                b.started = true;
                Send(b, "Start");
            }
            foreach (var body in live.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Rigidbody2D>()).Where(r => r != null).ToList())
                body.Step(Time.deltaTime);
            // Each frame sends only Start and Update. No FixedUpdate or LateUpdate is ever called,
            // unlike Unity. Rigidbody2D bodies are stepped once per frame with the frame's
            // deltaTime rather than on a fixed physics timestep.
            foreach (var b in Behaviours(live).Where(b => b.started).ToList())
                if (b.isActiveAndEnabled && !b.destroyed) Send(b, "Update");

            foreach (var co in coroutines.ToList())
            {
                if (!coroutines.Contains(co)) continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) coroutines.Remove(co);
                else if (co.frame < Time.frameCount && Time.time >= co.resumeAt && !Step(co)) coroutines.Remove(co);
            }
            foreach (var call in invokes.Where(i => i.at <= Time.time).ToList())
            {
                if (!invokes.Remove(call) || call.owner.destroyed) continue;
                var m = Find(call.owner.GetType(), call.name, 0);
                if (m == null) Error("Trying to Invoke method: " + call.owner.GetType().Name + "." + call.name + " couldn't be called.");
                else Guard(() => m.Invoke(call.owner, null));
            }
            DOTween.Step(Time.deltaTime, Time.unscaledDeltaTime);

            if (loading != null && loading.allowSceneActivation)
            {
                loadNext = loading.scene;
                loading = null;
            }
            if (loadNext != null)
            {
                string name = loadNext;
                loadNext = null;
                Load(name);
            }
            foreach (var d in destroys.Where(d => d.at <= Time.time).ToList())
            {
                destroys.Remove(d);
                DestroyNow(d.target);
            }
            keysDown.Clear();
        }

        static IEnumerable<MonoBehaviour> Behaviours(List<GameObject> live)
        {
            return live.Where(o => !o.destroyed && o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>());
        }

        public static void Run(float seconds)
        {
            for (int i = 0, n = (int)Math.Round(seconds / FrameTime); i < n && !quitRequested; i++) Frame();
        }

        /// <summary>Destroys all but DontDestroyOnLoad objects, builds the scene, then wakes what was built.</summary>
        public static void Load(string name)
        {
            foreach (var go in Roots.Where(o => !o.keep)) DestroyNow(go);
            activeScene = name;
            int start = objects.Count;
            building++;
            try
            {
                builders[name]();
            }
            finally
            {
                building--;
            }
            foreach (var go in objects.Skip(start).Where(o => o.transform.parent is null).ToList()) Added(go);
        }

        /// <summary>A key pressed for one frame.</summary>
        public static void PressKey(KeyCode key)
        {
            keysDown.Add(key);
            keysHeld.Add(key);
            Frame();
            keysHeld.Remove(key);
        }

        /// <summary>The phone sends the app to the background (true) or brings it back (false).</summary>
        public static void ApplicationPause(bool paused) { Broadcast("OnApplicationPause", paused); }

        public static void ApplicationQuit()
        {
            Broadcast("OnApplicationQuit");
            PlayerPrefs.Save();
        }

        static void Broadcast(string message, params object[] args)
        {
            foreach (var b in Behaviours(objects.ToList()).Where(b => b.awoken).ToList())
                if (!b.destroyed) Send(b, message, args);
        }

        /// <summary>A physics contact: a is moved onto b, then both get the trigger or collision message.</summary>
        public static void Contact(GameObject a, GameObject b)
        {
            // Contacts exist only when the host calls this. Only the Enter messages are sent;
            // OnTriggerStay2D, OnTriggerExit2D and the collision Stay and Exit messages never
            // come, unlike Unity's physics.
            a.transform.position = b.transform.position;
            var ca = a.GetComponent<Collider2D>();
            var cb = b.GetComponent<Collider2D>();
            bool trigger = (ca != null && ca.isTrigger) || (cb != null && cb.isTrigger);
            foreach (var (self, other, own, hit) in new[] { (a, b, ca, cb), (b, a, cb, ca) })
                foreach (var mb in self.components.OfType<MonoBehaviour>().ToList())
                {
                    if (mb.destroyed || !self.activeInHierarchy) continue;
                    if (trigger) Send(mb, "OnTriggerEnter2D", hit);
                    else Send(mb, "OnCollisionEnter2D", new Collision2D(other, own, b.transform.position));
                }
        }
    }
}
