// Stand-in for the Unity engine: not a rebuilt engine, but a plain frame loop that wakes, starts, updates
// and messages the scripts the way Unity does, so their jobs can run. It draws and plays nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed, kept;

        public static void Destroy(Object obj)
        {
            if (obj == null || obj.destroyed)
                return;
            obj.destroyed = true;
            if (obj is GameObject go)
            {
                // Destruction happens at once, unlike Unity, which destroys at the end of the
                // frame.
                foreach (Component c in go.components.ToList())
                    Destroy(c);
                GameObject.all.Remove(go);
            }
            else if (obj is Component component)
            {
                component.gameObject.components.Remove(component);
                (component as MonoBehaviour)?.StopAllCoroutines();
                if (component.awoken)
                    component.Call("OnDestroy");
            }
        }

        public static Object Instantiate(Object original)
        {
            GameObject source = (GameObject)original;
            GameObject copy = new GameObject(source.name + "(Clone)") { tag = source.tag };
            copy.SetActive(false);
            copy.transform.position = source.transform.position;
            // Components are shallow field copies, unlike Unity, which remaps references into the
            // clone; here a field that pointed at the original or its components still points
            // there.
            foreach (Component c in source.components.Skip(1))
                copy.components.Add(c.CopyTo(copy));
            copy.SetActive(source.activeSelf);
            return copy;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            target.kept = true;
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public readonly Transform transform;
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            all.Add(this);
        }

        public void SetActive(bool value)
        {
            // Unlike Unity, deactivating calls no OnDisable; it only stops coroutines.
            if (value == activeSelf)
                return;
            activeSelf = value;
            foreach (Component c in components.ToList())
            {
                if (!value)
                    (c as MonoBehaviour)?.StopAllCoroutines();
                else if (!c.destroyed)
                    c.Wake();
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            if (activeSelf)
                component.Wake();
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>Calls the method on each component, with the value where it takes one parameter.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            // Unlike Unity's default, a message no component takes logs no error.
            if (!activeSelf)
                return;
            foreach (Component c in components.ToList())
                c.Call(methodName, value);
        }
    }

    public class Component : Object
    {
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal bool awoken;

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public bool CompareTag(string tag)
        {
            return gameObject.tag == tag;
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal void Wake()
        {
            if (!awoken)
            {
                awoken = true;
                Call("Awake");
            }
            if (!(this is Behaviour b) || b.enabled)
                Call("OnEnable");
        }

        internal Component CopyTo(GameObject copy)
        {
            Component c = (Component)MemberwiseClone();
            c.gameObject = copy;
            c.awoken = false;
            if (c is MonoBehaviour mb)
                mb.Reset();
            return c;
        }

        internal void Call(string method, object value = null)
        {
            (Type, string) key = (GetType(), method);
            if (!methods.TryGetValue(key, out MethodInfo m))
                methods[key] = m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null)
                return;
            object[] args = null;
            if (m.GetParameters().Length == 1)
            {
                Type type = m.GetParameters()[0].ParameterType;
                args = new[] { value == null || type.IsInstanceOfType(value) ? value : Convert.ChangeType(value, type) };
            }
            if (m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null) is IEnumerator routine)
                ((MonoBehaviour)this).StartCoroutine(routine);
        }
    }

    public class Behaviour : Component
    {
        bool on = true;

        public bool enabled
        {
            get { return on; }
            set
            {
                // Turning a behaviour off calls no OnDisable, unlike Unity.
                bool turnsOn = value && !on;
                on = value;
                if (turnsOn && awoken && gameObject.activeSelf && !destroyed)
                    Call("OnEnable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        class Routine
        {
            public IEnumerator steps;
            public float wait;
            public int frame;
        }

        List<Routine> routines = new List<Routine>();
        internal bool started;

        internal void Reset()
        {
            routines = new List<Routine>();
            started = false;
        }

        public void StartCoroutine(IEnumerator routine)
        {
            Routine r = new Routine { steps = routine };
            routines.Add(r);
            Step(r);
        }

        public void StopAllCoroutines()
        {
            routines.Clear();
        }

        void Step(Routine r)
        {
            r.frame = Time.frameCount;
            if (!r.steps.MoveNext())
                routines.Remove(r);
            else
                r.wait = r.steps.Current is WaitForSeconds w ? w.seconds : 0;
        }

        /// <summary>null resumes on the next frame, WaitForSeconds after that many seconds of scaled time.</summary>
        internal void RunCoroutines()
        {
            foreach (Routine r in routines.ToList())
            {
                if (r.frame == Time.frameCount || !routines.Contains(r))
                    continue;
                r.wait -= Time.deltaTime;
                if (r.wait <= 0.0001f)
                    Step(r);
            }
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class Transform : Component
    {
        public Vector3 position;

        /// <summary>
        /// There are no parents here, so localPosition is the same as position, unlike Unity.
        /// </summary>
        public Vector3 localPosition
        {
            get { return position; }
            set { position = value; }
        }
    }

    public class Collider2D : Behaviour
    {
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();

        public static int StringToHash(string name)
        {
            // string.GetHashCode is randomized per process on .NET Core, so unlike Unity's fixed
            // hashes, ids match only within one run.
            return name.GetHashCode();
        }

        public void SetBool(int id, bool value)
        {
            bools[id] = value;
        }

        public bool GetBool(int id)
        {
            return bools.TryGetValue(id, out bool value) && value;
        }

        /// <summary>There is no state machine here: a trigger stays set.</summary>
        public void SetTrigger(int id)
        {
            SetBool(id, true);
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying;

        public void PlayOneShot(AudioClip sound)
        {
            Console.WriteLine("[sound] " + sound.name);
        }

        public void Play()
        {
            isPlaying = true;
            Console.WriteLine("[music] " + clip.name + " playing");
        }

        public void Stop()
        {
            isPlaying = false;
            Console.WriteLine("[music] stopped");
        }
    }

    public class HideInInspector : Attribute
    {
    }

    public enum TextAnchor
    {
        LowerCenter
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

        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 left => new Vector3(-1, 0, 0);
        public static Vector3 right => new Vector3(1, 0, 0);
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static bool operator ==(Vector3 a, Vector3 b) => (a - b).magnitude < 0.00001f;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override bool Equals(object other) => other is Vector3 v && this == v;
        public override int GetHashCode() => (x, y, z).GetHashCode();

        public static float Distance(Vector3 a, Vector3 b)
        {
            return (a - b).magnitude;
        }

        /// <summary>Lands exactly on the target when it is within the step.</summary>
        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            float distance = Distance(current, target);
            if (distance <= maxDistanceDelta || distance == 0)
                return target;
            return current + (target - current) * (maxDistanceDelta / distance);
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime;
        public static int frameCount;
    }

    public class AsyncOperation
    {
        readonly int level;
        public float progress;
        public bool isDone;

        internal AsyncOperation(int level)
        {
            this.level = level;
        }

        /// <summary>A level takes one second of frames to load.</summary>
        internal void Advance(float seconds)
        {
            progress = Math.Min(1, progress + seconds);
            isDone = progress >= 1;
            if (isDone)
                Application.LoadLevel(level);
        }
    }

    public static class Application
    {
        public static int loadedLevel;
        public static string loadedLevelName = "";
        internal static AsyncOperation loading;

        public static void LoadLevel(int index)
        {
            Load(index, index.ToString());
        }

        public static void LoadLevel(string name)
        {
            // Unlike Unity, a load by name sets no build index and leaves loadedLevel at -1.
            Load(-1, name);
        }

        public static AsyncOperation LoadLevelAsync(int index)
        {
            return loading = new AsyncOperation(index);
        }

        /// <summary>Destroys every object not kept by DontDestroyOnLoad, then lets the host build the scene.</summary>
        static void Load(int index, string name)
        {
            loading = null;
            foreach (GameObject go in GameObject.all.Where(g => !g.kept).ToList())
                Object.Destroy(go);
            loadedLevel = index;
            loadedLevelName = name;
            Host.sceneBuilder?.Invoke();
        }
    }

    /// <summary>The host's side of the engine: the scene builder, the objects, and frames.</summary>
    public static class Host
    {
        public static Action sceneBuilder;
        public static IReadOnlyList<GameObject> Objects => GameObject.all;

        /// <summary>Runs Start where due, then Update, then the coroutines, on enabled behaviours of active objects.</summary>
        public static void Frame(float seconds)
        {
            // Unlike Unity, no FixedUpdate, LateUpdate or physics step runs, so contacts arrive
            // only through SendMessage.
            Time.frameCount++;
            Time.deltaTime = seconds * Time.timeScale;
            foreach (MonoBehaviour b in Behaviours().Where(b => !b.started))
            {
                if (Runs(b) && b.enabled)
                {
                    b.started = true;
                    b.Call("Start");
                }
            }
            foreach (MonoBehaviour b in Behaviours().Where(b => b.started))
            {
                if (Runs(b) && b.enabled)
                    b.Call("Update");
            }
            foreach (MonoBehaviour b in Behaviours())
            {
                if (Runs(b))
                    b.RunCoroutines();
            }
            Application.loading?.Advance(seconds);
        }

        static List<MonoBehaviour> Behaviours()
        {
            return GameObject.all.Where(g => g.activeSelf).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
        }

        static bool Runs(MonoBehaviour b)
        {
            return !b.destroyed && b.gameObject.activeSelf;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public float fillAmount;
    }
}
