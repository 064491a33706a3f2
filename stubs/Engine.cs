// Stand-in for Unity: the engine's frame loop, its messages to scripts, and the screen. The host calls Frame and Show.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly HashSet<Object> destroyQueue = new HashSet<Object>();
        internal static readonly List<(MonoBehaviour owner, string method, double at)> invokes = new List<(MonoBehaviour, string, double)>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static List<GameObject> loading;
        internal static int building, frame;
        internal static double now;

        /// <summary>True once Application.Quit has been called.</summary>
        public static bool quit;

        /// <summary>The first GameObject of that name, active or not, as the inspector finds it.</summary>
        public static GameObject FindAny(string name) => objects.FirstOrDefault(o => o.name == name);

        internal static void Register(GameObject go)
        {
            objects.Add(go);
            loading?.Add(go);
        }

        /// <summary>Runs one frame: input, Start, physics, Update, Invoke and coroutines, LateUpdate, end of frame, destroys, scene load.</summary>
        public static void Frame()
        {
            frame++;
            now += Time.deltaTime;
            InputSystem.InputAction.Fire();
            foreach (var mb in Behaviours().Where(b => !b.started && Ready(b))) { mb.started = true; Send(mb, "Start"); }
            // Steps physics once per frame, whereas Unity runs FixedUpdate and physics at a fixed
            // timestep, zero or more times per frame.
            Physics.Step();
            foreach (var mb in Behaviours().Where(b => b.started && Ready(b))) Send(mb, "Update");
            foreach (var inv in invokes.Where(i => i.at <= now + 1e-9).ToArray())
            {
                invokes.Remove(inv);
                if (inv.owner != null) Call(inv.owner, FindMethod(inv.owner.GetType(), inv.method, 0));
            }
            foreach (var co in coroutines.Where(c => !c.endOfFrame && c.yieldFrame < frame && c.resumeAt <= now + 1e-9).ToArray()) Step(co);
            foreach (var mb in Behaviours().Where(b => b.started && Ready(b))) Send(mb, "LateUpdate");
            foreach (var co in coroutines.Where(c => c.endOfFrame).ToArray()) Step(co);
            DestroyDue();
            SceneManager.LoadPending();
        }

        /// <summary>A snapshot of the awake scripts; each is checked again as its turn comes, since an earlier one may switch it off.</summary>
        static IEnumerable<MonoBehaviour> Behaviours() => objects.SelectMany(o => o.components).OfType<MonoBehaviour>().Where(b => b.awoken).ToArray();

        static bool Ready(MonoBehaviour b) => b.enabled && b.gameObject.activeInHierarchy;

        internal static void DestroyDue()
        {
            foreach (var obj in destroyQueue.Where(o => o.destroyAt <= now + 1e-9).ToArray())
            {
                destroyQueue.Remove(obj);
                if (obj is GameObject go) DestroyTree(go);
                else if (obj is Component c && !c.destroyed)
                {
                    // No OnDestroy is sent here or by DestroyTree, whereas Unity calls OnDestroy
                    // on each destroyed script whose Awake has run.
                    if (c is Behaviour b && b.enabled && b.awoken && c.gameObject.activeInHierarchy) Send(b, "OnDisable");
                    c.gameObject.components.Remove(c);
                    c.destroyed = true;
                }
            }
        }

        internal static void DestroyTree(GameObject go)
        {
            if (go.destroyed) return;
            if (go.activeInHierarchy) ActiveChanged(go, false);
            foreach (var t in go.transform.children.ToArray()) DestroyTree(t.gameObject);
            go.transform.parent?.children.Remove(go.transform);
            go.destroyed = true;
            foreach (var c in go.components) c.destroyed = true;
            objects.Remove(go);
        }

        /// <summary>Builds a scene: Awake and OnEnable run once it is whole, in the order its objects were made.</summary>
        internal static void Build(Action builder)
        {
            loading = new List<GameObject>();
            building++;
            try { builder(); }
            finally { building--; }
            var made = loading;
            loading = null;
            foreach (var go in made.Where(o => o.activeInHierarchy))
                foreach (var c in go.components.ToArray()) Wake(c);
        }

        internal static void Wake(Component c)
        {
            if (!(c is Behaviour b) || !c.gameObject.activeInHierarchy) return;
            if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
            if (b.enabled && c.gameObject.activeInHierarchy) Send(b, "OnEnable");
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            foreach (var c in go.components.ToArray())
            {
                if (nowActive) Wake(c);
                else if (c is Behaviour b && b.awoken && b.enabled) Send(b, "OnDisable");
            }
            if (!nowActive) coroutines.RemoveAll(co => ReferenceEquals(co.owner.gameObject, go));
            foreach (var t in go.transform.children.ToArray())
                if (t.gameObject.active) ActiveChanged(t.gameObject, nowActive);
        }

        internal static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            building++;
            GameObject copy;
            try { copy = Copy(original, map); }
            finally { building--; }
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            // Only fields whose type is itself an Object are redirected to the copy's own objects,
            // so arrays and lists in a clone still point at the original's objects. Unity also
            // remaps references held in serialized arrays and lists.
            foreach (var c in map.Values.OfType<Component>())
                for (var t = c.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (typeof(Object).IsAssignableFrom(f.FieldType) && f.GetValue(c) is Object v && map.TryGetValue(v, out var mine))
                            f.SetValue(c, mine);
            if (copy.activeInHierarchy) ActiveChanged(copy, true);
            return copy;
        }

        static GameObject Copy(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name) { tag = src.tag, layer = src.layer, active = src.active };
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (var c in src.components.Where(c => !(c is Transform)))
            {
                var copy = c.CloneFor(go);
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (var child in src.transform.children)
                Copy(child.gameObject, map).transform.SetParent(go.transform, false);
            return go;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutine(Coroutine co) => coroutines.Remove(co);

        static void Step(Coroutine co)
        {
            if (!coroutines.Contains(co)) return;
            if (co.owner == null || !co.owner.gameObject.activeInHierarchy) { coroutines.Remove(co); return; }
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Report(e); more = false; }
            if (!more) { coroutines.Remove(co); return; }
            co.yieldFrame = frame;
            co.endOfFrame = co.routine.Current is WaitForEndOfFrame;
            co.resumeAt = co.routine.Current is WaitForSeconds w ? now + w.seconds : 0;
        }

        internal static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            if (methods.TryGetValue((type, name, parameters), out var found)) return found;
            for (var t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
            return methods[(type, name, parameters)] = found;
        }

        /// <summary>Sends a message to one script, if it has a method of that name; an exception is printed and the frame goes on.</summary>
        internal static void Send(Behaviour target, string message, params object[] args)
        {
            if (target is MonoBehaviour) Call(target, FindMethod(target.GetType(), message, args.Length), args);
        }

        internal static void Call(object target, MethodInfo m, params object[] args)
        {
            if (m == null) return;
            try { m.Invoke(target, args); }
            catch (TargetInvocationException e) { Report(e.InnerException); }
        }

        internal static void Report(Exception e) =>
            Console.WriteLine($"{e.GetType().Name}: {e.Message} (at {e.TargetSite?.DeclaringType?.Name}.{e.TargetSite?.Name})");

        /// <summary>Prints the screen: every active UI text, image fill and canvas group alpha, and each camera.</summary>
        public static void Show()
        {
            Console.WriteLine("[screen]");
            foreach (var go in objects.Where(o => o.activeInHierarchy))
                foreach (var c in go.components.OfType<Behaviour>().Where(b => b.enabled))
                {
                    string line = c switch
                    {
                        TMP_Text t => $"\"{t.text?.Replace("\n", "\\n")}\"",
                        Image i => $"fill {i.fillAmount:0.00}",
                        CanvasGroup g => $"alpha {g.alpha:0.##}",
                        Camera cam => $"camera at {cam.transform.position} facing {cam.transform.forward}",
                        _ => null,
                    };
                    if (line != null) Console.WriteLine($"  {go.name}: {line}");
                }
        }
    }
}
