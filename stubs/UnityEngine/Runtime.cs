// Stand-in for the rest of the Unity API the game's scripts call: time, input, screen, GUI,
// audio, resources, application, logging, meshes and renderers, and a WWW that stands in for the
// vendor's servers, which can't be had, and so refuses every request without touching the
// network. Written from the callers and Unity's public documentation, not from Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get { return Engine.FrameTime; } }
	}

	public enum KeyCode
	{
		None, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Space, Escape, Return, LeftShift, RightShift, Mouse0, Mouse1
	}

	public static class Input
	{
		static HashSet<KeyCode> held = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();
		static float mouseX;

		// The host sets, before each frame, the keys held and the mouse's horizontal movement.
		public static void SetFrame(IEnumerable<KeyCode> keys, float mouseMoveX)
		{
			before = held;
			held = new HashSet<KeyCode>(keys);
			mouseX = mouseMoveX;
		}

		static KeyCode Parse(string name) { return (KeyCode)Enum.Parse(typeof(KeyCode), name, true); }

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return held.Contains(key) && !before.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return !held.Contains(key) && before.Contains(key); }
		public static bool GetKeyDown(string name) { return GetKeyDown(Parse(name)); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static float GetAxis(string axis) { return axis == "Mouse X" ? mouseX : 0; }
	}

	public static class Screen
	{
		public static int width { get { return 1024; } }
		public static int height { get { return 768; } }
		public static bool lockCursor;
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class GUISkin : Object { }

	public static class GUI
	{
		// What the last frame's OnGUI passes drew, as "Kind: text" (kind and text or texture name).
		public static List<string> Shown { get; private set; }
		// Where each of those was drawn, in the same order.
		public static List<Rect> Places { get; private set; }
		// Texts of the buttons the host clicks in the next frame, and text it types there.
		public static readonly HashSet<string> Clicks = new HashSet<string>();
		public static string Typed;

		static List<string> drawn = new List<string>();
		static List<Rect> places = new List<Rect>();
		public static Color color;
		public static int depth;
		public static GUISkin skin;

		static GUI() { Shown = new List<string>(); Places = new List<Rect>(); }

		internal static void BeginFrame() { drawn = new List<string>(); places = new List<Rect>(); }
		internal static void BeginBehaviour() { color = Color.white; depth = 0; skin = null; }
		internal static void EndFrame()
		{
			Shown = drawn;
			Places = places;
			Clicks.Clear();
			Typed = null;
		}

		// Only what can be seen is recorded: nothing drawn fully transparent.
		static void Draw(string kind, string text, Rect position)
		{
			if (color.a <= 0) return;
			drawn.Add(kind + ": " + text);
			places.Add(position);
		}

		public static void Box(Rect position, string text) { Draw("Box", text, position); }
		public static void Label(Rect position, string text) { Draw("Label", text, position); }
		public static void DrawTexture(Rect position, Texture image) { Draw("Texture", image == null ? "none" : image.name, position); }

		public static string TextArea(Rect position, string text)
		{
			if (Typed != null) text = Typed;
			Draw("TextArea", text, position);
			return text;
		}

		public static bool Button(Rect position, string text)
		{
			Draw("Button", text, position);
			return Clicks.Contains(text);
		}
	}

	public class AudioClip : Object
	{
		public float length;
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool mute;
		double endTime = -1;

		public bool isPlaying { get { return clip != null && Engine.time < endTime; } }

		// A sound that starts audibly is reported.
		public void Play()
		{
			if (clip == null) return;
			endTime = Engine.time + clip.length;
			if (!mute && volume > 0) Engine.Tell("sound " + clip.name);
		}

		public void Stop() { endTime = -1; }

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
			if (clip != null) Engine.Tell("sound " + clip.name);
		}
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();

		// The host registers what a path loads; a GameObject registered is a prefab, not in the scene.
		public static void Register(string path, Object asset)
		{
			registered[path] = asset;
			GameObject g = asset as GameObject;
			if (g != null) foreach (GameObject part in g.Tree()) Engine.scene.Remove(part);
		}

		public static Object Load(string path)
		{
			Object found;
			return registered.TryGetValue(path, out found) ? found : null;
		}
	}

	public static class Application
	{
		public static int loadedLevel { get { return Engine.loadedLevel; } }
		// The scene is replaced at the end of the frame.
		public static void LoadLevel(int index) { Engine.pendingLevel = index; }
		public static void Quit() { Engine.quit = true; Engine.Tell("quit"); }
		public static void OpenURL(string url) { Engine.Tell("open " + url); }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Tell("log " + message); }
	}

	public class WWW
	{
		public WWW(string url) { }
		public bool isDone { get { return true; } }
		public string error { get { return "refused: the vendor's servers can't be had"; } }
		public string text { get { return null; } }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class Mesh : Object
	{
		Vector3[] normalArray = new Vector3[0];
		readonly List<int[]> subMeshes = new List<int[]>();

		public Vector3[] normals { get { return (Vector3[])normalArray.Clone(); } set { normalArray = (Vector3[])value.Clone(); } }
		public int subMeshCount { get { return subMeshes.Count; } }
		public int[] GetTriangles(int submesh) { return (int[])subMeshes[submesh].Clone(); }

		public void SetTriangles(int[] triangles, int submesh)
		{
			while (subMeshes.Count <= submesh) subMeshes.Add(new int[0]);
			subMeshes[submesh] = (int[])triangles.Clone();
		}
	}
}
