// Part of the stand-in for Unity's engine: textures, camera picture, sound, microphone, rendering and physics state.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
namespace UnityEngine
{
	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		Color[] pixels;
		byte[] png;
		public Texture2D() : this(2, 2) { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		Color[] Pixels => pixels ??= Enumerable.Repeat(Color.white, width * height).ToArray();
		public bool LoadImage(byte[] data)
		{
			int w = 0, h = 0;
			if (data != null && data.Length > 24 && data[0] == 0x89 && data[1] == 'P') { w = BE(data, 16, 4); h = BE(data, 20, 4); png = data; }
			else if (data != null && data.Length > 4 && data[0] == 0xFF && data[1] == 0xD8)
				for (int i = 2; i + 9 < data.Length && data[i] == 0xFF;)
				{
					int m = data[i + 1];
					if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC) { h = BE(data, i + 5, 2); w = BE(data, i + 7, 2); break; }
					i += 2 + BE(data, i + 2, 2);
				}
			if (w <= 0 || h <= 0) { width = height = 8; pixels = null; png = null; return false; }
			width = w; height = h; pixels = null;
			return true;
		}
		static int BE(byte[] d, int at, int n) { int v = 0; for (int i = 0; i < n; i++) v = v << 8 | d[at + i]; return v; }
		public Color[] GetPixels() => (Color[])Pixels.Clone();
		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			var r = new Color[blockWidth * blockHeight];
			for (int j = 0; j < blockHeight; j++) for (int i = 0; i < blockWidth; i++) r[j * blockWidth + i] = Pixels[(y + j) * width + x + i];
			return r;
		}
		public Color GetPixel(int x, int y) => Pixels[y * width + x];
		public void SetPixel(int x, int y, Color c) { Pixels[y * width + x] = c; png = null; }
		public void SetPixels(Color[] colors) { Array.Copy(colors, Pixels, Math.Min(colors.Length, Pixels.Length)); png = null; }
		/// <summary>
		/// Apply does nothing here, while Unity copies the changed pixels up to the GPU.
		/// </summary>
		public void Apply() { }
		public byte[] EncodeToPNG()
		{
			if (png != null) return png;
			var raw = new MemoryStream();
			for (int y = height - 1; y >= 0; y--)
			{
				raw.WriteByte(0);
				for (int x = 0; x < width; x++) { Color32 c = Pixels[y * width + x]; raw.Write(new[] { c.r, c.g, c.b, c.a }); }
			}
			var z = new MemoryStream();
			using (var zs = new ZLibStream(z, CompressionLevel.Fastest, true)) raw.WriteTo(zs);
			var o = new MemoryStream();
			o.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A });
			Chunk(o, "IHDR", Be32(width).Concat(Be32(height)).Concat(new byte[] { 8, 6, 0, 0, 0 }).ToArray());
			Chunk(o, "IDAT", z.ToArray());
			Chunk(o, "IEND", new byte[0]);
			return o.ToArray();
		}
		static byte[] Be32(int v) => new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v };
		static void Chunk(Stream s, string type, byte[] data)
		{
			var td = System.Text.Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
			uint crc = 0xFFFFFFFF;
			foreach (var b in td) { crc ^= b; for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1; }
			s.Write(Be32(data.Length)); s.Write(td); s.Write(Be32((int)~crc));
		}
	}

	public struct WebCamDevice { public string name { get; internal set; } public bool isFrontFacing { get; internal set; } }
	public class WebCamTexture : Texture
	{
		public static WebCamDevice[] devices => new[] { new WebCamDevice { name = "Camera", isFrontFacing = true } };
		public bool isPlaying { get; private set; }
		public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight, int requestedFPS) { width = requestedWidth; height = requestedHeight; }
		public void Play() => isPlaying = true;
		public void Pause() => isPlaying = false;
		public void Stop() => isPlaying = false;
		public Color[] GetPixels() => GetPixels(0, 0, width, height);
		/// <summary>
		/// Every pixel comes back gray in this stub, while Unity returns the frame the camera last
		/// delivered.
		/// </summary>
		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight) => Enumerable.Repeat(Color.gray, blockWidth * blockHeight).ToArray();
	}

	public class AudioClip : Object
	{
		float[] data = new float[0];
		public int samples { get; private set; }
		public int channels { get; private set; } = 1;
		public int frequency { get; private set; } = 44100;
		public float length => (float)samples / frequency;
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream) =>
			new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, data = new float[lengthSamples * channels] };
		public bool GetData(float[] data, int offsetSamples)
		{
			Array.Copy(this.data, offsetSamples * channels, data, 0, Math.Max(0, Math.Min(data.Length, this.data.Length - offsetSamples * channels)));
			return true;
		}
		public bool SetData(float[] data, int offsetSamples)
		{
			Array.Copy(data, 0, this.data, offsetSamples * channels, Math.Max(0, Math.Min(data.Length, this.data.Length - offsetSamples * channels)));
			return true;
		}
	}

	public class AudioSource : Behaviour
	{
		float playedAt;
		bool playing;
		public AudioClip clip;
		public float volume = 1, pitch = 1;
		public bool loop, mute, playOnAwake = true;
		public bool isPlaying => playing && clip != null && (loop || Time.time - playedAt < clip.length);
		public void Play() { playing = true; playedAt = Time.time; }
		public void Stop() => playing = false;
		public void Pause() => playing = false;
		/// <summary>
		/// PlayOneShot is empty here and plays nothing, whereas Unity plays the clip once over
		/// whatever is already playing.
		/// </summary>
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
	}
	public class AudioListener : Behaviour { public static float volume { get; set; } = 1; }

	public static class Microphone
	{
		static readonly Dictionary<string, (AudioClip clip, float at, bool loop)> recording = new Dictionary<string, (AudioClip, float, bool)>();
		public static string[] devices => new[] { "Microphone" };
		/// <summary>
		/// No sound is captured in this stub: the clip stays silent and only the position moves
		/// with real time, while Unity fills the clip from the microphone.
		/// </summary>
		public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
		{
			var clip = AudioClip.Create("Microphone", lengthSec * frequency, 1, frequency, false, false);
			recording[deviceName ?? ""] = (clip, Time.realtimeSinceStartup, loop);
			return clip;
		}
		public static void End(string deviceName) => recording.Remove(deviceName ?? "");
		public static bool IsRecording(string deviceName) => recording.TryGetValue(deviceName ?? "", out var r) && (r.loop || Pos(r) < r.clip.samples);
		public static int GetPosition(string deviceName)
		{
			if (!recording.TryGetValue(deviceName ?? "", out var r)) return 0;
			int p = Pos(r); return r.loop ? p % r.clip.samples : Math.Min(p, r.clip.samples);
		}
		static int Pos((AudioClip clip, float at, bool loop) r) => (int)((Time.realtimeSinceStartup - r.at) * r.clip.frequency);
	}

	/// <summary>
	/// Any name yields a new shader here, while Unity's Find returns null for a shader it does not
	/// know.
	/// </summary>
	public class Shader : Object { public static Shader Find(string name) => new Shader { name = name }; }
	public class Material : Object
	{
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		public Texture mainTexture;
		public Shader shader;
		public Color color = Color.white;
		public Material() { }
		public Material(Shader shader) => this.shader = shader;
		/// <summary>
		/// This copy leaves out the texture offsets, while Unity's copy constructor takes over
		/// every property of the source.
		/// </summary>
		public Material(Material source) { mainTexture = source.mainTexture; shader = source.shader; color = source.color; }
		public void SetTextureOffset(string propertyName, Vector2 offset) => offsets[propertyName] = offset;
		public Vector2 GetTextureOffset(string propertyName) => offsets.TryGetValue(propertyName, out var v) ? v : Vector2.zero;
	}
	public class Mesh : Object { }
	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		public Mesh mesh { get => sharedMesh ??= new Mesh(); set => sharedMesh = value; }
	}
	public class Renderer : Component
	{
		Material mat;
		public bool enabled = true;
		public Material sharedMaterial;
		public Material material { get => mat ??= sharedMaterial != null ? new Material(sharedMaterial) : new Material(); set => mat = value; }
	}

	public class AnimationClip : Object { public float length { get; set; } }
	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public float time, speed = 1;
		public bool enabled;
		public float length => clip?.length ?? 0;
	}
	public class Animation : Behaviour, IEnumerable
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		string playing;
		public AnimationClip clip;
		/// <summary>
		/// Playing here lasts until Stop or another Play, since no time passes on the state; in
		/// Unity a clip that does not loop stops at its end.
		/// </summary>
		public bool isPlaying => playing != null;
		public AnimationState this[string name] => states.TryGetValue(name, out var s) ? s : null;
		public void AddClip(AnimationClip clip, string newName) => states[newName] = new AnimationState { name = newName, clip = clip };
		public bool Play() => clip != null && Play(clip.name);
		public bool Play(string animation)
		{
			if (!states.TryGetValue(animation, out var s)) return false;
			s.time = 0; s.enabled = true; playing = animation; return true;
		}
		public bool IsPlaying(string name) => playing == name;
		public void Stop() => playing = null;
		public void Sample() { }
		public IEnumerator GetEnumerator() => states.Values.ToList().GetEnumerator();
	}

	public class Camera : Behaviour
	{
		public Shader replacementShader;
		public void SetReplacementShader(Shader shader, string replacementTag) => replacementShader = shader;
	}
	public class Collider : Component { public bool enabled = true; }
	public class BoxCollider : Collider { public Vector3 size = Vector3.one, center; }
	public class Rigidbody : Component { public Vector3 velocity; }
}
