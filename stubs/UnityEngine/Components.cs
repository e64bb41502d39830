// Stand-in for the Unity engine (not Unity itself): colliders, rigidbodies, renderers, lights, cameras, text and
// sound, with blank art. Only the members that the game's scripts and the example call.
using System;
using System.IO;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool isTrigger;
        public abstract Bounds bounds { get; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);

        // the world box around the collider's eight corners, through its transform's rotation and scale
        public override Bounds bounds
        {
            get
            {
                Bounds b = new Bounds { min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = new Vector3(float.MinValue, float.MinValue, float.MinValue) };
                for (int i = 0; i < 8; i++)
                {
                    Vector3 corner = transform.TransformPoint(center + Vector3.Scale(size, new Vector3((i & 1) - 0.5f, (i >> 1 & 1) - 0.5f, (i >> 2 & 1) - 0.5f)));
                    b.min = new Vector3(Math.Min(b.min.x, corner.x), Math.Min(b.min.y, corner.y), Math.Min(b.min.z, corner.z));
                    b.max = new Vector3(Math.Max(b.max.x, corner.x), Math.Max(b.max.y, corner.y), Math.Max(b.max.z, corner.z));
                }
                return b;
            }
        }
    }

    public class Rigidbody : Component
    {
        public bool useGravity = true;
        public Vector3 velocity;
        internal System.Collections.Generic.HashSet<Collider> triggers = new System.Collections.Generic.HashSet<Collider>();
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Vector2 mainTextureScale = new Vector2(1, 1);

        public Material(string name) { this.name = name; }

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            mainTextureScale = source.mainTextureScale;
        }
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
        Material own_material;

        // the renderer's own copy of its shared material, made on first use
        public Material material
        {
            get => own_material ??= sharedMaterial == null ? null : new Material(sharedMaterial);
            set => own_material = value;
        }

        public Material shown => own_material ?? sharedMaterial;
    }

    public class Light : Behaviour
    {
        public Color color = Color.white;
        public float intensity = 1;
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class Camera : Behaviour
    {
        public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();
    }

    public class GUIStyle
    {
    }

    public class AudioClip : Object
    {
        public float length;

        /// <summary>
        /// Only the length is kept, lengthSamples over frequency, so 44100 at 44100 is one second;
        /// channels and stream are ignored and no sample data exists, unlike Unity, whose clip
        /// holds its channels and samples.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;
        public float pitch = 1;
        bool playing;
        float end_time;

        // plays for the clip's length unless it loops
        public bool isPlaying => playing && clip != null && (loop || Time.time < end_time);

        public void Play()
        {
            if (clip == null)
                return;
            playing = true;
            end_time = Time.time + clip.length;
            Engine.Out.WriteLine("sound: " + clip.name);
        }

        public void Stop() => playing = false;
    }

    public static class Resources
    {
        // a sound in Resources/NAME.wav beside the build output, its length read from the header; else null
        public static Object Load(string path)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".wav");
            if (!File.Exists(file))
                return null;
            byte[] wav = File.ReadAllBytes(file);
            int byte_rate = 0, data = 0;
            for (int at = 12; at + 8 <= wav.Length; at += 8 + BitConverter.ToInt32(wav, at + 4))
            {
                string chunk = System.Text.Encoding.ASCII.GetString(wav, at, 4);
                if (chunk == "fmt ")
                    byte_rate = BitConverter.ToInt32(wav, at + 16);
                else if (chunk == "data")
                    data = BitConverter.ToInt32(wav, at + 4);
            }
            return new AudioClip { name = path, length = byte_rate > 0 ? (float)data / byte_rate : 0 };
        }
    }
}
