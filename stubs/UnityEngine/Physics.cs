// Stand-in for UnityEngine's camera, physics and rendering: sphere colliders met by rays, and
// renderers that only hold their materials (nothing is drawn).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>A 60 degree vertical field of view over the screen.</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            float scale = MathF.Tan(MathF.PI / 6) / (Screen.height / 2f);
            Vector3 direction = transform.forward + transform.right * ((position.x - Screen.width / 2f) * scale) + transform.up * ((position.y - Screen.height / 2f) * scale);
            return new Ray(transform.position, direction.normalized);
        }
    }

    /// <summary>A sphere of radius centred on its transform.</summary>
    public class Collider : Component
    {
        public float radius;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
    }

    public static class Physics
    {
        /// <summary>The nearest collider on an active object in layerMask that the ray meets from outside within maxDistance.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            Vector3 direction = ray.direction.normalized;
            foreach (Collider collider in Object.FindObjectsOfType<Collider>())
            {
                Vector3 offset = ray.origin - collider.transform.position;
                float along = Vector3.Dot(offset, direction);
                float distance = -along - MathF.Sqrt(along * along - Vector3.Dot(offset, offset) + collider.radius * collider.radius);
                if ((layerMask & 1 << collider.gameObject.layer) != 0 && distance >= 0 && distance <= maxDistance && (!hitInfo.collider || distance < hitInfo.distance))
                {
                    hitInfo = new RaycastHit { collider = collider, point = ray.origin + direction * distance, distance = distance };
                }
            }
            return hitInfo.collider;
        }
    }

    public class Renderer : Component
    {
        public Material[] sharedMaterials;
    }

    public class Material : Object
    {
        public readonly Dictionary<string, Color> colors = new();

        public void SetColor(string name, Color value) => colors[name] = value;
    }
}
