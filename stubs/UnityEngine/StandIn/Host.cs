// Stand-in for the host side of the Unity engine (the player that runs the game on a phone): it steps
// frames, loads scenes through registered scene builders and feeds touches and keys. Not called by
// the game's scripts; the example and the tests drive the game through it.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.StandIn
{
	public static class Host
	{
		/// <summary>Seconds of game time a frame takes.</summary>
		const float frameTime = 1f / 30f;

		public static IReadOnlyList<Exception> exceptions => Engine.exceptions;
		public static IReadOnlyList<string> log => Debug.lines;
		/// <summary>Whether the engine log is also written to standard output.</summary>
		public static bool echoLog { get => Debug.echo; set => Debug.echo = value; }
		public static IReadOnlyList<string> openedURLs => Application.openedURLs;
		public static string playerPrefsFile => PlayerPrefs.FilePath;

		/// <summary>Registers the builder that creates a scene's objects, run when the scene is loaded.</summary>
		public static void RegisterScene(string name, Action build) => Engine.sceneBuilders[name] = build;

		/// <summary>Loads a scene at once, as the player does with the first scene.</summary>
		public static void LoadScene(string name) => Engine.LoadNow(name);

		/// <summary>Creates objects as a scene holds them: Awake and OnEnable run once the builder is done.</summary>
		public static void Build(Action build) => Engine.Build(build);

		/// <summary>A prefab: an object that is not in the scene and runs nothing, only instantiated.</summary>
		public static GameObject CreatePrefab(string name) => new GameObject(name) { assetRoot = true };

		public static void Step(int frames = 1)
		{
			for (int i = 0; i < frames; i++) Engine.Frame(frameTime);
		}

		public static void StepSeconds(float seconds) => Step(Math.Max(1, (int)Math.Ceiling(seconds / frameTime)));

		/// <summary>Steps frames until the condition holds; false when it did not within the time.</summary>
		public static bool StepUntil(Func<bool> condition, float maxSeconds = 60f)
		{
			for (float t = 0; t <= maxSeconds; t += frameTime)
			{
				if (condition()) return true;
				Step();
			}
			return condition();
		}

		/// <summary>A finger taps the screen at this point: it touches in the next frame and lifts in the one after.</summary>
		public static void Tap(Vector2 screenPosition) => Input.Tap(screenPosition);

		public static void PressKey(KeyCode key) => Input.PressKey(key);

		/// <summary>The user presses a button, as the event system would pass it on: only an active, interactable one.</summary>
		public static bool Click(Button button)
		{
			if (!button || !button.isActiveAndEnabled || !button.interactable) return false;
			Engine.Guard(() => button.onClick.Invoke());
			return true;
		}

		public static void SetInternetReachability(NetworkReachability reachability) => Application.internetReachability = reachability;

		/// <summary>The app goes to the background or comes back; the engine writes PlayerPrefs when it pauses.</summary>
		public static void Pause(bool paused)
		{
			Engine.SendToAll("OnApplicationPause", paused);
			if (paused) PlayerPrefs.Save();
		}

		/// <summary>The app is closed: PlayerPrefs are written, as the engine does on quit.</summary>
		public static void Quit() => PlayerPrefs.Save();

		/// <summary>A new start of the app: every object, call and input is dropped and PlayerPrefs are read again from the file.</summary>
		public static void Reset()
		{
			Engine.Reset();
			PlayerPrefs.Reload();
		}
	}

	/// <summary>Where the SDK stand-ins run their answers through the frame loop: one object that lives across scenes.</summary>
	internal class SdkLoop : MonoBehaviour
	{
		private static SdkLoop instance;

		internal static void Run(IEnumerator steps)
		{
			if (instance == null)
			{
				GameObject host = new GameObject("SdkLoop");
				DontDestroyOnLoad(host);
				instance = host.AddComponent<SdkLoop>();
			}
			instance.StartCoroutine(steps);
		}
	}
}
