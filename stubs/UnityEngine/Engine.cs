// Stand-in for the Unity engine's player loop and object bookkeeping: the lifecycle calls, coroutines,
// deferred destroys, scene loading through registered scene builders, Instantiate's deep copy
// and the filling of a script's serialized fields as a scene would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		internal static readonly List<GameObject> gameObjects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<(Object obj, float at)> destroys = new List<(Object, float)>();
		internal static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
		internal static readonly List<string> sceneOrder = new List<string>();
		internal static string activeScene = "";
		static string pendingScene;
		static AsyncOperation pendingOperation;
		static int building;
		internal static readonly List<Exception> exceptions = new List<Exception>();
		static readonly Assembly engineAssembly = typeof(Engine).Assembly;

		internal static bool IsEngineType(Type t) => t.Assembly == engineAssembly;

		internal static IEnumerable<GameObject> SceneObjects() => gameObjects.ToArray().Where(go => !go.destroyed && !go.placeholder && !go.isAsset);

		internal static IEnumerable<Object> FindObjects(Type type) =>
			SceneObjects().Where(go => go.activeInHierarchy).SelectMany(go => type == typeof(GameObject) ? new Object[] { go } : go.components.Where(type.IsInstanceOfType).Cast<Object>());

		// ---- lifecycle ----

		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

		internal static MethodInfo FindMethod(Type type, string name, int parameters = 0)
		{
			if (methods.TryGetValue((type, name, parameters), out var found)) return found;
			for (var t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
			return methods[(type, name, parameters)] = found;
		}

		internal static void Send(MonoBehaviour b, string name, params object[] args)
		{
			var m = FindMethod(b.GetType(), name, args.Length);
			if (m == null) return;
			Guard(() =>
			{
				var result = m.Invoke(b, args.Length == 0 ? null : args);
				if (name == "Start" && result is IEnumerator routine) b.StartCoroutine(routine);
			});
		}

		internal static void Guard(Action action)
		{
			try { action(); }
			catch (TargetInvocationException e) { Report(e.InnerException); }
			catch (Exception e) { Report(e); }
		}

		static void Report(Exception e)
		{
			exceptions.Add(e);
			Debug.LogException(e);
		}

		static void Wake(MonoBehaviour b)
		{
			if (building > 0 || b.destroyed || !b.gameObject.activeInHierarchy) return;
			if (!b.awoken)
			{
				b.awoken = true;
				Send(b, "Awake");
			}
			if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Send(b, "OnEnable");
		}

		internal static Component AddComponent(GameObject go, Type type, bool fill)
		{
			if (typeof(Transform).IsAssignableFrom(type)) return go.transform;
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var t in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
					if (t != null && go.GetComponent(t) == null) AddComponent(go, t, fill);
			var c = (Component)Activator.CreateInstance(type, true);
			c.go = go;
			go.components.Add(c);
			if (fill && !IsEngineType(type)) SceneData.Fill(c, type, go, 0);
			if (c is MonoBehaviour b)
			{
				behaviours.Add(b);
				Wake(b);
			}
			return c;
		}

		internal static void ActiveInHierarchyChanged(GameObject go, bool nowActive)
		{
			if (building > 0) return;
			foreach (var b in go.GetComponentsInChildren<MonoBehaviour>(true))
			{
				bool flipped = true;
				for (var t = b.transform; t != go.transform && flipped; t = t.parentTransform) flipped = t.gameObject.activeSelf;
				if (!flipped) continue;
				if (nowActive) Wake(b);
				else
				{
					if (b.awoken && b.enabled) Send(b, "OnDisable");
					StopCoroutines(b, c => true);
				}
			}
		}

		internal static void EnabledChanged(MonoBehaviour b)
		{
			if (building > 0 || !b.gameObject.activeInHierarchy) return;
			if (b.enabled) Wake(b);
			else if (b.awoken) Send(b, "OnDisable");
		}

		/// <summary>Runs a builder that creates objects as a scene would; Awake and OnEnable follow once all exist.</summary>
		internal static void Build(Action build)
		{
			building++;
			try { build(); }
			finally { building--; }
			if (building == 0)
				foreach (var b in behaviours.ToArray())
					if (!b.awoken) Wake(b);
		}

		// ---- the frame ----

		internal static void Frame(float dt)
		{
			Time.Advance(dt);
			Input.BeginFrame();
			foreach (var b in behaviours.ToArray())
				if (!b.started && b.awoken && b.isActiveAndEnabled && !b.destroyed)
				{
					b.started = true;
					Send(b, "Start");
				}
			Each("Update");
			RunCoroutines(false);
			Each("LateUpdate");
			Each("OnGUI");
			RunCoroutines(true);
			foreach (var d in destroys.Where(d => d.at <= Time.time).ToArray())
			{
				destroys.Remove(d);
				DestroyNow(d.obj);
			}
			if (pendingScene != null)
			{
				var name = pendingScene;
				var op = pendingOperation;
				pendingScene = null;
				pendingOperation = null;
				LoadNow(name);
				if (op != null) op.isDone = true;
			}
		}

		static void Each(string message)
		{
			foreach (var b in behaviours.ToArray())
				if (b.started && !b.destroyed && b.isActiveAndEnabled) Send(b, message);
		}

		internal static void SendToAll(string message, params object[] args)
		{
			foreach (var b in behaviours.ToArray())
				if (b.awoken && !b.destroyed && b.isActiveAndEnabled) Send(b, message, args);
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var c = new Coroutine { owner = owner, routine = routine };
			c.stack.Push(routine);
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		static void Advance(Coroutine c)
		{
			while (!c.done)
			{
				var top = c.stack.Peek();
				bool moved = false;
				Guard(() => moved = top.MoveNext());
				if (!moved)
				{
					c.stack.Pop();
					if (c.stack.Count == 0) c.done = true;
					continue;
				}
				if (top.Current is IEnumerator nested)
				{
					c.stack.Push(nested);
					continue;
				}
				c.waiting = top.Current;
				c.waitFrame = Time.frameCount;
				if (c.waiting is WaitForSeconds w) c.until = Time.time + w.seconds;
				return;
			}
			coroutines.Remove(c);
		}

		static bool Ready(Coroutine c, bool endOfFrame)
		{
			switch (c.waiting)
			{
				case WaitForEndOfFrame _: return endOfFrame;
				case Coroutine other: return other.done;
				case AsyncOperation op: return op.isDone;
				case CustomYieldInstruction y: return !y.keepWaiting;
			}
			if (endOfFrame || Time.frameCount <= c.waitFrame) return false;
			switch (c.waiting)
			{
				case WaitForSeconds _: return Time.time >= c.until;
				default: return true;
			}
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (var c in coroutines.ToArray())
			{
				if (c.done) continue;
				if (c.owner.destroyed) { c.done = true; coroutines.Remove(c); continue; }
				if (Ready(c, endOfFrame)) Advance(c);
			}
		}

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			foreach (var c in coroutines.ToArray())
				if (c.owner == (object)owner && which(c))
				{
					c.done = true;
					coroutines.Remove(c);
				}
		}

		// ---- destroy ----

		internal static void ScheduleDestroy(Object obj, float t) => destroys.Add((obj, Time.time + t));

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			switch (obj)
			{
				case GameObject go: DestroyTree(go); break;
				case Transform _: Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead."); break;
				case Component c:
					if (c is MonoBehaviour b) Retire(b, c.gameObject.activeInHierarchy);
					c.destroyed = true;
					c.gameObject.components.Remove(c);
					break;
				default: obj.destroyed = true; break;
			}
		}

		static void Retire(MonoBehaviour b, bool active)
		{
			if (active && b.awoken && b.enabled) Send(b, "OnDisable");
			if (b.awoken) Send(b, "OnDestroy");
			StopCoroutines(b, c => true);
			behaviours.Remove(b);
		}

		static void DestroyTree(GameObject go)
		{
			var all = new List<GameObject>();
			void Walk(GameObject g) { all.Add(g); foreach (var t in g.transform.AllChildren()) Walk(t.gameObject); }
			Walk(go);
			var active = all.ToDictionary(g => g, g => g.activeInHierarchy);
			foreach (var g in all)
				foreach (var b in g.components.OfType<MonoBehaviour>().ToArray())
					Retire(b, active[g]);
			foreach (var g in all)
			{
				foreach (var c in g.components) c.destroyed = true;
				g.destroyed = true;
				gameObjects.Remove(g);
			}
			go.transform.Attach(null, false);
		}

		// ---- scenes ----

		internal static void RequestLoad(string name, AsyncOperation op)
		{
			pendingScene = name;
			pendingOperation = op;
		}

		internal static void LoadNow(string name)
		{
			if (!sceneBuilders.TryGetValue(name, out var build))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (var go in gameObjects.ToArray())
				if (!go.destroyed && go.transform.parentTransform == null && !go.keptOnLoad && !go.assetRoot)
					DestroyTree(go);
			destroys.RemoveAll(d => d.obj.destroyed);
			activeScene = name;
			Debug.Log("Scene loaded: " + name);
			Build(build);
		}

		internal static void Reset()
		{
			foreach (var go in gameObjects.ToArray())
			{
				foreach (var c in go.components) c.destroyed = true;
				go.destroyed = true;
			}
			gameObjects.Clear();
			behaviours.Clear();
			coroutines.Clear();
			destroys.Clear();
			exceptions.Clear();
			pendingScene = null;
			pendingOperation = null;
			activeScene = "";
			Debug.lines.Clear();
			Application.openedURLs.Clear();
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			Social.Active = new SocialPlatforms.Local();
			Time.Reset();
			Input.Reset();
		}

		// ---- Instantiate ----

		internal static T Instantiate<T>(T original, Transform parent, bool worldSpace, (Vector3 position, Quaternion rotation)? pose) where T : Object
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			var source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
			{
				var asset = (T)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, asset, new Dictionary<Object, Object>());
				asset.name = original.name + "(Clone)";
				return asset;
			}
			var map = new Dictionary<Object, Object>();
			var copy = CloneTree(source, map);
			copy.name = source.name + "(Clone)";
			foreach (var pair in map.ToArray())
				if (pair.Key is Component c && !(c is Transform)) CopyFields(pair.Key, pair.Value, map);
			if (parent != null) copy.transform.SetParent(parent, worldSpace);
			else if (pose == null)
			{
				copy.transform.localPosition = source.transform.position;
				copy.transform.localRotation = source.transform.rotation;
			}
			if (pose != null)
			{
				copy.transform.position = pose.Value.position;
				copy.transform.rotation = pose.Value.rotation;
			}
			if (building == 0)
				foreach (var b in copy.GetComponentsInChildren<MonoBehaviour>(true)) Wake(b);
			return (T)map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name) { tag = src.tag };
			go.activeSelfValue = src.activeSelfValue;
			go.placeholder = src.placeholder;
			go.transform.CopyLocal(src.transform);
			map[src] = go;
			map[src.transform] = go.transform;
			foreach (var comp in src.components.Skip(1))
			{
				var c = (Component)Activator.CreateInstance(comp.GetType(), true);
				c.go = go;
				go.components.Add(c);
				map[comp] = c;
				if (c is MonoBehaviour b) behaviours.Add(b);
			}
			foreach (var child in src.transform.children) CloneTree(child.gameObject, map).transform.Attach(go.transform, false);
			foreach (var child in src.transform.placeholders) CloneTree(child.gameObject, map).transform.Attach(go.transform, true);
			return go;
		}

		static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
		{
			for (var t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (IsEngineType(t) ? !f.IsNotSerialized : SceneData.IsSerialized(f))
						f.SetValue(dst, CopyValue(f.GetValue(src), map));
		}

		static object CopyValue(object v, Dictionary<Object, Object> map)
		{
			switch (v)
			{
				case null: return null;
				case Object o: return map.TryGetValue(o, out var mapped) ? mapped : o;
				case string _: return v;
				case Events.UnityEventBase e: return e.CopyFor(o => (Object)CopyValue(o, map));
				case Array a:
					var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
					for (int i = 0; i < a.Length; i++) arr.SetValue(CopyValue(a.GetValue(i), map), i);
					return arr;
				case IList list when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
					var copy = (IList)Activator.CreateInstance(v.GetType());
					foreach (var item in list) copy.Add(CopyValue(item, map));
					return copy;
			}
			var type = v.GetType();
			if (type.IsValueType || !SceneData.IsSerializableClass(type)) return v;
			var data = Activator.CreateInstance(type, true);
			CopyFields(v, data, map);
			return data;
		}
	}

	/// <summary>What the engine does when it loads a script from a scene: it fills each serialized field
	/// still null (arrays and lists empty, strings empty, [Serializable] classes created, engine-typed
	/// references a blank placeholder named after the field). The project's own types stay null.</summary>
	internal static class SceneData
	{
		internal static bool IsSerialized(FieldInfo f) =>
			!f.IsStatic && !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false));

		internal static bool IsSerializableClass(Type t) =>
			t.IsClass && !t.IsAbstract && t.IsSerializable && !typeof(Object).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly
			&& !typeof(Delegate).IsAssignableFrom(t) && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;

		internal static void Fill(object target, Type type, GameObject owner, int depth)
		{
			for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!IsSerialized(f) || f.GetValue(target) != null) continue;
					var ft = f.FieldType;
					object value = null;
					if (ft == typeof(string)) value = "";
					else if (ft.IsArray && ft.GetArrayRank() == 1) value = Array.CreateInstance(ft.GetElementType(), 0);
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) value = Activator.CreateInstance(ft);
					else if (typeof(Object).IsAssignableFrom(ft)) { if (Engine.IsEngineType(ft)) value = Placeholder(ft, f.Name, owner); }
					else if (depth < 5 && IsSerializableClass(ft))
					{
						value = Activator.CreateInstance(ft, true);
						Fill(value, ft, owner, depth + 1);
					}
					if (value != null) f.SetValue(target, value);
				}
		}

		static object Placeholder(Type type, string name, GameObject owner)
		{
			if (type.IsAbstract) return null;
			if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				var go = new GameObject(name) { placeholder = true };
				go.transform.Attach(owner.transform, true);
				if (type == typeof(GameObject)) return go;
				return Engine.AddComponent(go, type, false);
			}
			var asset = (Object)Activator.CreateInstance(type, true);
			asset.name = name;
			return asset;
		}
	}
}
