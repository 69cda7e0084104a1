// Stand-in for Unity's built-in components and assets: camera, physics, rendering, sprites, particles, audio,
// canvas and the Android bridge. Each keeps plain state; nothing is drawn or heard.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

    /// <summary>
    /// Unity's main also requires the MainCamera tag; this stub ignores tags.
    /// </summary>
    public class Camera : Behaviour
    {
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

        /// <summary>The first camera on an active object.</summary>
        public static Camera main { get { return Object.FindObjectOfType<Camera>(); } }
    }

    /// <summary>Angular motion only: torque added during a frame is integrated at the next physics step.</summary>
    public class Rigidbody : Component
    {
        Vector3 torque;
        bool velocityChange;

        public float maxAngularVelocity = 7f;
        public Vector3 angularVelocity;

        /// <summary>
        /// Unity turns the torque into world space by the body's rotation and, for Force and
        /// Impulse, divides by its inertia; here the vector is summed unchanged.
        /// </summary>
        public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            this.torque += torque;
            velocityChange = mode == ForceMode.Impulse || mode == ForceMode.VelocityChange;
        }

        internal void Step(float deltaTime)
        {
            angularVelocity += velocityChange ? torque : torque * deltaTime;
            torque = Vector3.zero;
            float speed = angularVelocity.magnitude;
            if (speed > maxAngularVelocity) angularVelocity = angularVelocity * (maxAngularVelocity / speed);
        }
    }

    public class Renderer : Component
    {
        Material materialField;

        public bool enabled = true;
        /// <summary>
        /// Unity gives a per-renderer copy of the assigned material; this stub makes an empty
        /// material with a null shader on first read.
        /// </summary>
        public Material material { get { return materialField ?? (materialField = new Material((Shader)null)); } set { materialField = value; } }
    }

    public class Material : Object
    {
        readonly Dictionary<int, float> floats = new Dictionary<int, float>();

        public Shader shader;
        public Color color = Color.white;

        public Material(Shader shader) { this.shader = shader; }

        public void SetFloat(int nameID, float value) { floats[nameID] = value; }
        public void SetFloat(string name, float value) { SetFloat(Shader.PropertyToID(name), value); }
        public float GetFloat(int nameID) { return floats.TryGetValue(nameID, out float value) ? value : 0f; }
        public float GetFloat(string name) { return GetFloat(Shader.PropertyToID(name)); }
    }

    /// <summary>Find knows the shaders the host registered.</summary>
    public class Shader : Object
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

        public static Shader Find(string name) { return Host.shaders.Contains(name) ? new Shader { name = name } : null; }

        public static int PropertyToID(string name)
        {
            if (!ids.TryGetValue(name, out int id)) ids[name] = id = ids.Count + 1;
            return id;
        }
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f;
        public bool loop;

        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
        /// <summary>
        /// The body is empty: unlike Unity, the clip is never played and isPlaying is left as it
        /// was.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { }
    }

    public class Canvas : Behaviour { }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true, blocksRaycasts = true;
    }

    /// <summary>There is no Java bridge off Android: calls answer the default value.</summary>
    public class AndroidJavaObject
    {
        public AndroidJavaObject(string className, params object[] args) { }
        public T GetStatic<T>(string fieldName) { return default(T); }
        public T Call<T>(string methodName, params object[] args) { return default(T); }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
