// Stand-in for the Unity engine: objects, game objects, components, transforms and coroutines,
// written from the calls that the scripts in src/ make.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

#pragma warning disable CS0660, CS0661 // equality stays by reference; == also treats a destroyed object as null

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public class Object
    {
        internal bool m_destroyed;

        /// <summary>
        /// A component keeps its own name in this stub, unset unless something assigns it; in Unity
        /// a component's name is always its game object's name.
        /// </summary>
        public string name { get; set; }

        public static bool operator ==(Object a, Object b)
        {
            return IsNull(a) ? IsNull(b) : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object obj)
        {
            return !IsNull(obj);
        }

        static bool IsNull(Object obj)
        {
            return ReferenceEquals(obj, null) || obj.m_destroyed;
        }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        /// <summary>
        /// Carried out at the end of the first frame that reaches t seconds from now.
        /// </summary>
        public static void Destroy(Object obj, float t)
        {
            EngineHost.s_destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        public static Object Instantiate(Object original)
        {
            // This stub casts to GameObject, so passing a component or any other Object throws
            // InvalidCastException; Unity can instantiate a component, cloning its whole game
            // object and returning the copy of that component.
            return EngineHost.Clone((GameObject)original);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = EngineHost.Clone((GameObject)original);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return EngineHost.Live<T>().FirstOrDefault();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();

        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        internal bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            EngineHost.s_scene.Add(this);
        }

        /// <summary>
        /// The first active object of that name in the running scene.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in EngineHost.s_scene)
                if (go.activeInHierarchy && go.name == name)
                    return go;
            return null;
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            Attach(component);
            return component;
        }

        internal void Attach(Component component)
        {
            component.m_gameObject = this;
            m_components.Add(component);
            EngineHost.FillSerialized(component);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_components)
                if (c is T found)
                    return found;
            return default(T);
        }
    }

    public class Component : Object
    {
        internal GameObject m_gameObject;

        public GameObject gameObject
        {
            get { return m_gameObject; }
        }

        public Transform transform
        {
            get { return m_gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return m_gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_started;

        /// <summary>
        /// Runs the routine at once up to its first yield, as the engine does; the frame step
        /// carries it on.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            EngineHost.Routine running = new EngineHost.Routine { m_owner = this, m_routine = routine };
            EngineHost.s_routines.Add(running);
            EngineHost.Resume(running);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float m_seconds;

        public WaitForSeconds(float seconds)
        {
            m_seconds = seconds;
        }
    }

    /// <summary>
    /// Position and rotation relative to the parent. Scale is held but not applied to children.
    /// </summary>
    public class Transform : Component
    {
        Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

        /// <summary>
        /// A new parent keeps the world position and rotation.
        /// </summary>
        public Transform parent
        {
            get { return m_parent; }
            set
            {
                Vector3 worldPosition = position;
                Quaternion worldRotation = rotation;
                if (!ReferenceEquals(m_parent, null))
                    m_parent.m_children.Remove(this);
                m_parent = value;
                if (!ReferenceEquals(value, null))
                    value.m_children.Add(this);
                position = worldPosition;
                rotation = worldRotation;
            }
        }

        public Vector3 position
        {
            get { return m_parent == null ? localPosition : m_parent.position + m_parent.rotation * localPosition; }
            set { localPosition = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * (value - m_parent.position); }
        }

        public Quaternion rotation
        {
            get { return m_parent == null ? localRotation : m_parent.rotation * localRotation; }
            set { localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
        }

        public Vector3 up
        {
            get { return rotation * Vector3.up; }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
        }

        public void Rotate(Vector3 eulers)
        {
            localRotation = localRotation * Quaternion.Euler(eulers);
        }
    }
}
