// Stand-in for the Unity engine: plain physics, rendering and gizmos. Linecast tests the segment against active
// axis-aligned BoxColliders; renderers, particles and animations only keep their state; Gizmos records lines.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider { get; set; }
        public Transform transform => collider != null ? collider.transform : null;
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~4;

        public static bool Linecast(Vector3 start, Vector3 end, int layerMask = DefaultRaycastLayers) => Linecast(start, end, out _, layerMask);

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default(RaycastHit);
            float best = float.MaxValue;
            Vector3 dir = end - start;
            // Only enabled BoxColliders on active objects are tested, unlike Unity, which tests
            // every collider type.
            foreach (BoxCollider box in EngineHost.gameObjects.Where(g => g.activeInHierarchy && (layerMask & (1 << g.layer)) != 0)
                .SelectMany(g => g.GetComponents<BoxCollider>()).Where(b => b.enabled))
            {
                Vector3 s = box.transform.lossyScale;
                Vector3 c = box.transform.position + Vector3.Scale(s, box.center);
                Vector3 half = Vector3.Scale(s, box.size) * 0.5f;
                // The box is treated as axis-aligned, so the transform's rotation is ignored,
                // unlike Unity, which tests the rotated box.
                if (Enter(start, dir, c, new Vector3(Math.Abs(half.x), Math.Abs(half.y), Math.Abs(half.z)), out float t) && t < best)
                {
                    best = t;
                    hitInfo.point = start + dir * t;
                    hitInfo.distance = dir.magnitude * t;
                    hitInfo.collider = box;
                }
            }
            return best != float.MaxValue;
        }

        // Slab test: the fraction of the segment at which it enters the box, if it does.
        static bool Enter(Vector3 o, Vector3 d, Vector3 c, Vector3 h, out float tmin)
        {
            // A segment that starts inside a box hits it at fraction 0, unlike Unity, whose
            // linecasts do not report a collider containing the start point.
            tmin = 0;
            float tmax = 1;
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, mins = { c.x - h.x, c.y - h.y, c.z - h.z }, maxs = { c.x + h.x, c.y + h.y, c.z + h.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(ds[i]) < 1e-9f)
                {
                    if (os[i] < mins[i] || os[i] > maxs[i]) return false;
                    continue;
                }
                float t1 = (mins[i] - os[i]) / ds[i], t2 = (maxs[i] - os[i]) / ds[i];
                tmin = Math.Max(tmin, Math.Min(t1, t2));
                tmax = Math.Min(tmax, Math.Max(t1, t2));
                if (tmin > tmax) return false;
            }
            return true;
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        float? aspectRatio;
        public float aspect { get { return aspectRatio ?? (float)Screen.width / Screen.height; } set { aspectRatio = value; } }
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.tag == "MainCamera");
    }

    public static class Gizmos
    {
        public static void DrawLine(Vector3 from, Vector3 to) => EngineHost.gizmoLines.Add(new KeyValuePair<Vector3, Vector3>(from, to));
    }

    public sealed class MaterialPropertyBlock
    {
        internal readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public void SetFloat(string name, float value) => values[name] = value;
        public void SetColor(string name, Color value) => values[name] = value;
        public float GetFloat(string name) => values.TryGetValue(name, out object v) ? (float)v : 0f;
        public Color GetColor(string name) => values.TryGetValue(name, out object v) ? (Color)v : Color.clear;
        public void Clear() => values.Clear();
    }

    public class Renderer : Component
    {
        readonly MaterialPropertyBlock block = new MaterialPropertyBlock();
        public bool enabled = true;
        public void GetPropertyBlock(MaterialPropertyBlock dest)
        {
            dest.Clear();
            foreach (KeyValuePair<string, object> v in block.values) dest.values[v.Key] = v.Value;
        }
        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
            block.Clear();
            foreach (KeyValuePair<string, object> v in properties.values) block.values[v.Key] = v.Value;
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class ParticleSystem : Component
    {
        public bool loop = true;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
    }

    public class Animation : Behaviour
    {
        public WrapMode wrapMode;
        public bool isPlaying { get; private set; }
        public bool Play() { isPlaying = true; return true; }
    }

    public static class RectTransformUtility
    {
        /// <summary>One screen pixel is one unit of world space; the point is mapped into the rect's local space.</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            // The camera argument is ignored and the result is always true, unlike Unity, which
            // projects through the camera and returns false when the point misses the rect's
            // plane.
            localPoint = rect.InverseTransformPoint(new Vector3(screenPoint.x, screenPoint.y, rect.position.z));
            return true;
        }
    }
}
