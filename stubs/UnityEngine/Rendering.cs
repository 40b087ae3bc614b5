// Stand-in for Unity's rendering, audio and particle types. Nothing is drawn or played: each type
// only holds the values the game gives it (a material keeps its colours and textures, an audio
// source its clip, volume and mute, a particle system its emission).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Shader : Object
    {
        /// <summary>
        /// In this stub any name gives a new Shader carrying that name, so every lookup succeeds
        /// and two lookups give different objects; Unity returns null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Texture : Object { }
    public class Texture2D : Texture { }

    public class Material : Object
    {
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        public Shader shader = Shader.Find("Standard");
        public Material() { }
        public Material(Material source)
        {
            name = source.name; shader = source.shader;
            foreach (var p in source.props) props[p.Key] = p.Value;
        }
        public Texture mainTexture { set { SetTexture("_MainTex", value); } }
        public void SetColor(string n, Color c) { props[n] = c; }
        public Color GetColor(string n) { object v; return props.TryGetValue(n, out v) ? (Color)v : Color.white; }
        public void SetTexture(string n, Texture t) { props[n] = t; }
        public void SetTextureOffset(string n, Vector2 offset) { props[n + "_ST"] = offset; }
        public Vector2 GetTextureOffset(string n) { object v; return props.TryGetValue(n + "_ST", out v) ? (Vector2)v : Vector2.zero; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] sharedMaterials = new Material[0];
        bool instanced;
        /// <summary>Like Unity, the first read gives this renderer its own copies.</summary>
        public Material[] materials
        {
            get
            {
                if (!instanced) { sharedMaterials = sharedMaterials.Select(m => m == null ? null : new Material(m)).ToArray(); instanced = true; }
                // This stub returns the renderer's own array, so writing an element changes the
                // renderer; Unity returns a copy of the materials array each time, and changes
                // take effect only when the array is assigned back.
                return sharedMaterials;
            }
            set { sharedMaterials = value; instanced = true; }
        }
        public Material material
        {
            get { if (sharedMaterials.Length == 0) sharedMaterials = new[] { new Material() }; return materials[0]; }
            set { if (sharedMaterials.Length == 0) sharedMaterials = new Material[1]; sharedMaterials[0] = value; }
        }
    }
    public class MeshRenderer : Renderer { }

    public class Mesh : Object
    {
        /// <summary>
        /// Here vertices is a plain field, so writing its elements changes the mesh directly;
        /// Unity's getter returns a copy, and edits take effect only once the array is assigned
        /// back.
        /// </summary>
        public Vector3[] vertices = new Vector3[0];
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public float depth;
        public float farClipPlane = 1000;
        public bool orthographic;
        public float orthographicSize = 5;

        public static Camera main
        {
            get { return allCameras.FirstOrDefault(c => c.tag == "MainCamera"); }
        }
        public static Camera[] allCameras
        {
            get { return Host.AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Camera>()).Where(c => c.enabled).ToArray(); }
        }

        /// <summary>A plain pinhole projection onto a Screen-sized view.</summary>
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 v = transform.InverseTransformPoint(p);
            float f = Screen.height * 0.5f / (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            if (Math.Abs(v.z) < 1e-5f) v.z = 1e-5f;
            return new Vector3(Screen.width * 0.5f + v.x * f / v.z, Screen.height * 0.5f + v.y * f / v.z, v.z);
        }
    }

    public enum LightType { Spot, Directional, Point, Area }
    public class Light : Behaviour
    {
        public LightType type = LightType.Point;
        public Color color = Color.white;
        public float intensity = 1, range = 10;
        public int cullingMask = -1;
    }

    public static class RenderSettings
    {
        public static bool fog;
        public static Color fogColor;
        public static float fogDensity;
        public static Color ambientLight;
    }

    public class AudioClip : Object { public float length; }
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute, loop, playOnAwake = true;
        public float volume = 1, pitch = 1;
        public void Play() { }
    }

    public class ParticleSystem : Component
    {
        public struct EmissionModule
        {
            internal ParticleSystem system;
            public float rateOverTimeMultiplier { get { return system.rateOverTime; } set { system.rateOverTime = value; } }
            public float rateOverDistanceMultiplier { get { return system.rateOverDistance; } set { system.rateOverDistance = value; } }
        }
        public float rateOverTime = 10, rateOverDistance;
        public EmissionModule emission { get { return new EmissionModule { system = this }; } }
    }

    [Serializable]
    public class AnimationCurve { }
}
