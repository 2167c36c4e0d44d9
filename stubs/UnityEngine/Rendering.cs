// Part of the engine stand-in: renderers, materials, meshes, textures, sprites, particles and 3D text as
// plain holders of their values (nothing is drawn).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        internal Material() { }
        public Material(Material source)
        {
            name = source.name;
            renderQueue = source.renderQueue;
            foreach (var pair in source.values) values[pair.Key] = pair.Value;
        }
        public int renderQueue { get; set; } = 2000;
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return Get<Texture>("_MainTex", null); } set { values["_MainTex"] = value; } }
        public Vector2 mainTextureOffset { get { return Get("_MainTex_ST_offset", default(Vector2)); } set { SetTextureOffset("_MainTex", value); } }

        T Get<T>(string key, T fallback) { object v; return values.TryGetValue(key, out v) && v is T t ? t : fallback; }
        public Color GetColor(string name) { return Get(name, Color.white); }
        public void SetColor(string name, Color value) { values[name] = value; }
        public void SetTextureOffset(string name, Vector2 value) { values[name + "_ST_offset"] = value; }
    }

    public class Texture : Object { }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { }
    }

    // A movie is a blank clip: it plays for one second of real time, then stops (unless it loops).
    public class MovieTexture : Texture
    {
        float startedAt = -1f;
        const float Duration = 1f;
        public AudioClip audioClip { get; }
        public bool loop { get; set; }
        public bool isPlaying { get { return startedAt >= 0f && (loop || Time.unscaledTime - startedAt < Duration); } }
        public void Play() { if (!isPlaying) startedAt = Time.unscaledTime; }
        public void Stop() { startedAt = -1f; }
    }

    public class Sprite : Object { }

    public class Mesh : Object { }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh { get; }
    }

    public class Renderer : Component
    {
        Material shared;
        bool ownMaterial;
        public bool enabled { get; set; } = true;
        public string sortingLayerName { get; set; } = "Default";
        public int sortingOrder { get; set; }
        // As in the engine, reading .material gives this renderer its own copy of the shared material.
        public Material material
        {
            get
            {
                if (shared == null) shared = new Material();
                else if (!ownMaterial) shared = new Material(shared);
                ownMaterial = true;
                return shared;
            }
            set { shared = value; ownMaterial = true; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Color color { get; set; } = Color.white;
    }

    public class LineRenderer : Renderer
    {
        public float startWidth { get; private set; }
        public float endWidth { get; private set; }
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
    }

    public class TrailRenderer : Renderer
    {
        public void Clear() { }
    }

    // Particles are art: nothing of the system is kept.
    public class ParticleSystem : Component { }

    public class TextMesh : Component
    {
        public string text { get; set; } = "";
    }
}
