// Stand-in for the Unity engine: assets (textures, sprites, text, sound), Resources, WWW, and the
// scene components that show or play them, with only the members that the game and the host call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		internal byte[] pixels;

		/// <summary>A blank (transparent) texture.</summary>
		public Texture2D(int width, int height) { this.width = width; this.height = height; pixels = new byte[width * height * 4]; }

		internal static Texture2D Decode(byte[] data, string name)
		{
			var image = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
			return new Texture2D(image.Width, image.Height) { pixels = image.Data, name = name };
		}

		public byte[] EncodeToPNG()
		{
			using var stream = new MemoryStream();
			new ImageWriter().WritePng(pixels, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
			return stream.ToArray();
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture;
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, name = texture.name };
	}

	public class TextAsset : Object
	{
		public string text;
		public override string ToString() => text;
	}

	public static class Resources
	{
		static readonly string[] textExtensions = { ".json", ".xml", ".txt" };

		/// <summary>Finds Resources/&lt;path&gt;.&lt;any extension&gt; beside the program: text as TextAsset, images as Texture2D; null when missing.</summary>
		public static Object Load(string path)
		{
			var full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			var dir = Path.GetDirectoryName(full);
			var file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(full) + ".*").OrderBy(f => f).FirstOrDefault() : null;
			if (file == null) return null;
			var name = Path.GetFileNameWithoutExtension(file);
			if (textExtensions.Contains(Path.GetExtension(file).ToLowerInvariant())) return new TextAsset { text = File.ReadAllText(file), name = name };
			return Texture2D.Decode(File.ReadAllBytes(file), name);
		}

		public static Object Load(string path, Type type)
		{
			var asset = Load(path);
			if (type == typeof(Sprite) && asset is Texture2D texture) return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
			return type.IsInstanceOfType(asset) ? asset : null;
		}

		public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

		public static void UnloadUnusedAssets() { }
	}

	public class WWWForm
	{
		internal readonly Dictionary<string, string> fields = new Dictionary<string, string>();
		public void AddField(string fieldName, string value) => fields[fieldName] = value;
		public void AddField(string fieldName, int i) => fields[fieldName] = i.ToString();
	}

	/// <summary>Reads file:// URLs and plain paths; error is set when the file is missing.</summary>
	public class WWW : IDisposable
	{
		public readonly string url;
		public readonly byte[] bytes;
		public readonly string error;

		public WWW(string url)
		{
			this.url = url;
			var path = url.StartsWith("file://") ? url.Substring(7) : url;
			if (File.Exists(path)) bytes = File.ReadAllBytes(path);
			else { bytes = new byte[0]; error = "Couldn't open file " + path; }
		}

		public string text => Encoding.UTF8.GetString(bytes);
		/// <summary>As in Unity, each read makes a new texture (a small placeholder when the data is no image).</summary>
		public Texture2D texture
		{
			get
			{
				try { return Texture2D.Decode(bytes, Path.GetFileNameWithoutExtension(url)); }
				catch (Exception) { return new Texture2D(8, 8) { name = "?" }; }
			}
		}
		public void Dispose() { }
	}

	public class AudioClip : Object { }

	public class AudioListener : Behaviour { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;

		/// <summary>Writes "sound: clip" to the log.</summary>
		public void Play() { if (clip != null) Console.Out.WriteLine("sound: " + clip.name); }
		public void Stop() { }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
		{
			if (clip != null) Console.Out.WriteLine("sound: " + clip.name);
		}
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		/// <summary>The first active camera tagged MainCamera.</summary>
		public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.gameObject.tag == "MainCamera");
	}

	public class Material
	{
		public Texture mainTexture;
	}

	public class Renderer : Component
	{
		public Material material = new Material();
	}

	public class SkinnedMeshRenderer : Renderer { }

	public class Cloth : Component
	{
		public bool enabled;
	}

	public class Canvas : Behaviour { }
}
