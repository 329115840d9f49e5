// Stand-in for the Unity engine's rendering types: sprites, textures, materials, renderers and
// cameras keep their state and draw nothing. Camera maps world to screen one to one.
using System.Linq;

namespace UnityEngine
{
	public class Sprite : Object
	{
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { name = texture.name };
	}

	public class Texture : Object { }

	public class Texture2D : Texture
	{
		public int width => 0;
		public int height => 0;
	}

	public class Material : Object
	{
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		[System.NonSerialized] Material instance;

		/// <summary>As in the engine, the renderer's own copy of its material.</summary>
		public Material material
		{
			get => instance ?? (instance = new Material { name = "material" });
			set => instance = value;
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;

		/// <summary>The first enabled camera tagged MainCamera.</summary>
		public static Camera main => Engine.FindObjects(typeof(Camera)).Cast<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.CompareTag("MainCamera"));

		public Vector3 WorldToScreenPoint(Vector3 position) => position;
		public Vector3 ScreenToWorldPoint(Vector3 position) => position;
		public Vector3 WorldToViewportPoint(Vector3 position) => new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
	}

	public class Canvas : Behaviour
	{
		public Camera worldCamera;
	}

	public class RectOffset
	{
		public int left, right, top, bottom;
	}
}
