// Stand-in for the Unity engine (not Unity's code): box colliders, ray casts and layer names.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    // The box that the host gives an object around its position.
    public class Collider : Component
    {
        public Vector3 size;
        public virtual Bounds bounds => new Bounds(transform.position, size);
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public override Bounds bounds => new Bounds(transform.position + center, size);
    }

    public struct RaycastHit
    {
        public Transform transform;
        public float distance;
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = RaycastAll(ray, distance, layerMask).OrderBy(h => h.distance).FirstOrDefault();
            return hitInfo.transform != null;
        }

        public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask)
        {
            var hits = new List<RaycastHit>();
            foreach (Collider c in Engine.components.OfType<Collider>())
                if (c.gameObject.active && (layerMask & 1 << c.gameObject.layer) != 0 && Enter(ray, c.bounds) is float d && d <= distance)
                    hits.Add(new RaycastHit { transform = c.transform, distance = d });
            return hits.ToArray();
        }

        // Where the ray enters the box (slab method), or null when it misses.
        static float? Enter(Ray ray, Bounds box)
        {
            float near = 0f, far = float.MaxValue;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { box.min.x, box.min.y, box.min.z }, hi = { box.max.x, box.max.y, box.max.z };
            for (int i = 0; i < 3; i++)
            {
                if (d[i] == 0f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i])
                        return null;
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                near = System.Math.Max(near, System.Math.Min(t1, t2));
                far = System.Math.Min(far, System.Math.Max(t1, t2));
                if (near > far)
                    return null;
            }
            return near;
        }
    }

    public static class LayerMask
    {
        static readonly List<string> names = new List<string>();

        // Each new name gets the next free layer from 8; the same name always the same layer.
        public static int NameToLayer(string layerName)
        {
            if (!names.Contains(layerName))
                names.Add(layerName);
            return 8 + names.IndexOf(layerName);
        }
    }
}
