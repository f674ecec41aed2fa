// Stand-in for the Unity engine (UnityEngine), which is not on these machines: only the members
// that the game's scripts call, and Engine.RunFrame, through which a host runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Base of every engine object. A destroyed object compares equal to null, as in Unity.
    /// </summary>
    public class Object
    {
        //-------------------------------------------------------------
        public string name;
        internal bool destroyed;

        //-------------------------------------------------------------
        public static void Destroy (Object obj)
        {
            obj.Kill();
        }

        //-------------------------------------------------------------
        internal virtual void Kill ()
        {
            destroyed = true;
        }

        //-------------------------------------------------------------
        public static bool operator == (Object a, Object b)
        {
            bool aIsNull = (object)a == null || a.destroyed;
            bool bIsNull = (object)b == null || b.destroyed;
            if (aIsNull || bIsNull)
            {
                return aIsNull && bIsNull;
            }
            return ReferenceEquals(a, b);
        }

        //-------------------------------------------------------------
        public static bool operator != (Object a, Object b)
        {
            return !(a == b);
        }

        //-------------------------------------------------------------
        public override bool Equals (object other)
        {
            return base.Equals(other);
        }

        //-------------------------------------------------------------
        public override int GetHashCode ()
        {
            return base.GetHashCode();
        }
    }

    /// <summary>
    /// A named scene object that holds components and can be shown or hidden.
    /// </summary>
    public class GameObject : Object
    {
        //-------------------------------------------------------------
        private readonly List<Component> components = new List<Component>();
        private bool active = true;

        //-------------------------------------------------------------
        public GameObject (string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        //-------------------------------------------------------------
        public Transform transform { get; private set; }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        //-------------------------------------------------------------
        public void SetActive (bool value)
        {
            active = value;
        }

        //-------------------------------------------------------------
        /// <summary>
        /// Adds a component. A MonoBehaviour's Awake runs at once.
        /// </summary>
        public T AddComponent<T> () where T : Component, new()
        {
            T component = new T();
            component.name = name;
            component.gameObject = this;
            components.Add(component);
            MonoBehaviour behaviour = component as MonoBehaviour;
            if ((object)behaviour != null)
            {
                Engine.behaviours.Add(behaviour);
                behaviour.Call("Awake");
            }
            return component;
        }

        //-------------------------------------------------------------
        internal override void Kill ()
        {
            base.Kill();
            foreach (Component component in components)
            {
                component.Kill();
            }
        }
    }

    /// <summary>
    /// A part of a GameObject.
    /// </summary>
    public class Component : Object
    {
        //-------------------------------------------------------------
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }
    }

    /// <summary>
    /// Where a GameObject stands.
    /// </summary>
    public class Transform : Component
    {
        //-------------------------------------------------------------
        public Vector3 position;
    }

    /// <summary>
    /// A script. The engine calls its Awake, Start and Update by name, and runs its coroutines.
    /// </summary>
    public class MonoBehaviour : Component
    {
        //-------------------------------------------------------------
        internal bool started;

        //-------------------------------------------------------------
        public static void print (object message)
        {
            Console.WriteLine(message);
        }

        //-------------------------------------------------------------
        /// <summary>
        /// Runs the coroutine at once up to its first yield; the frames resume it after that.
        /// </summary>
        public void StartCoroutine (IEnumerator routine)
        {
            Engine.Resume(new Engine.Routine { owner = this, body = routine });
        }

        //-------------------------------------------------------------
        internal void Call (string methodName)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null)
            {
                method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
        }
    }

    /// <summary>
    /// Stand-in only: the engine's frame loop, which the host drives one frame at a time.
    /// </summary>
    public static class Engine
    {
        //-------------------------------------------------------------
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float wait;
        }

        //-------------------------------------------------------------
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<Routine> routines = new List<Routine>();
        /// <summary>
        /// A scene load asked for since the last frame; the next frame finishes it.
        /// </summary>
        internal static Action pendingLoad;

        //-------------------------------------------------------------
        /// <summary>
        /// Runs one frame of the given length: a pending scene load, Start on each behaviour that
        /// has not started, Update on each live one, then the coroutines that were waiting.
        /// </summary>
        public static void RunFrame (float seconds)
        {
            if (pendingLoad != null)
            {
                Action load = pendingLoad;
                pendingLoad = null;
                load();
            }
            Time.deltaTime = seconds * Time.timeScale;
            List<Routine> waiting = new List<Routine>(routines);
            List<MonoBehaviour> live = behaviours.FindAll(behaviour => !behaviour.destroyed && behaviour.gameObject.activeSelf);
            foreach (MonoBehaviour behaviour in live)
            {
                if (!behaviour.started && !behaviour.destroyed)
                {
                    behaviour.started = true;
                    behaviour.Call("Start");
                }
            }
            foreach (MonoBehaviour behaviour in live)
            {
                if (!behaviour.destroyed)
                {
                    behaviour.Call("Update");
                }
            }
            foreach (Routine routine in waiting)
            {
                routines.Remove(routine);
                routine.wait -= Time.deltaTime;
                if (routine.owner.destroyed)
                {
                    continue;
                }
                if (routine.wait > 0)
                {
                    routines.Add(routine);
                }
                else
                {
                    Resume(routine);
                }
            }
        }

        //-------------------------------------------------------------
        /// <summary>
        /// Runs the coroutine up to its next yield. WaitForSeconds holds it for that much scaled
        /// time; anything else holds it until the next frame.
        /// </summary>
        internal static void Resume (Routine routine)
        {
            if (routine.body.MoveNext())
            {
                WaitForSeconds delay = routine.body.Current as WaitForSeconds;
                routine.wait = delay == null ? 0f : delay.seconds;
                routines.Add(routine);
            }
        }

        //-------------------------------------------------------------
        /// <summary>
        /// Destroys every object of the scene in use.
        /// </summary>
        internal static void UnloadScene ()
        {
            foreach (GameObject obj in objects)
            {
                Object.Destroy(obj);
            }
            objects.Clear();
            behaviours.Clear();
            routines.Clear();
        }
    }

    /// <summary>
    /// Holds a coroutine for the given seconds of scaled time.
    /// </summary>
    public class WaitForSeconds
    {
        //-------------------------------------------------------------
        internal readonly float seconds;

        //-------------------------------------------------------------
        public WaitForSeconds (float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// A scene load in progress.
    /// </summary>
    public class AsyncOperation
    {
        //-------------------------------------------------------------
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }

    /// <summary>
    /// The frame's time. deltaTime is the frame's length times timeScale.
    /// </summary>
    public static class Time
    {
        //-------------------------------------------------------------
        public static float timeScale = 1f;
        public static float deltaTime { get; internal set; }
    }

    /// <summary>
    /// Stored values, held in memory; a key never set reads 0.
    /// </summary>
    public static class PlayerPrefs
    {
        //-------------------------------------------------------------
        private static readonly Dictionary<string, int> values = new Dictionary<string, int>();

        //-------------------------------------------------------------
        public static int GetInt (string key)
        {
            int value;
            values.TryGetValue(key, out value);
            return value;
        }

        //-------------------------------------------------------------
        public static void SetInt (string key, int value)
        {
            values[key] = value;
        }

        //-------------------------------------------------------------
        public static void DeleteAll ()
        {
            values.Clear();
        }
    }

    /// <summary>
    /// The scene's fog and skybox.
    /// </summary>
    public static class RenderSettings
    {
        //-------------------------------------------------------------
        public static bool fog;
        public static Color fogColor;
        public static float fogDensity;
        public static Material skybox;
    }

    /// <summary>
    /// Reads HTML colour strings.
    /// </summary>
    public static class ColorUtility
    {
        //-------------------------------------------------------------
        /// <summary>
        /// Reads "#RRGGBB" or "#RRGGBBAA"; anything else returns false.
        /// </summary>
        public static bool TryParseHtmlString (string htmlString, out Color color)
        {
            color = new Color();
            uint value;
            if (htmlString == null || !htmlString.StartsWith("#") || (htmlString.Length != 7 && htmlString.Length != 9)
                || !uint.TryParse(htmlString.Substring(1), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out value))
            {
                return false;
            }
            if (htmlString.Length == 7)
            {
                value = value << 8 | 0xFF;
            }
            color = new Color((value >> 24) / 255f, (value >> 16 & 0xFF) / 255f, (value >> 8 & 0xFF) / 255f, (value & 0xFF) / 255f);
            return true;
        }
    }

    /// <summary>
    /// A colour with channels 0..1.
    /// </summary>
    public struct Color
    {
        //-------------------------------------------------------------
        public float r;
        public float g;
        public float b;
        public float a;

        //-------------------------------------------------------------
        public Color (float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    /// <summary>
    /// A point in the scene.
    /// </summary>
    public struct Vector3
    {
        //-------------------------------------------------------------
        public float x;
        public float y;
        public float z;
    }

    /// <summary>
    /// Art assets, blank in the stand-in: only their names.
    /// </summary>
    public class Material : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    /// <summary>
    /// Plays sounds; the stand-in writes the clip's name on a line.
    /// </summary>
    public class AudioSource : Component
    {
        //-------------------------------------------------------------
        public void PlayOneShot (AudioClip clip)
        {
            Console.WriteLine("PlayOneShot " + clip.name);
        }
    }

    /// <summary>
    /// The running application.
    /// </summary>
    public static class Application
    {
        //-------------------------------------------------------------
        public static string version
        {
            get { return "0.0-stand-in"; }
        }
    }

    /// <summary>
    /// Maths helpers.
    /// </summary>
    public static class Mathf
    {
        //-------------------------------------------------------------
        public static float Clamp01 (float value)
        {
            return value < 0f ? 0f : value > 1f ? 1f : value;
        }
    }

    /// <summary>
    /// Hides a public field in the editor; no effect outside it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }
}
