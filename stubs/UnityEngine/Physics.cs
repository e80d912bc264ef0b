// Stand-in for the Unity engine's physics queries: box and sphere colliders, Physics.Raycast and Physics.OverlapSphere.
using System.Collections.Generic;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool enabled { get; set; } = true;

        public abstract Bounds bounds
        {
            get;
        }

        // Distance along the ray to where it enters the collider; false when it misses or starts inside.
        internal abstract bool Raycast(Ray ray, out float distance);

        internal abstract bool OverlapSphere(Vector3 center, float radius);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        public override Bounds bounds
        {
            get
            {
                Vector3 e = size * 0.5f;
                Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
                Vector3 max = -min;
                for (int i = 0; i < 8; i++)
                {
                    Vector3 corner = center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z);
                    Vector3 p = transform.TransformPoint(corner);
                    min = new Vector3(System.Math.Min(min.x, p.x), System.Math.Min(min.y, p.y), System.Math.Min(min.z, p.z));
                    max = new Vector3(System.Math.Max(max.x, p.x), System.Math.Max(max.y, p.y), System.Math.Max(max.z, p.z));
                }
                return new Bounds((min + max) * 0.5f, max - min);
            }
        }

        internal override bool Raycast(Ray ray, out float distance)
        {
            distance = 0;
            Vector3 o = transform.InverseTransformPoint(ray.origin);
            Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - o;
            Vector3 lo = center - size * 0.5f;
            Vector3 hi = center + size * 0.5f;
            float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, los = { lo.x, lo.y, lo.z }, his = { hi.x, hi.y, hi.z };
            for (int i = 0; i < 3; i++)
            {
                if (System.Math.Abs(ds[i]) < 1e-12f)
                {
                    if (os[i] < los[i] || os[i] > his[i])
                        return false;
                    continue;
                }
                float t1 = (los[i] - os[i]) / ds[i];
                float t2 = (his[i] - os[i]) / ds[i];
                enter = System.Math.Max(enter, System.Math.Min(t1, t2));
                exit = System.Math.Min(exit, System.Math.Max(t1, t2));
            }
            if (enter > exit || enter < 0)
                return false;
            distance = enter;
            return true;
        }

        internal override bool OverlapSphere(Vector3 sphereCenter, float radius)
        {
            Vector3 c = transform.InverseTransformPoint(sphereCenter);
            Vector3 lo = center - size * 0.5f;
            Vector3 hi = center + size * 0.5f;
            Vector3 closest = new Vector3(Mathf.Clamp(c.x, lo.x, hi.x), Mathf.Clamp(c.y, lo.y, hi.y), Mathf.Clamp(c.z, lo.z, hi.z));
            return Vector3.Distance(transform.TransformPoint(closest), sphereCenter) <= radius;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;

        internal Vector3 WorldCenter
        {
            get { return transform.TransformPoint(center); }
        }

        internal float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * System.Math.Max(System.Math.Abs(s.x), System.Math.Max(System.Math.Abs(s.y), System.Math.Abs(s.z)));
            }
        }

        public override Bounds bounds
        {
            get { return new Bounds(WorldCenter, Vector3.one * (2 * WorldRadius)); }
        }

        internal override bool Raycast(Ray ray, out float distance)
        {
            distance = 0;
            float r = WorldRadius;
            Vector3 m = ray.origin - WorldCenter;
            float b = Vector3.Dot(m, ray.direction);
            float c = Vector3.Dot(m, m) - r * r;
            if (c <= 0)
                return false;
            float disc = b * b - c;
            if (b > 0 || disc < 0)
                return false;
            distance = -b - (float)System.Math.Sqrt(disc);
            return true;
        }

        internal override bool OverlapSphere(Vector3 sphereCenter, float r)
        {
            return Vector3.Distance(WorldCenter, sphereCenter) <= WorldRadius + r;
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;

        static IEnumerable<Collider> Candidates(int layerMask)
        {
            foreach (Collider c in (Collider[])Object.FindObjectsOfType(typeof(Collider)))
                if (c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0)
                    yield return c;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            foreach (Collider c in Candidates(layerMask))
            {
                float d;
                if (c.Raycast(ray, out d) && d <= maxDistance && (!found || d < hitInfo.distance))
                {
                    // Only the collider and distance are filled in, while Unity's RaycastHit also
                    // reports the hit point and surface normal, which this stub does not set.
                    hitInfo = new RaycastHit { collider = c, distance = d };
                    found = true;
                }
            }
            return found;
        }

        public static bool Raycast(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit hit;
            return Raycast(ray, out hit, maxDistance, layerMask);
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1)
        {
            List<Collider> result = new List<Collider>();
            foreach (Collider c in Candidates(layerMask))
                if (c.OverlapSphere(position, radius))
                    result.Add(c);
            return result.ToArray();
        }
    }
}
