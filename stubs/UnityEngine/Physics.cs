// Stand-in for Unity's physics queries and camera (UnityEngine): rays against box colliders and
// a perspective camera on the screen. No simulation: Rigidbody only holds its fields.
using System;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public abstract Bounds bounds { get; }
        internal abstract bool Raycast(Ray ray, out RaycastHit hit);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        public override Bounds bounds
        {
            get
            {
                Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
                for (int i = 0; i < 8; i++)
                {
                    Vector3 c = transform.TransformPoint(center + Vector3.Scale(size * 0.5f,
                        new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1)));
                    min = new Vector3(Math.Min(min.x, c.x), Math.Min(min.y, c.y), Math.Min(min.z, c.z));
                    max = new Vector3(Math.Max(max.x, c.x), Math.Max(max.y, c.y), Math.Max(max.z, c.z));
                }
                return new Bounds((min + max) * 0.5f, max - min);
            }
        }

        // The ray is taken into the box's own space and met with its faces (slab test).
        internal override bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = new RaycastHit();
            Vector3 o = transform.InverseTransformPoint(ray.origin) - center;
            Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - center - o;
            float[] org = { o.x, o.y, o.z }, dir = { d.x, d.y, d.z }, half = { size.x / 2, size.y / 2, size.z / 2 };
            float tmin = 0, tmax = float.MaxValue;
            int axis = -1;
            float sign = 0;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(dir[i]) < 1e-9f)
                {
                    if (Math.Abs(org[i]) > half[i]) return false;
                    continue;
                }
                float t1 = (-half[i] - org[i]) / dir[i], t2 = (half[i] - org[i]) / dir[i];
                float near = Math.Min(t1, t2);
                if (near > tmin) { tmin = near; axis = i; sign = t1 < t2 ? -1 : 1; }
                tmax = Math.Min(tmax, Math.Max(t1, t2));
                if (tmin > tmax) return false;
            }
            if (axis < 0) return false;
            Vector3 n = new Vector3(axis == 0 ? sign : 0, axis == 1 ? sign : 0, axis == 2 ? sign : 0);
            hit.point = transform.TransformPoint(o + d * tmin + center);
            hit.normal = transform.TransformDirection(n).normalized;
            hit.distance = Vector3.Distance(ray.origin, hit.point);
            hit.collider = this;
            return true;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public static class Physics
    {
        public static bool queriesHitTriggers = true;

        /// <summary>The nearest enabled collider of an active object that the ray meets.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            foreach (Collider c in Player.Components().OfType<Collider>())
            {
                RaycastHit h;
                if (!c.enabled || (c.isTrigger && !queriesHitTriggers) || !c.Raycast(ray, out h)) continue;
                if (!found || h.distance < hitInfo.distance) { hitInfo = h; found = true; }
            }
            return found;
        }
    }

    /// <summary>
    /// Only None and FreezeAll are defined; Unity also has the per-axis freeze flags.
    /// </summary>
    public enum RigidbodyConstraints { None = 0, FreezeAll = 126 }

    public class Rigidbody : Component
    {
        public bool useGravity = true;
        public RigidbodyConstraints constraints;
    }

    public class Collision
    {
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        public static Camera main
        {
            get { return Player.Components().OfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera"); }
        }

        float TanHalf { get { return (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2); } }
        float Aspect { get { return (float)Screen.width / Screen.height; } }

        public Ray ScreenPointToRay(Vector3 p)
        {
            var local = new Vector3((2 * p.x / Screen.width - 1) * TanHalf * Aspect, (2 * p.y / Screen.height - 1) * TanHalf, 1);
            // The direction is left unnormalized, so its length grows above one away from the
            // screen centre, while Unity's ray has a unit direction. Hit distances are still
            // measured in world space from the origin.
            return new Ray(transform.position, transform.rotation * local);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            return new Vector3((v.x / (v.z * TanHalf * Aspect) + 1) / 2 * Screen.width, (v.y / (v.z * TanHalf) + 1) / 2 * Screen.height, v.z);
        }
    }
}
