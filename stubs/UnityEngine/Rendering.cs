// Stand-in for the Unity engine's rendering, sound and animation components. Nothing is drawn or
// heard: each keeps what is set on it so the scripts read back what they wrote. Cameras map
// screen points to rays and back. Own code, written from what src calls (see DESIGN.md).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object { }
    public class Mesh : Object { }
    public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

    public class Material : Object
    {
        readonly Dictionary<string, object> m_props = new Dictionary<string, object>();
        public Material() { }
        public Material(Material source) { if (source != null) { name = source.name; foreach (var kv in source.m_props) m_props[kv.Key] = kv.Value; } }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { set { SetTexture("_MainTex", value); } }
        public void SetColor(string prop, Color c) { m_props[prop] = c; }
        public Color GetColor(string prop) { object v; return m_props.TryGetValue(prop, out v) ? (Color)v : Color.white; }
        public void SetTexture(string prop, Texture t) { m_props[prop] = t; }
        public void SetFloat(string prop, float f) { m_props[prop] = f; }
        public float GetFloat(string prop) { object v; return m_props.TryGetValue(prop, out v) ? (float)v : 0; }
    }

    public class Renderer : Component, ICopyOwned
    {
        Material[] m_materials = new Material[] { new Material() };
        bool m_instanced;
        public Material sharedMaterial { get { return m_materials.Length > 0 ? m_materials[0] : null; } }
        /// <summary>As in Unity, the first read makes this renderer's own copies of its materials.</summary>
        public Material material
        {
            get { Instance(); return sharedMaterial; }
            set { m_materials = new[] { value }; m_instanced = true; }
        }
        public Material[] materials { get { Instance(); return m_materials; } set { m_materials = value; m_instanced = true; } }
        void Instance()
        {
            if (m_instanced) return;
            m_instanced = true;
            m_materials = m_materials.Select(m => m == null ? null : new Material(m) { name = m.name + " (Instance)" }).ToArray();
        }
        void ICopyOwned.CopyOwned() { if (m_instanced) { m_instanced = false; Instance(); } }
        /// <summary>
        /// Centred on the transform and sized by its scale, whereas Unity takes a renderer's bounds
        /// from its mesh.
        /// </summary>
        public virtual Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh; }

    public class Sprite : Object
    {
        public Bounds bounds = new Bounds(Vector3.zero, new Vector3(1, 1, 0.2f));
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public override Bounds bounds
        {
            get
            {
                Bounds local = sprite != null ? sprite.bounds : new Bounds(Vector3.zero, Vector3.zero);
                return new Bounds(transform.TransformPoint(local.center), Vector3.Scale(transform.lossyScale, local.size));
            }
        }
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public enum LightType { Spot }
    public class Light : Behaviour
    {
        public Color color = Color.white;
        public float intensity = 1;
        public LightType type;
        public int cullingMask = -1;
    }
    public class LensFlare : Behaviour { public float brightness = 1; }

    public static class RenderSettings
    {
        public static Color fogColor, ambientLight;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60, orthographicSize = 5, farClipPlane = 1000, depth;
        public bool orthographic;
        public int cullingMask = -1;
        /// <summary>Nothing is drawn, so the aspect that src sets is not kept.</summary>
        public float aspect { set { } }
        public bool isOrthoGraphic { get { return orthographic; } }

        public static Camera[] allCameras { get { return Engine.AllComponents().OfType<Camera>().OrderBy(c => c.depth).ToArray(); } }

        // Screen point in normalised units: x in [-aspect, aspect], y in [-1, 1].
        Vector2 Normalised(Vector3 p) { return new Vector2((p.x - Screen.width * 0.5f) / (Screen.height * 0.5f), (p.y - Screen.height * 0.5f) / (Screen.height * 0.5f)); }
        float TanHalf { get { return (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }

        public Ray ScreenPointToRay(Vector3 p)
        {
            Vector2 n = Normalised(p);
            Transform t = transform;
            if (orthographic)
                return new Ray(t.position + t.right * (n.x * orthographicSize) + t.up * (n.y * orthographicSize), t.forward);
            Vector3 dir = t.forward + t.right * (n.x * TanHalf) + t.up * (n.y * TanHalf);
            return new Ray(t.position, dir);
        }
        public Vector3 WorldToScreenPoint(Vector3 world)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (world - transform.position);
            float sx, sy;
            if (orthographic) { sx = local.x / orthographicSize; sy = local.y / orthographicSize; }
            else
            {
                float z = Math.Abs(local.z) < 1e-5f ? 1e-5f : local.z;
                sx = local.x / (z * TanHalf); sy = local.y / (z * TanHalf);
            }
            return new Vector3(sx * Screen.height * 0.5f + Screen.width * 0.5f, sy * Screen.height * 0.5f + Screen.height * 0.5f, local.z);
        }
    }

    public class AudioClip : Object { }
    public class AudioListener : Behaviour
    {
        public static float volume = 1;
    }
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1, maxDistance = 500;
        public bool loop, playOnAwake = true, ignoreListenerVolume;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Only sets the flag, which stays true until Stop, while Unity plays the clip and clears
        /// isPlaying when a non-looping clip ends.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        /// <summary>
        /// Plays nothing and leaves isPlaying unchanged, while Unity plays the clip once over any
        /// current sound.
        /// </summary>
        public void PlayOneShot(AudioClip c) { }
    }

    public struct AnimatorStateInfo
    {
        internal string m_name;
        public bool IsName(string name) { return m_name == name || (m_name != null && m_name.EndsWith("." + name)); }
    }
    public class Animator : Behaviour, ICopyOwned
    {
        Dictionary<string, object> m_params = new Dictionary<string, object>();
        string m_state;
        void ICopyOwned.CopyOwned() { m_params = new Dictionary<string, object>(m_params); }
        public void SetFloat(string name, float v) { m_params[name] = v; }
        public float GetFloat(string name) { object v; return m_params.TryGetValue(name, out v) && v is float ? (float)v : 0; }
        public void SetTrigger(string name) { m_params[name] = true; }
        public void Play(string state) { m_state = state; }
        /// <summary>
        /// Keeps the hash as a string, so a later IsName with the state's name is false here,
        /// though Unity matches it.
        /// </summary>
        public void Play(int stateNameHash) { m_state = stateNameHash.ToString(); }
        /// <summary>
        /// The layer is ignored, here and in GetCurrentAnimatorStateInfo, while Unity keeps a state
        /// per layer.
        /// </summary>
        public void Play(string state, int layer) { m_state = state; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo { m_name = m_state }; }
        /// <summary>
        /// Both look-at calls do nothing, while Unity passes them to its inverse kinematics.
        /// </summary>
        public void SetLookAtPosition(Vector3 position) { }
        public void SetLookAtWeight(float weight) { }
    }

    public class Animation : Behaviour { }

    public class ParticleSystem : Component { }
    public class ParticleEmitter : Component
    {
        public float minEmission, maxEmission;
    }

    /// <summary>
    /// Keyframe is a class here, while Unity's Keyframe is a struct that is copied on assignment.
    /// </summary>
    [Serializable]
    public class Keyframe { public float time, value; public Keyframe(float time, float value) { this.time = time; this.value = value; } }
    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys = new Keyframe[0];
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
        /// <summary>
        /// Interpolates in straight lines between keys, which must be sorted by time, while Unity
        /// interpolates with each key's tangents.
        /// </summary>
        public float Evaluate(float t)
        {
            if (keys.Length == 0) return 0;
            if (t <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
                if (t <= keys[i].time)
                    return Mathf.Lerp(keys[i - 1].value, keys[i].value, (t - keys[i - 1].time) / (keys[i].time - keys[i - 1].time));
            return keys[keys.Length - 1].value;
        }
    }
}
