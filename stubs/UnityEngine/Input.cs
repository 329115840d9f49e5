// Stand-in for the Unity engine's Input: touches and keys that the host feeds (UnityEngine.StandIn.Host),
// each seen by the scripts for the frames the engine would report it. The mouse follows the first touch.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum KeyCode { None = 0, Escape = 27 }

	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static readonly Queue<Vector2> taps = new Queue<Vector2>();
		static readonly Queue<KeyCode> keys = new Queue<KeyCode>();
		static readonly List<Touch> touches = new List<Touch>();
		static Vector2? heldTouch;
		static KeyCode heldKey, downKey, upKey;

		public static int touchCount => touches.Count;
		public static Touch GetTouch(int index) => touches[index];
		public static Vector3 mousePosition { get; private set; }
		public static bool GetMouseButtonDown(int button) => button == 0 && touches.Count > 0 && touches[0].phase == TouchPhase.Began;
		public static bool GetMouseButtonUp(int button) => button == 0 && touches.Count > 0 && touches[0].phase == TouchPhase.Ended;
		public static bool GetKey(KeyCode key) => key != KeyCode.None && heldKey == key;
		public static bool GetKeyDown(KeyCode key) => key != KeyCode.None && downKey == key;
		public static bool GetKeyUp(KeyCode key) => key != KeyCode.None && upKey == key;

		internal static void Tap(Vector2 screenPosition) => taps.Enqueue(screenPosition);
		internal static void PressKey(KeyCode key) => keys.Enqueue(key);

		/// <summary>A tap begins in one frame and ends in the next; a key goes down in one frame and up in the next.</summary>
		internal static void BeginFrame()
		{
			touches.Clear();
			if (heldTouch != null)
			{
				touches.Add(new Touch { position = heldTouch.Value, phase = TouchPhase.Ended });
				heldTouch = null;
			}
			else if (taps.Count > 0)
			{
				heldTouch = taps.Dequeue();
				touches.Add(new Touch { position = heldTouch.Value, phase = TouchPhase.Began });
			}
			if (touches.Count > 0) mousePosition = touches[0].position;

			upKey = downKey = KeyCode.None;
			if (heldKey != KeyCode.None)
			{
				upKey = heldKey;
				heldKey = KeyCode.None;
			}
			else if (keys.Count > 0) heldKey = downKey = keys.Dequeue();
		}

		internal static void Reset()
		{
			taps.Clear();
			keys.Clear();
			touches.Clear();
			heldTouch = null;
			heldKey = downKey = upKey = KeyCode.None;
		}
	}
}
