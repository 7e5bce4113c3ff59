// Stand-in for Unity's physics (Collider, BoxCollider, SphereCollider, BoxCollider2D, CharacterController, Rigidbody, Physics, GeometryUtility):
// no simulation of bodies; colliders keep their shapes and give their world bounds, overlapping triggers get OnTriggerEnter/Stay/Exit
// each fixed step (as in Unity, when one of the two has a Rigidbody or is a CharacterController), and a flat floor at y = 0 stands in for the level's ground.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Flags]
    public enum CollisionFlags { None = 0, Sides = 1, CollidedSides = 1, Above = 2, CollidedAbove = 2, Below = 4, CollidedBelow = 4 }

    public partial class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        public Collider() { StandInRunner.Ensure(); }

        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public partial class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        public override Bounds bounds
        {
            get { return new Bounds(transform.TransformPoint(center), Vector3.Scale(size, transform.lossyScale)); }
        }
    }

    public partial class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        public override Bounds bounds
        {
            get { return new Bounds(transform.TransformPoint(center), Vector3.one * (2f * radius * transform.lossyScale.x)); }
        }
    }

    public partial class BoxCollider2D : Behaviour
    {
    }

    public partial class CharacterController : Collider
    {
        public Vector3 center;
        public float height = 2f;
        public float radius = 0.5f;
        public CollisionFlags collisionFlags { get; private set; }
        public bool isGrounded { get { return (collisionFlags & CollisionFlags.Below) != 0; } }

        public override Bounds bounds
        {
            get { return new Bounds(transform.position + center, new Vector3(2f * radius, height, 2f * radius)); }
        }

        // Moves the transform by motion; the bottom of the capsule stops on the floor (y = 0) and reports Below.
        public CollisionFlags Move(Vector3 motion)
        {
            Vector3 position = transform.position + motion;
            float bottom = position.y + center.y - height * 0.5f;
            CollisionFlags flags = CollisionFlags.None;
            if (bottom <= 0f && motion.y <= 0f)
            {
                position.y -= bottom;
                flags |= CollisionFlags.Below;
            }
            transform.position = position;
            collisionFlags = flags;
            return flags;
        }
    }

    // Marks its collider as moved by a body, so that triggers report it; nothing sleeps, so WakeUp has nothing to do.
    public partial class Rigidbody : Component
    {
        public void WakeUp() { }
    }

    public struct RaycastHit
    {
        public Vector3 point;
    }

    public static partial class Physics
    {
        static readonly HashSet<KeyValuePair<Collider, Collider>> ignored = new HashSet<KeyValuePair<Collider, Collider>>();
        static readonly HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();

        // One fixed step: trigger messages for the pairs that began, went on or stopped overlapping.
        internal static void Step()
        {
            List<Collider> live = new List<Collider>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>()) if (c.enabled) live.Add(c);
            touching.RemoveWhere(p => !live.Contains(p.Key) || !live.Contains(p.Value));
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider a = live[i], b = live[j];
                    if (a.gameObject == b.gameObject || !(a.isTrigger || b.isTrigger) || !(HasBody(a) || HasBody(b))) continue;
                    var pair = new KeyValuePair<Collider, Collider>(a, b);
                    if (ignored.Contains(pair) || ignored.Contains(new KeyValuePair<Collider, Collider>(b, a))) continue;
                    string message;
                    if (a.bounds.Intersects(b.bounds)) message = touching.Add(pair) ? "OnTriggerEnter" : "OnTriggerStay";
                    else if (touching.Remove(pair)) message = "OnTriggerExit";
                    else continue;
                    if (a) a.gameObject.SendMessage(message, b, SendMessageOptions.DontRequireReceiver);
                    if (b) b.gameObject.SendMessage(message, a, SendMessageOptions.DontRequireReceiver);
                }
            }
        }

        static bool HasBody(Collider c) { return c is CharacterController || c.GetComponentInParent<Rigidbody>() != null; }

        // Only the stand-in's floor (y = 0) can be hit: a ray going down from above it within maxDistance.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            Vector3 dir = direction.normalized;
            if (dir.y >= 0f || origin.y < 0f) return false;
            float distance = origin.y / -dir.y;
            if (distance > maxDistance) return false;
            hitInfo.point = origin + dir * distance;
            return true;
        }

        // The enabled colliders of the active objects on layerMask whose bounds reach into the sphere.
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            List<Collider> found = new List<Collider>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (!c.enabled || ((1 << c.gameObject.layer) & layerMask) == 0) continue;
                if ((c.bounds.ClosestPoint(position) - position).sqrMagnitude <= radius * radius) found.Add(c);
            }
            return found.ToArray();
        }

        public static void IgnoreCollision(Collider collider1, Collider collider2)
        {
            ignored.Add(new KeyValuePair<Collider, Collider>(collider1, collider2));
        }
    }

    public static partial class GeometryUtility
    {
        // The six planes (left, right, bottom, top, near, far) of the camera's view, facing inwards.
        public static Plane[] CalculateFrustumPlanes(Camera camera)
        {
            Transform t = camera.transform;
            Vector3 p = t.position;
            float v = camera.orthographic ? 0f : camera.fieldOfView * 0.5f * Mathf.Deg2Rad;
            float h = Mathf.Atan(Mathf.Tan(v) * camera.aspect);
            float halfH = camera.orthographic ? camera.orthographicSize : 0f;
            float halfW = halfH * camera.aspect;
            return new Plane[]
            {
                new Plane(t.right * Mathf.Cos(h) + t.forward * Mathf.Sin(h), p - t.right * halfW),
                new Plane(-t.right * Mathf.Cos(h) + t.forward * Mathf.Sin(h), p + t.right * halfW),
                new Plane(t.up * Mathf.Cos(v) + t.forward * Mathf.Sin(v), p - t.up * halfH),
                new Plane(-t.up * Mathf.Cos(v) + t.forward * Mathf.Sin(v), p + t.up * halfH),
                new Plane(t.forward, p + t.forward * camera.nearClipPlane),
                new Plane(-t.forward, p + t.forward * camera.farClipPlane),
            };
        }

        // True unless the box lies wholly behind one of the planes.
        public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
        {
            foreach (Plane plane in planes)
            {
                Vector3 n = plane.normal;
                Vector3 far = bounds.center + new Vector3(Mathf.Sign(n.x) * bounds.extents.x, Mathf.Sign(n.y) * bounds.extents.y, Mathf.Sign(n.z) * bounds.extents.z);
                if (plane.GetDistanceToPoint(far) < 0f) return false;
            }
            return true;
        }
    }
}
