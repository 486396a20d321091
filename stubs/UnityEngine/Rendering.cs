// Stand-in for Unity's rendering components: Renderer, SpriteRenderer, MeshRenderer, SkinnedMeshRenderer, MeshFilter,
// SortingLayer and Camera. Nothing is drawn; they hold what the code sets. A renderer starts with a blank material (as a
// scene renderer has one). A Camera maps points one to one: a screen pixel is a world unit, the camera's position at the
// centre of its pixel rectangle, and a viewport point is scaled by the camera's pixel rectangle.
using System;
using System.Collections.Generic;

namespace UnityEngine.Rendering
{
	/// <summary>
	/// Renderers and cameras here only keep values. Bounds, visibility, property blocks, skinning
	/// and camera matrices are not computed from geometry or settings as in Unity, and point
	/// conversions ignore rotation and projection.
	/// </summary>
	public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
	public enum OpaqueSortMode { Default, FrontToBack, NoDistanceSort }
}

namespace UnityEngine
{
	public static class SortingLayer
	{
		static readonly List<string> s_Names = new List<string> { "Default" };
		/// <summary>
		/// An unknown name is added as a new layer with the next index, while in Unity sorting
		/// layers come from project settings and this call adds none.
		/// </summary>
		public static int NameToID(string name)
		{
			if (string.IsNullOrEmpty(name)) return 0;
			lock (s_Names)
			{
				int i = s_Names.IndexOf(name);
				if (i < 0) { s_Names.Add(name); i = s_Names.Count - 1; }
				return i;
			}
		}
		public static string IDToName(int id) { lock (s_Names) return id >= 0 && id < s_Names.Count ? s_Names[id] : null; }
		/// <summary>
		/// Returns the ID itself, whereas in Unity the layer value is the layer's place in the
		/// sorting order, not its unique ID.
		/// </summary>
		public static int GetLayerValueFromID(int id) { return id; }
		public static int GetLayerValueFromName(string name) { return NameToID(name); }
	}

	public class Renderer : Component
	{
		Material[] m_Materials;
		bool m_Instanced;
		bool m_Enabled = true;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		/// <summary>
		/// Unity reports true only when some camera renders this renderer, but here being enabled
		/// and active in the hierarchy is enough.
		/// </summary>
		public bool isVisible { get { return m_Enabled && gameObject != null && gameObject.activeInHierarchy; } }
		public int sortingOrder { get; set; }
		public int sortingLayerID { get; set; }
		public string sortingLayerName { get { return SortingLayer.IDToName(sortingLayerID) ?? "Default"; } set { sortingLayerID = SortingLayer.NameToID(value); } }
		public Rendering.ShadowCastingMode shadowCastingMode { get; set; }
		public bool receiveShadows { get; set; }
		public int lightmapIndex { get; set; } = -1;
		public uint renderingLayerMask { get; set; } = 1;
		public bool allowOcclusionWhenDynamic { get; set; } = true;
		/// <summary>
		/// A zero-size box at the object's position, whereas Unity gives the world-space box around
		/// the rendered geometry.
		/// </summary>
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

