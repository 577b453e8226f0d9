// Stand-in for the Unity engine (not available here, not rebuilt): the engine's components and
// assets. Display and sound components hold what the scripts set; nothing is drawn or played.
// Art is missing: textures, sprites and clips are blank placeholders (a texture is 256x256, so
// every enemy size that the data uses keeps a box a tap can hit).
using System.Collections.Generic;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset() : this("") { }
        public TextAsset(string text) { this.text = text; }
    }
    public class Texture : Object
    {
        public virtual int width { get { return 256; } }
        public virtual int height { get { return 256; } }
    }
    public class Texture2D : Texture { }
    public class Sprite : Object { }
    public class AudioClip : Object { }
    public class Font : Object { }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get { var g = GameObject.FindWithTag("MainCamera"); return g == null ? null : g.GetComponent<Camera>(); }
        }
        public bool orthographic = true;
        public float orthographicSize = 15;
        public Rect rect = new Rect(0, 0, 1, 1);
        public float depth, fieldOfView, farClipPlane, nearClipPlane;
        public int cullingMask;
        public DepthTextureMode depthTextureMode;
        public Color backgroundColor;
        public RenderingPath renderingPath;
        public CameraClearFlags clearFlags;
        public bool useOcclusionCulling;

        /// <summary>Pixels to world units, one fixed linear way: the screen's middle is the camera's
        /// position, and its height spans twice the orthographic size.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float unit = 2 * orthographicSize / Screen.height;
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, c.z + p.z);
        }
    }

    public class GUIElement : Behaviour { }
    public class GUITexture : GUIElement
    {
        public Texture texture;
        public Rect pixelInset;
        public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
    }
    public class GUIText : GUIElement
    {
        public string text = "";
        public Vector2 pixelOffset;
        public int fontSize;
        public Color color = Color.white;
    }
    public class TextMesh : Component
    {
        public string text = "";
        public int fontSize;
        public float characterSize = 1;
        public Color color = Color.white;
    }
    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
    }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX, flipY;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, mute, isPlaying;
        public float volume = 1;
        /// <summary>The clip that sounded last (the host says what sounds).</summary>
        public AudioClip played;
        public void Play() { played = clip; isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip c) { played = c; }
    }

    public class Animator : Behaviour
    {
        public string state = "";
        public void Play(string name) { state = name; }
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset;
        internal virtual bool Holds(Vector2 p) { return false; }
    }
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size;
        internal override bool Holds(Vector2 p)
        {
            Vector3 s = transform.lossyScale, c = transform.position;
            float cx = c.x + offset.x * s.x, cy = c.y + offset.y * s.y;
            float hw = System.Math.Abs(size.x * s.x) / 2, hh = System.Math.Abs(size.y * s.y) / 2;
            return p.x > cx - hw && p.x < cx + hw && p.y > cy - hh && p.y < cy + hh;
        }
    }

    public static class Physics2D
    {
        /// <summary>The newest enabled collider on an active object whose box holds the point.</summary>
        public static Collider2D OverlapPoint(Vector2 point)
        {
            Collider2D hit = null;
            foreach (var c in EngineLoop.Components<Collider2D>())
                if (c.enabled && c.Holds(point)) hit = c;
            return hit;
        }
    }

    public class GUIStyle
    {
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }
    public class GUIStyleState { public Color textColor; }

    public static class GUI
    {
        /// <summary>Keyboard text waiting for the next text field (set by the host).</summary>
        public static string typed;
        public static string TextField(Rect r, string text, int maxLength, GUIStyle style)
        {
            if (typed == null) return text;
            string t = typed.Length > maxLength ? typed.Substring(0, maxLength) : typed;
            typed = null;
            return t;
        }
    }
}
