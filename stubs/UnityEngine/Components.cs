// Plain stand-in for the Unity engine, written here from what the game's scripts call:
// renderers, colliders, cameras, text meshes, sound and particles, and the assets they use.
// Sound and particles are devices: they print what they play.
using System;

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
	public enum TextAlignment { Left, Center, Right }
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public class Texture : Object
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Shader : Object
	{
		public static Shader Find(string name) => new Shader { name = name };
	}

	public class Material : Object
	{
		public Material() { name = "Default-Material"; }
		public Material(Shader shader) { name = shader?.name ?? string.Empty; }
		public Material(Material source) { name = source.name; mainTexture = source.mainTexture; color = source.color; }

		public Texture mainTexture { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public class Font : Object
	{
		public Font() : this("Font") { }
		public Font(string name) { this.name = name; material = new Material { name = name }; }

		public Material material { get; set; }
	}

	public class AudioClip : Object
	{
		/// <summary>A clip of that name (the sound card is a device: its samples are not kept).</summary>
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) => new AudioClip { name = name };
	}

	/// <summary>
	/// Draws its object. Its material is shared (with the prefab it was copied from) until the
	/// material property is read, which gives this renderer its own copy, as in Unity.
	/// </summary>
	public class Renderer : Component
	{
		Material materialValue;
		[NonSerialized] bool ownsMaterial;

		public bool enabled { get; set; } = true;

		public Material sharedMaterial { get => materialValue; set => materialValue = value; }

		public Material material
		{
			get
			{
				if (!ownsMaterial)
				{
					materialValue = materialValue is null ? new Material() : new Material(materialValue);
					ownsMaterial = true;
				}
				return materialValue;
			}
			set { materialValue = value; ownsMaterial = true; }
		}

		/// <summary>The object's box (position and scale), or for a TextMesh the box of its text.</summary>
		public Bounds bounds
		{
			get
			{
				TextMesh text = GetComponent<TextMesh>();
				if (text is not null) return text.TextBounds();
				Vector3 scale = transform.lossyScale;
				return new Bounds(transform.position, new Vector3(Math.Abs(scale.x), Math.Abs(scale.y), Math.Abs(scale.z)));
			}
		}

		internal Texture TextureShown => materialValue?.mainTexture;
	}

	public class MeshRenderer : Renderer { }

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	/// <summary>A box of the object's position and scale (world scale, with the parents' scale).</summary>
	public class BoxCollider : Collider { }

	/// <summary>
	/// An orthographic camera looking along +z. Screen points start at the bottom left; the camera's
	/// position is the centre of its viewport and orthographicSize is half the viewport's height in
	/// world units. A perspective camera is treated the same way.
	/// </summary>
	public class Camera : Behaviour
	{
		public bool orthographic { get; set; }
		public bool isOrthoGraphic { get => orthographic; set => orthographic = value; }
		public float orthographicSize { get; set; } = 5f;
		public float depth { get; set; }
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;

		/// <summary>The first enabled camera of an active object tagged MainCamera, or null.</summary>
		public static Camera main => Host.MainCamera();

		Rect PixelRect => new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height);
		float PixelsPerUnit => orthographicSize == 0f ? 1f : PixelRect.height / (2f * orthographicSize);

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Rect pixels = PixelRect;
			Vector3 eye = transform.position;
			float scale = PixelsPerUnit;
			return new Vector3(pixels.x + pixels.width / 2f + (position.x - eye.x) * scale,
				pixels.y + pixels.height / 2f + (position.y - eye.y) * scale, position.z - eye.z);
		}

		/// <summary>A ray along +z from the near plane through that screen point.</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			Rect pixels = PixelRect;
			Vector3 eye = transform.position;
			float scale = PixelsPerUnit;
			var origin = new Vector3(eye.x + (position.x - pixels.x - pixels.width / 2f) / scale,
				eye.y + (position.y - pixels.y - pixels.height / 2f) / scale, eye.z + nearClipPlane);
			return new Ray(origin, new Vector3(0f, 0f, 1f));
		}
	}

	/// <summary>Keeps its text and settings; Host.Screen lists the text while its renderer is on.</summary>
	public class TextMesh : Component
	{
		public string text { get; set; } = string.Empty;
		public Font font { get; set; }
		public int fontSize { get; set; }
		public float characterSize { get; set; } = 1f;
		public float lineSpacing { get; set; } = 1f;
		public float tabSize { get; set; } = 4f;
		public FontStyle fontStyle { get; set; }
		public TextAlignment alignment { get; set; }
		public TextAnchor anchor { get; set; }
		public Color color { get; set; } = Color.white;

		/// <summary>
		/// A line is fontSize (13 when 0) x characterSize / 10 world units high at scale 1, and a
		/// character half as wide; the box is placed by the anchor.
		/// </summary>
		internal Bounds TextBounds()
		{
			string[] lines = (text ?? string.Empty).Replace("\t", "    ").Split('\n');
			int longest = 0;
			foreach (string line in lines) longest = Math.Max(longest, line.Length);
			Vector3 scale = transform.lossyScale;
			float lineHeight = (fontSize > 0 ? fontSize : 13) * characterSize * 0.1f;
			float width = longest * lineHeight * 0.5f * Math.Abs(scale.x), height = lines.Length * lineHeight * Math.Abs(scale.y);
			int column = (int)anchor % 3, row = (int)anchor / 3;
			Vector3 center = transform.position + new Vector3((1 - column) * width / 2f, (row - 1) * height / 2f, 0f);
			return new Bounds(center, new Vector3(width, height, 0f));
		}
	}

	public class AudioSource : Behaviour
	{
		public void PlayOneShot(AudioClip clip) => Host.Log("PlayOneShot " + (clip is null ? "(no clip)" : clip.name));
	}

	public class ParticleSystem : Component
	{
		public void Play() => Host.Log("ParticleSystem.Play " + name + " at " + Host.Format(transform.position));
	}
}
