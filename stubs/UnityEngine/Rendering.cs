// Stands in for the Unity engine: renderers, materials, shaders, textures, sprites, meshes, lights, cameras, particles and quality/render settings (they hold values; nothing is drawn).
using System;
using System.Collections.Generic;

namespace UnityEngine.Rendering
{
	public enum ShadowCastingMode { Off, On }
}

namespace UnityEngine
{
	using UnityEngine.Rendering;

	public struct LayerMask
	{
		static readonly List<string> s_Names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };
		// Layer names the project defined are given numbers from 8 on as they are first asked for.
		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName)) return -1;
			int i = s_Names.IndexOf(layerName);
			if (i >= 0) return i;
			if (s_Names.Count >= 32) return -1;
			s_Names.Add(layerName);
			return s_Names.Count - 1;
		}
		public static int GetMask(params string[] layerNames)
		{
			int m = 0;
			foreach (string n in layerNames) { int l = NameToLayer(n); if (l >= 0) m |= 1 << l; }
			return m;
		}
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, int> s_Ids = new Dictionary<string, int>();
		public static int PropertyToID(string name)
		{
			if (!s_Ids.TryGetValue(name, out int id)) s_Ids[name] = id = s_Ids.Count + 1;
			return id;
		}
		internal static string IdName(int id) { foreach (var kv in s_Ids) if (kv.Value == id) return kv.Key; return id.ToString(); }
	}

	public class Material : Object
	{
		[NonSerialized] Dictionary<string, object> m_Props = new Dictionary<string, object>();
		public Shader shader;
		public int renderQueue = 2000;
		public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
		public Material(Material source)
		{
			shader = source.shader; renderQueue = source.renderQueue; name = source.name;
			m_Props = new Dictionary<string, object>(source.m_Props);
		}
		internal Material() : this((Shader)null) { }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		T Get<T>(string n, T def) { return m_Props.TryGetValue(n, out object v) && v is T t ? t : def; }
		/// <summary>
		/// Every name counts as a property in this stub, unlike Unity, which answers from the
		/// properties the material's shader declares.
		/// </summary>
		public bool HasProperty(string n) { return true; }
		public void SetFloat(string n, float v) { m_Props[n] = v; }
		public void SetFloat(int id, float v) { m_Props[Shader.IdName(id)] = v; }
		public void SetColor(string n, Color v) { m_Props[n] = v; }
		public Color GetColor(string n) { return Get(n, Color.white); }
		public void SetTexture(string n, Texture v) { m_Props[n] = v; }
		public Texture GetTexture(string n) { return Get<Texture>(n, null); }
	}

	public class Texture : Object
	{
		public int width = 4, height = 4;
	}

	public class Texture2D : Texture
	{
		internal Texture2D() { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Sprite : Object
	{
		internal Texture2D m_Texture;
		/// <summary>
		/// The rect and pivot are ignored in this stub, so the sprite keeps only the texture and
		/// its name, unlike Unity, which cuts the sprite from that rect of the texture around that
		/// pivot.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { m_Texture = texture, name = texture != null ? texture.name : "" }; }
		public Texture2D texture { get { return m_Texture; } }
	}

	public class Mesh : Object { }

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		internal Material[] m_Materials = new Material[0];
		[NonSerialized] bool m_Instanced;
		[NonSerialized] internal bool m_Visible;
		public ShadowCastingMode shadowCastingMode = ShadowCastingMode.On;
		public bool receiveShadows = true;
		public int lightmapIndex = -1;
		public Vector4 lightmapScaleOffset = new Vector4(1, 1, 0, 0);
		public Material sharedMaterial { get { return m_Materials.Length > 0 ? m_Materials[0] : null; } set { m_Materials = new[] { value }; m_Instanced = false; } }
		public Material[] sharedMaterials { get { return (Material[])m_Materials.Clone(); } set { m_Materials = (Material[])value.Clone(); m_Instanced = false; } }
		public Material material { get { Instance(); return sharedMaterial; } set { sharedMaterial = value; m_Instanced = true; } }
		public Material[] materials { get { Instance(); return sharedMaterials; } set { sharedMaterials = value; m_Instanced = true; } }
		void Instance()
		{
			if (m_Instanced) return;
			m_Instanced = true;
			if (m_Materials.Length == 0) m_Materials = new[] { new Material((Shader)null) { name = "Default-Material" } };
			for (int i = 0; i < m_Materials.Length; i++)
				if (m_Materials[i] != null) m_Materials[i] = new Material(m_Materials[i]) { name = m_Materials[i].name + " (Instance)" };
		}
		internal override bool EnabledFlag { get { return enabled; } }
	}
	public class MeshRenderer : Renderer { }

	public class Light : Behaviour
	{
		public Color color = Color.white;
		public float intensity = 1f;
	}

	public class LightmapData
	{
		public Texture2D lightmapFar;
	}

	public static class LightmapSettings
	{
		public static LightmapData[] lightmaps = new LightmapData[0];
	}

	public static class RenderSettings
	{
		public static Color ambientLight = Color.gray;
	}

	public static class QualitySettings
	{
		static int s_Level = 5;
		public static string[] names { get { return new[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" }; } }
		public static int GetQualityLevel() { return s_Level; }
		/// <summary>
		/// The level is only clamped to the six fixed names and stored, and applyExpensiveChanges
		/// is ignored. Unity instead takes its levels from the project's quality settings.
		/// </summary>
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) { s_Level = Mathf.Clamp(index, 0, names.Length - 1); }
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f, orthographicSize = 5f;
		public bool orthographic;
		public int cullingMask = -1;
		public Rect rect = new Rect(0, 0, 1, 1);
		public static Camera main
		{
			get
			{
				foreach (Object o in Engine.FindAll(typeof(Camera))) { Camera c = (Camera)o; if (c.enabled && c.CompareTag("MainCamera")) return c; }
				return null;
			}
		}
		public float aspect { get { return pixelWidth / (float)pixelHeight; } }
		public int pixelWidth { get { return (int)(Screen.width * rect.width); } }
		public int pixelHeight { get { return (int)(Screen.height * rect.height); } }
		public Rect pixelRect
		{
			get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, pixelWidth, pixelHeight); }
			set { rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); }
		}
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			float h = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * v.z;
			return transform.position + transform.rotation * new Vector3((v.x - 0.5f) * 2f * h * aspect, (v.y - 0.5f) * 2f * h, v.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 p) { return ViewportToWorldPoint(new Vector3(p.x / pixelWidth, p.y / pixelHeight, p.z)); }
	}

	public class Projector : Behaviour { }

	public class ParticleSystem : Component
	{
		internal float m_Duration = 5f;
		internal bool m_Loop = true, m_PlayOnAwake = true;
		[NonSerialized] bool m_Playing, m_Paused;
		[NonSerialized] float m_Time;
		public void Play(bool withChildren) { foreach (ParticleSystem p in Systems(withChildren)) { if (!p.m_Playing) p.m_Time = 0f; p.m_Playing = true; p.m_Paused = false; } }
		public void Simulate(float t, bool withChildren = true, bool restart = true)
		{
			foreach (ParticleSystem p in Systems(withChildren)) { if (restart) p.m_Time = 0f; p.m_Playing = true; p.m_Paused = true; p.Advance(t); }
		}
		ParticleSystem[] Systems(bool withChildren) { return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this }; }
		/// <summary>
		/// Only a clock advances in this stub and no particles are emitted or moved. A system that
		/// does not loop stops playing as soon as it reaches its duration, unlike Unity, where it
		/// stops emitting then but plays on until its last particles die.
		/// </summary>
		void Advance(float dt)
		{
			m_Time += dt;
			if (m_Time >= m_Duration) { if (m_Loop) m_Time %= Mathf.Max(m_Duration, 0.0001f); else { m_Time = m_Duration; m_Playing = false; } }
		}
		internal override void EngineEnable() { if (m_PlayOnAwake) Play(false); }
		internal override void EngineDisable() { m_Playing = false; }
		internal override void EngineUpdate() { if (m_Playing && !m_Paused) Advance(Time.deltaTime); }
	}
}
