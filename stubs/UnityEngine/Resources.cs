// Stands in for the Unity engine: Resources (text files from the output's Resources folder, prefabs from registered builders, blank placeholders for art).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		internal byte[] m_Bytes = new byte[0];
		public TextAsset() { }
		public string text { get { return Encoding.UTF8.GetString(m_Bytes).TrimStart('\uFEFF'); } }
		public override string ToString() { return text; }
	}

	public class ResourceRequest : AsyncOperation
	{
		internal Object m_Asset;
		public Object asset { get { return m_Asset; } }
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
		static readonly string[] s_TextExt = { ".xml", ".txt", ".json", ".bytes", ".csv" };
		internal static void Reset() { s_Cache.Clear(); }

		static string TextFile(string path)
		{
			foreach (string ext in s_TextExt)
			{
				string f = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
				if (File.Exists(f)) return f;
			}
			return null;
		}

		// Untyped loads of unknown paths: audio folders give an AudioClip, picture folders a Texture2D, "Meshes/" a Mesh, anything else a GameObject.
		static Type Guess(string path)
		{
			if (Engine.s_Prefabs.ContainsKey(path)) return typeof(GameObject);
			if (TextFile(path) != null) return typeof(TextAsset);
			if (path.Contains("Audio/") || path.Contains("Sounds") || path.Contains("Music")) return typeof(AudioClip);
			if (path.StartsWith("Meshes/")) return typeof(Mesh);
			if (path.Contains("Textures") || path.Contains("Sprites") || path.Contains("UI") || path.Contains("Wallpapers")) return typeof(Texture2D);
			return typeof(GameObject);
		}

		public static Object Load(string path) { return Load(path, Guess(path)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static Object Load(string path, Type type)
		{
			if (type == typeof(Object)) type = Guess(path);
			string key = path + "|" + type.FullName;
			if (s_Cache.TryGetValue(key, out Object cached) && Object.Alive(cached)) return cached;
			Object r = Make(path, type);
			if (r != null) s_Cache[key] = r;
			return r;
		}

		static Object Make(string path, Type type)
		{
			string name = Path.GetFileName(path);
			if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				string key = path + "|" + typeof(GameObject).FullName;
				if (!s_Cache.TryGetValue(key, out Object o) || !Object.Alive(o))
				{
					GameObject go = Engine.BuildPrefab(path);
					if (go == null)
					{
						Engine.s_AssetDepth++;
						try { go = new GameObject(name); }
						finally { Engine.s_AssetDepth--; }
					}
					s_Cache[key] = o = go;
				}
				return type == typeof(GameObject) ? o : ((GameObject)o).GetComponent(type);
			}
			if (type == typeof(TextAsset))
			{
				string f = TextFile(path);
				return f == null ? null : new TextAsset { m_Bytes = File.ReadAllBytes(f), name = name };
			}
			if (type.IsAbstract) return null;
			// For a concrete type other than TextAsset, a path with no asset behind it still gives
			// a blank object of that type, named after the path's last part. A GameObject request
			// likewise gives an empty GameObject. Unity returns null for both.
			Object a = type == typeof(Sprite) ? Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f)) : (Object)Activator.CreateInstance(type, true);
			a.name = name;
			return a;
		}

		public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }
		public static ResourceRequest LoadAsync(string path, Type type)
		{
			// The asset is loaded at once in this stub, unlike Unity, which loads it over later
			// frames.
			ResourceRequest r = new ResourceRequest { m_Asset = Load(path, type) };
			Engine.s_AsyncOps.Add(r);
			return r;
		}
		public static void UnloadAsset(Object assetToUnload)
		{
			if (assetToUnload is GameObject || assetToUnload is Component) return;
			foreach (KeyValuePair<string, Object> kv in new List<KeyValuePair<string, Object>>(s_Cache))
				if (ReferenceEquals(kv.Value, assetToUnload)) s_Cache.Remove(kv.Key);
		}
		public static AsyncOperation UnloadUnusedAssets()
		{
			// Nothing is unloaded in this stub, unlike Unity, which frees the assets that nothing
			// references.
			AsyncOperation op = new AsyncOperation();
			Engine.s_AsyncOps.Add(op);
			return op;
		}
	}
}
