// Stand-in for Unity's physics and camera, written here because Unity cannot run on this machine:
// colliders are spheres round their transform; overlaps that start or end after a frame's updates
// send OnCollisionEnter/Exit (OnTriggerEnter/Exit when either is a trigger) to both objects; as in
// Unity, a collider that is deactivated, disabled or destroyed sends no exit.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        internal virtual float Radius
        {
            get { return 0.5f; }
        }

        internal virtual float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return Radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
            }
        }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        internal override float Radius
        {
            get { return radius; }
        }
    }

    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f;
        public float height = 2f;

        /// <summary>
        /// Only radius counts, so the capsule acts as a sphere round its transform and height is
        /// ignored, unlike Unity, where the capsule stretches along its height.
        /// </summary>
        internal override float Radius
        {
            get { return radius; }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        internal override float Radius
        {
            // The box acts as a sphere of half its largest edge, so a size of (2, 1, 1) gives
            // radius 1 in every direction, unlike Unity's box, whose faces stay flat and whose
            // corners reach further out.
            get { return Mathf.Max(size.x, Mathf.Max(size.y, size.z)) * 0.5f; }
        }

        internal override float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return Mathf.Max(Mathf.Abs(size.x * s.x), Mathf.Max(Mathf.Abs(size.y * s.y), Mathf.Abs(size.z * s.z))) * 0.5f;
            }
        }
    }

    public class CharacterController : Collider
    {
        public float radius = 0.5f;
        public float height = 2f;
        public bool isGrounded = true;

        internal override float Radius
        {
            get { return radius; }
        }

        /// <summary>Moves along the ground (x and z) by speed times deltaTime.</summary>
        public bool SimpleMove(Vector3 speed)
        {
            // Unity's SimpleMove also drops the y speed, but it adds gravity and stops at
            // colliders; here the position simply shifts, with no gravity and no collision.
            if (enabled)
                transform.position += new Vector3(speed.x, 0f, speed.z) * Time.deltaTime;
            // Always true here, while Unity returns whether the controller is grounded; isGrounded
            // is a plain field that moving does not change.
            return true;
        }
    }

    public struct ContactPoint
    {
        public Vector3 point;
        public Vector3 normal;
    }

    public class Collision
    {
        public Collider collider;
        public ContactPoint[] contacts;

        public GameObject gameObject
        {
            get { return collider.gameObject; }
        }

        public Transform transform
        {
            get { return collider.transform; }
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }

        public Vector3 GetPoint(float distance)
        {
            return origin + direction * distance;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;

        public Transform transform
        {
            get { return collider.transform; }
        }
    }

    public static class Physics
    {
        internal static Dictionary<string, Contact> contacts = new Dictionary<string, Contact>();

        internal class Contact
        {
            public Collider a, b;
            public bool trigger;
        }

        static List<Collider> LiveColliders()
        {
            return new List<Collider>(Array.FindAll(Object.FindObjectsOfType<Collider>(), c => c.enabled));
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity)
        {
            hitInfo = new RaycastHit();
            bool hit = false;
            foreach (Collider c in LiveColliders())
            {
                Vector3 oc = ray.origin - c.transform.position;
                float r = c.WorldRadius;
                float b = Vector3.Dot(oc, ray.direction);
                float disc = b * b - (oc.sqrMagnitude - r * r);
                if (disc < 0f)
                    continue;
                float d = -b - Mathf.Sqrt(disc);
                // When the origin lies inside the sphere the far root is taken, so the ray hits
                // the collider it starts in; Unity's raycasts do not detect colliders that contain
                // the ray origin.
                if (d < 0f)
                    d = -b + Mathf.Sqrt(disc);
                if (d < 0f || d > maxDistance || (hit && d >= hitInfo.distance))
                    continue;
                hit = true;
                hitInfo.distance = d;
                hitInfo.point = ray.GetPoint(d);
                hitInfo.normal = (hitInfo.point - c.transform.position).normalized;
                hitInfo.collider = c;
            }
            return hit;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return LiveColliders().FindAll(c => (c.transform.position - position).magnitude <= radius + c.WorldRadius).ToArray();
        }

        static bool Related(Transform x, Transform y)
        {
            for (Transform t = x; t != null; t = t.parent)
            {
                if (t == y)
                    return true;
            }
            for (Transform t = y; t != null; t = t.parent)
            {
                if (t == x)
                    return true;
            }
            return false;
        }

        /// <summary>Finds the object pairs that touch now and sends enter and exit messages.</summary>
        internal static void Step()
        {
            List<Collider> all = LiveColliders();
            Dictionary<string, Contact> now = new Dictionary<string, Contact>();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    if (Related(a.transform, b.transform))
                        continue;
                    // Pairs count as touching by centre distance against summed radii, with no
                    // Rigidbody needed, whereas Unity sends collision and trigger messages only
                    // when at least one of the pair has a Rigidbody.
                    if ((a.transform.position - b.transform.position).magnitude > a.WorldRadius + b.WorldRadius)
                        continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    string key = Key(a.gameObject, b.gameObject, trigger);
                    if (!now.ContainsKey(key))
                        now[key] = new Contact { a = a, b = b, trigger = trigger };
                }
            }
            foreach (KeyValuePair<string, Contact> pair in now)
            {
                if (!contacts.ContainsKey(pair.Key))
                    Notify(pair.Value, "Enter");
            }
            foreach (KeyValuePair<string, Contact> pair in contacts)
            {
                if (!now.ContainsKey(pair.Key) && all.Contains(pair.Value.a) && all.Contains(pair.Value.b))
                    Notify(pair.Value, "Exit");
            }
            contacts = now;
        }

        static string Key(GameObject a, GameObject b, bool trigger)
        {
            int x = a.GetHashCode(), y = b.GetHashCode();
            return Math.Min(x, y) + ":" + Math.Max(x, y) + (trigger ? ":t" : ":c");
        }

        static void Notify(Contact c, string phase)
        {
            if (c.trigger)
            {
                Send(c.a.gameObject, "OnTrigger" + phase, c.b);
                Send(c.b.gameObject, "OnTrigger" + phase, c.a);
            }
            else
            {
                Send(c.a.gameObject, "OnCollision" + phase, MakeCollision(c.b, c.a));
                Send(c.b.gameObject, "OnCollision" + phase, MakeCollision(c.a, c.b));
            }
        }

        static void Send(GameObject go, string message, object arg)
        {
            if (!go.destroyed)
                Host.SendToObject(go, message, arg);
        }

        static Collision MakeCollision(Collider other, Collider self)
        {
            Vector3 normal = (self.transform.position - other.transform.position).normalized;
            ContactPoint cp = new ContactPoint { normal = normal, point = other.transform.position + normal * other.WorldRadius };
            return new Collision { collider = other, contacts = new ContactPoint[] { cp } };
        }
    }

    /// <summary>A perspective camera looking along its transform's forward over Screen.width x height.</summary>
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        public static Camera main
        {
            get
            {
                foreach (Camera c in Object.FindObjectsOfType<Camera>())
                {
                    if (c.enabled && c.gameObject.tag == "MainCamera")
                        return c;
                }
                return null;
            }
        }

        float Scale
        {
            get { return (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) / (Screen.height * 0.5f); }
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float k = v.z * Scale;
            return new Vector3(Screen.width * 0.5f + v.x / k, Screen.height * 0.5f + v.y / k, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float k = position.z * Scale;
            Vector3 v = new Vector3((position.x - Screen.width * 0.5f) * k, (position.y - Screen.height * 0.5f) * k, position.z);
            return transform.position + transform.rotation * v;
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            // The ray starts at the camera position, whereas Unity's ScreenPointToRay starts the
            // ray on the camera's near clip plane.
            return new Ray(transform.position, ScreenToWorldPoint(new Vector3(position.x, position.y, 1f)) - transform.position);
        }
    }
}
