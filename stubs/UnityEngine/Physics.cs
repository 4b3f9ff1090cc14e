// Stand-in for Unity's cameras and physics: orthographic cameras looking along +z, box colliders and
// raycasts along those cameras' rays. Screen pixels start bottom left.
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public float aspect { get { return Screen.width / (float)Screen.height; } }

        // The active camera tagged MainCamera.
        public static Camera main
        {
            get { return Engine.objects.Where(o => o.tag == "MainCamera" && o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
        }

        public Vector3 ScreenToWorldPoint(Vector3 screen)
        {
            Vector3 centre = transform.position;
            return new Vector3(centre.x + (screen.x / Screen.width * 2f - 1f) * orthographicSize * aspect,
                centre.y + (screen.y / Screen.height * 2f - 1f) * orthographicSize, centre.z + screen.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 world)
        {
            Vector3 centre = transform.position;
            return new Vector3(((world.x - centre.x) / (orthographicSize * aspect) + 1f) / 2f * Screen.width,
                ((world.y - centre.y) / orthographicSize + 1f) / 2f * Screen.height, world.z - centre.z);
        }

        public Ray ScreenPointToRay(Vector3 screen) { return new Ray(ScreenToWorldPoint(new Vector3(screen.x, screen.y, 0f)), Vector3.forward); }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct Bounds
    {
        public Vector3 center, extents;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
    }

    public abstract class Collider : Component
    {
        public abstract Bounds bounds { get; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;
        public override Bounds bounds { get { return new Bounds(transform.position + center, size); } }
    }

    public static class Physics
    {
        // The nearest active collider that a ray along +z passes through.
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
        {
            hit = new RaycastHit();
            float nearest = maxDistance;
            foreach (var collider in Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<Collider>())
            {
                Bounds b = collider.bounds;
                // This stub ignores ray.direction and box scale, and hits a box the origin starts
                // inside at distance 0; Unity follows the direction, scales bounds and misses such
                // boxes.
                if (Mathf.Abs(ray.origin.x - b.center.x) > b.extents.x || Mathf.Abs(ray.origin.y - b.center.y) > b.extents.y) continue;
                float distance = System.Math.Max(0f, b.center.z - b.extents.z - ray.origin.z);
                if (ray.origin.z > b.center.z + b.extents.z || distance > nearest) continue;
                nearest = distance;
                hit.collider = collider;
            }
            return hit.collider != null;
        }
    }
}