		Material[] Mats
		{
			get
			{
				if (m_Materials == null) m_Materials = new[] { new Material(Shader.Find("Sprites/Default")) { name = "Default" } };
				return m_Materials;
			}
		}
		/// The material shared with other renderers.
		public Material sharedMaterial
		{
			get { var m = Mats; return m.Length > 0 ? m[0] : null; }
			set { m_Materials = new[] { value }; m_Instanced = false; }
		}
		public Material[] sharedMaterials
		{
			get { return (Material[])Mats.Clone(); }
			set { m_Materials = value != null ? (Material[])value.Clone() : new Material[0]; m_Instanced = false; }
		}
		/// This renderer's own copy of its material, made on first use as in Unity.
		public Material material
		{
			get { Instance(); return sharedMaterial; }
			set { m_Materials = new[] { value }; m_Instanced = true; }
		}
		public Material[] materials
		{
			get { Instance(); return (Material[])Mats.Clone(); }
			set { m_Materials = value != null ? (Material[])value.Clone() : new Material[0]; m_Instanced = true; }
		}
		void Instance()
		{
			if (m_Instanced) return;
			var src = Mats;
			var copy = new Material[src.Length];
			for (int i = 0; i < src.Length; i++)
			{
				if (src[i] == null) continue;
				copy[i] = new Material(src[i]);
				copy[i].name = src[i].name + " (Instance)";
			}
			m_Materials = copy;
			m_Instanced = true;
		}
		/// <summary>
		/// Both bodies are empty, so dest is left unchanged and a block that is set is dropped,
		/// while Unity copies the stored block out and keeps the one set.
		/// </summary>
		public void GetPropertyBlock(MaterialPropertyBlock dest) { }
		public void SetPropertyBlock(MaterialPropertyBlock properties) { }
	}

	public class MaterialPropertyBlock
	{
		readonly Dictionary<string, object> m_Values = new Dictionary<string, object>();
		public void Clear() { m_Values.Clear(); }
		public bool isEmpty { get { return m_Values.Count == 0; } }
		public void SetColor(string name, Color value) { m_Values[name] = value; }
		public void SetFloat(string name, float value) { m_Values[name] = value; }
		public void SetTexture(string name, Texture value) { m_Values[name] = value; }
		public void SetVector(string name, Vector4 value) { m_Values[name] = value; }
		public Color GetColor(string name) { object v; return m_Values.TryGetValue(name, out v) && v is Color c ? c : default(Color); }
		public float GetFloat(string name) { object v; return m_Values.TryGetValue(name, out v) && v is float f ? f : 0f; }
		public Texture GetTexture(string name) { object v; return m_Values.TryGetValue(name, out v) ? v as Texture : null; }
		public Vector4 GetVector(string name) { object v; return m_Values.TryGetValue(name, out v) && v is Vector4 f ? f : default(Vector4); }
	}

	public enum SpriteDrawMode { Simple, Sliced, Tiled }
	public enum SpriteTileMode { Continuous, Adaptive }
	public enum SpriteMaskInteraction { None, VisibleInsideMask, VisibleOutsideMask }

	public class SpriteRenderer : Renderer
	{
		Color m_Color = Color.white;
		Vector2 m_Size;
		[SerializeField] Sprite m_Sprite;   // as Unity's scene file keeps it: a scene data file names the sprite by its path

		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
		public Color color { get { return m_Color; } set { m_Color = value; } }
		public bool flipX { get; set; }
		public bool flipY { get; set; }
		public SpriteDrawMode drawMode { get; set; }
		public SpriteTileMode tileMode { get; set; }
		public SpriteMaskInteraction maskInteraction { get; set; }
		public float adaptiveModeThreshold { get; set; } = 0.5f;
		public Vector2 size
		{
			get { return drawMode == SpriteDrawMode.Simple && sprite != null ? (Vector2)sprite.bounds.size : m_Size; }
			set { m_Size = value; }
		}
		/// The sprite's bounds, placed at the object and scaled by it (no rotation).
		public override Bounds bounds
		{
			get
			{
				if (sprite == null) return new Bounds(transform.position, Vector3.zero);
				Bounds b = sprite.bounds;
				Vector3 s = transform.lossyScale;
				Vector3 c = b.center, sz = b.size;
				if (flipX) c.x = -c.x;
				if (flipY) c.y = -c.y;
				c = transform.position + Vector3.Scale(c, s);
				sz = Vector3.Scale(new Vector3(drawMode == SpriteDrawMode.Simple ? sz.x : m_Size.x, drawMode == SpriteDrawMode.Simple ? sz.y : m_Size.y, sz.z), s);
				return new Bounds(c, new Vector3(Math.Abs(sz.x), Math.Abs(sz.y), Math.Abs(sz.z)));
			}
		}
	}

