// Stand-in para o Unity: câmeras, texturas (PNG de verdade pelo BigGustave), materiais, sprites,
// Canvas, Animator e áudio. Nada é desenhado: Render preenche o alvo com a cor de fundo da câmera.
using System.Collections.Generic;
using System.Linq;
using BigGustave;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public RenderTexture targetTexture;
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f);

        public static Camera main => Motor.objetos.Where(g => g.tag == "MainCamera" && g.activeInHierarchy)
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        public void Render()
        {
            if (targetTexture != null) targetTexture.cor = backgroundColor;
        }

        /// <summary>
        /// The viewport point is ignored: the ray always starts at the camera and runs along its
        /// forward axis, unlike Unity, which aims the ray through the given point.
        /// </summary>
        public Ray ViewportPointToRay(Vector3 pos) => new Ray(transform.position, transform.forward);
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;
        internal Color cor;
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
    }

    public enum TextureFormat { RGB24 }

    public class Texture2D : Texture
    {
        byte[] pixels; // RGBA

        public Texture2D(int width, int height) { Redimensionar(width, height); }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height) { }

        void Redimensionar(int w, int h) { width = w; height = h; pixels = new byte[w * h * 4]; }

        public void ReadPixels(Rect source, int destX, int destY)
        {
            // Every pixel in the range gets the single stored colour of the active render texture,
            // while Unity copies the real rendered pixels of the source rectangle.
            Color c = RenderTexture.active.cor;
            byte[] rgba = { (byte)(c.r * 255), (byte)(c.g * 255), (byte)(c.b * 255), (byte)(c.a * 255) };
            for (int y = destY; y < System.Math.Min(height, destY + (int)source.height); y++)
                for (int x = destX; x < System.Math.Min(width, destX + (int)source.width); x++)
                    System.Array.Copy(rgba, 0, pixels, (y * width + x) * 4, 4);
        }

        public void Apply() { }

        public byte[] EncodeToPNG()
        {
            var bgra = new byte[pixels.Length];
            for (int i = 0; i < pixels.Length; i += 4)
            {
                bgra[i] = pixels[i + 2]; bgra[i + 1] = pixels[i + 1]; bgra[i + 2] = pixels[i]; bgra[i + 3] = pixels[i + 3];
            }
            return PngBuilder.FromBgra32Pixels(bgra, width, height, true).Save();
        }

        public bool LoadImage(byte[] data)
        {
            Png png = Png.Open(data);
            Redimensionar(png.Width, png.Height);
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    Pixel p = png.GetPixel(x, y);
                    int i = (y * width + x) * 4;
                    pixels[i] = p.R; pixels[i + 1] = p.G; pixels[i + 2] = p.B; pixels[i + 3] = p.A;
                }
            return true;
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
    }

    public class Renderer : Component
    {
        Material material_;
        Renderer dono;

        // Cada renderer ganha a sua cópia do material ao acessá-lo, como no Unity
        public Material material
        {
            get
            {
                if (material_ == null || dono != this) { material_ = new Material { color = material_?.color ?? Color.white, mainTexture = material_?.mainTexture }; dono = this; }
                return material_;
            }
            set { material_ = value; dono = this; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class Sprite : Object
    {
        /// <summary>
        /// The texture, rect and pivot are ignored, so the sprite carries no image, unlike Unity's.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite();
    }

    public class Canvas : Behaviour { }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
    }

    public class AudioClip : Object
    {
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) => new AudioClip { name = name };
    }

    // O que toca fica guardado; não há som
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class AudioListener : Behaviour { }
}
