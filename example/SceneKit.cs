// What a scene file holds, made in code: objects with their components, the references between
// scripts that the scene sets, and the buttons' onClick targets. The engine stand-in already fills
// a script's engine-typed fields with blank placeholders; this fills the fields typed by the game's
// own scripts, as the scene would.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class SceneKit
{
	// The scripts that the scene holds once and that others point at (the scene's GameUI, its Fader, ...).
	static readonly List<Component> shared = new List<Component>();
	// Scripts that only a builder places; a reference to one that the scene lacks stays null.
	static readonly Type[] placedByBuilder = { typeof(GameCore), typeof(GameUI), typeof(LevelSelection), typeof(LevelBuilder), typeof(LevelPrefabs), typeof(LevelDot), typeof(Card), typeof(StartScreen) };

	/// <summary>The prefabs that scripts hold by field name (coinPrefab, AddCoinsLabelPrefab, ...).</summary>
	public static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>(StringComparer.OrdinalIgnoreCase);

	public static GameObject Obj(string name, Transform parent = null, bool active = true)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent, false);
		go.SetActive(active);
		return go;
	}

	/// <summary>A new object with this script; others in the scene that point at this type get it.</summary>
	public static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component
	{
		var c = Obj(name, parent, active).AddComponent<T>();
		shared.Add(c);
		return c;
	}

	/// <summary>A script already placed that others in the scene that point at its type get.</summary>
	public static T Share<T>(T c) where T : Component
	{
		shared.Add(c);
		return c;
	}

	public static T With<T>(this GameObject go) where T : Component => go.GetComponent<T>() ?? go.AddComponent<T>();

	/// <summary>The button's onClick calls this, as set in the scene.</summary>
	public static Button OnClick(this GameObject go, UnityEngine.Events.UnityAction action)
	{
		var b = go.With<Button>();
		b.onClick.AddListener(action);
		return b;
	}

	/// <summary>Blank art: sprites named after what they show.</summary>
	public static Sprite[] Sprites(string name, int count) => Enumerable.Range(1, count).Select(i => new Sprite { name = name + i }).ToArray();

	/// <summary>Ends a scene's build: every script's own-typed reference still null gets the shared
	/// object of its type, else an object of its own (a child named after the field); buttons get the
	/// method named after them (playButton, buttonPlay -> PlayButtonPressed).</summary>
	public static void Finish()
	{
		foreach (var c in shared.ToArray()) Wire(c, new List<Component> { c });
		shared.Clear();
	}

	static IEnumerable<FieldInfo> Fields(Type type)
	{
		for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))) yield return f;
	}

	static void Wire(Component c, List<Component> chain)
	{
		foreach (var f in Fields(c.GetType()))
		{
			var t = f.FieldType;
			if (typeof(MonoBehaviour).IsAssignableFrom(t) && t.Assembly == typeof(GameUI).Assembly && (f.GetValue(c) as Component) == null)
			{
				var found = shared.FirstOrDefault(t.IsInstanceOfType) ?? chain.LastOrDefault(t.IsInstanceOfType);
				if (found == null && !placedByBuilder.Contains(t))
				{
					bool hidden = t.Name.EndsWith("Popup") || t == typeof(CoinShop) || t == typeof(GameMenu) || t == typeof(Subscription) || t == typeof(PowerUpPanel);
					found = Obj(f.Name, c.transform, !hidden).AddComponent(t);
					found.gameObject.AddComponent<Image>();
					if (found is LevelImageSwitcher jockey) jockey.images = Sprites("jockey", DailyRewardHandler.maxPlayerLevel);
					Wire(found, new List<Component>(chain) { found });
				}
				if (found != null) f.SetValue(c, found);
			}
			else if (t == typeof(GameObject) && prefabs.TryGetValue(f.Name, out var prefab)) f.SetValue(c, prefab);
			else if (f.Name == "fader" && f.GetValue(c) is GameObject fader) fader.With<Image>();
			else if (t == typeof(Button) || t == typeof(GameObject))
			{
				var key = f.Name.TrimEnd('0', '1', '2', '3', '4', '5', '6', '7', '8', '9');
				key = key.EndsWith("Button") ? key.Substring(0, key.Length - 6) : key.StartsWith("button") ? key.Substring(6) : null;
				var method = key == null ? null : c.GetType().GetMethods().FirstOrDefault(m => m.GetParameters().Length == 0 && m.Name.Equals(key + "ButtonPressed", StringComparison.OrdinalIgnoreCase));
				var go = (f.GetValue(c) as GameObject) ?? (f.GetValue(c) as Component)?.gameObject;
				if (method != null && go != null) go.OnClick((UnityEngine.Events.UnityAction)Delegate.CreateDelegate(typeof(UnityEngine.Events.UnityAction), c, method));
			}
		}
	}
}