	public class MeshRenderer : Renderer
	{
		public Mesh additionalVertexStreams { get; set; }
	}

	public enum SkinQuality { Auto = 0, Bone1 = 1, Bone2 = 2, Bone4 = 4 }

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh { get; set; }
		public Transform[] bones { get; set; } = new Transform[0];
		public Transform rootBone { get; set; }
		public SkinQuality quality { get; set; }
		public bool updateWhenOffscreen { get; set; }
		public Bounds localBounds { get; set; }
		/// <summary>
		/// Copies the shared mesh unchanged, whereas Unity bakes the current bone pose and blend
		/// shapes into the mesh.
		/// </summary>
		public void BakeMesh(Mesh mesh)
		{
			if (sharedMesh == null || mesh == null) return;
			mesh.vertices = sharedMesh.vertices;
			mesh.normals = sharedMesh.normals;
			mesh.uv = sharedMesh.uv;
			mesh.triangles = sharedMesh.triangles;
		}
	}

	public class MeshFilter : Component
	{
		Mesh m_Mesh;
		bool m_Instanced;
		public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; m_Instanced = false; } }
		/// This filter's own copy of its mesh, made on first use as in Unity.
		public Mesh mesh
		{
			get
			{
				if (m_Mesh == null) { m_Mesh = new Mesh(); m_Instanced = true; }
				else if (!m_Instanced) { m_Mesh = Mesh.Copy(m_Mesh); m_Instanced = true; }
				return m_Mesh;
			}
			set { m_Mesh = value; m_Instanced = true; }
		}
	}

	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
	public enum DepthTextureMode { None = 0, Depth = 1, DepthNormals = 2, MotionVectors = 4 }
	public enum TransparencySortMode { Default, Perspective, Orthographic, CustomAxis }

	public class Camera : Behaviour
	{
		Rect m_Rect = new Rect(0f, 0f, 1f, 1f);
		float m_Aspect = float.NaN;

		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public int eventMask { get; set; } = -1;
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
		public RenderTexture targetTexture { get; set; }
		public int targetDisplay { get; set; }
		public bool useOcclusionCulling { get; set; } = true;
		public bool allowHDR { get; set; }
		public bool allowMSAA { get; set; } = true;
		public DepthTextureMode depthTextureMode { get; set; }
		public TransparencySortMode transparencySortMode { get; set; }
		public Rendering.OpaqueSortMode opaqueSortMode { get; set; }
		public Vector3 velocity { get { return Vector3.zero; } }
		public float stereoSeparation { get; set; }

		/// The normalized viewport rectangle (0..1).
		public Rect rect { get { return m_Rect; } set { m_Rect = value; } }
		/// The camera's rectangle on the screen (or its target texture) in pixels.
		public Rect pixelRect
		{
			get
			{
				float w = targetTexture != null ? targetTexture.width : Screen.width;
				float h = targetTexture != null ? targetTexture.height : Screen.height;
				return new Rect(m_Rect.x * w, m_Rect.y * h, m_Rect.width * w, m_Rect.height * h);
			}
			set
			{
				float w = targetTexture != null ? targetTexture.width : Screen.width;
				float h = targetTexture != null ? targetTexture.height : Screen.height;
				m_Rect = new Rect(value.x / w, value.y / h, value.width / w, value.height / h);
			}
		}
		public int pixelWidth { get { return (int)pixelRect.width; } }
		public int pixelHeight { get { return (int)pixelRect.height; } }
		public int scaledPixelWidth { get { return pixelWidth; } }
		public int scaledPixelHeight { get { return pixelHeight; } }
		public float aspect
		{
			get { if (!float.IsNaN(m_Aspect)) return m_Aspect; Rect p = pixelRect; return p.height > 0f ? p.width / p.height : 1f; }
			set { m_Aspect = value; }
		}
		public void ResetAspect() { m_Aspect = float.NaN; }
		public Matrix4x4 worldToCameraMatrix { get; set; } = Matrix4x4.identity;
		/// <summary>
		/// Identity by default and never derived from field of view, orthographic size or clip
		/// planes, as it is in Unity.
		/// </summary>
		public Matrix4x4 projectionMatrix { get; set; } = Matrix4x4.identity;
		public void ResetWorldToCameraMatrix() { worldToCameraMatrix = Matrix4x4.identity; }
		public void ResetProjectionMatrix() { projectionMatrix = Matrix4x4.identity; }

		// Point mapping: one pixel a world unit, the camera's position at the centre of its pixel rectangle; viewport is screen
		// scaled by the pixel rectangle.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Rect p = pixelRect;
			Vector3 c = transform.position;
			return new Vector3(position.x - c.x + p.x + p.width * 0.5f, position.y - c.y + p.y + p.height * 0.5f, position.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Rect p = pixelRect;
			Vector3 c = transform.position;
			return new Vector3(position.x - p.x - p.width * 0.5f + c.x, position.y - p.y - p.height * 0.5f + c.y, position.z);
		}
		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			Rect p = pixelRect;
			return new Vector3(p.width != 0f ? (position.x - p.x) / p.width : 0f, p.height != 0f ? (position.y - p.y) / p.height : 0f, position.z);
		}
		public Vector3 ViewportToScreenPoint(Vector3 position)
		{
			Rect p = pixelRect;
			return new Vector3(p.x + position.x * p.width, p.y + position.y * p.height, position.z);
		}
		public Vector3 WorldToViewportPoint(Vector3 position) { return ScreenToViewportPoint(WorldToScreenPoint(position)); }
		public Vector3 ViewportToWorldPoint(Vector3 position) { return ScreenToWorldPoint(ViewportToScreenPoint(position)); }
		/// A ray from the camera's plane through the screen point, looking along +z.
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 o = ScreenToWorldPoint(position);
			o.z = transform.position.z;
			return new Ray(o, Vector3.forward);
		}
		public Ray ViewportPointToRay(Vector3 position) { return ScreenPointToRay(ViewportToScreenPoint(position)); }

		public void Render() { }
		public void RenderWithShader(Shader shader, string replacementTag) { }
		public void SetReplacementShader(Shader shader, string replacementTag) { }
		public void ResetReplacementShader() { }
		/// <summary>
		/// Copies only some settings, while Unity copies all of them, so allowHDR, allowMSAA,
		/// eventMask and others keep their own values here.
		/// </summary>
		public void CopyFrom(Camera other)
		{
			if (other == null) return;
			orthographic = other.orthographic; orthographicSize = other.orthographicSize; fieldOfView = other.fieldOfView;
			nearClipPlane = other.nearClipPlane; farClipPlane = other.farClipPlane; depth = other.depth; cullingMask = other.cullingMask;
			clearFlags = other.clearFlags; backgroundColor = other.backgroundColor; rect = other.rect; targetTexture = other.targetTexture;
			transform.position = other.transform.position; transform.rotation = other.transform.rotation;
		}

		static bool Live(Camera c) { return c != null && c.enabled && c.gameObject != null && c.gameObject.activeInHierarchy; }
		/// The first enabled camera of the scene.
		public static Camera main
		{
			get
			{
				// Ignores tags, whereas Unity returns the first enabled camera tagged MainCamera.
				foreach (var c in Object.FindObjectsOfType<Camera>()) if (Live(c)) return c;
				return null;
			}
		}
		public static Camera current { get; internal set; }
		public static Camera[] allCameras { get { return Array.FindAll(Object.FindObjectsOfType<Camera>(), Live); } }
		public static int allCamerasCount { get { return allCameras.Length; } }
		public static int GetAllCameras(Camera[] cameras)
		{
			var all = allCameras;
			int n = Math.Min(all.Length, cameras.Length);
			Array.Copy(all, cameras, n);
			return n;
		}
	}
}
