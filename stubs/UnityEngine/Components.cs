// Stand-in for the game engine's (UnityEngine) built-in components and services: sprites, 2D
// bodies and colliders, animator, audio, camera, time, log and level loading. Nothing is drawn
// or heard.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
        public int sortingOrder;
        public bool enabled = true;

        // Enabled and inside the main camera's view, taken as 16:9.
        public bool isVisible
        {
            get
            {
                Camera cam = Camera.main;
                if (!enabled || cam == null) return false;
                Vector3 d = transform.position - cam.transform.position;
                // Unity's isVisible reports whether any camera renders the sprite's bounds. This
                // stub tests only the object's position against the main camera and ignores the
                // sprite's size.
                return Mathf.Abs(d.y) <= cam.orthographicSize && Mathf.Abs(d.x) <= cam.orthographicSize * 16 / 9;
            }
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float mass = 1;
        public float drag;
        public float gravityScale = 1;
        Vector2 force;
        float torque;

        public void AddForce(Vector2 f)
        {
            force += f;
        }

        public void AddTorque(float t)
        {
            torque += t;
        }

        internal void Step(float dt)
        {
            velocity += (new Vector2(0, -9.81f) * gravityScale + force / mass) * dt;
            velocity *= 1 / (1 + drag * dt);
            angularVelocity += torque / mass * dt;
            force = Vector2.zero;
            torque = 0;
            transform.position += (Vector3)(velocity * dt);
            transform.rotation = Quaternion.Euler(0, 0, transform.rotation.eulerAngles.z + angularVelocity * dt);
        }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;

        internal abstract void Bounds(out Vector2 min, out Vector2 max);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;

        // The box's world corners, taken as the rectangle around them.
        internal override void Bounds(out Vector2 min, out Vector2 max)
        {
            min = new Vector2(float.MaxValue, float.MaxValue);
            max = new Vector2(float.MinValue, float.MinValue);
            for (int i = 0; i < 4; i++)
            {
                Vector2 c = transform.TransformPoint(offset + new Vector2(size.x * (i % 2 - 0.5f), size.y * (i / 2 - 0.5f)));
                min = new Vector2(Math.Min(min.x, c.x), Math.Min(min.y, c.y));
                max = new Vector2(Math.Max(max.x, c.x), Math.Max(max.y, c.y));
            }
        }
    }

    public static class Physics2D
    {
        internal static HashSet<(int, int)> ignored = new HashSet<(int, int)>();

        // The project's layer collision matrix, which the host sets with the scene.
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            var pair = (Math.Min(layer1, layer2), Math.Max(layer1, layer2));
            if (ignore) ignored.Add(pair);
            else ignored.Remove(pair);
        }
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
    }

    // The 3D collision; the host sends it for a landing on the ground.
    public class Collision
    {
        public Vector3 relativeVelocity;

        public Collision(Vector3 relativeVelocity)
        {
            this.relativeVelocity = relativeVelocity;
        }
    }

    public class Animator : Behaviour
    {
        Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public bool GetBool(string name)
        {
            bool value;
            return bools.TryGetValue(name, out value) && value;
        }

        internal override void Copied()
        {
            bools = new Dictionary<string, bool>(bools);
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;

        // No sound device here: the clip is only set up.
        public void Play()
        {
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        /// <summary>
        /// Unity returns the first enabled camera tagged MainCamera; this stub returns the first
        /// enabled Camera whatever its tag.
        /// </summary>
        public static Camera main { get { return Engine.Find<Camera>(); } }
    }

    public static class Time
    {
        public static float time { get { return (float)(Engine.steps * 0.02); } }
        /// <summary>
        /// The step is fixed at 0.02 s here, whereas Unity lets fixedDeltaTime be set.
        /// </summary>
        public static float fixedDeltaTime { get { return 0.02f; } }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public class AsyncOperation
    {
        public bool allowSceneActivation = true;
        internal int level;
    }

    public static class Application
    {
        public static int loadedLevel { get; internal set; }

        // Once allowSceneActivation is true, the scene is cleared and the host's builder runs.
        public static AsyncOperation LoadLevelAsync(int index)
        {
            Engine.loading = new AsyncOperation { level = index };
            return Engine.loading;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface ICancelHandler
    {
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
}
