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
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Texture : Object { public int width, height; }
    public class Texture2D : Texture
    {
        public Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }
    public class Sprite : Object { }

    public class Material : Object
    {
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        public Shader shader = Shader.Find("Standard");
        public Material() { }
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source)
        {
            name = source.name; shader = source.shader;
            foreach (var p in source.props) props[p.Key] = p.Value;
        }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureOffset { get; set; }
        public void SetColor(string n, Color c) { props[n] = c; }
        public Color GetColor(string n) { object v; return props.TryGetValue(n, out v) ? (Color)v : Color.white; }
        public void SetTexture(string n, Texture t) { props[n] = t; }
        public Texture GetTexture(string n) { object v; return props.TryGetValue(n, out v) ? (Texture)v : null; }
        public void SetTextureOffset(string n, Vector2 offset) { props[n + "_ST"] = offset; }
        public Vector2 GetTextureOffset(string n) { object v; return props.TryGetValue(n + "_ST", out v) ? (Vector2)v : Vector2.zero; }
        public void SetFloat(string n, float f) { props[n] = f; }
        public float GetFloat(string n) { object v; return props.TryGetValue(n, out v) ? (float)v : 0; }
        public bool HasProperty(string n) { return props.ContainsKey(n); }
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
                return sharedMaterials;
            }
            set { sharedMaterials = value; instanced = true; }
        }
        public Material material
        {
            get { if (sharedMaterials.Length == 0) sharedMaterials = new[] { new Material() }; return materials[0]; }
            set { if (sharedMaterials.Length == 0) sharedMaterials = new Material[1]; sharedMaterials[0] = value; }
        }
        public Material sharedMaterial { get { return sharedMaterials.FirstOrDefault(); } set { material = value; } }
        public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
        public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh; }
    public class TrailRenderer : Renderer { public float time; }
    public class LineRenderer : Renderer { }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];
        public Vector2[] uv = new Vector2[0];
        public Color[] colors = new Color[0];
        public void RecalculateBounds() { }
        public void RecalculateNormals() { }
        public void Clear() { vertices = new Vector3[0]; triangles = new int[0]; uv = new Vector2[0]; }
    }
    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        public Mesh mesh { get { if (sharedMesh == null) sharedMesh = new Mesh(); return sharedMesh; } set { sharedMesh = value; } }
    }

    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public float depth;
        public float nearClipPlane = 0.3f, farClipPlane = 1000;
        public bool orthographic;
        public float orthographicSize = 5;
        public int cullingMask = -1;
        public Color backgroundColor;
        public CameraClearFlags clearFlags;
        public Rect rect = new Rect(0, 0, 1, 1);

        public static Camera main
        {
            get { return allCameras.FirstOrDefault(c => c.tag == "MainCamera"); }
        }
        public static Camera[] allCameras
        {
            get { return Host.AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Camera>()).Where(c => c.enabled).ToArray(); }
        }
        public static int allCamerasCount { get { return allCameras.Length; } }

        /// <summary>A plain pinhole projection onto a Screen-sized view.</summary>
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 v = transform.InverseTransformPoint(p);
            float f = Screen.height * 0.5f / (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            if (Math.Abs(v.z) < 1e-5f) v.z = 1e-5f;
            return new Vector3(Screen.width * 0.5f + v.x * f / v.z, Screen.height * 0.5f + v.y * f / v.z, v.z);
        }
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 s = WorldToScreenPoint(p);
            return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
        }
        public Ray ScreenPointToRay(Vector3 p) { return new Ray(transform.position, transform.forward); }
    }

    public enum LightType { Spot, Directional, Point, Area }
    public enum LightShadows { None, Hard, Soft }
    public class Light : Behaviour
    {
        public LightType type = LightType.Point;
        public Color color = Color.white;
        public float intensity = 1, range = 10, spotAngle = 30, shadowStrength = 1;
        public LightShadows shadows;
        public int cullingMask = -1;
    }

    public enum FogMode { Linear = 1, Exponential, ExponentialSquared }
    public static class RenderSettings
    {
        public static bool fog;
        public static Color fogColor;
        public static FogMode fogMode = FogMode.ExponentialSquared;
        public static float fogDensity, fogStartDistance, fogEndDistance;
        public static Color ambientLight;
        public static float ambientIntensity = 1;
        public static Material skybox;
    }

    public class AudioClip : Object { public float length; }
    public class AudioListener : Behaviour { public static float volume = 1; }
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute, loop, playOnAwake = true;
        public float volume = 1, pitch = 1;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
        public void PlayOneShot(AudioClip c) { }
        public void PlayOneShot(AudioClip c, float volumeScale) { }
    }

    public class ParticleSystem : Component
    {
        public struct EmissionModule
        {
            internal ParticleSystem system;
            public bool enabled { get { return system.emissionEnabled; } set { system.emissionEnabled = value; } }
            public float rateOverTimeMultiplier { get { return system.rateOverTime; } set { system.rateOverTime = value; } }
            public float rateOverDistanceMultiplier { get { return system.rateOverDistance; } set { system.rateOverDistance = value; } }
        }
        public bool emissionEnabled = true;
        public float rateOverTime = 10, rateOverDistance;
        public bool playOnAwake = true, loop = true;
        public Color startColor = Color.white;
        public float startSize = 1, startSpeed = 5, startLifetime = 5, duration = 5;
        bool playing;
        public EmissionModule emission { get { return new EmissionModule { system = this }; } }
        public bool isPlaying { get { return playing; } }
        public bool isStopped { get { return !playing; } }
        public void Play() { playing = true; }
        public void Play(bool withChildren) { playing = true; }
        public void Stop() { playing = false; }
        public void Stop(bool withChildren) { playing = false; }
        public void Pause() { playing = false; }
        public void Clear() { }
        public void Emit(int count) { }
    }

    [Serializable]
    public struct Keyframe
    {
        public float time, value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }
    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys = new Keyframe[0];
        public AnimationCurve() { }
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
        public int length { get { return keys.Length; } }
        public static AnimationCurve Linear(float t0, float v0, float t1, float v1) { return new AnimationCurve(new Keyframe(t0, v0), new Keyframe(t1, v1)); }
        public static AnimationCurve EaseInOut(float t0, float v0, float t1, float v1) { return Linear(t0, v0, t1, v1); }
        public float Evaluate(float t)
        {
            if (keys.Length == 0) return 0;
            if (t <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
                if (t <= keys[i].time)
                {
                    Keyframe a = keys[i - 1], b = keys[i];
                    return b.time == a.time ? b.value : a.value + (b.value - a.value) * (t - a.time) / (b.time - a.time);
                }
            return keys[keys.Length - 1].value;
        }
    }
}
