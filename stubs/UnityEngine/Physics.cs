// Stand-in for the Unity engine's physics, kept plain: sphere colliders, trigger messages, rays,
// layers, and bodies that fall under gravity with no collisions.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode
    {
        VelocityChange,
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;

        public void AddForce(Vector3 force, ForceMode mode)
        {
            velocity = velocity + force;
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
    }

    /// <summary>
    /// The engine's built-in layers; the host adds the project's own.
    /// </summary>
    public static class LayerMask
    {
        public static readonly Dictionary<string, int> layers = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 },
        };

        public static int NameToLayer(string layerName)
        {
            return layers.TryGetValue(layerName, out int layer) ? layer : -1;
        }
    }

    public static class Physics
    {
        static readonly Vector3 s_gravity = new Vector3(0, -9.81f, 0);
        internal static HashSet<(SphereCollider, SphereCollider)> s_touching = new HashSet<(SphereCollider, SphereCollider)>();

        /// <summary>
        /// The nearest sphere on the mask that the ray enters within maxDistance; a sphere holding
        /// the origin is passed over.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            Vector3 along = direction.normalized;
            float nearest = maxDistance;
            foreach (SphereCollider sphere in EngineHost.Live<SphereCollider>())
            {
                Vector3 toCenter = sphere.transform.position - origin;
                float centerAt = Vector3.Dot(toCenter, along);
                float distanceSquared = Vector3.Dot(toCenter, toCenter);
                float missSquared = distanceSquared - centerAt * centerAt;
                float radiusSquared = sphere.radius * sphere.radius;
                if ((layerMask & (1 << sphere.gameObject.layer)) == 0 || missSquared > radiusSquared || distanceSquared < radiusSquared)
                    continue;
                float hitAt = centerAt - (float)Math.Sqrt(radiusSquared - missSquared);
                if (hitAt >= 0 && hitAt <= nearest)
                {
                    nearest = hitAt;
                    hitInfo.collider = sphere;
                }
            }
            return hitInfo.collider != null;
        }

        /// <summary>
        /// Moves the bodies, then sends OnTriggerEnter and OnTriggerExit to the scripts of both
        /// objects when two spheres, one a trigger, start or stop overlapping.
        /// </summary>
        internal static void Simulate()
        {
            foreach (Rigidbody body in EngineHost.Live<Rigidbody>())
            {
                body.velocity = body.velocity + s_gravity * Time.deltaTime;
                body.transform.position = body.transform.position + body.velocity * Time.deltaTime;
            }

            List<SphereCollider> spheres = EngineHost.Live<SphereCollider>();
            HashSet<(SphereCollider, SphereCollider)> touching = new HashSet<(SphereCollider, SphereCollider)>();
            for (int i = 0; i < spheres.Count; i++)
                for (int j = i + 1; j < spheres.Count; j++)
                {
                    SphereCollider a = spheres[i], b = spheres[j];
                    // This stub sends trigger messages for any overlapping pair where one sphere
                    // is a trigger, with no Rigidbody needed; Unity sends them only when at least
                    // one of the two objects has a Rigidbody.
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject
                        && Vector3.Distance(a.transform.position, b.transform.position) < a.radius + b.radius)
                        touching.Add((a, b));
                }

            foreach ((SphereCollider a, SphereCollider b) in touching)
                if (!s_touching.Contains((a, b)))
                    Tell(a, b, "OnTriggerEnter");
            foreach ((SphereCollider a, SphereCollider b) in s_touching)
                if (!touching.Contains((a, b)) && a && b)
                    Tell(a, b, "OnTriggerExit");
            s_touching = touching;
        }

        static void Tell(SphereCollider a, SphereCollider b, string message)
        {
            foreach (Component c in a.gameObject.m_components.ToArray())
                if (c is MonoBehaviour)
                    EngineHost.Send(c, message, b);
            foreach (Component c in b.gameObject.m_components.ToArray())
                if (c is MonoBehaviour)
                    EngineHost.Send(c, message, a);
        }
    }
}
