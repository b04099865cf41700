// Stand-in for the Unity engine: plain physics. Colliders are axis-aligned boxes (Box, Sphere and
// Capsule by their size) at their transform. Raycasts hit the nearest collider and skip one that holds
// the origin; triggers fire when one collider is a trigger and one has a Rigidbody; a non-kinematic
// Rigidbody is pushed out of solid colliders that have none. No gravity or forces.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center;
        internal abstract Vector3 Size { get; }
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

        /// <summary>
        /// Rotation is ignored and only this transform's localScale is used, whereas Unity's
        /// collider bounds also follow rotation and the scale of parents.
        /// </summary>
        internal void Bounds(out Vector3 min, out Vector3 max)
        {
            Vector3 half = Vector3.Scale(Size, transform.localScale) / 2;
            half = new Vector3(Math.Abs(half.x), Math.Abs(half.y), Math.Abs(half.z));
            Vector3 c = transform.position + center;
            min = c - half;
            max = c + half;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override Vector3 Size { get { return size; } }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override Vector3 Size { get { return Vector3.one * radius * 2; } }
    }

    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f;
        public float height = 2;
        internal override Vector3 Size { get { return new Vector3(radius * 2, height, radius * 2); } }
    }

    public enum RigidbodyConstraints { None = 0, FreezeRotation = 112 }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public bool useGravity = true;
        public RigidbodyConstraints constraints;
        /// <summary>
        /// Empty body in this stub, while Unity applies a force to a non-kinematic body.
        /// </summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius) { }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        static readonly List<Collider> s_colliders = new List<Collider>();
        static readonly HashSet<(Collider, Collider)> s_touching = new HashSet<(Collider, Collider)>();

        internal static void Add(Collider c) { s_colliders.Add(c); }
        internal static void Remove(Collider c) { s_colliders.Remove(c); }
        internal static void Clear() { s_colliders.Clear(); s_touching.Clear(); }

        static IEnumerable<Collider> Live() { return s_colliders.Where(c => c.enabled && !c.destroyed && c.gameObject.activeInHierarchy); }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = new RaycastHit { distance = float.PositiveInfinity };
            Vector3 dir = direction.normalized;
            if (dir == Vector3.zero) return false;
            foreach (Collider c in Live())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                c.Bounds(out Vector3 min, out Vector3 max);
                if (Enter(origin, dir, min, max, out float t) && t <= maxDistance && t < hitInfo.distance)
                    hitInfo = new RaycastHit { collider = c, distance = t, point = origin + dir * t };
            }
            return hitInfo.collider != null;
        }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        }
        public static bool Linecast(Vector3 start, Vector3 end, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(start, end - start, out RaycastHit hit, (end - start).magnitude, layerMask);
        }

        // Slab test; a box that holds the origin is not hit.
        static bool Enter(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float tEnter)
        {
            float t0 = float.NegativeInfinity, t1 = float.PositiveInfinity;
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, mins = { min.x, min.y, min.z }, maxs = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(ds[i]) < 1e-9f)
                {
                    if (os[i] < mins[i] || os[i] > maxs[i]) { tEnter = 0; return false; }
                    continue;
                }
                float a = (mins[i] - os[i]) / ds[i], b = (maxs[i] - os[i]) / ds[i];
                t0 = Math.Max(t0, Math.Min(a, b));
                t1 = Math.Min(t1, Math.Max(a, b));
            }
            tEnter = t0;
            return t0 <= t1 && t0 > 0;
        }

        static bool Overlap(Collider a, Collider b, out Vector3 depth)
        {
            a.Bounds(out Vector3 amin, out Vector3 amax);
            b.Bounds(out Vector3 bmin, out Vector3 bmax);
            depth = new Vector3(Math.Min(amax.x, bmax.x) - Math.Max(amin.x, bmin.x),
                                Math.Min(amax.y, bmax.y) - Math.Max(amin.y, bmin.y),
                                Math.Min(amax.z, bmax.z) - Math.Max(amin.z, bmin.z));
            return depth.x > 0 && depth.y > 0 && depth.z > 0;
        }

        // After FixedUpdate: push non-kinematic bodies out of walls, then send trigger messages.
        internal static void Step()
        {
            List<Collider> all = Live().ToList();
            var grid = new Dictionary<(int, int), List<Collider>>();
            foreach (Collider c in all)
                foreach (var cell in Cells(c))
                {
                    if (!grid.TryGetValue(cell, out var list)) grid[cell] = list = new List<Collider>();
                    list.Add(c);
                }
            var touching = new HashSet<(Collider, Collider)>();
            foreach (Collider a in all)
            {
                Rigidbody body = a.attachedRigidbody;
                if (body == null) continue;
                foreach (Collider b in Cells(a).SelectMany(cell => grid[cell]).Distinct().ToList())
                {
                    Rigidbody other = b.attachedRigidbody;
                    if (b == a || other == body || !Overlap(a, b, out Vector3 depth)) continue;
                    // Solid contacts send no OnCollisionEnter here and are resolved only for a
                    // non-kinematic body against a collider with no Rigidbody, along x or z alone,
                    // while Unity sends collision messages and also separates two bodies.
                    if (a.isTrigger || b.isTrigger)
                        touching.Add(other != null && b.GetHashCode() < a.GetHashCode() ? (b, a) : (a, b));
                    else if (other == null && !body.isKinematic)
                        PushOut(body.transform, a, b, depth);
                }
            }
            // A pair that stops touching gets no OnTriggerExit in this stub, unlike Unity.
            foreach (var (a, b) in touching.ToList())
            {
                string message = s_touching.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter";
                SendTrigger(a, b, message);
                SendTrigger(b, a, message);
            }
            s_touching.Clear();
            s_touching.UnionWith(touching);
        }

        static void SendTrigger(Collider to, Collider other, string message)
        {
            if (to.destroyed || other.destroyed) return;
            // Disabled behaviours are skipped in this stub, while Unity sends trigger messages to
            // disabled MonoBehaviours too.
            foreach (Behaviour b in to.gameObject.GetComponents<Behaviour>().Where(b => b.enabled && b.awoken))
                Engine.Send(b, message, other);
        }

        static void PushOut(Transform body, Collider a, Collider wall, Vector3 depth)
        {
            Vector3 d = a.transform.position - wall.transform.position;
            if (depth.x < depth.z) body.position += new Vector3(d.x < 0 ? -depth.x : depth.x, 0, 0);
            else body.position += new Vector3(0, 0, d.z < 0 ? -depth.z : depth.z);
        }

        static IEnumerable<(int, int)> Cells(Collider c)
        {
            c.Bounds(out Vector3 min, out Vector3 max);
            for (int x = (int)Math.Floor(min.x / 2); x <= (int)Math.Floor(max.x / 2); x++)
                for (int z = (int)Math.Floor(min.z / 2); z <= (int)Math.Floor(max.z / 2); z++)
                    yield return (x, z);
        }
    }
}
