// Stand-in for the Unity engine's textures and rendering objects. Texture2D holds real pixels (decoded and encoded
// with StbImageSharp / StbImageWriteSharp); there is no renderer, so Camera.Render and ReadPixels give a plain
// grey image of the requested size. Materials, renderers, colliders and cameras keep the values set on them.
using System;
using System.Collections.Generic;
using System.IO;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
    public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }
    public enum TextureWrapMode { Repeat, Clamp }
    public enum CameraClearFlags { Skybox = 1, Color = 2, Depth = 3 }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public TextureWrapMode wrapMode;
        public int anisoLevel = 1;
    }

    public class Texture2D : Texture
    {
        Color[] pixels;
        int w, h;
        public TextureFormat format;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.format = format;
            Resize(width, height);
        }

        public override int width { get => w; set { } }
        public override int height { get => h; set { } }

        public bool Resize(int width, int height)
        {
            w = Math.Max(width, 1);
            h = Math.Max(height, 1);
            pixels = new Color[w * h];
            for (int i = 0; i < pixels.Length; i++) pixels[i] = new Color(1, 1, 1, 1);
            return true;
        }

        internal static Texture2D Missing()
        {
            Texture2D t = new Texture2D(8, 8);
            for (int i = 0; i < t.pixels.Length; i++) t.pixels[i] = new Color(1, 0, 0, 1);
            return t;
        }

        int Index(int x, int y)
        {
            if (wrapMode == TextureWrapMode.Repeat) { x = ((x % w) + w) % w; y = ((y % h) + h) % h; }
            else { x = Mathf.Clamp(x, 0, w - 1); y = Mathf.Clamp(y, 0, h - 1); }
            return y * w + x;
        }

        public Color GetPixel(int x, int y) => pixels[Index(x, y)];
        public void SetPixel(int x, int y, Color c) => pixels[Index(x, y)] = c;
        public Color[] GetPixels() => (Color[])pixels.Clone();
        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            Color[] block = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++)
                    block[j * blockWidth + i] = GetPixel(x + i, y + j);
            return block;
        }
        public void SetPixels(Color[] colors) => SetPixels(0, 0, w, h, colors);
        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            if (colors == null || colors.Length < blockWidth * blockHeight) { Debug.LogError("SetPixels: array size is wrong"); return; }
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++)
                    if (x + i >= 0 && x + i < w && y + j >= 0 && y + j < h)
                        pixels[(y + j) * w + x + i] = colors[j * blockWidth + i];
        }
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }

        /// <summary>Reads from the active render texture; with no renderer, that is a plain image.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            Color plain = RenderTexture.active != null ? RenderTexture.active.plain : new Color(0.5f, 0.5f, 0.5f, 1);
            for (int j = 0; j < (int)source.height; j++)
                for (int i = 0; i < (int)source.width; i++)
                    if (destX + i < w && destY + j < h) pixels[(destY + j) * w + destX + i] = plain;
        }

        /// <summary>Decodes a PNG or JPG; rows are stored bottom-up as in Unity.</summary>
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length == 0) return false;
            ImageResult image;
            try { image = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha); }
            catch (Exception) { return false; }
            if (image == null) return false;
            Resize(image.Width, image.Height);
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                {
                    int s = ((h - 1 - y) * w + x) * 4;
                    pixels[y * w + x] = new Color32(image.Data[s], image.Data[s + 1], image.Data[s + 2], image.Data[s + 3]);
                }
            return true;
        }

        byte[] Raw()
        {
            byte[] raw = new byte[w * h * 4];
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                {
                    Color32 c = pixels[y * w + x];
                    int d = ((h - 1 - y) * w + x) * 4;
                    raw[d] = c.r; raw[d + 1] = c.g; raw[d + 2] = c.b; raw[d + 3] = c.a;
                }
            return raw;
        }

        public byte[] EncodeToPNG()
        {
            MemoryStream s = new MemoryStream();
            new ImageWriter().WritePng(Raw(), w, h, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, s);
            return s.ToArray();
        }
        public byte[] EncodeToJPG() => EncodeToJPG(75);
        public byte[] EncodeToJPG(int quality)
        {
            MemoryStream s = new MemoryStream();
            new ImageWriter().WriteJpg(Raw(), w, h, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, s, quality);
            return s.ToArray();
        }

        internal override Object CloneAsset()
        {
            Texture2D copy = (Texture2D)base.CloneAsset();
            copy.pixels = (Color[])pixels.Clone();
            return copy;
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;
        internal Color plain = new Color(0.5f, 0.5f, 0.5f, 1);
        public int depth;
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }
        public void Release() { }
    }

    public class Shader : Object
    {
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        public Shader shader;
        public Color color = Color.white;
        public Vector2 mainTextureScale = Vector2.one;
        public Vector2 mainTextureOffset = Vector2.zero;

        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; color = source.color; name = source.name; mainTextureScale = source.mainTextureScale; mainTextureOffset = source.mainTextureOffset; foreach (var t in source.textures) textures[t.Key] = t.Value; }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public void SetTexture(string propertyName, Texture texture) => textures[propertyName] = texture;
        public Texture GetTexture(string propertyName) => textures.TryGetValue(propertyName, out Texture t) ? t : null;
        public void SetColor(string propertyName, Color c) { if (propertyName == "_Color") color = c; }
    }

    public class Renderer : Component
    {
        [SerializeField] Material[] sharedMats = new Material[0];
        public bool enabled = true;
        public Material[] materials { get => sharedMats; set => sharedMats = value; }
        public Material material { get => sharedMats.Length > 0 ? sharedMats[0] : null; set => sharedMats = new[] { value }; }
    }

    public class MeshRenderer : Renderer { }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public class Camera : Behaviour
    {
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public int cullingMask = -1;
        public float depth;
        public float fieldOfView = 60f;
        public float orthographicSize = 5f;
        public bool orthographic;
        public Rect rect = new Rect(0, 0, 1, 1);
        public RenderTexture targetTexture;

        public static Camera main => FindObjectOfType<Camera>();
        public void Render() { }
        public Ray ScreenPointToRay(Vector3 position) => new Ray(transform.position, transform.forward);
        public Vector3 WorldToScreenPoint(Vector3 position) => position;
    }
}
