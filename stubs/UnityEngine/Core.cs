// Stands in for the Unity engine: objects, components, coroutines and the player loop,
// holding only what the scripts of src/ and the example call. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool dead;

        /// <summary>
        /// Unlike Unity's Instantiate, which copies the whole hierarchy, this stub shallow-copies
        /// only the original's components after its Transform and leaves its children behind.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var g = new GameObject(original.name + "(Clone)") { tag = original.tag };
            g.transform.position = position;
            g.transform.rotation = rotation;
            foreach (var c in original.comps.Skip(1))
            {
                var k = (Component)c.MemberwiseClone();
                k.gameObject = g;
                g.comps.Add(k);
            }
            return g;
        }

        /// <summary>
        /// Unlike Unity, which destroys objects after the current frame's Update, this stub marks
        /// the object dead and takes it out of its lists at once.
        /// </summary>
        public static void Destroy(Object o)
        {
            o.dead = true;
            if (o is Component c)
                c.gameObject.comps.Remove(c);
            if (o is GameObject g)
            {
                GameObject.all.Remove(g);
                foreach (var k in g.comps)
                    k.dead = true;
                foreach (var t in g.transform.kids)
                    Destroy(t.gameObject);
            }
        }

        public static T[] FindObjectsOfType<T>() =>
            GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.comps.OfType<T>()).ToArray();
    }

    public class GameObject : Object
    {
        internal static List<GameObject> all = new();
        internal List<Component> comps = new();
        public string name, tag = "Untagged";
        public Transform transform;
        public bool activeSelf = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            all.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value) => activeSelf = value;
        public T GetComponent<T>() => comps.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            comps.Add(c);
            return c;
        }

        public static GameObject Find(string name) => all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
                PlayerLoop.runs.Add((this, routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
        }

        public void StopAllCoroutines() => PlayerLoop.runs.RemoveAll(r => r.owner == this);

        // Unity calls its messages on private methods too.
        internal void Send(string message, params object[] args) =>
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class Transform : Component
    {
        Vector3 local;
        Transform up;
        internal List<Transform> kids = new();
        public Quaternion rotation = Quaternion.identity;

        public Transform parent
        {
            get => up;
            // Unlike Unity, which keeps the child's world position, this setter keeps the old
            // local offset, leaves the child in any previous parent's list and fails on null.
            set { up = value; value.kids.Add(this); }
        }

        // A child keeps its offset from its parent.
        public Vector3 position
        {
            // Unlike Unity, the parent's rotation plays no part in the world position here.
            get => up == null ? local : up.position + local;
            set => local = up == null ? value : value - up.position;
        }

        public Vector3 forward => rotation * new Vector3(0, 0, 1);
        public int childCount => kids.Count;
        public Transform GetChild(int index) => kids[index];

        public void LookAt(Transform target)
        {
            var d = target.position - position;
            rotation = Quaternion.Euler(-MathF.Atan2(d.y, MathF.Sqrt(d.x * d.x + d.z * d.z)) * 57.29578f, MathF.Atan2(d.x, d.z) * 57.29578f, 0);
        }
    }

    // Stand-in only: the host runs one frame of the given length, in Unity's order.
    public static class PlayerLoop
    {
        internal static List<(MonoBehaviour owner, IEnumerator routine, float at)> runs = new();
        internal static HashSet<(Collider, Collider)> touching = new();

        public static void Frame(float dt)
        {
            Time.deltaTime = dt;
            Time.time += dt;
            foreach (var m in Object.FindObjectsOfType<MonoBehaviour>())
                if (m.enabled && !m.started)
                {
                    m.started = true;
                    m.Send("Start");
                }
            foreach (var b in Object.FindObjectsOfType<Rigidbody>())
                b.transform.position += b.velocity * dt;
            Triggers();
            foreach (var m in Object.FindObjectsOfType<MonoBehaviour>())
                if (m.enabled && m.started && !m.dead)
                    m.Send("Update");
            foreach (var r in runs.ToList())
                if (r.at <= Time.time && runs.Remove(r) && !r.owner.dead)
                    r.owner.StartCoroutine(r.routine);
            foreach (var a in Object.FindObjectsOfType<Animator>())
                a.left -= dt * a.speed;
            Input.down.Clear();
            SceneManagement.SceneManager.Load();
        }

        static void Triggers()
        {
            var cs = Object.FindObjectsOfType<Collider>().Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < cs.Count; i++)
                for (int j = i + 1; j < cs.Count; j++)
                    if ((cs[i].isTrigger || cs[j].isTrigger) && cs[i].Overlaps(cs[j]))
                        now.Add((cs[i], cs[j]));
            foreach (var p in now.Except(touching))
                Both(p, "OnTriggerEnter");
            foreach (var p in touching.Except(now))
                Both(p, "OnTriggerExit");
            touching = now;
        }

        // Every behaviour of each object hears it, disabled ones too.
        static void Both((Collider a, Collider b) p, string message)
        {
            foreach (var m in p.a.gameObject.comps.OfType<MonoBehaviour>().ToList())
                m.Send(message, p.b);
            foreach (var m in p.b.gameObject.comps.OfType<MonoBehaviour>().ToList())
                m.Send(message, p.a);
        }
    }

    public static class Time
    {
        public static float deltaTime, time;
    }

    public enum KeyCode { A, D, E, F, Space }

    // The keyboard stand-in: the host presses and releases keys.
    public static class Input
    {
        static HashSet<KeyCode> held = new();
        internal static HashSet<KeyCode> down = new();
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        public static void Press(KeyCode key)
        {
            held.Add(key);
            down.Add(key);
        }

        public static void Release(KeyCode key) => held.Remove(key);
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// The values are held in memory only, unlike Unity's PlayerPrefs, which persist between
        /// runs.
        /// </summary>
        static Dictionary<string, int> ints = new();
        public static void SetInt(string key, int value) => ints[key] = value;
        public static int GetInt(string key) => ints.GetValueOrDefault(key);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static bool quit;
        public static void Quit() => quit = true;
    }
}
