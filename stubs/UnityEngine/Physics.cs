// A plain stand-in for the game engine's physics parts the game touches: 2D box colliders (trigger
// contacts are found by Engine after each fixed step), a 2D rigidbody that only keeps its values,
// and 3D box colliders for Physics.Raycast.
namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }
        public bool isTrigger { get; set; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
    }

    public class Collision2D
    {
    }

    public class Rigidbody2D : Component
    {
        public bool simulated { get; set; } = true;
        public float angularVelocity { get; set; }

        /// <summary>
        /// Empty body: the force is ignored and the body never moves, where Unity would push it.
        /// </summary>
        public void AddForce(Vector2 force) { }
    }

    public class Collider : Behaviour
    {
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform => collider?.transform;
    }

    public static class Physics
    {
        /// <summary>
        /// Only enabled BoxCollider components are tested, against the world axis-aligned box
        /// around each one, so a rotated box is hit over a larger region than its true shape.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            bool hit = false;
            foreach (Component c in Engine.components)
            {
                if (!(c is BoxCollider box) || !box.enabled || !box.gameObject.InScene) continue;
                WorldBox(box.transform, box.center - box.size / 2, box.center + box.size / 2, out Vector3 min, out Vector3 max);
                // slab test against the world axis-aligned box
                float near = 0, far = maxDistance;
                bool miss = false;
                for (int axis = 0; axis < 3 && !miss; axis++)
                {
                    float o = Get(ray.origin, axis), d = Get(ray.direction, axis), lo = Get(min, axis), hi = Get(max, axis);
                    if (System.Math.Abs(d) < 1e-9f)
                    {
                        miss = o < lo || o > hi;
                        continue;
                    }
                    float t1 = (lo - o) / d, t2 = (hi - o) / d;
                    if (t1 > t2) (t1, t2) = (t2, t1);
                    near = Mathf.Max(near, t1);
                    far = Mathf.Min(far, t2);
                    miss = near > far;
                }
                if (miss || hit && near >= hitInfo.distance) continue;
                hit = true;
                hitInfo = new RaycastHit { collider = box, distance = near };
            }
            return hit;
        }

        static float Get(Vector3 v, int axis) => axis == 0 ? v.x : axis == 1 ? v.y : v.z;

        // the world axis-aligned box around a local box
        internal static void WorldBox(Transform t, Vector3 lo, Vector3 hi, out Vector3 min, out Vector3 max)
        {
            min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            max = -min;
            for (int i = 0; i < 8; i++)
            {
                Vector3 p = t.TransformPoint(new Vector3((i & 1) == 0 ? lo.x : hi.x, (i & 2) == 0 ? lo.y : hi.y, (i & 4) == 0 ? lo.z : hi.z));
                min = new Vector3(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y), Mathf.Min(min.z, p.z));
                max = new Vector3(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y), Mathf.Max(max.z, p.z));
            }
        }
    }
}
