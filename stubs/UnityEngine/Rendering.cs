// Stand-in for the Unity engine's renderers, particle systems, textures, sprites, materials and shaders (Unity is not on this machine).
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    // Nothing is drawn; Play keeps the playing state.
    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        // Only the size is read, from a PNG's IHDR or a JPEG's SOF0/SOF2 header; the pixels are not decoded.
        public bool LoadImage(byte[] data)
        {
            if (data.Length >= 24 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
            {
                width = Big(data, 16, 4);
                height = Big(data, 20, 4);
                return true;
            }
            if (data.Length < 4 || data[0] != 0xFF || data[1] != 0xD8) return false;
            for (int i = 2; i + 9 < data.Length;)
            {
                if (data[i] != 0xFF) return false;
                byte m = data[i + 1];
                if (m == 0xFF) { i++; continue; }
                if (m == 0x01 || m >= 0xD0 && m <= 0xD9) { i += 2; continue; }
                if (m == 0xC0 || m == 0xC1 || m == 0xC2)
                {
                    height = Big(data, i + 5, 2);
                    width = Big(data, i + 7, 2);
                    return true;
                }
                i += 2 + Big(data, i + 2, 2);
            }
            return false;
        }

        static int Big(byte[] d, int at, int n)
        {
            int v = 0;
            for (int k = 0; k < n; k++) v = v << 8 | d[at + k];
            return v;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            // Pivot and pixelsPerUnit are dropped here, while Unity's sprite keeps them.
            return new Sprite { texture = texture, rect = rect };
        }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader here, whereas Unity's Find returns null for an unknown
        /// shader.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        public Texture mainTexture;
        /// <summary>
        /// The shader is ignored, unlike Unity's Material, which keeps it.
        /// </summary>
        public Material(Shader shader) { }
    }
}
