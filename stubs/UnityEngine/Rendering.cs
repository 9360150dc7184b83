// Stand-in for the Unity engine (UnityEngine): drawing as data, camera, animator and audio; written for this project.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Behaviour
    {
        public string sortingLayerName = "Default";
        public int sortingOrder;
        public Material sharedMaterial;
        /// <summary>
        /// Unlike Unity, where reading material gives the renderer its own copy of the shared
        /// material, this stub hands back sharedMaterial itself and makes one only when it is null,
        /// so changes show through sharedMaterial too.
        /// </summary>
        public Material material { get => sharedMaterial ?? (sharedMaterial = new Material()); set => sharedMaterial = value; }
        /// <summary>
        /// A zero-size box at the transform's position, where Unity gives the world-space box
        /// around what is drawn.
        /// </summary>
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;

        public override Bounds bounds
        {
            get
            {
                if (sprite == null) return base.bounds;
                Vector3 s = transform.lossyScale, z = sprite.bounds.size;
                return new Bounds(transform.position, new Vector3(z.x * Mathf.Abs(s.x), z.y * Mathf.Abs(s.y)));
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class TrailRenderer : Renderer { }

    public class ParticleSystem : Component { }

    public class Material : Object
    {
        public Vector2 mainTextureOffset;

        public Material() { name = "Material"; }

        public void SetTextureOffset(string property, Vector2 offset)
        {
            // Only the _MainTex offset is kept and an offset for any other property is dropped,
            // where Unity stores it for that property.
            if (property == "_MainTex") mainTextureOffset = offset;
        }
    }

    public class Texture2D : Object
    {
        public int width { get; }
        public int height { get; }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        Vector2 pivot;
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public float pixelsPerUnit { get; private set; }

        public Bounds bounds
        {
            get
            {
                float w = rect.width / pixelsPerUnit, h = rect.height / pixelsPerUnit;
                return new Bounds(new Vector3((0.5f - pivot.x) * w, (0.5f - pivot.y) * h), new Vector3(w, h));
            }
        }

        Sprite() { }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100)
        {
            return new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, name = texture?.name };
        }
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public float aspect = 16f / 9f;

        public static Camera main
        {
            get
            {
                foreach (var g in Engine.objects)
                    if (g.tag == "MainCamera" && g.activeInHierarchy && g.GetComponent<Camera>() is Camera c && c.enabled) return c;
                return null;
            }
        }
    }

    public class Animator : Behaviour
    {
        sealed class Clip { public string state; public float length; public bool loop; }
        sealed class Ev { public string state, method; public float time; }

        public string state, defaultState;
        public float speed = 1;
        internal bool stopped;
        float t;
        int version;
        bool playedWhileOff;
        List<Clip> clips = new List<Clip>();
        List<Ev> events = new List<Ev>();

        public void AddClip(string state, float length, bool loop) => clips.Add(new Clip { state = state, length = length, loop = loop });
        public void AddEvent(string state, float time, string method) => events.Add(new Ev { state = state, time = time, method = method });
        public void Stop() => stopped = true;

        public void Play(string stateName)
        {
            stopped = false;
            playedWhileOff |= !on;
            if (stateName != state)
            {
                state = stateName;
                Restart();
            }
        }

        /// <summary>
        /// The hash is ignored and the current state just restarts, where Unity would switch to the
        /// state with that hash.
        /// </summary>
        public void Play(int stateNameHash)
        {
            stopped = false;
            Restart();
        }

        void Restart()
        {
            t = 0;
            version++;
        }

        // On enable: back to the default state unless a state was played meanwhile.
        internal override void Hook(int kind)
        {
            if (kind != 1) return;
            if (defaultState != null && !playedWhileOff) state = defaultState;
            playedWhileOff = stopped = false;
            Restart();
        }

        // Advances the state's time, sending the events whose time it passes.
        public void Update(float deltaTime)
        {
            if (state == null || deltaTime <= 0) return;
            string s = state;
            int v = version;
            float end = t + deltaTime;
            Clip clip = clips.Find(c => c.state == s);
            while (true)
            {
                bool wrap = clip != null && clip.loop && clip.length > 0 && end >= clip.length;
                float stop = wrap ? clip.length : end;
                foreach (var e in events.ToArray())
                    if (e.state == s && e.time >= t && e.time < stop)
                    {
                        gameObject.SendMessage(e.method);
                        if (v != version || !on) return;
                    }
                if (!wrap)
                {
                    t = end;
                    return;
                }
                t = 0;
                end -= clip.length;
            }
        }
    }

    public class AudioClip : Object
    {
        public float length { get; }
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        bool playing;
        double until;

        public bool isPlaying => playing && (loop || Engine.realTime < until);

        public void Play()
        {
            if (clip == null) return;
            playing = true;
            until = Engine.realTime + clip.length;
            Engine.Log("[sound] " + clip.name);
        }

        public void Pause() => playing = false;
    }
}
