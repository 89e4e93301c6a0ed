// Stand-in for the Unity engine (not rebuilt here): only the members the game calls, and the
// frame loop that the Unity player runs (Engine.Frame), driven by examples/Play and the tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Transform parent;
    }

    public class SpriteRenderer : Component
    {
        public string sortingLayerName;
        public int sortingOrder;
    }

    public class GameObject : Object
    {
        private readonly List<Component> components = new List<Component>();
        public Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this, name = name };
            components.Add(component);
            var behaviour = component as MonoBehaviour;
            if (behaviour != null)
            {
                Engine.Register(behaviour);
            }
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (var component in components)
            {
                if (component is T)
                    return (T)component;
            }
            return null;
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool ended;

        internal void Step()
        {
            var waitFor = routine.Current as Coroutine;
            if (waitFor != null && !waitFor.ended)
                return;
            ended = !routine.MoveNext();
        }
    }

    public class MonoBehaviour : Component
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = this, routine = routine };
            coroutine.Step();
            if (!coroutine.ended)
                Engine.coroutines.Add(coroutine);
            return coroutine;
        }

        public void StopAllCoroutines()
        {
            foreach (var coroutine in Engine.coroutines)
            {
                if (coroutine.owner == this)
                    coroutine.ended = true;
            }
        }
    }

    /// <summary>The host's frame loop: what the Unity player does once a frame.</summary>
    public static class Engine
    {
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<KeyValuePair<MonoBehaviour, MethodInfo>> updates = new List<KeyValuePair<MonoBehaviour, MethodInfo>>();

        internal static void Register(MonoBehaviour behaviour)
        {
            // Only Awake and Update are looked up, and Awake runs at registration. Start, which
            // Unity calls before a behaviour's first Update, is never called in this stub.
            var awake = behaviour.GetType().GetMethod("Awake", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            var update = behaviour.GetType().GetMethod("Update", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (update != null)
                updates.Add(new KeyValuePair<MonoBehaviour, MethodInfo>(behaviour, update));
            if (awake != null)
                awake.Invoke(behaviour, null);
        }

        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            foreach (var update in updates.ToArray())
                update.Value.Invoke(update.Key, null);
            foreach (var coroutine in coroutines.ToArray())
            {
                if (!coroutine.ended)
                    coroutine.Step();
            }
            coroutines.RemoveAll(c => c.ended);
        }

        /// <summary>Unloads the scene: no behaviour is updated and no coroutine resumed any more.</summary>
        public static void Reset()
        {
            updates.Clear();
            coroutines.Clear();
        }
    }

    public static class Time
    {
        public static float time;
        public static float deltaTime;
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            t = Math.Clamp(t, 0f, 1f);
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }
    }

    public struct Vector2Int
    {
        public int x, y;

        public Vector2Int(int x, int y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public static class Mathf
    {
        public static int Max(int a, int b)
        {
            return Math.Max(a, b);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            // Gives the lower-cased machine name in this stub, unlike Unity, which returns an
            // identifier for the device.
            get { return Environment.MachineName.ToLowerInvariant(); }
        }
    }

    public class AudioClip : Object
    {
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            // Keeps only the name: length, channels, frequency and stream are ignored and the clip
            // has no samples, unlike Unity, which creates a clip of that size.
            return new AudioClip { name = name };
        }
    }

    public class AudioSource : Component
    {
        /// <summary>No audio device here: the clip's name goes to the console.</summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            Console.WriteLine("sound: " + clip.name);
        }
    }
}
