// Stand-in for Unity's assets and plain components: Resources as a table, materials, renderers,
// particles, audio, the camera, box colliders with Physics.Raycast, and the inspector attributes.
// Nothing here draws or plays: each object holds what is set on it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> table = new Dictionary<string, Object>();

        static string Key(string path)
        {
            return path.Replace('\\', '/');
        }

        /// <summary>Fills the table (the example's part); a GameObject becomes a prefab, out of the loop.</summary>
        public static void Add(string path, Object asset)
        {
            if (asset is GameObject go)
                Engine.MakePrefab(go);
            table[Key(path)] = asset;
        }

        public static T Load<T>(string path) where T : Object
        {
            return table.TryGetValue(Key(path), out var asset) ? asset as T : null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            // Only entries under path + "/" are gathered, so an empty path matches nothing and an
            // asset stored at exactly path is left out; Unity's LoadAll("") loads every asset in
            // the Resources folders.
            var found = new List<T>();
            foreach (var pair in table)
                if (pair.Key.StartsWith(Key(path) + "/") && pair.Value is T t)
                    found.Add(t);
            return found.ToArray();
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new()
        {
            // The instance is named after its type here; Unity's CreateInstance leaves the name
            // empty.
            return new T { name = typeof(T).Name };
        }
    }

    public class Material : Object
    {
        [NonSerialized]
        Dictionary<string, float> floats = new Dictionary<string, float>();

        public Material()
        {
        }

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            mainTexture = source.mainTexture;
            floats = new Dictionary<string, float>(source.floats);
        }

        public Color color { get; set; } = Color.white;
        public Texture2D mainTexture { get; set; }

        public void SetFloat(string property, float value)
        {
            floats[property] = value;
        }

        public float GetFloat(string property)
        {
            return floats.TryGetValue(property, out var value) ? value : 0f;
        }
    }

    public class Renderer : Component
    {
        Material instance;

        /// <summary>Each renderer has a material of its own until one is set on it.</summary>
        public Material material
        {
            get
            {
                // A new blank material (white, no texture) in this stub; Unity's getter clones the
                // renderer's shared material instead.
                if (instance == null)
                    instance = new Material();
                return instance;
            }
            set { instance = value; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Vector2 size { get; set; } = Vector2.one;
        public Color color { get; set; } = Color.white;
        public Sprite sprite { get; set; }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            // Stays playing until Stop; in Unity a non-looping system stops playing by itself once
            // it has finished.
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float pitch { get; set; } = 1f;
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool isPlaying { get; private set; }

        public void Play()
        {
            // isPlaying stays true whatever loop says, since nothing clears it; Unity's turns
            // false when a non-looping clip ends.
            isPlaying = clip != null;
        }

        /// <summary>Nothing here makes sound.</summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
        }
    }

    public static class RenderSettings
    {
        public static Color fogColor { get; set; }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public Color backgroundColor { get; set; }

        /// <summary>The first active camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (var go in Engine.objects)
                    if (go.tag == "MainCamera" && go.activeInHierarchy && go.GetComponent<Camera>() is Camera cam && cam.enabled)
                        return cam;
                return null;
            }
        }

        /// <summary>A ray from the camera through the screen point; the camera looks along +z.</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            float tan = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float aspect = (float)Screen.width / Screen.height;
            float x = (position.x / Screen.width * 2f - 1f) * tan * aspect;
            float y = (position.y / Screen.height * 2f - 1f) * tan;
            return new Ray(transform.position, new Vector3(x, y, 1f));
        }
    }

    public class Collider : Component
    {
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;

        public Transform transform
        {
            get { return collider == null ? null : collider.transform; }
        }
    }

    public static class Physics
    {
        /// <summary>The nearest active box (axis aligned, rotations ignored) that the ray enters.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity)
        {
            hitInfo = default(RaycastHit);
            float best = maxDistance;
            direction = direction.normalized;
            foreach (var go in Engine.objects)
            {
                var box = go.GetComponent<BoxCollider>();
                if (box == null || !go.activeInHierarchy)
                    continue;
                Vector3 scale = go.transform.lossyScale;
                Vector3 centre = go.transform.position + Vector3.Scale(scale, box.center);
                Vector3 half = Vector3.Scale(scale, box.size) * 0.5f;
                // near starts at 0, so a ray that starts inside a box hits it at distance 0;
                // Unity's Raycast does not detect colliders that contain the ray's origin.
                float near = 0f, far = best;
                bool hit = true;
                for (int axis = 0; axis < 3 && hit; axis++)
                {
                    float o = origin[axis], d = direction[axis], min = centre[axis] - Mathf.Abs(half[axis]), max = centre[axis] + Mathf.Abs(half[axis]);
                    if (Mathf.Abs(d) < 1e-7f)
                        hit = o >= min && o <= max;
                    else
                    {
                        float t1 = (min - o) / d, t2 = (max - o) / d;
                        near = Mathf.Max(near, Mathf.Min(t1, t2));
                        far = Mathf.Min(far, Mathf.Max(t1, t2));
                        hit = near <= far;
                    }
                }
                if (hit && near < best)
                {
                    best = near;
                    hitInfo = new RaycastHit { point = origin + direction * near, distance = near, collider = box };
                }
            }
            return hitInfo.collider != null;
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }
}
