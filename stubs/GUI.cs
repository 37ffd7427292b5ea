// Stand-in for the game engine's immediate-mode GUI, input and textures: only what src/ calls.
// The repaint pass records each control drawn, with its text or texture, style and screen rect.
using System;
using System.Buffers.Binary;
using System.IO;
using System.IO.Compression;
using System.IO.Hashing;
using System.Text;

namespace UnityEngine
{
	public enum EventType { MouseDown, MouseUp, Repaint, Used }

	public class Event
	{
		public static Event current;
		public EventType type;
		public int clickCount;
		public bool isMouse => type == EventType.MouseDown || type == EventType.MouseUp;
	}

	public enum KeyCode { Escape }

	public struct Touch
	{
		public Vector2 position, deltaPosition;
	}

	public static class Input
	{
		public static Vector3 mousePosition => Engine.mouse;
		/// <summary>
		/// The button number is ignored and every button reads the one simulated state, unlike
		/// Unity, which tracks each button separately.
		/// </summary>
		public static bool GetMouseButton(int button) => Engine.held;
		public static bool GetMouseButtonDown(int button) => Engine.down;
		public static bool GetMouseButtonUp(int button) => Engine.up;
		public static float GetAxis(string axis) => (axis == "Mouse X" ? Engine.mouseMove.x : Engine.mouseMove.y) * 0.1f;
		public static int touchCount => Engine.touches.Length;
		public static Touch GetTouch(int index) => Engine.touches[index];
		/// <summary>
		/// Ignores the key asked for and reports only the escape flag, unlike Unity, which checks
		/// the given key.
		/// </summary>
		public static bool GetKey(KeyCode key) => Engine.escape;
	}

	public static class GUI
	{
		public delegate void WindowFunction(int id);
		public static GUISkin skin;
		public static int depth;
		public static Matrix4x4 matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(1, 1, 1));
		static Vector2 window;

		// Scales a canvas rect, relative to the window being drawn, to screen pixels from the top left.
		static Rect Place(Rect r, string kind, string content, string style)
		{
			var a = matrix.MultiplyPoint(new Vector3(window.x + r.x, window.y + r.y, 0));
			var b = matrix.MultiplyPoint(new Vector3(window.x + r.x + r.width, window.y + r.y + r.height, 0));
			var s = new Rect(a.x, a.y, b.x - a.x, b.y - a.y);
			if (Event.current.type == EventType.Repaint)
				Engine.Drawn.Add($"{kind}[{style}] ({s.x:0},{s.y:0} {s.width:0}x{s.height:0}) {content}");
			return s;
		}

		public static bool Button(Rect r, Texture image, string style = "button") => Button(r, image?.name, style);
		public static bool Button(Rect r, string text, string style = "button")
		{
			var s = Place(r, "Button", text, style);
			if (Event.current.type != EventType.MouseUp || !s.Contains(new Vector2(Engine.mouse.x, Screen.height - Engine.mouse.y))) return false;
			Event.current.type = EventType.Used;
			return true;
		}
		public static void Label(Rect r, string text, string style = "label") => Place(r, "Label", text, style);
		public static void Box(Rect r, Texture image, string style = "box") => Place(r, "Box", image?.name, style);
		public static void Box(Rect r, string text, string style = "box") => Place(r, "Box", text, style);
		public static void DrawTexture(Rect r, Texture image) => Place(r, "Texture", image?.name, "");
		public static Rect Window(int id, Rect r, WindowFunction func, string title)
		{
			Place(r, "Window", title, "window");
			var outer = window;
			window = new Vector2(outer.x + r.x, outer.y + r.y);
			func(id);
			window = outer;
			return r;
		}
	}

	public class Texture : Object { }

	public enum TextureFormat { RGB24 }

	// Pixels from the bottom left, as on the screen.
	public class Texture2D : Texture
	{
		public readonly int width, height;
		readonly Color32[] pixels;
		/// <summary>
		/// Format and mipmap are ignored and pixels are always held as Color32, unlike Unity, which
		/// honours the format.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
			pixels = new Color32[width * height];
		}

		// Copies the screen's pixels in the source rect to (destX, destY), clipped to both.
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
		{
			for (int j = 0; j < (int)source.height; j++)
				for (int i = 0; i < (int)source.width; i++)
				{
					int sx = (int)source.x + i, sy = (int)source.y + j, dx = destX + i, dy = destY + j;
					if (sx >= 0 && sy >= 0 && sx < Screen.width && sy < Screen.height && dx < width && dy < height)
						pixels[dy * width + dx] = Engine.pixels[sy * Screen.width + sx];
				}
		}

		public Color32[] GetPixels32() => (Color32[])pixels.Clone();

		public byte[] EncodeToPNG()
		{
			var data = new MemoryStream();
			using (var z = new ZLibStream(data, CompressionLevel.Fastest, true))
				for (int y = height - 1; y >= 0; y--)
				{
					var row = new byte[1 + 3 * width];
					for (int x = 0; x < width; x++)
					{
						var p = pixels[y * width + x];
						(row[1 + 3 * x], row[2 + 3 * x], row[3 + 3 * x]) = (p.r, p.g, p.b);
					}
					z.Write(row);
				}
			var header = new byte[13];
			BinaryPrimitives.WriteInt32BigEndian(header, width);
			BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), height);
			(header[8], header[9]) = (8, 2);
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			Chunk(png, "IHDR", header);
			Chunk(png, "IDAT", data.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void Chunk(Stream png, string type, byte[] data)
		{
			var body = new byte[4 + data.Length];
			Encoding.ASCII.GetBytes(type).CopyTo(body, 0);
			data.CopyTo(body, 4);
			var number = new byte[4];
			BinaryPrimitives.WriteInt32BigEndian(number, data.Length);
			png.Write(number);
			png.Write(body);
			BinaryPrimitives.WriteUInt32BigEndian(number, Crc32.HashToUInt32(body));
			png.Write(number);
		}
	}
}
