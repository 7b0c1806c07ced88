// Stand-in for the game engine's (UnityEngine) object model: objects, game objects, components,
// behaviours with their Invoke and coroutines, and the transform hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Imitates the engine's object model. A GameObject keeps its Transform as component 0 and adds
    /// itself to Engine.objects. Destroy and Invoke add entries to Engine lists, and coroutines are
    /// passed to Engine.Resume.
    /// </summary>
    public class Object
    {
        public virtual string name { get; set; }
        internal bool destroyed;

        static bool Alive(Object o)
        {
            return (object)o != null && !o.destroyed;
        }

        // A destroyed object equals null and tests false, as in the engine.
        public static implicit operator bool(Object o) { return Alive(o); }
        public static bool operator ==(Object a, Object b) { return Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true; }
        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override string ToString()
        {
            return name + " (" + GetType().Name + ")";
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            return Engine.Clone(original, position, rotation);
        }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0);
        }

        public static void Destroy(Object obj, float t)
        {
            Engine.destroys.Add(new KeyValuePair<Object, double>(obj, Time.time + t));
        }
    }

    public class GameObject : Object
    {
        public int layer;
        internal List<Component> components = new List<Component>();
        // A prefab is kept out of the scene and never stepped; see Engine.MakePrefab.
        internal bool prefab;

        public GameObject(string name)
        {
            this.name = name;
            Add(new Transform());
            Engine.objects.Add(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }

        internal bool inScene
        {
            get
            {
                Transform t = transform;
                while ((object)t.parent != null) t = t.parent;
                return !destroyed && !t.gameObject.prefab;
            }
        }

        internal T Add<T>(T c) where T : Component
        {
            c.go = this;
            components.Add(c);
            return c;
        }

        /// <summary>
        /// This only attaches the component and calls nothing on it. The engine runs Awake and
        /// OnEnable on a new component before AddComponent returns.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            return Add(new T());
        }

        public T GetComponent<T>() where T : class
        {
            foreach (Component c in components)
            {
                if (c is T found && !c.destroyed) return found;
            }
            return null;
        }

        public T GetComponentInChildren<T>() where T : class
        {
            T found = GetComponent<T>();
            foreach (Transform child in transform.children)
            {
                if (found == null) found = child.gameObject.GetComponentInChildren<T>();
            }
            return found;
        }

        // Reaches every component that has the method, as the engine's SendMessage does.
        public void SendMessage(string methodName, object value = null)
        {
            if (destroyed) throw new InvalidOperationException("The object " + name + " has been destroyed.");
            foreach (Component c in components.ToArray())
            {
                Engine.Call(c, methodName, value == null ? new object[0] : new[] { value });
            }
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken, started;

        public GameObject gameObject { get { return go; } }
        public override string name { get { return go.name; } set { go.name = value; } }
        public Transform transform { get { return go.transform; } }

        public T GetComponent<T>() where T : class { return go.GetComponent<T>(); }
        public T GetComponentInChildren<T>() where T : class { return go.GetComponentInChildren<T>(); }
        public void SendMessage(string methodName) { go.SendMessage(methodName); }

        // Lets a component give its copy its own state when it is instantiated.
        internal virtual void Copied() { }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// This is a plain field, so setting it runs no OnEnable or OnDisable. The engine's enabled
        /// property calls them on a MonoBehaviour.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time)
        {
            InvokeRepeating(methodName, time, 0);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.invokes.Add(new Engine.Invocation { b = this, method = methodName, due = Time.time + time, rate = repeatRate });
        }

        public void CancelInvoke(string methodName)
        {
            Engine.invokes.RemoveAll(i => i.b == this && i.method == methodName);
        }

        // The method taking the one argument, as the engine picks it.
        public void StartCoroutine(string methodName, object value)
        {
            StartCoroutine((IEnumerator)Engine.Call(this, methodName, new[] { value }));
        }

        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Resume(new Engine.Routine { b = this, e = routine });
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ExecuteInEditMode : Attribute
    {
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);
        Transform up;
        internal List<Transform> children = new List<Transform>();

        // Setting the parent keeps the world position and rotation.
        public Transform parent
        {
            get { return up; }
            // Only world position and rotation are put back, and localScale is left as it was. The
            // engine's parent setter also changes local scale to keep the world scale.
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                if ((object)up != null) up.children.Remove(this);
                up = value;
                if ((object)up != null) up.children.Add(this);
                position = p;
                rotation = r;
            }
        }

        public Vector3 position
        {
            get { return (object)up == null ? localPosition : up.TransformPoint(localPosition); }
            set { localPosition = (object)up == null ? value : up.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return (object)up == null ? localRotation : up.rotation * localRotation; }
            set { localRotation = (object)up == null ? value : Quaternion.Inverse(up.rotation) * value; }
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 local = localPosition + localRotation * Scaled(p);
            return (object)up == null ? local : up.TransformPoint(local);
        }

        public Vector3 TransformPoint(float x, float y, float z)
        {
            return TransformPoint(new Vector3(x, y, z));
        }

        public Vector3 TransformVector(Vector3 v)
        {
            Vector3 local = localRotation * Scaled(v);
            return (object)up == null ? local : up.TransformVector(local);
        }

        Vector3 Scaled(Vector3 v)
        {
            return new Vector3(v.x * localScale.x, v.y * localScale.y, v.z * localScale.z);
        }

        public Vector3 TransformVector(float x, float y, float z)
        {
            return TransformVector(new Vector3(x, y, z));
        }

        internal Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 q = Quaternion.Inverse(localRotation) * (((object)up == null ? p : up.InverseTransformPoint(p)) - localPosition);
            return new Vector3(q.x / localScale.x, q.y / localScale.y, q.z / localScale.z);
        }
    }
}
