/*
 * Turns RCTweenObject settings into the Hashtable arguments iTween expects and starts the matching
 * iTween move, scale, fade or rotate call on a GameObject. createHashtable is the single
 * conversion point: it drops unset values and callbacks and always adds time, delay, easeType and
 * islocal. ScaleIn, ScaleOut, FadeIn and FadeOut build the hash directly with fixed targets
 * instead. Stop cancels running tweens on an object and, optionally, on its whole hierarchy.
 */
using UnityEngine;
using System.Collections;

public class RCTween {

	/// <summary>
	/// Sentinel meaning "leave this value out"; createHashtable skips any x, y, z or alpha equal to
	/// it, so that value is not passed to iTween.
	/// </summary>
	public static float NULL = float.MinValue;

	/// <summary>
	/// Ease names passed as easeType strings; they must match iTween's ease type names exactly,
	/// because nothing here checks them.
	/// </summary>
	public static string EaseType_easeInQuad = "easeInQuad";
	public static string EaseType_easeOutQuad = "easeOutQuad";
	public static string EaseType_easeInOutQuad = "easeInOutQuad";
	public static string EaseType_easeInCubic = "easeInCubic";
	public static string EaseType_easeOutCubic = "easeOutCubic";
	public static string EaseType_easeInOutCubic = "easeInOutCubic";
	public static string EaseType_easeInQuart = "easeInQuart";
	public static string EaseType_easeOutQuart = "easeOutQuart";
	public static string EaseType_easeInOutQuart = "easeInOutQuart";
	public static string EaseType_easeInQuint = "easeInQuint";
	public static string EaseType_easeOutQuint = "easeOutQuint";
	public static string EaseType_easeInOutQuint = "easeInOutQuint";
	public static string EaseType_easeInSine = "easeInSine";
	public static string EaseType_easeOutSine = "easeOutSine";
	public static string EaseType_easeInOutSine = "easeInOutSine";
	public static string EaseType_easeInExpo = "easeInExpo";
	public static string EaseType_easeOutExpo = "easeOutExpo";
	public static string EaseType_easeInOutExpo = "easeInOutExpo";
	public static string EaseType_easeInCirc = "easeInCirc";
	public static string EaseType_easeOutCirc = "easeOutCirc";
	public static string EaseType_easeInOutCirc = "easeInOutCirc";
	public static string EaseType_linear = "linear";
	public static string EaseType_spring = "spring";
	public static string EaseType_easeInBounce = "easeInBounce";
	public static string EaseType_easeOutBounce = "easeOutBounce";
	public static string EaseType_easeInOutBounce = "easeInOutBounce";
	public static string EaseType_easeInBack = "easeInBack";
	public static string EaseType_easeOutBack = "easeOutBack";
	public static string EaseType_easeInOutBack = "easeInOutBack";
	public static string EaseType_easeInElastic = "easeInElastic";
	public static string EaseType_easeOutElastic = "easeOutElastic";
	public static string EaseType_easeInOutElastic = "easeInOutElastic";

	public static void Stop(GameObject target, bool stopTweenOnChildren = false){
		iTween.Stop (target);

		// Each direct child is stopped with includechildren true, so the whole hierarchy below
		// target is covered, not just one level.
		if (stopTweenOnChildren) {
			foreach (Transform child in target.transform) {
				iTween.Stop (child.gameObject, true);
			}
		}
	}

	public static void MoveFrom(GameObject target, RCTweenObject tweenobject){
		iTween.MoveFrom (target, createHashtable(tweenobject));
	}

	public static void MoveTo(GameObject target, RCTweenObject tweenobject){
		iTween.MoveTo (target, createHashtable(tweenobject));
	}

	public static void MoveBy(GameObject target, RCTweenObject tweenobject){
		iTween.MoveBy (target, createHashtable(tweenobject));
	}

	public static void ScaleFrom(GameObject target, RCTweenObject tweenobject){
		iTween.ScaleFrom (target, createHashtable(tweenobject));
	}

	public static void ScaleTo(GameObject target, RCTweenObject tweenobject){
		iTween.ScaleTo (target, createHashtable(tweenobject));
	}

	public static void ScaleBy(GameObject target, RCTweenObject tweenobject){
		iTween.ScaleBy (target, createHashtable(tweenobject));
	}

	/// <summary>
	/// Scales to (1,1,1) as an absolute target rather than relative to the current scale; ScaleOut
	/// targets (0,0,0) the same way.
	/// </summary>
	public static void ScaleIn(GameObject target, float time, float delay, string easeType = "linear"){
		iTween.ScaleTo (target, iTween.Hash("x", 1.0f, "y", 1.0f, "z", 1.0f, "time", time, "delay", delay, "easeType", easeType));
	}

