// Stand-in for the Unity engine: the frame step, time, input, levels and the console. The host
// (the start, the tests) drives it through EngineHost and the input tables.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Only A and J exist in this stub, while Unity's KeyCode covers nearly every key, so Program
    /// reports any other key name as unknown.
    /// </summary>
    public enum KeyCode
    {
        A,
        J,
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale { get; set; } = 1.0f;
        internal static int frameCount;
    }

    /// <summary>
    /// Reads what the host holds for the frame: axis values, buttons, and keys pressed this frame.
    /// </summary>
    public static class Input
    {
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static readonly HashSet<string> buttons = new HashSet<string>();
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        /// <summary>
        /// An axis not held reads 0 in this stub, whereas Unity throws an ArgumentException for an
        /// axis name not set up in its input manager.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            return axes.TryGetValue(axisName, out float value) ? value : 0f;
        }

        /// <summary>
        /// Any button name not held is just false here; Unity throws for a name not set up.
        /// </summary>
        public static bool GetButton(string buttonName)
        {
            return buttons.Contains(buttonName);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }
    }

    public static class Application
    {
        public static void LoadLevel(string name)
        {
            EngineHost.s_pendingLevel = name;
        }

        /// <summary>
        /// Only sets the flag the host loop checks; Unity closes the player.
        /// </summary>
        public static void Quit()
        {
            EngineHost.hasQuit = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        /// <summary>
        /// Empty in this stub; Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
        }
    }

    /// <summary>
    /// The engine's own part: the running scene, the frame step and level loading.
    /// </summary>
    public static class EngineHost
    {
        internal class Routine
        {
            internal MonoBehaviour m_owner;
            internal IEnumerator m_routine;
            internal int m_frame;
            internal float m_resumeAt;
        }

        internal static readonly List<GameObject> s_scene = new List<GameObject>();
        internal static readonly List<KeyValuePair<Object, float>> s_destroys = new List<KeyValuePair<Object, float>>();
        internal static readonly List<Routine> s_routines = new List<Routine>();
        internal static string s_pendingLevel;

        /// <summary>
        /// Builds the named level into the empty scene.
        /// </summary>
        public static Action<string> levelBuilder;
        public static bool hasQuit;

        /// <summary>
        /// Ends every object of the running scene and has levelBuilder build the named level.
        /// </summary>
        public static void LoadLevel(string name)
        {
            foreach (GameObject go in s_scene.ToArray())
                End(go);
            s_destroys.Clear();
            s_routines.Clear();
            Physics.s_touching.Clear();
            s_pendingLevel = null;
            levelBuilder(name);
        }

        /// <summary>
        /// Takes the object and its children out of the running scene; Instantiate makes live copies.
        /// </summary>
        public static void MakePrefab(GameObject root)
        {
            s_scene.Remove(root);
            foreach (Transform child in root.transform.m_children)
                MakePrefab(child.gameObject);
        }

        /// <summary>
        /// One frame: Start where it has not run, Update, coroutines, Start for what they made,
        /// physics, then destroys and a level load.
        /// </summary>
        public static void Step()
        {
            // Every frame lasts a fixed 1/60 s times timeScale here, about 0.0167 s at scale 1,
            // where Unity measures the real time between frames.
            Time.deltaTime = Time.timeScale / 60f;
            Time.time += Time.deltaTime;
            Time.frameCount++;

            List<MonoBehaviour> behaviours = StartNew();
            foreach (MonoBehaviour b in behaviours)
                if (b && b.gameObject.activeInHierarchy)
                    Send(b, "Update");

            foreach (Routine r in s_routines.ToArray())
                if (r.m_frame < Time.frameCount && Time.time >= r.m_resumeAt)
                    Resume(r);

            StartNew();
            // Physics runs once per frame after Update and coroutines here, whereas Unity steps
            // physics on its fixed timestep before Update.
            Physics.Simulate();

            foreach (KeyValuePair<Object, float> d in s_destroys.ToArray())
                if (Time.time >= d.Value)
                {
                    s_destroys.Remove(d);
                    if (d.Key is GameObject go)
                        End(go);
                    else if (d.Key is Component c)
                    {
                        c.gameObject.m_components.Remove(c);
                        c.m_destroyed = true;
                    }
                }
            s_routines.RemoveAll(r => !r.m_owner || !r.m_owner.gameObject.activeInHierarchy);

            if (s_pendingLevel != null)
                LoadLevel(s_pendingLevel);
        }

        /// <summary>
        /// Start runs before a script's first Update and before its first trigger message.
        /// </summary>
        static List<MonoBehaviour> StartNew()
        {
            List<MonoBehaviour> behaviours = Live<MonoBehaviour>();
            foreach (MonoBehaviour b in behaviours)
                if (!b.m_started)
                {
                    b.m_started = true;
                    Send(b, "Start");
                }
            return behaviours;
        }

        internal static List<T> Live<T>() where T : Object
        {
            return s_scene.Where(go => go.activeInHierarchy).SelectMany(go => go.m_components.OfType<T>()).ToList();
        }

        static void End(GameObject go)
        {
            if (go.transform.parent != null)
                go.transform.parent.m_children.Remove(go.transform);
            foreach (Transform child in go.transform.m_children.ToArray())
                End(child.gameObject);
            foreach (Component c in go.m_components)
                c.m_destroyed = true;
            go.m_destroyed = true;
            s_scene.Remove(go);
        }

        internal static void Resume(Routine r)
        {
            if (!r.m_routine.MoveNext())
            {
                s_routines.Remove(r);
                return;
            }
            r.m_frame = Time.frameCount;
            r.m_resumeAt = Time.time + (r.m_routine.Current is WaitForSeconds wait ? wait.m_seconds : 0f);
        }

        /// <summary>
        /// Calls the script's own method of that name, if it has one. A script's exception is
        /// written to the console and the frame goes on, as in the engine.
        /// </summary>
        internal static void Send(Component target, string message, params object[] args)
        {
            MethodInfo method = target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                method?.Invoke(target, method.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine(e.InnerException);
            }
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (; type != typeof(Component); type = type.BaseType)
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField)))
                        yield return f;
        }

        /// <summary>
        /// As the serializer does, a null list, array or [Serializable] class field starts empty.
        /// </summary>
        internal static void FillSerialized(Component component)
        {
            foreach (FieldInfo f in SerializedFields(component.GetType()))
            {
                Type type = f.FieldType;
                if (f.GetValue(component) != null)
                    continue;
                if (type.IsArray)
                    f.SetValue(component, Array.CreateInstance(type.GetElementType(), 0));
                else if (typeof(IList).IsAssignableFrom(type) || (type.IsDefined(typeof(SerializableAttribute), false) && type.IsClass && type != typeof(string) && !typeof(Delegate).IsAssignableFrom(type)))
                    f.SetValue(component, Activator.CreateInstance(type));
            }
        }

        /// <summary>
        /// Copies the whole hierarchy with its components; references inside it point at the copies.
        /// </summary>
        internal static GameObject Clone(GameObject original)
        {
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(original.transform, null, copies);
            foreach (KeyValuePair<Object, Object> pair in copies)
                if (pair.Key is Component from && !(from is Transform))
                    foreach (FieldInfo f in SerializedFields(from.GetType()))
                        f.SetValue(pair.Value, Remap(f.GetValue(from), copies));
            copy.name = original.name + "(Clone)";
            copy.transform.position = original.transform.position;
            copy.transform.rotation = original.transform.rotation;
            return copy;
        }

        static GameObject CopyTree(Transform from, Transform parent, Dictionary<Object, Object> copies)
        {
            GameObject copy = new GameObject(from.gameObject.name) { tag = from.gameObject.tag, layer = from.gameObject.layer };
            copy.SetActive(from.gameObject.activeSelf);
            copy.transform.parent = parent;
            copy.transform.localPosition = from.localPosition;
            copy.transform.localRotation = from.localRotation;
            copy.transform.localScale = from.localScale;
            copies[from.gameObject] = copy;
            copies[from] = copy.transform;
            foreach (Component c in from.gameObject.m_components)
                if (!(c is Transform))
                {
                    Component component = (Component)Activator.CreateInstance(c.GetType());
                    copy.Attach(component);
                    copies[c] = component;
                }
            foreach (Transform child in from.m_children)
                CopyTree(child, copy.transform, copies);
            return copy;
        }

        static object Remap(object value, Dictionary<Object, Object> copies)
        {
            if (value is Object obj)
                return copies.TryGetValue(obj, out Object copy) ? copy : obj;
            if (value is Array array)
            {
                Array result = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    result.SetValue(Remap(array.GetValue(i), copies), i);
                return result;
            }
            if (value is IList list)
            {
                IList result = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                    result.Add(Remap(item, copies));
                return result;
            }
            return value;
        }
    }
}
