// Stand-in for Unity's Camera, Ray, Physics and colliders (UnityEngine), for running the game without the engine.
using System;

namespace UnityEngine
{
    // A perspective pinhole camera looking along its transform's forward axis; it draws nothing.
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;

        public RenderTexture targetTexture { get; set; }

        // The first enabled camera on an active object tagged MainCamera.
        public static Camera main
        {
            get
            {
                foreach (var go in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    var camera = go.GetComponent<Camera>();
                    if (camera != null && camera.enabled)
                    {
                        return camera;
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Draws nothing, unlike Unity, which renders the camera's view into its target texture or
        /// onto the screen.
        /// </summary>
        public void Render()
        {
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorld(position.x / PixelWidth, position.y / PixelHeight, position.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            var h = HalfHeight;
            return new Vector3((local.x / (local.z * h * Aspect) + 1f) / 2f, (local.y / (local.z * h) + 1f) / 2f, local.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(transform.position, ScreenToWorldPoint(new Vector3(position.x, position.y, 1f)) - transform.position);
        }

        private float PixelWidth => targetTexture != null ? targetTexture.width : Screen.width;

        private float PixelHeight => targetTexture != null ? targetTexture.height : Screen.height;

        private float Aspect => PixelWidth / PixelHeight;

        private float HalfHeight => MathF.Tan(fieldOfView * MathF.PI / 360f);

        private Vector3 ViewportToWorld(float vx, float vy, float depth)
        {
            var h = HalfHeight;
            return transform.position + transform.rotation * new Vector3((vx * 2f - 1f) * h * Aspect * depth, (vy * 2f - 1f) * h * depth, depth);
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
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask)
        {
            return mask.value;
        }

        public static implicit operator LayerMask(int value)
        {
            return new LayerMask { value = value };
        }
    }

    // A collider is the axis-aligned box of its transform: size = lossyScale, centred on its position.
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            var c = transform.position;
            var s = transform.lossyScale;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] center = { c.x, c.y, c.z }, half = { MathF.Abs(s.x) / 2f, MathF.Abs(s.y) / 2f, MathF.Abs(s.z) / 2f };
            // near starts at 0, so a ray whose origin lies inside the box hits it at distance 0,
            // unlike Unity, where a ray cast from inside a collider does not detect that collider.
            float near = 0f, far = maxDistance;
            for (var i = 0; i < 3; i++)
            {
                float lo = center[i] - half[i], hi = center[i] + half[i];
                if (d[i] == 0f)
                {
                    if (o[i] < lo || o[i] > hi) return false;
                    continue;
                }

                float t1 = (lo - o[i]) / d[i], t2 = (hi - o[i]) / d[i];
                near = MathF.Max(near, MathF.Min(t1, t2));
                far = MathF.Min(far, MathF.Max(t1, t2));
                if (near > far) return false;
            }

            hitInfo.collider = this;
            hitInfo.distance = near;
            hitInfo.point = new Vector3(o[0] + d[0] * near, o[1] + d[1] * near, o[2] + d[2] * near);
            return true;
        }
    }

    public class BoxCollider : Collider
    {
    }

    public static class Physics
    {
        // The nearest hit among the enabled colliders on active objects whose layer is in layerMask.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            var found = false;
            foreach (var collider in Object.FindObjectsOfType<Collider>())
            {
                if (!collider.enabled || (layerMask & (1 << collider.gameObject.layer)) == 0)
                {
                    continue;
                }

                if (collider.Raycast(ray, out var hit, maxDistance) && (!found || hit.distance < hitInfo.distance))
                {
                    hitInfo = hit;
                    found = true;
                }
            }

            return found;
        }
    }

    public static class RectTransformUtility
    {
        // Without a camera (an overlay canvas) screen points are world points, as in Unity.
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            // The cam argument is ignored and the answer is always true, unlike Unity, which
            // projects through a given camera and returns false when the ray misses the
            // rectangle's plane.
            var local = rect.InverseTransformPoint(new Vector3(screenPoint.x, screenPoint.y, 0f));
            localPoint = new Vector2(local.x, local.y);
            return true;
        }
    }
}
