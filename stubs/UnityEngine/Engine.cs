// The stand-in engine's own loop, not an engine class: a host builds a scene out of GameObjects,
// then steps it here one fixed step of 0.02 s at a time, and clears it between runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Invocation
        {
            public MonoBehaviour b;
            public string method;
            public double due;
            public float rate;
        }

        internal class Routine
        {
            public MonoBehaviour b;
            public IEnumerator e;
            public double due;
        }

        // The host's builder for each level, run when LoadLevelAsync activates it.
        public static Dictionary<int, Action> levels = new Dictionary<int, Action>();

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Invocation> invokes = new List<Invocation>();
        internal static List<Routine> routines = new List<Routine>();
        internal static List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
        internal static AsyncOperation loading;
        internal static long steps;
        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
        static Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        // Keeps g and its children out of the scene: it is only copied by Instantiate.
        public static GameObject MakePrefab(GameObject g)
        {
            g.prefab = true;
            return g;
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / Time.fixedDeltaTime); i++) Step();
        }

        public static void Step()
        {
            List<MonoBehaviour> live = Live<MonoBehaviour>();
            foreach (MonoBehaviour b in live) Awake(b);
            foreach (MonoBehaviour b in live)
            {
                if (!b.started && b.enabled && !b.destroyed)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            // Unity runs FixedUpdate on fixed steps but Update and LateUpdate once per rendered
            // frame. Here each 0.02 s step runs all three once, so a frame is one step.
            Each("FixedUpdate");
            Physics();
            Each("Update");
            Each("LateUpdate");
            foreach (Invocation i in invokes.ToArray())
            {
                if (i.b.destroyed) invokes.Remove(i);
                else if (Due(i.due) && invokes.Contains(i))
                {
                    if (i.rate > 0) i.due += i.rate;
                    else invokes.Remove(i);
                    Call(i.b, i.method);
                }
            }
            foreach (Routine r in routines.ToArray())
            {
                if (r.b.destroyed) routines.Remove(r);
                else if (Due(r.due))
                {
                    routines.Remove(r);
                    Resume(r);
                }
            }
            foreach (KeyValuePair<Object, double> d in destroys.ToArray())
            {
                if (Due(d.Value))
                {
                    destroys.Remove(d);
                    Kill(d.Key);
                }
            }
            steps++;
            if (loading != null && loading.allowSceneActivation)
            {
                int level = loading.level;
                ClearScene(false);
                Application.loadedLevel = level;
                levels[level]();
            }
        }

        // Clears everything between runs: objects, prefabs, levels, time and the random seed.
        public static void Clear()
        {
            ClearScene(true);
            steps = 0;
            levels.Clear();
            Application.loadedLevel = 0;
            Physics2D.ignored.Clear();
            Random.rng = new System.Random(1);
        }

        static void ClearScene(bool all)
        {
            foreach (GameObject g in objects.ToArray())
            {
                if (all || g.inScene) Kill(g);
            }
            invokes.Clear();
            routines.Clear();
            destroys.Clear();
            contacts.Clear();
            loading = null;
        }

        // Due by this step's time, give or take the float rounding of Time.time.
        static bool Due(double at)
        {
            return at <= Time.time + 1e-4;
        }

        static void Each(string message)
        {
            foreach (MonoBehaviour b in Live<MonoBehaviour>())
            {
                if (b.started && b.enabled && !b.destroyed) Call(b, message);
            }
        }

        static void Awake(MonoBehaviour b)
        {
            if (b.awoken) return;
            b.awoken = true;
            Call(b, "Awake");
        }

        internal static void Resume(Routine r)
        {
            if (!r.e.MoveNext()) return;
            WaitForSeconds w = r.e.Current as WaitForSeconds;
            // Anything yielded other than WaitForSeconds, including a nested coroutine, waits one
            // 0.02 s step here. Unity instead waits for a yielded nested coroutine to finish.
            r.due = Time.time + (w != null ? w.seconds : Time.fixedDeltaTime);
            routines.Add(r);
        }

        static void Kill(Object o)
        {
            if (!o) return;
            o.destroyed = true;
            if (o is Component c) c.go.components.Remove(c);
            if (!(o is GameObject g)) return;
            foreach (Component k in g.components)
            {
                // A woken behaviour hears OnDestroy, as in the engine.
                if (k is MonoBehaviour b && b.awoken) Call(b, "OnDestroy");
                k.destroyed = true;
            }
            foreach (Transform child in g.transform.children.ToArray()) Kill(child.gameObject);
            g.transform.parent = null;
            objects.Remove(g);
        }

        // The components of type T on the live objects of the scene.
        internal static List<T> Live<T>() where T : Component
        {
            List<T> list = new List<T>();
            foreach (GameObject g in objects.ToArray())
            {
                if (!g.inScene) continue;
                foreach (Component c in g.components)
                {
                    if (c is T t && !c.destroyed) list.Add(t);
                }
            }
            return list;
        }

        internal static T Find<T>() where T : Behaviour
        {
            return Live<T>().Find(c => c.enabled);
        }

        // Calls a component's method by name, as the engine's messages do; none if it has none.
        internal static object Call(Component c, string name, params object[] args)
        {
            var key = (c.GetType(), name, args.Length);
            MethodInfo m;
            if (!methods.TryGetValue(key, out m))
            {
                for (Type t = c.GetType(); t != null && m == null; t = t.BaseType)
                {
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args.Length);
                }
                methods[key] = m;
            }
            try
            {
                return m == null ? null : m.Invoke(c, args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        static void Physics()
        {
            // Bodies only move by their velocity: non-trigger colliders pass through each other
            // here, while Unity pushes them apart.
            foreach (Rigidbody2D r in Live<Rigidbody2D>()) r.Step(Time.fixedDeltaTime);
            List<Collider2D> cs = Live<Collider2D>().FindAll(c => c.enabled);
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < cs.Count; i++)
            {
                for (int j = i + 1; j < cs.Count; j++)
                {
                    Collider2D a = cs[i], b = cs[j];
                    if (a.go == b.go || (a.GetComponent<Rigidbody2D>() == null && b.GetComponent<Rigidbody2D>() == null) || !Overlap(a, b)
                        || Physics2D.ignored.Contains((Math.Min(a.go.layer, b.go.layer), Math.Max(a.go.layer, b.go.layer)))) continue;
                    now.Add((a, b));
                    bool fresh = !contacts.Contains((a, b));
                    if (a.isTrigger || b.isTrigger)
                    {
                        if (fresh) Send(a, b, "OnTriggerEnter2D", b, a);
                        Send(a, b, "OnTriggerStay2D", b, a);
                    }
                    else if (fresh)
                    {
                        // Only the first contact is reported for solid colliders.
                        // OnCollisionStay2D, OnCollisionExit2D and OnTriggerExit2D are never sent
                        // by this stub, unlike Unity.
                        Send(a, b, "OnCollisionEnter2D", new Collision2D { gameObject = b.go }, new Collision2D { gameObject = a.go });
                    }
                }
            }
            contacts = now;
        }

        static void Send(Collider2D a, Collider2D b, string message, object toA, object toB)
        {
            a.go.SendMessage(message, toA);
            b.go.SendMessage(message, toB);
        }

        static bool Overlap(Collider2D a, Collider2D b)
        {
            Vector2 amin, amax, bmin, bmax;
            a.Bounds(out amin, out amax);
            b.Bounds(out bmin, out bmax);
            // Only the axis-aligned rectangles around the boxes are compared, so a rotated box
            // touches sooner than in Unity, which tests the box itself.
            return amin.x <= bmax.x && bmin.x <= amax.x && amin.y <= bmax.y && bmin.y <= amax.y;
        }

        // Instantiate: copies g with its children and components; references inside the copied
        // tree point at the copies. The copy wakes at once.
        internal static GameObject Clone(GameObject g, Vector3 position, Quaternion rotation)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = Copy(g, null, map);
            copy.name = g.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (Object o in map.Values)
            {
                if (o is Component c && !(c is Transform)) Remap(c, map);
            }
            foreach (Object o in map.Values.ToArray())
            {
                if (o is MonoBehaviour b) Awake(b);
            }
            return copy;
        }

        static GameObject Copy(GameObject g, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(g.name) { layer = g.layer };
            map[g] = copy;
            map[g.transform] = copy.transform;
            copy.transform.parent = parent;
            copy.transform.localPosition = g.transform.localPosition;
            copy.transform.localRotation = g.transform.localRotation;
            copy.transform.localScale = g.transform.localScale;
            foreach (Component c in g.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component n = copy.Add((Component)Activator.CreateInstance(c.GetType()));
                // Every field is copied, private and non-serialized ones too, whereas Unity's
                // Instantiate carries over only serialized fields.
                foreach (FieldInfo f in Fields(c.GetType())) f.SetValue(n, f.GetValue(c));
                n.Copied();
                map[c] = n;
            }
            foreach (Transform child in g.transform.children) Copy(child.gameObject, copy.transform, map);
            return copy;
        }

        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in Fields(c.GetType()))
            {
                object value = f.GetValue(c);
                Object mapped;
                if (value is Object o && map.TryGetValue(o, out mapped)) f.SetValue(c, mapped);
                else if (value is Object[] list)
                {
                    Array copy = (Array)list.Clone();
                    for (int i = 0; i < list.Length; i++)
                    {
                        if (list[i] is Object e && map.TryGetValue(e, out mapped)) copy.SetValue(mapped, i);
                    }
                    f.SetValue(c, copy);
                }
            }
        }

        // A component's own fields, without the engine's bookkeeping in Object and Component.
        static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) yield return f;
            }
        }
    }
}
