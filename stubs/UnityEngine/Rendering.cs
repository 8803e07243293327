/*
 * Stand-in for the Unity engine's rendering, effects, audio, physics and settings types. They hold
 * the state the game's scripts set and read; nothing is drawn, played or simulated, no device is
 * used and no network is reached (a download ends with an error).
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using UnityEngine.Rendering;

namespace UnityEngine {
	public class Mesh : Object {
		Vector3[] m_Vertices = new Vector3[0], m_Normals = new Vector3[0];
		Vector4[] m_Tangents = new Vector4[0];
		Vector2[] m_UV = new Vector2[0], m_UV2 = new Vector2[0];
		Color[] m_Colors = new Color[0];
		Matrix4x4[] m_Bindposes = new Matrix4x4[0];
		BoneWeight[] m_BoneWeights = new BoneWeight[0];
		List<int[]> m_SubMeshes = new List<int[]> { new int[0] };

		public Mesh() {
		}

		internal Mesh(Mesh source) {
			name = source.name;
			m_Vertices = source.vertices;
			m_Normals = source.normals;
			m_Tangents = source.tangents;
			m_UV = source.uv;
			m_UV2 = source.uv2;
			m_Colors = source.colors;
			m_Bindposes = source.bindposes;
			m_BoneWeights = source.boneWeights;
			m_SubMeshes = source.m_SubMeshes.Select(s => (int[])s.Clone()).ToList();
			bounds = source.bounds;
		}

		public Vector3[] vertices { get => (Vector3[])m_Vertices.Clone(); set => m_Vertices = (Vector3[])value.Clone(); }
		public Vector3[] normals { get => (Vector3[])m_Normals.Clone(); set => m_Normals = (Vector3[])value.Clone(); }
		public Vector4[] tangents { get => (Vector4[])m_Tangents.Clone(); set => m_Tangents = (Vector4[])value.Clone(); }
		public Vector2[] uv { get => (Vector2[])m_UV.Clone(); set => m_UV = (Vector2[])value.Clone(); }
		public Vector2[] uv2 { get => (Vector2[])m_UV2.Clone(); set => m_UV2 = (Vector2[])value.Clone(); }
		public Color[] colors { get => (Color[])m_Colors.Clone(); set => m_Colors = (Color[])value.Clone(); }
		public Matrix4x4[] bindposes { get => (Matrix4x4[])m_Bindposes.Clone(); set => m_Bindposes = (Matrix4x4[])value.Clone(); }
		public BoneWeight[] boneWeights { get => (BoneWeight[])m_BoneWeights.Clone(); set => m_BoneWeights = (BoneWeight[])value.Clone(); }

		public Bounds bounds { get; set; }

		public int vertexCount => m_Vertices.Length;

		public int subMeshCount {
			get => m_SubMeshes.Count;
			set {
				while (m_SubMeshes.Count < value)
					m_SubMeshes.Add(new int[0]);
				m_SubMeshes.RemoveRange(value, m_SubMeshes.Count - value);
			}
		}

		/// <summary>All submeshes' triangles; setting them leaves one submesh.</summary>
		public int[] triangles {
			get => m_SubMeshes.SelectMany(s => s).ToArray();
			set => m_SubMeshes = new List<int[]> { (int[])value.Clone() };
		}

		public int[] GetTriangles(int submesh) => (int[])m_SubMeshes[submesh].Clone();

		public void SetTriangles(int[] triangles, int submesh) => m_SubMeshes[submesh] = (int[])triangles.Clone();

		public void RecalculateBounds() {
			if (m_Vertices.Length == 0) {
				bounds = new Bounds();
				return;
			}
			var min = new Vector3(m_Vertices.Min(v => v.x), m_Vertices.Min(v => v.y), m_Vertices.Min(v => v.z));
			var max = new Vector3(m_Vertices.Max(v => v.x), m_Vertices.Max(v => v.y), m_Vertices.Max(v => v.z));
			bounds = new Bounds((min + max) / 2, max - min);
		}

		/// <summary>Each vertex's normal is the area-weighted sum of its triangles' normals.</summary>
		public void RecalculateNormals() {
			var sums = new Vector3[m_Vertices.Length];
			var tris = triangles;
			for (int i = 0; i + 2 < tris.Length; i += 3) {
				var n = Vector3.Cross(m_Vertices[tris[i + 1]] - m_Vertices[tris[i]], m_Vertices[tris[i + 2]] - m_Vertices[tris[i]]);
				for (int k = 0; k < 3; k++)
					sums[tris[i + k]] += n;
			}
			m_Normals = sums.Select(n => n.normalized).ToArray();
		}
	}

	public class MeshFilter : Component {
		public Mesh sharedMesh;
		bool ownsMesh;

		/// <summary>The filter's own copy of the shared mesh, made on first read.</summary>
		public Mesh mesh {
			get {
				if (!ownsMesh && sharedMesh != null) {
					sharedMesh = new Mesh(sharedMesh);
					ownsMesh = true;
				}
				return sharedMesh;
			}
			set {
				sharedMesh = value;
				ownsMesh = true;
			}
		}
	}

	public class Shader : Object {
		static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
		static readonly Dictionary<string, float> globals = new Dictionary<string, float>();

		/// <summary>
		/// Any name gives a new shader here, so the result is never null; Unity's Shader.Find
		/// returns null for a shader it cannot find.
		/// </summary>
		public static Shader Find(string name) => new Shader { name = name };

		public static int PropertyToID(string name) {
			if (!ids.ContainsKey(name))
				ids[name] = ids.Count + 1;
			return ids[name];
		}

		public static void SetGlobalFloat(string name, float value) => globals[name] = value;

		public static float GetGlobalFloat(string name) => globals.TryGetValue(name, out var value) ? value : 0;

		/// <summary>Nothing to compile here.</summary>
		public static void WarmupAllShaders() {
		}
	}

	public class Material : Object {
		public Shader shader;
		public Color color = Color.white;
		public Vector2 mainTextureOffset;
		readonly Dictionary<int, float> floats = new Dictionary<int, float>();
		readonly Dictionary<int, Texture> textures = new Dictionary<int, Texture>();

		public Material(Shader shader) {
			this.shader = shader;
		}

		public Material(Material source) {
			name = source.name;
			shader = source.shader;
			color = source.color;
			mainTextureOffset = source.mainTextureOffset;
			floats = new Dictionary<int, float>(source.floats);
			textures = new Dictionary<int, Texture>(source.textures);
		}

		public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }

		public void SetFloat(string name, float value) => SetFloat(Shader.PropertyToID(name), value);

		public void SetFloat(int nameID, float value) => floats[nameID] = value;

		public float GetFloat(string name) => floats.TryGetValue(Shader.PropertyToID(name), out var value) ? value : 0;

		public void SetTexture(string name, Texture value) => textures[Shader.PropertyToID(name)] = value;

		public Texture GetTexture(string name) => textures.TryGetValue(Shader.PropertyToID(name), out var value) ? value : null;
	}

	public class Texture : Object {
		public int width, height;
	}

	public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

	public class Texture2D : Texture {
		byte[] pixels;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) {
		}

		/// <summary>
		/// Format and mipChain are ignored, and every texture keeps three bytes per pixel; Unity's
		/// RGBA32 keeps four, including alpha.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipChain) {
			this.width = width;
			this.height = height;
			pixels = new byte[width * height * 3];
		}

		/// <summary>The screen here is blank: what is read is black.</summary>
		public void ReadPixels(Rect source, int destX, int destY) => Array.Clear(pixels, 0, pixels.Length);

		/// <summary>
		/// This is empty in this stub; Unity's Apply uploads the changed pixels to the GPU.
		/// </summary>
		public void Apply() {
		}

		/// <summary>A real PNG file of the texture's RGB pixels.</summary>
		public byte[] EncodeToPNG() {
			var raw = new MemoryStream();
			for (int row = height - 1; row >= 0; row--) {
				raw.WriteByte(0);
				raw.Write(pixels, row * width * 3, width * 3);
			}
			var compressed = new MemoryStream();
			using (var zlib = new ZLibStream(compressed, CompressionLevel.Optimal, true))
				raw.WriteTo(zlib);
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			var header = new byte[13];
			bigEndian(header, 0, (uint)width);
			bigEndian(header, 4, (uint)height);
			header[8] = 8;
			// Colour type 2 writes RGB without alpha for every format, where Unity's EncodeToPNG
			// keeps the alpha of an RGBA32 texture.
			header[9] = 2;
			chunk(png, "IHDR", header);
			chunk(png, "IDAT", compressed.ToArray());
			chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void bigEndian(byte[] target, int offset, uint value) {
			for (int i = 0; i < 4; i++)
				target[offset + i] = (byte)(value >> (24 - 8 * i));
		}

		static void chunk(Stream output, string type, byte[] data) {
			var body = System.Text.Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
			var word = new byte[4];
			bigEndian(word, 0, (uint)data.Length);
			output.Write(word);
			output.Write(body);
			uint crc = 0xFFFFFFFF;
			foreach (var b in body) {
				crc ^= b;
				for (int k = 0; k < 8; k++)
					crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			bigEndian(word, 0, ~crc);
			output.Write(word);
		}
	}

	public class RenderTexture : Texture {
		public RenderTexture(int width, int height, int depth) {
			this.width = width;
			this.height = height;
		}
	}

	public class Cubemap : Texture {
	}

	public class Sprite : Object {
	}

	public class Renderer : Component {
		public bool enabled = true;
		public Material sharedMaterial;
		public int lightmapIndex = -1;
		public bool useLightProbes;
		public Transform probeAnchor;
		public bool isPartOfStaticBatch;
		bool ownsMaterial;

		/// <summary>The renderer's own copy of the shared material, made on first read.</summary>
		public Material material {
			get {
				if (!ownsMaterial) {
					sharedMaterial = sharedMaterial == null ? new Material((Shader)null) : new Material(sharedMaterial);
					ownsMaterial = true;
				}
				return sharedMaterial;
			}
			set {
				sharedMaterial = value;
				ownsMaterial = true;
			}
		}
	}

	public class MeshRenderer : Renderer {
	}

	public class SkinnedMeshRenderer : Renderer {
		public Mesh sharedMesh;
		public Transform[] bones;
	}

	public class TrailRenderer : Renderer {
	}

	public class ParticleSystemRenderer : Renderer {
		public Mesh mesh;
	}

	public class ParticleSystem : Component {
		public bool isPlaying;

		public void Play(bool withChildren = true) {
			foreach (var system in withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this })
				system.isPlaying = true;
		}

		public void Stop(bool withChildren = true) {
			foreach (var system in withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this })
				system.isPlaying = false;
		}
	}

	public class Animation : Behaviour {
		public bool isPlaying;

		/// <summary>
		/// This always starts and returns true here; Unity's Animation.Play returns false when
		/// there is no default clip to play.
		/// </summary>
		public bool Play() => isPlaying = true;
	}

	public class TextMesh : Component {
		public string text = "";
	}

	public class Light : Behaviour {
	}

	public class Camera : Behaviour {
		public float fieldOfView = 60;

		/// <summary>The first enabled camera tagged MainCamera.</summary>
		public static Camera main => Engine.objects.Where(g => g.activeInHierarchy && g.tag == "MainCamera")
			.Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

		/// <summary>The camera rendering now; null outside Render.</summary>
		public static Camera current { get; private set; }

		/// <summary>No image is made: the scene's scripts with a renderer get OnWillRenderObject.</summary>
		public void Render() {
			current = this;
			foreach (var mb in Engine.objects.Where(g => g.activeInHierarchy && g.GetComponent<Renderer>() != null).SelectMany(g => g.components).OfType<MonoBehaviour>().ToList())
				Engine.send(mb, "OnWillRenderObject");
			current = null;
		}

		public Ray ScreenPointToRay(Vector3 position) {
			float tan = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2), half = Screen.height / 2f;
			var local = new Vector3((position.x - Screen.width / 2f) / half * tan, (position.y - half) / half * tan, 1);
			return new Ray(transform.position, transform.rotation * local);
		}
	}

	public class Collider : Component {
		public bool enabled = true, isTrigger;

		/// <summary>The box of the collider's mesh in world space, or a unit box.</summary>
		public Bounds bounds {
			get {
				var mesh = (this as MeshCollider)?.sharedMesh ?? GetComponent<MeshFilter>()?.sharedMesh;
				var local = mesh != null ? mesh.bounds : new Bounds(Vector3.zero, Vector3.one);
				return new Bounds(transform.TransformPoint(local.center), Vector3.Scale(local.size, transform.lossyScale));
			}
		}

		/// <summary>
		/// Every collider is tested as its world-space box, where Unity tests the collider's own
		/// shape. A ray starting inside the box hits at distance 0 with a zero normal, because near
		/// never rises above 0.
		/// </summary>
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) {
			hitInfo = new RaycastHit();
			var box = bounds;
			float near = 0, far = maxDistance;
			var normal = Vector3.zero;
			for (int axis = 0; axis < 3; axis++) {
				float origin = axis == 0 ? ray.origin.x : axis == 1 ? ray.origin.y : ray.origin.z;
				float direction = axis == 0 ? ray.direction.x : axis == 1 ? ray.direction.y : ray.direction.z;
				float min = axis == 0 ? box.min.x : axis == 1 ? box.min.y : box.min.z;
				float max = axis == 0 ? box.max.x : axis == 1 ? box.max.y : box.max.z;
				if (Math.Abs(direction) < 1e-6f) {
					if (origin < min || origin > max)
						return false;
					continue;
				}
				float t1 = (min - origin) / direction, t2 = (max - origin) / direction;
				if (Math.Min(t1, t2) > near) {
					near = Math.Min(t1, t2);
					normal = new Vector3(axis == 0 ? -Math.Sign(direction) : 0, axis == 1 ? -Math.Sign(direction) : 0, axis == 2 ? -Math.Sign(direction) : 0);
				}
				far = Math.Min(far, Math.Max(t1, t2));
				if (near > far)
					return false;
			}
			hitInfo.distance = near;
			hitInfo.point = ray.GetPoint(near);
			hitInfo.normal = normal;
			return true;
		}
	}

	public class MeshCollider : Collider {
		public Mesh sharedMesh;
	}

	public class AudioClip : Object {
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1, pitch = 1;
		public bool loop, isPlaying;

		public void Play() => isPlaying = true;

		public void Stop() => isPlaying = false;
	}

	public class LightProbes : Object {
	}

	public class LightProbeGroup : Component {
	}

	public class LightmapData {
		public Texture2D lightmapFar;
	}

	public static class LightmapSettings {
		public static LightProbes lightProbes;
		public static LightmapsMode lightmapsMode;
		public static LightmapData[] lightmaps = new LightmapData[0];
	}

	public static class RenderSettings {
		public static Color fogColor;
	}

	public static class QualitySettings {
		static int level = 2;

		public static void SetQualityLevel(int index) => level = index;

		public static int GetQualityLevel() => level;
	}

	public static class Screen {
		/// <summary>
		/// These are fixed and writable here; in Unity, Screen.width and height are read-only and
		/// give the real window size.
		/// </summary>
		public static int width = 1280, height = 720;
	}

	public static class StaticBatchingUtility {
		/// <summary>Marks the renderers under the root as batched; their meshes stay as they are.</summary>
		public static void Combine(GameObject staticBatchRoot) {
			foreach (var renderer in staticBatchRoot.GetComponentsInChildren<Renderer>())
				renderer.isPartOfStaticBatch = true;
		}
	}

	/// <summary>Editor drawing: each call is kept as a line of text.</summary>
	public static class Gizmos {
		public static Color color = Color.white;
		public static readonly List<string> drawn = new List<string>();

		public static void DrawIcon(Vector3 center, string name) => drawn.Add("icon " + name + " at " + center);

		public static void DrawWireCube(Vector3 center, Vector3 size) => drawn.Add("wire cube " + size + " at " + center);
	}

	/// <summary>Layer names as the project's settings give them; the host sets the user layers.</summary>
	public static class LayerMask {
		public static readonly string[] layerNames = new[] { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" }.Concat(new string[26]).ToArray();

		public static int NameToLayer(string layerName) => Array.IndexOf(layerNames, layerName);
	}

	public class AssetBundle : Object {
	}

	/// <summary>A download: there is no network here, so each ends at once with an error.</summary>
	public class WWW : IDisposable {
		public readonly string url;
		public readonly string error = "Cannot resolve destination host";
		public readonly bool isDone = true;

		public WWW(string url) {
			this.url = url;
		}

		public AssetBundle assetBundle => null;

		public static WWW LoadFromCacheOrDownload(string url, int version) => new WWW(url);

		public void Dispose() {
		}
	}
}

namespace UnityEngine.Rendering {
	public enum LightmapsMode { NonDirectional, CombinedDirectional }
}
