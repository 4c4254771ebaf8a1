// Stand-in for the Unity engine (not Unity itself): renderers, materials, the camera's projection,
// raycasts against box colliders, sound and particles. Nothing is drawn or played here.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Material : Object
    {
        private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        internal Material(string name)
        {
            this.name = name;
        }

        public Material(Material source)
        {
            name = source.name;
            colors = new Dictionary<string, Color>(source.colors);
        }

        public Color color
        {
            get => GetColor("_Color");
            set => SetColor("_Color", value);
        }

        /// <summary>White for a colour the material has not been given.</summary>
        public Color GetColor(string name)
        {
            return colors.TryGetValue(name, out Color c) ? c : Color.white;
        }

        public void SetColor(string name, Color value)
        {
            colors[name] = value;
        }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material material { get; set; }
    }

    public class MeshRenderer : Renderer { }

    public class MeshFilter : Component { }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider { }

    /// <summary>No speaker here: playing changes nothing that a script reads.</summary>
    public class AudioSource : Behaviour
    {
        public float pitch { get; set; } = 1f;

        public void Play() { }
    }

    /// <summary>No screen here: playing changes nothing that a script reads.</summary>
    public class ParticleSystem : Component
    {
        public void Play() { }
    }

    public struct Ray
    {
        public Vector3 origin { get; }
        public Vector3 direction { get; }

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
    }

    /// <summary>A pinhole camera looking along its forward axis with a 60 degree vertical field of
    /// view over the screen's pixels, origin bottom-left.</summary>
    public class Camera : Behaviour
    {
        private const float FieldOfView = 60f;

        public static Camera main => Engine.Live().Where(o => o.tag == "MainCamera")
            .Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c && c.enabled);

        private static float Focal => Screen.height / 2f / (float)Math.Tan(FieldOfView * Math.PI / 360.0);

        /// <summary>x and y in pixels, z the depth in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3(Screen.width / 2f + p.x * Focal / p.z, Screen.height / 2f + p.y * Focal / p.z, p.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 d = new Vector3((position.x - Screen.width / 2f) / Focal, (position.y - Screen.height / 2f) / Focal, 1f);
            return new Ray(transform.position, transform.rotation * d);
        }
    }

    public static class Physics
    {
        /// <summary>The nearest enabled collider of an active object whose box (centred on the
        /// object, size times its scale) the ray crosses.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            float nearest = float.MaxValue;
            foreach (GameObject go in Engine.Live().ToArray())
                foreach (BoxCollider box in go.components.OfType<BoxCollider>())
                {
                    if (!box.enabled) continue;
                    float? d = Crosses(ray, box.transform);
                    if (d.HasValue && d.Value < nearest)
                    {
                        nearest = d.Value;
                        hitInfo.collider = box;
                    }
                }
            return hitInfo.collider != null;
        }

        private static float? Crosses(Ray ray, Transform t)
        {
            Quaternion inverse = Quaternion.Inverse(t.rotation);
            Vector3 o = inverse * (ray.origin - t.position), d = inverse * ray.direction, s = t.lossyScale;
            float[] origin = { o.x, o.y, o.z }, dir = { d.x, d.y, d.z }, half = { Math.Abs(s.x) / 2, Math.Abs(s.y) / 2, Math.Abs(s.z) / 2 };
            float near = 0, far = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(dir[i]) < 1e-9f)
                {
                    if (Math.Abs(origin[i]) > half[i]) return null;
                    continue;
                }
                float t1 = (-half[i] - origin[i]) / dir[i], t2 = (half[i] - origin[i]) / dir[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near <= far ? near : (float?)null;
        }
    }

    public static class RectTransformUtility
    {
        /// <summary>With no camera (an overlay canvas): the point relative to the rect's position.</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = new Vector2(screenPoint.x - rect.position.x, screenPoint.y - rect.position.y);
            return true;
        }
    }
}
