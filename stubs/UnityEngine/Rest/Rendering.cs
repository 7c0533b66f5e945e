// Stand-in for Unity's rendering types: Renderer and its kinds (MeshRenderer,
// SkinnedMeshRenderer, SpriteRenderer, LineRenderer, TrailRenderer), MeshFilter, Mesh, Material,
// Shader, Texture, Texture2D, TextureFormat, Sprite and Gizmos. Nothing is drawn: these keep the
// values the code gives them. A Material keeps its named colours, floats and texture offsets; a
// Texture2D keeps its size and pixels (LoadImage decodes PNG/JPEG with SixLabors.ImageSharp).
// Missing art (sprites, textures, shaders) is a blank placeholder.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        private bool _enabled = true;
        private Material[] _sharedMaterials = new Material[0];

        public bool enabled
        {
            get
            {
                return _enabled;
            }
            set
            {
                _enabled = value;
            }
        }

        /// <summary>
        /// Enabled, on an active object, and its position inside the view of an enabled camera
        /// (the stand-in knows no mesh bounds, so the object's position stands for them).
        /// </summary>
        public bool isVisible
        {
            get
            {
                if (!_enabled || gameObject == null || !gameObject.activeInHierarchy)
                {
                    return false;
                }
                return Camera.AnyCameraSees(transform.position);
            }
        }

        public Material sharedMaterial
        {
            get
            {
                return _sharedMaterials.Length > 0 ? _sharedMaterials[0] : null;
            }
            set
            {
                if (_sharedMaterials.Length == 0)
                {
                    _sharedMaterials = new Material[1];
                }
                _sharedMaterials[0] = value;
            }
        }

        public Material[] sharedMaterials
        {
            get
            {
                return (Material[])_sharedMaterials.Clone();
            }
            set
            {
                _sharedMaterials = value == null ? new Material[0] : (Material[])value.Clone();
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public sealed class SpriteRenderer : Renderer
    {
        private Sprite _sprite;
        private Color _color = Color.white;

        public Sprite sprite
        {
            get
            {
                return _sprite;
            }
            set
            {
                _sprite = value;
            }
        }

        public Color color
        {
            get
            {
                return _color;
            }
            set
            {
                _color = value;
            }
        }
    }

    public sealed class LineRenderer : Renderer
    {
        // Replaced, never changed in place, so an instantiated copy keeps its own positions.
        private Vector3[] _positions = new Vector3[0];

        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0)
            {
                throw new ArgumentOutOfRangeException("index");
            }
            Vector3[] positions = new Vector3[Math.Max(_positions.Length, index + 1)];
            Array.Copy(_positions, positions, _positions.Length);
            positions[index] = position;
            _positions = positions;
        }

        /// <summary>Host-facing: a position as SetPosition left it.</summary>
        public Vector3 GetPosition(int index)
        {
            return _positions[index];
        }
    }

    public sealed class TrailRenderer : Renderer
    {
        private float _time = 5f;

        public float time
        {
            get
            {
                return _time;
            }
            set
            {
                _time = value;
            }
        }
    }

    public sealed class MeshFilter : Component
    {
        private Mesh _sharedMesh;

        public Mesh sharedMesh
        {
            get
            {
                return _sharedMesh;
            }
            set
            {
                _sharedMesh = value;
            }
        }
    }

    public sealed class Mesh : Object
    {
        private Vector3[] _vertices = new Vector3[0];
        private Vector3[] _normals = new Vector3[0];
        private Vector2[] _uv = new Vector2[0];
        private Vector2[] _uv2 = new Vector2[0];
        private List<int[]> _triangles = new List<int[]> { new int[0] };

        public Mesh()
        {
        }

        public Vector3[] vertices
        {
            get
            {
                return (Vector3[])_vertices.Clone();
            }
            set
            {
                _vertices = value == null ? new Vector3[0] : (Vector3[])value.Clone();
            }
        }

        public int vertexCount
        {
            get
            {
                return _vertices.Length;
            }
        }

        public Vector3[] normals
        {
            get
            {
                return (Vector3[])_normals.Clone();
            }
            set
            {
                _normals = value == null ? new Vector3[0] : (Vector3[])value.Clone();
            }
        }

        public Vector2[] uv
        {
            get
            {
                return (Vector2[])_uv.Clone();
            }
            set
            {
                _uv = value == null ? new Vector2[0] : (Vector2[])value.Clone();
            }
        }

        public Vector2[] uv2
        {
            get
            {
                return (Vector2[])_uv2.Clone();
            }
            set
            {
                _uv2 = value == null ? new Vector2[0] : (Vector2[])value.Clone();
            }
        }

        public int subMeshCount
        {
            get
            {
                return _triangles.Count;
            }
            set
            {
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("value");
                }
                while (_triangles.Count < value)
                {
                    _triangles.Add(new int[0]);
                }
                if (_triangles.Count > value)
                {
                    _triangles.RemoveRange(value, _triangles.Count - value);
                }
            }
        }

        public int[] GetTriangles(int submesh)
        {
            CheckSubmesh(submesh);
            return (int[])_triangles[submesh].Clone();
        }

        public void SetTriangles(int[] triangles, int submesh)
        {
            CheckSubmesh(submesh);
            if (triangles == null || triangles.Length % 3 != 0)
            {
                throw new ArgumentException("Failed setting triangles. The number of supplied triangle indices must be a multiple of 3.");
            }
            _triangles[submesh] = (int[])triangles.Clone();
        }

        private void CheckSubmesh(int submesh)
        {
            if (submesh < 0 || submesh >= _triangles.Count)
            {
                throw new ArgumentOutOfRangeException("submesh", "Submesh index " + submesh + " is out of bounds (subMeshCount " + _triangles.Count + ").");
            }
        }
    }

    public sealed class Shader : Object
    {
        private static readonly Dictionary<string, int> _propertyIds = new Dictionary<string, int>();
        private static readonly Dictionary<string, Shader> _shaders = new Dictionary<string, Shader>();

        private Shader()
        {
        }

        /// <summary>
        /// The shader of that name: shaders are assets the stand-in does not hold, so this is a
        /// blank placeholder of that name (the same object for the same name).
        /// </summary>
        public static Shader Find(string name)
        {
            Shader shader;
            if (!_shaders.TryGetValue(name, out shader))
            {
                shader = new Shader();
                shader.name = name;
                _shaders[name] = shader;
            }
            return shader;
        }

        /// <summary>The same id for the same property name, for the whole run.</summary>
        public static int PropertyToID(string name)
        {
            int id;
            if (!_propertyIds.TryGetValue(name, out id))
            {
                id = _propertyIds.Count + 1;
                _propertyIds[name] = id;
            }
            return id;
        }
    }

    public class Material : Object
    {
        private Shader _shader;
        private Texture _mainTexture;
        private Dictionary<int, Color> _colors = new Dictionary<int, Color>();
        private Dictionary<int, float> _floats = new Dictionary<int, float>();
        private Dictionary<int, Vector2> _textureOffsets = new Dictionary<int, Vector2>();

        /// <summary>Host-facing: a material with that shader and no values set.</summary>
        public Material(Shader shader)
        {
            _shader = shader;
        }

        /// <summary>A copy of the source's shader, main texture and values.</summary>
        public Material(Material source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            name = source.name;
            _shader = source._shader;
            _mainTexture = source._mainTexture;
            _colors = new Dictionary<int, Color>(source._colors);
            _floats = new Dictionary<int, float>(source._floats);
            _textureOffsets = new Dictionary<int, Vector2>(source._textureOffsets);
        }

        public Shader shader
        {
            get
            {
                return _shader;
            }
            set
            {
                _shader = value;
            }
        }

        public Texture mainTexture
        {
            get
            {
                return _mainTexture;
            }
            set
            {
                _mainTexture = value;
            }
        }

        public void SetColor(string name, Color value)
        {
            SetColor(Shader.PropertyToID(name), value);
        }

        public void SetColor(int nameID, Color value)
        {
            _colors[nameID] = value;
        }

        public void SetFloat(string name, float value)
        {
            SetFloat(Shader.PropertyToID(name), value);
        }

        public void SetFloat(int nameID, float value)
        {
            _floats[nameID] = value;
        }

        public void SetTextureOffset(string name, Vector2 value)
        {
            _textureOffsets[Shader.PropertyToID(name)] = value;
        }

        /// <summary>Host-facing: a colour the code set; the shader's defaults are asset data the stand-in lacks.</summary>
        public Color GetColor(string name)
        {
            Color value;
            if (!_colors.TryGetValue(Shader.PropertyToID(name), out value))
            {
                throw new ArgumentException("No colour '" + name + "' was set on material '" + this.name + "'.");
            }
            return value;
        }

        /// <summary>Host-facing: a float the code set; the shader's defaults are asset data the stand-in lacks.</summary>
        public float GetFloat(string name)
        {
            float value;
            if (!_floats.TryGetValue(Shader.PropertyToID(name), out value))
            {
                throw new ArgumentException("No float '" + name + "' was set on material '" + this.name + "'.");
            }
            return value;
        }

        /// <summary>Host-facing: a texture's offset ((0, 0) until set).</summary>
        public Vector2 GetTextureOffset(string name)
        {
            Vector2 value;
            _textureOffsets.TryGetValue(Shader.PropertyToID(name), out value);
            return value;
        }
    }

    public enum TextureFormat
    {
        RGB24,
        RGBA32,
        ARGB32,
        PVRTC_RGBA4
    }

    public class Texture : Object
    {
        internal int Width;
        internal int Height;

        public int width
        {
            get
            {
                return Width;
            }
        }

        public int height
        {
            get
            {
                return Height;
            }
        }
    }

    public sealed class Texture2D : Texture
    {
        private TextureFormat _format;
        // Row by row from the bottom row up, as Unity orders pixels.
        private Color32[] _pixels;

        /// <summary>A blank placeholder with no pixels (for Resources' missing art).</summary>
        internal Texture2D()
            : this(0, 0, TextureFormat.RGBA32, false, false)
        {
        }

        public Texture2D(int width, int height)
            : this(width, height, TextureFormat.RGBA32, true, false)
        {
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
            : this(width, height, textureFormat, mipChain, false)
        {
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear)
        {
            if (width < 0 || height < 0)
            {
                throw new ArgumentException("Texture size must not be negative.");
            }
            Width = width;
            Height = height;
            _format = textureFormat;
            _pixels = new Color32[width * height];
        }

        /// <summary>Host-facing: the pixels, bottom row first (blank where nothing was written).</summary>
        public Color32[] GetPixels32()
        {
            return (Color32[])_pixels.Clone();
        }

        /// <summary>Decodes a PNG or JPEG image; the texture takes its size. False if the data is no image.</summary>
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length == 0)
            {
                return false;
            }
            SixLabors.ImageSharp.Image<SixLabors.ImageSharp.PixelFormats.Rgba32> image;
            try
            {
                image = SixLabors.ImageSharp.Image.Load<SixLabors.ImageSharp.PixelFormats.Rgba32>(data);
            }
            catch (SixLabors.ImageSharp.ImageFormatException)
            {
                return false;
            }
            using (image)
            {
                Width = image.Width;
                Height = image.Height;
                _pixels = new Color32[Width * Height];
                for (int y = 0; y < Height; y++)
                {
                    // The image's first row is its top; Unity's first row is the bottom.
                    int row = (Height - 1 - y) * Width;
                    for (int x = 0; x < Width; x++)
                    {
                        SixLabors.ImageSharp.PixelFormats.Rgba32 p = image[x, y];
                        _pixels[row + x] = new Color32(p.R, p.G, p.B, p.A);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Fills the texture from raw data in its format: RGB24, RGBA32 and ARGB32 become pixels;
        /// compressed data (PVRTC) is not decoded: the pixels stay as they were.
        /// </summary>
        public void LoadRawTextureData(byte[] data)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }
            int count = Width * Height;
            int needed;
            switch (_format)
            {
                case TextureFormat.RGB24:
                    needed = count * 3;
                    break;
                case TextureFormat.RGBA32:
                case TextureFormat.ARGB32:
                    needed = count * 4;
                    break;
                case TextureFormat.PVRTC_RGBA4:
                    needed = count / 2;
                    break;
                default:
                    throw new NotImplementedException("LoadRawTextureData for " + _format);
            }
            if (data.Length < needed)
            {
                throw new ArgumentException("LoadRawTextureData: not enough data provided (will result in overread).");
            }
            for (int i = 0; i < count; i++)
            {
                switch (_format)
                {
                    case TextureFormat.RGB24:
                        _pixels[i] = new Color32(data[i * 3], data[i * 3 + 1], data[i * 3 + 2], 255);
                        break;
                    case TextureFormat.RGBA32:
                        _pixels[i] = new Color32(data[i * 4], data[i * 4 + 1], data[i * 4 + 2], data[i * 4 + 3]);
                        break;
                    case TextureFormat.ARGB32:
                        _pixels[i] = new Color32(data[i * 4 + 1], data[i * 4 + 2], data[i * 4 + 3], data[i * 4]);
                        break;
                }
            }
        }

        /// <summary>
        /// Copies a rectangle of the screen into the texture at (destX, destY). Nothing is
        /// rendered, so the screen is black: the pixels become opaque black.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            int w = (int)source.width;
            int h = (int)source.height;
            for (int y = 0; y < h; y++)
            {
                for (int x = 0; x < w; x++)
                {
                    int tx = destX + x;
                    int ty = destY + y;
                    if (tx >= 0 && ty >= 0 && tx < Width && ty < Height)
                    {
                        _pixels[ty * Width + tx] = new Color32(0, 0, 0, 255);
                    }
                }
            }
        }

        public void Apply()
        {
            Apply(true, false);
        }

        public void Apply(bool updateMipmaps, bool makeNoLongerReadable)
        {
            // Uploads the pixels to the GPU in Unity; nothing is drawn here, so nothing to do.
        }
    }

    public sealed class Sprite : Object
    {
        /// <summary>A blank placeholder: sprites are art the stand-in does not hold.</summary>
        public Sprite()
        {
        }
    }

    public sealed class Gizmos
    {
        private static Color _color = Color.white;

        public static Color color
        {
            get
            {
                return _color;
            }
            set
            {
                _color = value;
            }
        }

        public static void DrawLine(Vector3 from, Vector3 to)
        {
            // Gizmos are drawn in the editor's scene view only; nothing to draw here.
        }

        public static void DrawSphere(Vector3 center, float radius)
        {
            // Gizmos are drawn in the editor's scene view only; nothing to draw here.
        }
    }
}
