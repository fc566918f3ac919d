// Stand-in for Unity's built-in components that the game's scripts call: audio (AudioSource,
// AudioClip, AudioMixer), Animator with animation-clip events, sprites and renderers, Camera,
// BoxCollider2D, ParticleSystem. No rendering or sound happens: plays and changes are logged.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public int frequency { get; private set; }
        public int samples { get; private set; }
        /// <summary>A silent clip of that many samples at that frequency.</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, samples = lengthSamples, frequency = frequency };
    }

    /// <summary>The level clock: while playing, the position advances by real frame time × frequency.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool playOnAwake = true;
        public float volume = 1;
        [NonSerialized] bool playing;
        [NonSerialized] double position;
        [NonSerialized] bool seeked;

        public bool isPlaying => playing;
        public int timeSamples => (int)position;
        public float time
        {
            get => clip == null ? 0 : (float)(position / clip.frequency);
            set { position = clip == null ? 0 : value * (double)clip.frequency; seeked = true; }
        }

        /// <summary>Resumes a paused source; restarts a playing one from the start, or from a time set just before.</summary>
        public void Play()
        {
            if (playing && !seeked) position = 0;
            seeked = false;
            playing = true;
            Engine.Log("Play " + clip?.name + " (" + name + ")");
        }
        public void Pause() => playing = false;
        public void Stop() { playing = false; position = 0; }
        /// <summary>
        /// Only logs the clip name and plays no sound. Unity plays the clip once over this source
        /// at the source's volume, without changing clip or isPlaying.
        /// </summary>
        public void PlayOneShot(AudioClip oneShot) => Engine.Log("PlayOneShot " + oneShot?.name + " (" + name + ")");

        internal void Advance(double seconds)
        {
            if (!playing || clip == null || !enabled) return;
            position += seconds * clip.frequency;
            if (position < clip.samples) return;
            if (loop) position %= clip.samples;
            else { playing = false; position = 0; }
        }
    }

    public class AnimationEvent
    {
        public float time;
        public string functionName;
        public AnimationEvent(float time, string functionName) { this.time = time; this.functionName = functionName; }
    }

    public class AnimationClip : Object
    {
        public float length;
        public bool loop;
        public List<AnimationEvent> events = new List<AnimationEvent>();
    }

    /// <summary>Plays states by name; a state that the scene set-up gave a clip sends its events in time.</summary>
    public class Animator : Behaviour
    {
        public Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
        /// <summary>The controller's default state: it plays from the start each time the object becomes active.</summary>
        public string defaultState;
        [NonSerialized] string state;
        [NonSerialized] float stateTime;
        [NonSerialized] bool fresh;

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            Engine.Log("Animator.Play " + name + ": " + stateName);
            if (stateName == state && float.IsNegativeInfinity(normalizedTime)) return;
            state = stateName;
            stateTime = 0;
            fresh = true;
        }

        internal void Advance(float dt)
        {
            if (!enabled || state == null || !clips.TryGetValue(state, out var clip)) return;
            string playing = state;
            float from = stateTime, to = stateTime + dt;
            stateTime = to;
            bool first = fresh;
            fresh = false;
            var due = clip.events.Where(e => (e.time > from || (first && e.time >= from)) && e.time <= to).ToList();
            // A looping clip that comes round sends its events again.
            if (clip.loop && clip.length > 0 && to >= clip.length)
            {
                due.AddRange(clip.events.Where(e => e.time + clip.length <= to));
                stateTime %= clip.length;
            }
            foreach (var e in due)
            {
                if (state != playing || destroyed) return;
                gameObject.SendMessage(e.functionName);
            }
        }
    }

    public class Texture2D : Object
    {
        public int width { get; }
        public int height { get; }
        Color[] pixels;
        public Texture2D(int width, int height) { this.width = width; this.height = height; pixels = new Color[width * height]; }
        public Color[] GetPixels() => (Color[])pixels.Clone();
        public void SetPixels(Color[] colors) => Array.Copy(colors, pixels, Math.Min(colors.Length, pixels.Length));
        public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = color; }
        /// <summary>
        /// Has an empty body in this stub, and the pixels set above are already the ones GetPixels
        /// returns. In Unity, Apply uploads pending pixel changes to the GPU, and they are not
        /// drawn until it is called.
        /// </summary>
        public void Apply() { }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Bounds bounds { get; private set; }
        /// <summary>A sprite of the texture's size; pixelsPerUnit sets its world size.</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100) =>
            new Sprite { texture = texture, name = texture.name, bounds = new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0)) };
    }

    /// <summary>Nothing is rendered: texture offsets and scales are taken and not drawn.</summary>
    public class Material : Object
    {
        public void SetTextureOffset(string name, Vector2 value) { }
        public void SetTextureScale(string name, Vector2 value) { }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
        public int sortingOrder;
        public string sortingLayerName = "Default";
        [NonSerialized] internal bool visible;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public Bounds bounds => new Bounds(transform.position,
            sprite == null ? Vector3.zero : Vector3.Scale(sprite.bounds.size, transform.lossyScale));
    }

    public class Font : Object { }

    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5;
        public Color backgroundColor;
        float? aspectValue;
        public float aspect { get => aspectValue ?? (float)Screen.width / Screen.height; set => aspectValue = value; }

        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera");

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            var c = transform.position;
            // Ignores the camera's rotation and treats the camera as orthographic even when
            // orthographic is false; the two screen conversions below do the same. Unity's
            // conversions use the camera's full transform and its projection.
            return new Vector3((p.x - c.x) / (orthographicSize * aspect * 2) + 0.5f, (p.y - c.y) / (orthographicSize * 2) + 0.5f, p.z - c.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var v = WorldToViewportPoint(p);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }
        // Whether the bounds overlap the orthographic view.
        internal bool Sees(Bounds b)
        {
            var c = transform.position;
            float h = orthographicSize, w = h * aspect;
            return b.max.x > c.x - w && b.min.x < c.x + w && b.max.y > c.y - h && b.min.y < c.y + h;
        }
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3(c.x + (p.x / Screen.width - 0.5f) * orthographicSize * aspect * 2, c.y + (p.y / Screen.height - 0.5f) * orthographicSize * 2, c.z + p.z);
        }
    }

    public class BoxCollider2D : Behaviour
    {
        public Vector2 size = new Vector2(1, 1);
        public Bounds bounds => new Bounds(transform.position, Vector3.Scale(size, transform.lossyScale));
    }

    /// <summary>Plays for its duration from its creation, then stops.</summary>
    public class ParticleSystem : Component
    {
        public float duration = 1;
        [NonSerialized] float startTime = Time.time;
        public bool isPlaying => Time.time - startTime < duration;
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        public bool SetFloat(string name, float value)
        {
            Engine.Log("AudioMixer " + name + " = " + value);
            // Always returns true in this stub, whatever the name. Unity's SetFloat returns false
            // when the mixer has no exposed parameter of that name.
            return true;
        }
    }
}
