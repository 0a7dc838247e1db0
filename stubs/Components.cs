// Stand-in for the Unity engine (not Unity's code): the built-in components the scripts get from their objects
// (Camera, colliders, Rigidbody, MeshRenderer, audio, Animation, Canvas, Sprite) and Physics.RaycastAll over box colliders.
// No rigid-body simulation: isKinematic is a flag, and trigger and collision messages come from the host.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class RectTransform : Transform { }

    public class Sprite : Object { }

    public class Canvas : Behaviour { }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MeshRenderer : Renderer { }

    public class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public class Collision
    {
        public Collider collider;
        public Collision(Collider collider) { this.collider = collider; }
    }

    public class AudioSource : Behaviour { }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public enum PlayMode { StopAll }

    public class Animation : Behaviour
    {
        /// <summary>
        /// Always returns true and plays nothing, unlike Unity, whose Animation.Play returns false
        /// when the object has no clip of that name.
        /// </summary>
        public bool Play(string animation, PlayMode mode) { return true; }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
        public Transform transform { get { return collider.transform; } }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        public static Camera main
        {
            get { return Engine.Scene().Where(o => o.tag == "MainCamera" && o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c); }
        }

        // A perspective ray from the camera's transform through a screen point.
        public Ray ScreenPointToRay(Vector3 position)
        {
            float t = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2), aspect = (float)Screen.width / Screen.height;
            var local = new Vector3((2 * position.x / Screen.width - 1) * t * aspect, (2 * position.y / Screen.height - 1) * t, 1);
            return new Ray(transform.position, transform.rotation * local);
        }
    }

    public static class Physics
    {
        // Meets each active box collider's world bounds along the ray, nearest first.
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance)
        {
            var hits = new List<RaycastHit>();
            foreach (var box in Engine.Scene().Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<BoxCollider>())
            {
                if (!box.enabled) continue;
                Quaternion r = box.transform.rotation;
                Vector3 c = box.transform.position + r * box.center, h = box.size / 2;
                Vector3 ax = r * new Vector3(h.x, 0, 0), ay = r * new Vector3(0, h.y, 0), az = r * new Vector3(0, 0, h.z);
                // Tests the axis-aligned box around the rotated collider, and only BoxColliders,
                // unlike Unity, which tests each collider's real shape.
                var ext = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x), Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y), Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
                // near starts at 0, so a ray starting inside a box hits it at distance 0, unlike
                // Unity, which skips colliders that contain the ray's origin.
                float near = 0, far = maxDistance;
                float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
                float[] lo = { c.x - ext.x, c.y - ext.y, c.z - ext.z }, hi = { c.x + ext.x, c.y + ext.y, c.z + ext.z };
                bool miss = false;
                for (int i = 0; i < 3 && !miss; i++)
                {
                    if (Math.Abs(d[i]) < 1e-8f) { miss = o[i] < lo[i] || o[i] > hi[i]; continue; }
                    float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                    miss = near > far;
                }
                if (!miss) hits.Add(new RaycastHit { collider = box, distance = near });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }
    }
}
