/*
 * Holds the settings for one RCTween call; x, y, z and alpha start at RCTween.NULL so that any
 * left unset are omitted from the iTween arguments.
 */
using UnityEngine;
using System;

public class RCTweenObject{
	public float x = RCTween.NULL;
	public float y = RCTween.NULL;
	public float z = RCTween.NULL;
	public float alpha = RCTween.NULL;
	public float time;
	public float delay;
	public string easeType;
	public bool islocal = true;

	public Action onstart;
	public GameObject onstarttarget;
	public object onstartparams;

	public Action onupdate;
	public GameObject onupdatetarget;
	public object onupdateparams;

	public Action oncomplete;
	public GameObject oncompletetarget;
	public object oncompleteparams;

	/// <summary>
	/// alpha has no parameter and stays RCTween.NULL, so fades need it set on the instance after
	/// construction.
	/// </summary>
	public RCTweenObject( float x = float.MinValue, float y = float.MinValue, float z = float.MinValue, float time = 0, float delay = 0, string easeType = "linear", bool islocal = true){
		this.x = x;
		this.y = y;
		this.z = z;
		this.time = time;
		this.delay = delay;
		this.easeType = easeType;
		this.islocal = islocal;
	}
}
