// Stand-in for UnityEngine.GameObject: components, active state, tags and lookups by name or tag.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		[NonSerialized] internal readonly List<Component> components = new List<Component>();
		[NonSerialized] internal bool activeSelfValue = true;
		[NonSerialized] internal bool keptOnLoad;
		[NonSerialized] internal bool assetRoot;
		[NonSerialized] internal bool placeholder;

		public string tag { get; set; } = "Untagged";

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			var t = new RectTransform();
			t.go = this;
			components.Add(t);
			Engine.gameObjects.Add(this);
		}

		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (var type in components) AddComponent(type);
		}

		public Transform transform => (Transform)components[0];
		public GameObject gameObject => this;
		public bool activeSelf => activeSelfValue;
		internal bool isAsset => transform.root.gameObject.assetRoot;
		public bool activeInHierarchy => !destroyed && !isAsset && ActiveUpwards();

		bool ActiveUpwards()
		{
			for (var t = transform; t != null; t = t.parentTransform)
				if (!t.gameObject.activeSelfValue) return false;
			return true;
		}

		public void SetActive(bool value)
		{
			if (activeSelfValue == value) return;
			bool before = activeInHierarchy;
			activeSelfValue = value;
			if (before != activeInHierarchy) Engine.ActiveInHierarchyChanged(this, !before);
		}

		public bool CompareTag(string value) => tag == value;

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type) => Engine.AddComponent(this, type, true);

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c));
		public T[] GetComponents<T>() => components.OfType<T>().ToArray();

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var found = new List<T>();
			Collect(this, includeInactive, found);
			return found.ToArray();
		}

		static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
		{
			if (!includeInactive && !go.activeInHierarchy) return;
			found.AddRange(go.components.OfType<T>());
			foreach (var child in go.transform.AllChildren()) Collect(child.gameObject, includeInactive, found);
		}

		/// <summary>An active scene object by name, or by a path of names separated by '/'.</summary>
		public static GameObject Find(string name)
		{
			var path = name.Trim('/').Split('/');
			return Engine.SceneObjects().FirstOrDefault(go => go.activeInHierarchy && MatchesPath(go, path, name.StartsWith("/")));
		}

		static bool MatchesPath(GameObject go, string[] path, bool fromRoot)
		{
			var t = go.transform;
			for (int i = path.Length - 1; i >= 0; i--, t = t.parentTransform)
				if (t == null || t.gameObject.name != path[i]) return false;
			return !fromRoot || t == null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.SceneObjects().Where(go => go.activeInHierarchy && go.tag == tag).ToArray();
	}
}
