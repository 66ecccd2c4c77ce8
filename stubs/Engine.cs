// Stand-in for the game engine's object model and frame loop: objects, components, scripts with
// their lifecycle calls, coroutines, Invoke, Destroy, Instantiate, Transform, Time, PlayerPrefs and
// Debug. Only what src/ calls, plus Engine for the host: Run steps the loop, Prefab takes an object
// out of the scene, Reset clears everything.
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
        internal bool destroyed;

        public static implicit operator bool(Object o) => o is not null && !o.destroyed;

        /// <summary>Removes an object with its children, or a component from its object, after t seconds (at the end of this step for 0).</summary>
        public static void Destroy(Object obj, float t = 0)
        {
            if (obj is not null)
            {
                Engine.destroys.Add((Engine.now + t, obj));
            }
        }

        /// <summary>A copy of the object, its components (field values copied) and its children, at that pose, in the scene.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = Engine.Copy(original, null);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (GameObject g in copy.Subtree())
            {
                g.Wake();
            }
            return copy;
        }

        /// <summary>
        /// Gives the bare name, whereas Unity's ToString appends the type in parentheses.
        /// </summary>
        public override string ToString() => name;
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public readonly Transform transform;
        internal bool active = true, inScene = true;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.scene.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => inScene && !destroyed && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>Deactivating stops the coroutines under it; activating wakes scripts not yet woken.</summary>
        public void SetActive(bool value)
        {
            // Unlike Unity, no OnEnable or OnDisable is sent; activating only sends Awake to
            // scripts in the subtree that have not had it.
            active = value;
            foreach (GameObject g in Subtree())
            {
                foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour>())
                {
                    if (!value)
                    {
                        m.routines.Clear();
                    }
                }
                g.Wake();
            }
        }

        internal void Wake()
        {
            if (activeInHierarchy)
            {
                foreach (MonoBehaviour m in components.OfType<MonoBehaviour>().Where(m => !m.awoken).ToList())
                {
                    m.awoken = true;
                    m.Send("Awake");
                }
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            components.Add(c);
            Wake();
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        /// <summary>
        /// Searches inactive children too, unlike Unity's GetComponentInChildren(), which by
        /// default skips inactive objects.
        /// </summary>
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => Subtree().SelectMany(g => g.components.OfType<T>()).ToArray();

        internal IEnumerable<GameObject> Subtree() =>
            new[] { this }.Concat(transform.children.ToList().SelectMany(c => c.gameObject.Subtree()));
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public string tag
        {
            get => gameObject.tag;
            set => gameObject.tag = value;
        }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
        public bool CompareTag(string t) => gameObject.tag == t;
        public override string ToString() => gameObject.name;

        internal virtual Component CopyTo(GameObject owner)
        {
            var c = (Component)MemberwiseClone();
            c.gameObject = owner;
            return c;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal List<Routine> routines = new List<Routine>();
        internal List<Routine> invokes = new List<Routine>();

        internal class Routine
        {
            public IEnumerator steps;
            public MethodInfo method;
            public double due;
            public float rate;
        }

        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        internal bool running => !destroyed && enabled && gameObject.activeInHierarchy;

        internal void Send(string method, params object[] args) =>
            GetType().GetMethod(method, Any)?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);

        public static void print(object message) => Console.WriteLine(message);

        /// <summary>Runs to the first yield at once; WaitForSeconds resumes it that much later, anything else the next step.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            var r = new Routine { steps = routine };
            routines.Add(r);
            Resume(r);
        }

        internal void Resume(Routine r)
        {
            if (!r.steps.MoveNext())
            {
                routines.Remove(r);
                return;
            }
            r.due = Engine.now + (r.steps.Current is WaitForSeconds w ? w.seconds : Time.fixedDeltaTime);
        }

        public void StopAllCoroutines() => routines.Clear();

        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0);

        /// <summary>Calls the named method after time seconds, then every repeatRate seconds if that is above 0.</summary>
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            MethodInfo m = GetType().GetMethod(methodName, Any, Type.EmptyTypes);
            if (m == null)
            {
                Debug.LogError($"Trying to Invoke method: {GetType().Name}.{methodName} couldn't be called.");
                return;
            }
            invokes.Add(new Routine { method = m, due = Engine.now + time, rate = repeatRate });
        }

        internal override Component CopyTo(GameObject owner)
        {
            var c = (MonoBehaviour)base.CopyTo(owner);
            c.awoken = c.started = false;
            c.routines = new List<Routine>();
            c.invokes = new List<Routine>();
            return c;
        }
    }

    public class Transform : Component
    {
        Transform up_;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 localPosition;
        internal Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get => up_;
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                up_?.children.Remove(this);
                up_ = value;
                value?.children.Add(this);
                position = p;
                rotation = r;
            }
        }

        public Vector3 position
        {
            // The parents' localScale is left out, so a child's world position follows only the
            // parents' positions and rotations; in Unity it is scaled by them too.
            get => up_ == null ? localPosition : up_.position + up_.rotation * localPosition;
            set => localPosition = up_ == null ? value : Quaternion.Inverse(up_.rotation) * (value - up_.position);
        }

        public Quaternion rotation
        {
            get => up_ == null ? localRotation : up_.rotation * localRotation;
            set => localRotation = up_ == null ? value : Quaternion.Inverse(up_.rotation) * value;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value);
        }

        public Vector3 localEulerAngles
        {
            get => localRotation.eulerAngles;
            set => localRotation = Quaternion.Euler(value);
        }

        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 up => rotation * Vector3.up;
        public Vector3 right => rotation * Vector3.right;
        public Transform GetChild(int index) => children[index];

        public void LookAt(Transform target)
        {
            Vector3 to = target.position - position;
            if (to != Vector3.zero)
            {
                rotation = Quaternion.LookRotation(to, Vector3.up);
            }
        }

        public void Rotate(float x, float y, float z) => localRotation = localRotation * Quaternion.Euler(x, y, z);
        public void Rotate(Vector3 euler) => Rotate(euler.x, euler.y, euler.z);
        public void Translate(Vector3 v, Space space) => position += space == Space.World ? v : rotation * v;
    }

    public enum Space
    {
        World,
        Self
    }

    public static class Time
    {
        public const float fixedDeltaTime = 0.02f;
        public static float time => (float)Engine.now;
        /// <summary>
        /// Always 0.02, since Update runs once per fixed step here; in Unity both vary from frame
        /// to frame outside FixedUpdate.
        /// </summary>
        public static float deltaTime => fixedDeltaTime;
        public static float smoothDeltaTime => fixedDeltaTime;
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Kept in memory and cleared by Reset, whereas Unity stores prefs between runs.
        /// </summary>
        internal static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key) => ints.GetValueOrDefault(key);

        public static void SetInt(string key, int value)
        {
            ints[key] = value;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    /// <summary>The host's side: the scene, the clock and the frame loop.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly List<(double due, Object obj)> destroys = new List<(double, Object)>();
        static int steps;

        internal static double now => steps * (double)Time.fixedDeltaTime;

        /// <summary>The objects in the scene, children included.</summary>
        public static IReadOnlyList<GameObject> Objects => scene;

        internal static bool Due(double time) => time <= now + 1e-6;

        /// <summary>Takes the object out of the scene: it becomes an asset that only Instantiate brings in.</summary>
        public static GameObject Prefab(GameObject go)
        {
            foreach (GameObject g in go.Subtree())
            {
                g.inScene = false;
                scene.Remove(g);
            }
            return go;
        }

        public static void Reset()
        {
            scene.Clear();
            destroys.Clear();
            steps = 0;
            PlayerPrefs.ints.Clear();
            Physics.contacts.Clear();
            UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.Release(true);
        }

        /// <summary>Steps the loop for that many seconds of game time.</summary>
        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / Time.fixedDeltaTime); i > 0; i--)
            {
                Step();
            }
        }

        /// <summary>
        /// One step sends only Start, FixedUpdate and Update, once each; Unity also sends
        /// LateUpdate, OnEnable, OnDisable and OnDestroy, which no script gets here, and runs
        /// Update at its own frame rate.
        /// </summary>
        static void Step()
        {
            List<MonoBehaviour> scripts = scene.Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            Each(scripts, m =>
            {
                if (!m.started)
                {
                    m.started = true;
                    m.Send("Start");
                }
            });
            Each(scripts, m => m.Send("FixedUpdate"));
            Physics.Step();
            Each(scripts, m => m.Send("Update"));
            Each(scripts, m =>
            {
                foreach (var r in m.routines.Where(r => Due(r.due)).ToList())
                {
                    if (m.routines.Contains(r))
                    {
                        m.Resume(r);
                    }
                }
            });
            Each(scripts, m =>
            {
                foreach (var call in m.invokes.Where(r => Due(r.due)).ToList())
                {
                    if (call.rate > 0)
                    {
                        call.due += call.rate;
                    }
                    else
                    {
                        m.invokes.Remove(call);
                    }
                    call.method.Invoke(m, BindingFlags.DoNotWrapExceptions, null, null, null);
                }
            });
            steps++;
            foreach (var d in destroys.Where(d => Due(d.due)).ToList())
            {
                destroys.Remove(d);
                if (d.obj is GameObject g)
                {
                    g.transform.parent?.children.Remove(g.transform);
                    foreach (GameObject child in g.Subtree().ToList())
                    {
                        child.destroyed = true;
                        child.components.ForEach(c => c.destroyed = true);
                        scene.Remove(child);
                    }
                }
                else if (d.obj is Component c)
                {
                    c.gameObject.components.Remove(c);
                    c.destroyed = true;
                }
            }
            UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.Release(false);
        }

        /// <summary>A script that throws is logged, and the others go on, as in the engine.</summary>
        static void Each(List<MonoBehaviour> scripts, Action<MonoBehaviour> call)
        {
            foreach (MonoBehaviour m in scripts.Where(m => m.running))
            {
                try
                {
                    call(m);
                }
                catch (Exception e)
                {
                    Debug.LogError($"{e.GetType().Name}: {e.Message} ({m.GetType().Name} on {m.gameObject})");
                }
            }
        }

        internal static GameObject Copy(GameObject original, Transform parent)
        {
            var g = new GameObject(parent == null ? original.name + "(Clone)" : original.name)
            {
                tag = original.tag, layer = original.layer, active = original.active
            };
            g.transform.parent = parent;
            g.transform.localPosition = original.transform.localPosition;
            g.transform.localRotation = original.transform.localRotation;
            g.transform.localScale = original.transform.localScale;
            // Fields are copied memberwise, so a copied script still refers to the original's
            // children and shares its lists and arrays, whereas Unity's Instantiate remaps
            // references into the copy and duplicates serialized arrays.
            g.components.AddRange(original.components.Select(c => c.CopyTo(g)));
            foreach (Transform child in original.transform.children)
            {
                Copy(child.gameObject, g.transform);
            }
            return g;
        }
    }
}