	public static void ScaleOut(GameObject target, float time, float delay, string easeType = "linear"){
		iTween.ScaleTo (target, iTween.Hash("x", 0.0f, "y", 0.0f, "z", 0.0f, "time", time, "delay", delay, "easeType", easeType));
	}

	public static void FadeFrom(GameObject target, RCTweenObject tweenobject){
		iTween.FadeFrom (target, createHashtable(tweenobject));
	}

	public static void FadeTo(GameObject target, RCTweenObject tweenobject){
		iTween.FadeTo (target, createHashtable(tweenobject));
	}

	/// <summary>
	/// FadeIn and FadeOut differ only in their default alpha (1 and 0); both call FadeTo, so
	/// passing alpha explicitly overrides the direction.
	/// </summary>
	public static void FadeIn(GameObject target, float time, float delay, string easeType = "linear", float alpha = 1.0f) {
		iTween.FadeTo (target, iTween.Hash ("alpha", alpha, "time", time, "delay", delay, "easeType", easeType));
	}

	public static void FadeOut(GameObject target, float time, float delay, string easeType = "linear", float alpha = 0.0f) {
		iTween.FadeTo (target, iTween.Hash ("alpha", alpha, "time", time, "delay", delay, "easeType", easeType));
	}

	public static void RotateFrom(GameObject target, RCTweenObject tweenobject){
		iTween.RotateFrom (target, createHashtable(tweenobject));
	}

	public static void RotateTo(GameObject target, RCTweenObject tweenobject){
		iTween.RotateTo (target, createHashtable(tweenobject));
	}

	public static void RotateBy(GameObject target, RCTweenObject tweenobject){
		iTween.RotateBy (target, createHashtable(tweenobject));
	}

	/// <summary>
	/// Builds a fresh table on every call, so one RCTweenObject can be reused for several tweens.
	/// </summary>
	private static System.Collections.Hashtable createHashtable(RCTweenObject tweenobject){
		System.Collections.Hashtable ht = new System.Collections.Hashtable ();

		// Both float.MinValue (RCTween.NULL, the constructor default) and float.MaxValue count as
		// unset; for example, new RCTweenObject(x: 2) yields only an x key, so MoveTo changes x
		// alone.
		if (tweenobject.x != float.MinValue && tweenobject.x != float.MaxValue) {
			ht.Add ("x", tweenobject.x);
		}

		if (tweenobject.y != float.MinValue && tweenobject.y != float.MaxValue) {
			ht.Add ("y", tweenobject.y);
		}

		if (tweenobject.z != float.MinValue && tweenobject.z != float.MaxValue) {
			ht.Add ("z", tweenobject.z);
		}

		if (tweenobject.alpha != float.MinValue && tweenobject.alpha != float.MaxValue) {
			ht.Add ("alpha", tweenobject.alpha);
		}

		// Only the delegate's method name is passed; iTween calls a method of that name on the
		// callback target (or on the tweened object when no target is set), so the delegate itself
		// is never invoked and the method must exist on a component of that GameObject.
		if (tweenobject.onstart != null) {
			ht.Add ("onstart", tweenobject.onstart.Method.Name);
		}

		if(tweenobject.onstarttarget != null){
			ht.Add ("onstarttarget", tweenobject.onstarttarget);
		}

		if (tweenobject.onstartparams != null) {
			ht.Add ("onstartparams", tweenobject.onstartparams);
		}

		if (tweenobject.onupdate != null) {
			ht.Add ("onupdate", tweenobject.onupdate.Method.Name);
		}

		if(tweenobject.onupdatetarget != null){
			ht.Add ("onupdatetarget", tweenobject.onupdatetarget);
		}

		if (tweenobject.onupdateparams != null) {
			ht.Add ("onupdateparams", tweenobject.onupdateparams);
		}

		if (tweenobject.oncomplete != null) {
			ht.Add ("oncomplete", tweenobject.oncomplete.Method.Name);
		}

		if(tweenobject.oncompletetarget != null){
			ht.Add ("oncompletetarget", tweenobject.oncompletetarget);
		}

		if (tweenobject.oncompleteparams != null) {
			ht.Add ("oncompleteparams", tweenobject.oncompleteparams);
		}

		// These four keys are always present, so iTween's own defaults for time, delay, ease type
		// and local space never apply.
		ht.Add("time", tweenobject.time);
		ht.Add("delay", tweenobject.delay);
		ht.Add("easeType", tweenobject.easeType);
		ht.Add("islocal", tweenobject.islocal);
		return ht;
	}
}
