// Stand-in for iTween: move, scale and rotate tweens (to, from, by) on a GameObject's transform and
// fades of its renderers' material alpha (the object and its children), run through the frame loop
// on Time.deltaTime as a component of the tweened object. A tween waits its delay, eases with the
// named ease type and ends on its target value; a new tween of the same kind replaces a running one;
// From tweens set the given values at once and tween back to the values before the call.
// iTween's defaults: time 1, delay 0, easeType easeOutExpo, islocal false.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	private enum Kind { Move, Scale, Rotate, Fade }

	private Kind kind;
	private bool by;
	private Dictionary<string, object> args;
	private float delay;
	private float time;
	private float elapsed;
	private string easeType;
	private bool local;
	private bool begun;
	private bool finished;
	private Vector3 from;
	private Vector3 to;
	private bool fixedEnd;
	private Material[] materials;
	private float[] fromAlphas;
	private float[] toAlphas;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, Kind.Move, args, false, false); }
	public static void MoveFrom(GameObject target, Hashtable args) { Launch(target, Kind.Move, args, false, true); }
	public static void MoveBy(GameObject target, Hashtable args) { Launch(target, Kind.Move, args, true, false); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, Kind.Scale, args, false, false); }
	public static void ScaleFrom(GameObject target, Hashtable args) { Launch(target, Kind.Scale, args, false, true); }
	public static void ScaleBy(GameObject target, Hashtable args) { Launch(target, Kind.Scale, args, true, false); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, Kind.Rotate, args, false, false); }
	public static void RotateFrom(GameObject target, Hashtable args) { Launch(target, Kind.Rotate, args, false, true); }
	public static void RotateBy(GameObject target, Hashtable args) { Launch(target, Kind.Rotate, args, true, false); }
	public static void FadeTo(GameObject target, Hashtable args) { Launch(target, Kind.Fade, args, false, false); }
	public static void FadeFrom(GameObject target, Hashtable args) { Launch(target, Kind.Fade, args, false, true); }

	public static void Stop(GameObject target)
	{
		foreach (iTween tween in target.gameObject.GetComponents<iTween>())
		{
			tween.finished = true;
			Destroy(tween);
		}
	}

	public static void Stop(GameObject target, bool includechildren)
	{
		Stop(target);
		if (includechildren)
		{
			foreach (Transform child in target.transform)
				Stop(child.gameObject, true);
		}
	}

	private static void Launch(GameObject target, Kind kind, Hashtable hash, bool by, bool fromValues)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.by = by;
		tween.args = new Dictionary<string, object>();
		foreach (DictionaryEntry entry in hash)
			tween.args[entry.Key.ToString().ToLowerInvariant()] = entry.Value;
		tween.time = tween.Number("time", 1f);
		tween.delay = tween.Number("delay", 0f);
		object ease;
		tween.easeType = tween.args.TryGetValue("easetype", out ease) && ease != null ? ease.ToString() : "easeOutExpo";
		tween.local = tween.args.ContainsKey("islocal") && (bool)tween.args["islocal"];
		if (fromValues)
		{
			// Set the given values now; the tween goes back to the values before the call.
			tween.fixedEnd = true;
			if (kind == Kind.Fade)
			{
				tween.materials = Materials(target);
				tween.toAlphas = Alphas(tween.materials);
				foreach (Material material in tween.materials)
					SetAlpha(material, tween.Number("alpha", 0f));
			}
			else
			{
				tween.to = tween.Read();
				tween.Write(tween.Target(tween.to));
			}
		}
	}

	private void Update()
	{
		if (finished)
			return;
		if (!begun)
		{
			delay -= Time.deltaTime;
			if (delay > 0)
				return;
			Begin();
		}
		elapsed += Time.deltaTime;
		if (time <= 0 || elapsed >= time)
		{
			Apply(1f, true);
			finished = true;
			Destroy(this);
			return;
		}
		Apply(Ease(easeType, elapsed / time), false);
	}

	private void Begin()
	{
		begun = true;
		foreach (iTween other in gameObject.GetComponents<iTween>())
		{
			if (other != this && other.kind == kind && other.begun && !other.finished)
			{
				other.finished = true;
				Destroy(other);
			}
		}
		if (kind == Kind.Fade)
		{
			if (!fixedEnd)
			{
				materials = Materials(gameObject);
				toAlphas = new float[materials.Length];
				for (int i = 0; i < toAlphas.Length; i++)
					toAlphas[i] = Number("alpha", 0f);
			}
			fromAlphas = Alphas(materials);
		}
		else
		{
			from = Read();
			if (!fixedEnd)
				to = Target(from);
		}
	}

	private void Apply(float p, bool end)
	{
		if (kind == Kind.Fade)
		{
			for (int i = 0; i < materials.Length; i++)
				SetAlpha(materials[i], end ? toAlphas[i] : fromAlphas[i] + (toAlphas[i] - fromAlphas[i]) * p);
		}
		else if (end)
			Write(to);
		else if (kind == Kind.Rotate && !by)
			Write(new Vector3(Angle(from.x, to.x, p), Angle(from.y, to.y, p), Angle(from.z, to.z, p)));
		else
			Write(from + (to - from) * p);
	}

	/// <summary>The target for the current values: given values replace them (to), add to them
	/// (move by; rotate by in whole turns) or multiply them (scale by).</summary>
	private Vector3 Target(Vector3 current)
	{
		float identity = kind == Kind.Scale ? 1f : 0f;
		Vector3 given = new Vector3(Number("x", by ? identity : current.x), Number("y", by ? identity : current.y), Number("z", by ? identity : current.z));
		if (!by)
			return given;
		if (kind == Kind.Scale)
			return Vector3.Scale(current, given);
		return current + (kind == Kind.Rotate ? given * 360f : given);
	}

	private Vector3 Read()
	{
		switch (kind)
		{
			case Kind.Move: return local ? transform.localPosition : transform.position;
			case Kind.Scale: return transform.localScale;
			default: return local ? transform.localEulerAngles : transform.eulerAngles;
		}
	}

	private void Write(Vector3 value)
	{
		switch (kind)
		{
			case Kind.Move:
				if (local) transform.localPosition = value; else transform.position = value;
				break;
			case Kind.Scale:
				transform.localScale = value;
				break;
			default:
				if (local) transform.localEulerAngles = value; else transform.eulerAngles = value;
				break;
		}
	}

	private float Number(string key, float fallback)
	{
		object value;
		return args.TryGetValue(key, out value) ? Convert.ToSingle(value) : fallback;
	}

	private static Material[] Materials(GameObject target)
	{
		List<Material> found = new List<Material>();
		foreach (Renderer renderer in target.GetComponentsInChildren<Renderer>(true))
			found.Add(renderer.material);
		return found.ToArray();
	}

	private static float[] Alphas(Material[] materials)
	{
		float[] alphas = new float[materials.Length];
		for (int i = 0; i < alphas.Length; i++)
			alphas[i] = materials[i].color.a;
		return alphas;
	}

	private static void SetAlpha(Material material, float alpha)
	{
		Color color = material.color;
		color.a = alpha;
		material.color = color;
	}

	/// <summary>From one angle towards another the short way round.</summary>
	private static float Angle(float from, float to, float p)
	{
		float difference = ((to - from) % 360f + 540f) % 360f - 180f;
		return from + difference * p;
	}

	private static float Ease(string type, float t)
	{
		if (type == "spring")
			return (MathF.Sin(t * MathF.PI * (0.2f + 2.5f * t * t * t)) * MathF.Pow(1f - t, 2.2f) + t) * (1f + 1.2f * (1f - t));
		if (type.StartsWith("easeInOut"))
		{
			string curve = type.Substring(9);
			return t < 0.5f ? EaseIn(curve, 2f * t) / 2f : 1f - EaseIn(curve, 2f - 2f * t) / 2f;
		}
		if (type.StartsWith("easeIn"))
			return EaseIn(type.Substring(6), t);
		if (type.StartsWith("easeOut"))
			return 1f - EaseIn(type.Substring(7), 1f - t);
		return t;
	}

	private static float EaseIn(string curve, float t)
	{
		switch (curve)
		{
			case "Quad": return t * t;
			case "Cubic": return t * t * t;
			case "Quart": return t * t * t * t;
			case "Quint": return t * t * t * t * t;
			case "Sine": return 1f - MathF.Cos(t * MathF.PI / 2f);
			case "Expo": return t <= 0f ? 0f : MathF.Pow(2f, 10f * (t - 1f));
			case "Circ": return 1f - MathF.Sqrt(1f - t * t);
			case "Back": return t * t * (2.70158f * t - 1.70158f);
			case "Elastic": return t <= 0f || t >= 1f ? t : -MathF.Pow(2f, 10f * (t - 1f)) * MathF.Sin((t - 1.075f) * 2f * MathF.PI / 0.3f);
			case "Bounce":
				float u = 1f - t;
				float bounce = u < 1f / 2.75f ? 7.5625f * u * u
					: u < 2f / 2.75f ? 7.5625f * (u -= 1.5f / 2.75f) * u + 0.75f
					: u < 2.5f / 2.75f ? 7.5625f * (u -= 2.25f / 2.75f) * u + 0.9375f
					: 7.5625f * (u -= 2.625f / 2.75f) * u + 0.984375f;
				return 1f - bounce;
			default: return t;
		}
	}
}
