/*
 * Animates a trophy icon that pops in, flies to a named target object, shrinks away and then adds
 * one to the trophy count label.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UITrophy : MonoBehaviour {

	Text counterText;

	public float spread = 0.5f;

	public float endDelay = -1f;

	public string targetPosGOName = "TrophyTargetPosition";

    // Use this for initialization
    void Start () {

		// Start hides the icon and immediately runs Move with no delay.
		this.gameObject.transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);

		counterText = GameObject.Find("TrophyAmountText").GetComponent<Text>();

		Move(0);
	}

	/// <summary>
	/// With delay d, the icon grows for 0.2 s and travels for 1 s. It shrinks from d+0.8 to d+1.0,
	/// the count and sound land at d+1, and the object is destroyed at d+1.5.
	/// </summary>
	public void Move(float delay)
	{
		Vector3 trophyTargetPos = GameObject.Find(targetPosGOName).transform.position;

		this.gameObject.transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
		RCTween.ScaleTo(this.gameObject, new RCTweenObject(1, 1, 1, 0.2f, delay, RCTween.EaseType_linear, true));

		RCTweenObject inMovement = new RCTweenObject(trophyTargetPos.x, trophyTargetPos.y, this.transform.position.z, 1f, delay, RCTween.EaseType_easeInOutQuad, false);
		RCTween.MoveTo(this.gameObject , inMovement);
		RCTween.ScaleOut(this.gameObject, 0.2f, delay+0.8f, RCTween.EaseType_linear);
		StartCoroutine(UpdateCounter(1f + delay));

		SoundManager.instance.PlaySoundWithDelay(SoundManager.snd_trophy_collect, 1f + delay);

		Destroy(this.gameObject, 1.5f + delay );
	}

	IEnumerator UpdateCounter(float delay)
	{
		yield return new WaitForSeconds(delay);
		// The label must hold a plain integer, since int.Parse throws otherwise.
		counterText.text = ((int.Parse(counterText.text) + 1).ToString());
	}
}
