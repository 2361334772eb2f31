// Stand-in for the Unity engine (UnityEngine, UnityEngine.Rendering): cameras, renderers, materials,
// textures (Texture2D keeps real pixels and encodes a real PNG), sprites, meshes, lights, particle
// systems and animation curves. Nothing is drawn: these only keep the state the scripts set and read.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using UnityEngine.Rendering;

namespace UnityEngine.Rendering
{
    /// <summary>
    /// Only Off and On; Unity's enum also has TwoSided and ShadowsOnly.
    /// </summary>
    public enum ShadowCastingMode { Off, On }
}

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public bool orthographic;
        public float orthographicSize = 5f;
        public int cullingMask = -1;
        public RenderTexture targetTexture;

        // The first enabled, active camera tagged "MainCamera"; null when there is none (as in Unity).
        public static Camera main
        {
            get { return Array.Find(Object.FindObjectsOfType<Camera>(), camera => camera.CompareTag("MainCamera")); }
        }

        // Nothing is drawn.
        public void Render()
        {
        }
    }

    public class Light : Behaviour
    {
    }

    public class Renderer : Component
    {
        private Material[] _materials = { new Material { name = "Default-Material" } };

        public bool enabled = true;
        public ShadowCastingMode shadowCastingMode = ShadowCastingMode.On;
        public bool receiveShadows = true;

        // Every camera sees everything: a renderer is visible while it is enabled on an active object.
        public bool isVisible
        {
            get { return enabled && gameObject != null && gameObject.activeInHierarchy; }
        }

        // As in Unity, the first use makes this renderer its own copy of each shared material.
        public Material material
        {
            get
            {
                Material[] all = materials;
                return all.Length > 0 ? all[0] : null;
            }
        }

        public Material[] materials
        {
            get
            {
                Material[] own = (Material[])_materials.Clone();
                for (int i = 0; i < own.Length; i++)
                {
                    if (own[i] != null && own[i].owner != this)
                        own[i] = new Material(own[i]) { name = own[i].name + " (Instance)", owner = this };
                }
                _materials = own;
                return (Material[])own.Clone();
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Material : Object
    {
        private readonly Dictionary<string, Color> _colors = new Dictionary<string, Color>();
        private readonly Dictionary<string, float> _floats = new Dictionary<string, float>();
        private readonly Dictionary<string, Vector2> _offsets = new Dictionary<string, Vector2>();

        internal Renderer owner;

        public Material()
        {
        }

        public Material(Material source)
        {
            name = source.name;
            _colors = new Dictionary<string, Color>(source._colors);
            _floats = new Dictionary<string, float>(source._floats);
            _offsets = new Dictionary<string, Vector2>(source._offsets);
        }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        // A colour never set reads white, a float 0.
        public Color GetColor(string name)
        {
            Color value;
            return _colors.TryGetValue(name, out value) ? value : new Color(1f, 1f, 1f, 1f);
        }

        public void SetColor(string name, Color value) { _colors[name] = value; }

        public float GetFloat(string name)
        {
            float value;
            return _floats.TryGetValue(name, out value) ? value : 0f;
        }

        public void SetFloat(string name, float value) { _floats[name] = value; }

        public void SetTextureOffset(string name, Vector2 value) { _offsets[name] = value; }
    }

    /// <summary>
    /// Only two of Unity's formats are here, with the values Unity gives them.
    /// </summary>
    public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

    public class Texture : Object
    {
        protected int _width;
        protected int _height;

        public int width { get { return _width; } }
        public int height { get { return _height; } }
    }

    public class RenderTexture : Texture
    {
        // Nothing renders into it; Texture2D.ReadPixels reads it as blank.
        public static RenderTexture active;

        public int depth;

        public RenderTexture(int width, int height, int depth)
        {
            _width = width;
            _height = height;
            this.depth = depth;
        }
    }

    public class Texture2D : Texture
    {
        private Color[] _pixels;

        public TextureFormat format { get; private set; }

        // A blank placeholder (Resources gives these for art): 2x2, transparent black.
        public Texture2D() : this(2, 2)
        {
        }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        /// <summary>
        /// mipChain is ignored and only the full-size pixel level is kept, where Unity also builds
        /// the smaller mip levels.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            _width = width;
            _height = height;
            format = textureFormat;
            _pixels = new Color[width * height];
            for (int i = 0; i < _pixels.Length; i++)
                _pixels[i] = Stored(new Color(0f, 0f, 0f, 0f));
        }

        private bool HasAlpha { get { return format != TextureFormat.RGB24; } }

        private Color Stored(Color c)
        {
            return HasAlpha ? c : new Color(c.r, c.g, c.b, 1f);
        }

        // Coordinates wrap around (the default repeat wrap mode); y = 0 is the bottom row.
        public Color GetPixel(int x, int y)
        {
            x = ((x % _width) + _width) % _width;
            y = ((y % _height) + _height) % _height;
            return _pixels[y * _width + x];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= _width || y >= _height)
                return;
            _pixels[y * _width + x] = Stored(color);
        }

        // Nothing is ever rendered, so the screen or RenderTexture.active reads as opaque black.
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
        {
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                    SetPixel(destX + x, destY + y, new Color(0f, 0f, 0f, 1f));
        }

        /// <summary>
        /// Empty, where Unity uploads the pixels to the GPU: here GetPixel and EncodeToPNG already
        /// see every SetPixel. makeNoLongerReadable is ignored, so pixels stay readable, unlike
        /// Unity, where later reads fail.
        /// </summary>
        public void Apply(bool updateMipmaps = true, bool makeNoLongerReadable = false)
        {
        }

        // A real PNG: 8-bit RGB (RGB24) or RGBA, rows written top first.
        public byte[] EncodeToPNG()
        {
            int channels = HasAlpha ? 4 : 3;
            byte[] raw = new byte[_height * (1 + _width * channels)];
            int i = 0;
            for (int y = _height - 1; y >= 0; y--)
            {
                raw[i++] = 0;
                for (int x = 0; x < _width; x++)
                {
                    Color c = _pixels[y * _width + x];
                    raw[i++] = ToByte(c.r);
                    raw[i++] = ToByte(c.g);
                    raw[i++] = ToByte(c.b);
                    if (HasAlpha)
                        raw[i++] = ToByte(c.a);
                }
            }
            MemoryStream compressed = new MemoryStream();
            using (ZLibStream zlib = new ZLibStream(compressed, CompressionLevel.Optimal, true))
                zlib.Write(raw, 0, raw.Length);

            byte[] header = new byte[13];
            WriteUInt32(header, 0, (uint)_width);
            WriteUInt32(header, 4, (uint)_height);
            header[8] = 8;
            header[9] = (byte)(HasAlpha ? 6 : 2);

            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            WriteChunk(png, "IHDR", header);
            WriteChunk(png, "IDAT", compressed.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static byte ToByte(float v)
        {
            return (byte)Math.Round(Math.Clamp(v, 0f, 1f) * 255f);
        }

        private static void WriteUInt32(byte[] buffer, int offset, uint value)
        {
            buffer[offset] = (byte)(value >> 24);
            buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8);
            buffer[offset + 3] = (byte)value;
        }

        private static void WriteChunk(Stream png, string type, byte[] data)
        {
            byte[] chunk = new byte[data.Length + 12];
            WriteUInt32(chunk, 0, (uint)data.Length);
            for (int k = 0; k < 4; k++)
                chunk[4 + k] = (byte)type[k];
            Array.Copy(data, 0, chunk, 8, data.Length);
            WriteUInt32(chunk, data.Length + 8, Crc32(chunk, 4, data.Length + 4));
            png.Write(chunk, 0, chunk.Length);
        }

        private static uint[] _crcTable;

        private static uint Crc32(byte[] data, int offset, int count)
        {
            if (_crcTable == null)
            {
                uint[] table = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++)
                        c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    table[n] = c;
                }
                _crcTable = table;
            }
            uint crc = 0xFFFFFFFFu;
            for (int k = offset; k < offset + count; k++)
                crc = _crcTable[(crc ^ data[k]) & 0xFF] ^ (crc >> 8);
            return crc ^ 0xFFFFFFFFu;
        }
    }

    public class Sprite : Object
    {
    }

    public class Mesh : Object
    {
        private Vector3[] _vertices = new Vector3[0];

        // Like Unity, the getter and setter copy the array.
        public Vector3[] vertices
        {
            get { return (Vector3[])_vertices.Clone(); }
            set { _vertices = value == null ? new Vector3[0] : (Vector3[])value.Clone(); }
        }

        // Nothing is lit, so there are no normals to keep.
        public void RecalculateNormals()
        {
        }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        private Mesh _own;

        // As in Unity, the first use gives this filter its own copy of the shared mesh.
        public Mesh mesh
        {
            get
            {
                if (_own == null || _own != sharedMesh)
                {
                    Mesh copy = new Mesh { name = sharedMesh != null ? sharedMesh.name + " Instance" : "Mesh" };
                    if (sharedMesh != null)
                        copy.vertices = sharedMesh.vertices;
                    _own = sharedMesh = copy;
                }
                return _own;
            }
        }
    }

    public class ParticleSystem : Component
    {
        private bool _playing;
        private float _rate = 10f;
        private float _radius = 1f;

        public bool isPlaying { get { return _playing; } }

        // The old (obsolete) property and emission.rateOverTime are the same setting.
        public float emissionRate
        {
            set { _rate = value; }
        }

        public EmissionModule emission { get { return new EmissionModule(this); } }

        public ShapeModule shape { get { return new ShapeModule(this); } }

        /// <summary>
        /// Only the playing flag changes; unlike Unity, no particles are emitted or simulated.
        /// </summary>
        public void Play(bool withChildren = true)
        {
            foreach (ParticleSystem system in Family(withChildren))
                system._playing = true;
        }

        public void Stop(bool withChildren = true)
        {
            foreach (ParticleSystem system in Family(withChildren))
                system._playing = false;
        }

        private IEnumerable<ParticleSystem> Family(bool withChildren)
        {
            if (!withChildren || gameObject == null)
                return new ParticleSystem[] { this };
            return GetComponentsInChildren<ParticleSystem>(true);
        }

        public struct MinMaxCurve
        {
            /// <summary>
            /// Only the constant mode is kept; Unity's MinMaxCurve also has curve and
            /// random-between modes.
            /// </summary>
            public float constant;

            public MinMaxCurve(float constant)
            {
                this.constant = constant;
            }

            public static implicit operator MinMaxCurve(float constant)
            {
                return new MinMaxCurve(constant);
            }
        }

        // A view onto its system, as in Unity: a stored copy still writes through.
        public struct EmissionModule
        {
            private readonly ParticleSystem _system;

            internal EmissionModule(ParticleSystem system)
            {
                _system = system;
            }

            public MinMaxCurve rateOverTime
            {
                set { _system._rate = value.constant; }
            }
        }

        public struct ShapeModule
        {
            private readonly ParticleSystem _system;

            internal ShapeModule(ParticleSystem system)
            {
                _system = system;
            }

            public float radius
            {
                set { _system._radius = value; }
            }
        }
    }

    /// <summary>
    /// Only time and value are kept. Unity keyframes also carry tangents, which its AnimationCurve
    /// uses for smooth interpolation where Evaluate here is linear.
    /// </summary>
    public struct Keyframe
    {
        public float time;
        public float value;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
        }
    }

    [Serializable]
    public class AnimationCurve
    {
        private Keyframe[] _keys = new Keyframe[0];

        public AnimationCurve()
        {
        }

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }

        public Keyframe[] keys
        {
            set
            {
                _keys = value == null ? new Keyframe[0] : (Keyframe[])value.Clone();
                Array.Sort(_keys, (a, b) => a.time.CompareTo(b.time));
            }
        }

        // Linear between keys, held constant before the first and after the last; 0 with no keys.
        public float Evaluate(float time)
        {
            if (_keys.Length == 0)
                return 0f;
            if (time <= _keys[0].time)
                return _keys[0].value;
            for (int i = 1; i < _keys.Length; i++)
            {
                Keyframe a = _keys[i - 1];
                Keyframe b = _keys[i];
                if (time <= b.time)
                    return b.time > a.time ? a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time) : b.value;
            }
            return _keys[_keys.Length - 1].value;
        }
    }
}
