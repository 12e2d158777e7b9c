// Stand-in for Unity's physics (Collider, CharacterController, Rigidbody, Physics, RaycastHit), not Unity's
// or PhysX's code. Plain: a collider is an axis-aligned box (center, size) on its GameObject, not rotated;
// the only floor is the ground plane y = 0; there are no other contacts.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal bool Counts => enabled && this && gameObject.activeInHierarchy;

        internal Vector3 Min => WorldCenter - HalfSize;
        internal Vector3 Max => WorldCenter + HalfSize;
        Vector3 WorldCenter => transform.TransformPoint(center);

        Vector3 HalfSize
        {
            get
            {
                Vector3 s = Vector3.Scale(size, transform.lossyScale) * 0.5f;
                return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
            }
        }

        // Lifts the object so that its box rests on the ground plane.
        internal bool RestOnFloor(Transform t)
        {
            float bottom = Min.y;
            if (bottom >= 0f)
            {
                return false;
            }
            t.position += new Vector3(0, -bottom, 0);
            return true;
        }
    }

    public class CharacterController : Collider
    {
        // Whether the last Move touched the floor.
        public bool isGrounded { get; private set; }

        public void Move(Vector3 motion)
        {
            transform.position += motion;
            isGrounded = RestOnFloor(transform);
        }
    }

    public enum ForceMode
    {
        Force,
        Acceleration,
        Impulse,
        VelocityChange
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
        Vector3 pendingVelocityChange;

        public Vector3 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        // Forces are applied in the next physics step; only VelocityChange is needed here.
        public void AddForce(Vector3 force, ForceMode mode)
        {
            // The mode is ignored in this stub: every force is added unchanged to velocity at the
            // next step, as VelocityChange does. Unity instead scales Force and Impulse by the
            // body's mass, and Force and Acceleration by the step time.
            pendingVelocityChange += force;
        }

        public void MovePosition(Vector3 target)
        {
            // The body jumps to the target at once in this stub, whereas Unity moves it there
            // during the next physics step.
            transform.position = target;
        }

        internal void Step()
        {
            if (isKinematic)
            {
                pendingVelocityChange = Vector3.zero;
                return;
            }
            velocity += pendingVelocityChange;
            pendingVelocityChange = Vector3.zero;
            velocity.y -= 9.81f * Time.fixedDeltaTime;
            transform.position += velocity * Time.fixedDeltaTime;
            Collider box = gameObject.GetComponent<Collider>();
            bool landed = box != null ? box.RestOnFloor(transform) : RestPivot();
            if (landed && velocity.y < 0f)
            {
                velocity.y = 0f;
            }
        }

        bool RestPivot()
        {
            if (transform.position.y >= 0f)
            {
                return false;
            }
            transform.position = new Vector3(transform.position.x, 0f, transform.position.z);
            return true;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;

        public Transform transform => collider != null ? collider.transform : null;
    }

    public static class Physics
    {
        public const int AllLayers = -1;

        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static List<Collider> Colliders(int layerMask)
        {
            List<Collider> found = new List<Collider>();
            foreach (GameObject o in Host.Objects)
            {
                if ((layerMask & (1 << o.layer)) == 0)
                {
                    continue;
                }
                foreach (Collider c in o.GetComponents<Collider>())
                {
                    if (c.Counts)
                    {
                        found.Add(c);
                    }
                }
            }
            return found;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            Vector3 dir = direction.normalized;
            float nearest = float.PositiveInfinity;
            foreach (Collider c in Colliders(layerMask))
            {
                float t = Enter(origin, dir, c.Min, c.Max);
                if (t >= 0f && t <= maxDistance && t < nearest)
                {
                    nearest = t;
                    hitInfo = new RaycastHit { point = origin + dir * t, distance = t, collider = c };
                }
            }
            return hitInfo.collider != null;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            return Raycast(origin, direction, out RaycastHit _, maxDistance, layerMask);
        }

        // Where the ray enters the box; -1 when it misses it or starts inside it.
        static float Enter(Vector3 origin, Vector3 dir, Vector3 min, Vector3 max)
        {
            float tEnter = float.NegativeInfinity;
            float tExit = float.PositiveInfinity;
            float[] o = { origin.x, origin.y, origin.z };
            float[] d = { dir.x, dir.y, dir.z };
            float[] lo = { min.x, min.y, min.z };
            float[] hi = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i])
                    {
                        return -1f;
                    }
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i];
                float t2 = (hi[i] - o[i]) / d[i];
                tEnter = Math.Max(tEnter, Math.Min(t1, t2));
                tExit = Math.Min(tExit, Math.Max(t1, t2));
            }
            // An origin on the surface, within float error, counts as outside.
            return tEnter <= tExit && tEnter >= -1e-4f ? Math.Max(tEnter, 0f) : -1f;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
        {
            List<Collider> found = new List<Collider>();
            foreach (Collider c in Colliders(layerMask))
            {
                Vector3 min = c.Min;
                Vector3 max = c.Max;
                Vector3 closest = new Vector3(Mathf.Clamp(position.x, min.x, max.x), Mathf.Clamp(position.y, min.y, max.y), Mathf.Clamp(position.z, min.z, max.z));
                if (Vector3.Distance(closest, position) <= radius)
                {
                    found.Add(c);
                }
            }
            return found.ToArray();
        }

        // Moves the bodies, then sends the trigger messages: a trigger on one side and a Rigidbody or
        // CharacterController on one side.
        internal static void Step()
        {
            foreach (GameObject o in Host.Objects)
            {
                if (o.activeInHierarchy)
                {
                    o.GetComponent<Rigidbody>()?.Step();
                }
            }
            List<Collider> all = Colliders(AllLayers);
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i];
                    Collider b = all[j];
                    if (a.gameObject != b.gameObject && (a.isTrigger || b.isTrigger) && (HasBody(a) || HasBody(b)) && Overlap(a, b))
                    {
                        now.Add((a, b));
                    }
                }
            }
            foreach ((Collider a, Collider b) in now)
            {
                string message = touching.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter";
                Host.Send(a.gameObject, message, b);
                Host.Send(b.gameObject, message, a);
            }
            foreach ((Collider a, Collider b) in touching)
            {
                if (!now.Contains((a, b)))
                {
                    Host.Send(a.gameObject, "OnTriggerExit", b);
                    Host.Send(b.gameObject, "OnTriggerExit", a);
                }
            }
            touching = now;
        }

        internal static void Clear()
        {
            touching.Clear();
        }

        static bool HasBody(Collider c) => c is CharacterController || c.gameObject.GetComponent<Rigidbody>() != null;

        static bool Overlap(Collider a, Collider b)
        {
            Vector3 aMin = a.Min;
            Vector3 aMax = a.Max;
            Vector3 bMin = b.Min;
            Vector3 bMax = b.Max;
            return aMin.x < bMax.x && bMin.x < aMax.x && aMin.y < bMax.y && bMin.y < aMax.y && aMin.z < bMax.z && bMin.z < aMax.z;
        }
    }
}
