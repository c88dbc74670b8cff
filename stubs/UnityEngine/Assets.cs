// Stand-in for the Unity engine's components and assets that the game's scripts touch (renderers,
// materials, textures, bodies, colliders, animation, audio, WWW, shader globals, layers, keys and
// attributes): plain data with no renderer, physics solver or sound device behind it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
	public enum KeyCode
	{
		None, A, Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9, AltGr,
		Ampersand, Asterisk, At, B, BackQuote, Backslash, Backspace, Break, C, CapsLock, Caret, Clear,
		Colon, Comma, D, Delete, Dollar, DoubleQuote, DownArrow, E, End, Equals, Escape, Exclaim, F, F1,
		F10, F11, F12, F13, F14, F15, F2, F3, F4, F5, F6, F7, F8, F9, G, Greater, H, Hash, Help, Home, I,
		Insert, J, K, Keypad0, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8,
		Keypad9, KeypadDivide, KeypadEnter, KeypadEquals, KeypadMinus, KeypadMultiply, KeypadPeriod,
		KeypadPlus, L, LeftAlt, LeftApple, LeftArrow, LeftBracket, LeftControl, LeftParen, LeftShift,
		LeftWindows, Less, M, Menu, Minus, N, Numlock, O, P, PageDown, PageUp, Pause, Period, Plus, Print,
		Q, Question, Quote, R, Return, RightAlt, RightApple, RightArrow, RightBracket, RightControl,
		RightParen, RightShift, RightWindows, S, ScrollLock, Semicolon, Slash, Space, SysReq, T, Tab, U,
		Underscore, UpArrow, V, W, X, Y, Z,
		Mouse0 = 1000
	}

	public enum TextureFormat { RGB24, ARGB32 }

	public struct LayerMask
	{
		/// <summary>
		/// Only "Car" is known here, as layer 8, and every other name gives -1, whereas Unity looks
		/// the name up in the project's layer settings and gives -1 only for names not defined
		/// there.
		/// </summary>
		public static int NameToLayer(string layerName)
		{
			if (layerName == "Car") return 8;
			return -1;
		}
	}

	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
	public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) {} }
	public sealed class ExecuteInEditMode : Attribute {}
	public sealed class SerializeField : Attribute {}
	public sealed class HideInInspector : Attribute {}

	public class Shader : Object
	{
		internal static Dictionary<string, object> s_globals = new Dictionary<string, object>();

		/// <summary>
		/// Always gives a new Shader with that name, where Unity gives null for a shader it cannot
		/// find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
		public static void SetGlobalTexture(string propertyName, Texture tex) { s_globals[propertyName] = tex; }
		public static void SetGlobalFloat(string propertyName, float value) { s_globals[propertyName] = value; }
		public static Texture GetGlobalTexture(string propertyName) { object v; return s_globals.TryGetValue(propertyName, out v) ? v as Texture : null; }
		public static float GetGlobalFloat(string propertyName) { object v; return s_globals.TryGetValue(propertyName, out v) ? (float)v : 0; }
	}

	public class Material : Object
	{
		Dictionary<string, Vector2> m_offsets = new Dictionary<string, Vector2>();
		public Shader shader;
		public Texture mainTexture;

		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source)
		{
			shader = source.shader;
			mainTexture = source.mainTexture;
			m_offsets = new Dictionary<string, Vector2>(source.m_offsets);
		}

		public Vector2 GetTextureOffset(string propertyName) { Vector2 v; m_offsets.TryGetValue(propertyName, out v); return v; }
		public void SetTextureOffset(string propertyName, Vector2 offset) { m_offsets[propertyName] = offset; }
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) {}

		// There is no frame buffer: the pixels stay blank.
		public void ReadPixels(Rect source, int destX, int destY) {}
		public void Apply() {}

		/// <summary>A PNG of the texture's size, RGB, every pixel black.</summary>
		public byte[] EncodeToPNG()
		{
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			MemoryStream head = new MemoryStream();
			BigEndian(head, (uint)width);
			BigEndian(head, (uint)height);
			head.Write(new byte[] { 8, 2, 0, 0, 0 }, 0, 5);
			Chunk(png, "IHDR", head.ToArray());

			byte[] raw = new byte[(width * 3 + 1) * height];
			MemoryStream z = new MemoryStream();
			z.WriteByte(0x78);
			z.WriteByte(0x01);
			using (DeflateStream d = new DeflateStream(z, CompressionMode.Compress, true))
				d.Write(raw, 0, raw.Length);
			uint a = 1, b = 0;
			foreach (byte x in raw) { a = (a + x) % 65521; b = (b + a) % 65521; }
			BigEndian(z, (b << 16) | a);
			Chunk(png, "IDAT", z.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void BigEndian(Stream s, uint v)
		{
			s.Write(new byte[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }, 0, 4);
		}

		static void Chunk(Stream s, string type, byte[] data)
		{
			BigEndian(s, (uint)data.Length);
			byte[] body = new byte[4 + data.Length];
			Encoding.ASCII.GetBytes(type).CopyTo(body, 0);
			data.CopyTo(body, 4);
			s.Write(body, 0, body.Length);
			uint crc = 0xffffffff;
			foreach (byte x in body)
			{
				crc ^= x;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xedb88320 ^ (crc >> 1) : crc >> 1;
			}
			BigEndian(s, ~crc);
		}
	}

	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }
		public string text { get; private set; }
	}

	public class Renderer : Component
	{
		Material m_material;
		bool m_instanced;

		public bool enabled = true;
		public Material sharedMaterial { get { return m_material; } set { m_material = value; } }

		// The first read makes this renderer's own copy, as the engine does.
		public Material material
		{
			get
			{
				if (!m_instanced && m_material != null) m_material = new Material(m_material);
				m_instanced = true;
				return m_material;
			}
			set { m_material = value; m_instanced = true; }
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
	}

	public class Collider : Component {}

	public class AnimationClip : Object {}

	public class AnimationState
	{
		public string name;
		public float speed = 1;
	}

	public class Animation : Behaviour, IEnumerable
	{
		List<AnimationState> m_states = new List<AnimationState>();
		string m_playing;

		public void AddClip(AnimationClip clip, string newName) { m_states.Add(new AnimationState { name = newName }); }

		public bool Play(string animation)
		{
			if (m_states.Find(s => s.name == animation) == null) return false;
			m_playing = animation;
			return true;
		}

		/// <summary>
		/// True from Play until another clip is played, since no time passes here; in Unity a clip
		/// that does not loop stops playing once it ends.
		/// </summary>
		public bool IsPlaying(string name) { return m_playing == name; }
		public AnimationState this[string name] { get { return m_states.Find(s => s.name == name); } }
		public IEnumerator GetEnumerator() { return m_states.GetEnumerator(); }
	}

	public class Animator : Behaviour
	{
		Dictionary<string, float> m_floats = new Dictionary<string, float>();
		public void SetFloat(string name, float value) { m_floats[name] = value; }
		public float GetFloat(string name) { float v; m_floats.TryGetValue(name, out v); return v; }
	}

	public class AudioClip : Object
	{
		/// <summary>
		/// Always true, while in Unity a clip that is still loading is not ready.
		/// </summary>
		public bool isReadyToPlay { get { return true; } }
	}

	/// <summary>No sound device: each clip started is reported on the console.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1;
		/// <summary>
		/// Nothing in this class acts on playOnAwake, whereas Unity starts the clip when the source
		/// awakes.
		/// </summary>
		public bool playOnAwake = true;
		/// <summary>
		/// Set by Play and cleared only by Stop; Unity clears it itself when a clip that does not
		/// loop ends.
		/// </summary>
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
			Console.WriteLine("AudioSource plays " + clip.name + " at " + Time.time.ToString("F2") + " s");
		}

		public void Stop() { isPlaying = false; }
	}

	/// <summary>Reads file:// URLs at once; percent-escapes are GB2312 bytes.</summary>
	public class WWW : IEnumerator
	{
		public string error;
		public AudioClip audioClip { get; private set; }

		public WWW(string url)
		{
			Encoding gb = Encoding.GetEncoding("gb2312");
			List<byte> bytes = new List<byte>();
			string path = url.StartsWith("file://") ? url.Substring(7) : url;
			for (int i = 0; i < path.Length; i++)
			{
				if (path[i] == '%' && i + 2 < path.Length)
				{
					bytes.Add(Convert.ToByte(path.Substring(i + 1, 2), 16));
					i += 2;
				}
				else
					bytes.AddRange(gb.GetBytes(path[i].ToString()));
			}
			path = gb.GetString(bytes.ToArray());
			// Only the file's existence is checked: the clip gets the file name and no sound data,
			// while Unity loads the audio from the file.
			if (File.Exists(path))
				audioClip = new AudioClip { name = Path.GetFileName(path) };
			else
				error = "Couldn't open file ";
		}

		// Already done, so a coroutine that yields it goes straight on.
		object IEnumerator.Current { get { return null; } }
		bool IEnumerator.MoveNext() { return false; }
		void IEnumerator.Reset() {}
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawWireSphere(Vector3 center, float radius) {}
	}
}
