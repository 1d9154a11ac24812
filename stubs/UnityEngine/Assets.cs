// Stand-in for the Unity engine: assets (AudioClip, Texture, Texture2D, TextAsset), Resources loading them
// from files, and the lightmap settings. Assets carry no data except a TextAsset's text.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	/// <summary>A sound asset (no sample data here).</summary>
	public class AudioClip : Object
	{
	}

	/// <summary>An image asset (no pixel data here).</summary>
	public class Texture : Object
	{
	}

	/// <summary>A 2D image asset.</summary>
	public class Texture2D : Texture
	{
	}

	/// <summary>A text file asset.</summary>
	public class TextAsset : Object
	{
		public TextAsset()
		{
		}

		public TextAsset(string text)
		{
			this.text = text;
		}

		public string text { get; internal set; } = "";
	}

	/// <summary>One lightmap set.</summary>
	public class LightmapData
	{
		public Texture2D lightmapFar;
	}

	/// <summary>The scene's lightmaps.</summary>
	public static class LightmapSettings
	{
		public static LightmapData[] lightmaps;
	}

	/// <summary>Loads assets from files under root: root/path.ext, the type chosen by the extension.</summary>
	public static class Resources
	{
		public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");

		/// <summary>.txt/.csv/.bytes: TextAsset, .png/.jpg/.exr: Texture2D, .ogg/.wav/.mp3: AudioClip, .prefab: an empty prefab GameObject; missing: null.</summary>
		public static Object Load(string path) => Load(path, typeof(Object));

		/// <summary>The same file, made as the asked type.</summary>
		public static Object Load(string path, Type type)
		{
			string full = Path.Combine(root, path), dir = Path.GetDirectoryName(full), name = Path.GetFileName(full);
			if (!Directory.Exists(dir))
				return null;
			foreach (string file in Directory.GetFiles(dir, name + ".*").OrderBy(f => f))
			{
				if (Path.GetFileNameWithoutExtension(file) != name)
					continue;
				Type made = Kind(Path.GetExtension(file).ToLowerInvariant());
				if (made == null || !type.IsAssignableFrom(made))
					made = type == typeof(Texture) ? typeof(Texture2D) : type;
				if (made == typeof(Object))
					continue;
				if (made == typeof(GameObject))
					return Engine.MakePrefab(new GameObject(name) { kept = true });
				Object o = (Object)Activator.CreateInstance(made);
				o.name = name;
				if (o is TextAsset t)
					t.text = File.ReadAllText(file);
				return o;
			}
			return null;
		}

		static Type Kind(string ext)
		{
			switch (ext)
			{
				case ".txt": case ".csv": case ".bytes": return typeof(TextAsset);
				case ".png": case ".jpg": case ".exr": return typeof(Texture2D);
				case ".ogg": case ".wav": case ".mp3": return typeof(AudioClip);
				case ".prefab": return typeof(GameObject);
			}
			return null;
		}

		public static void UnloadAsset(Object assetToUnload)
		{
		}

		public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true, progress = 1 };
	}
}
