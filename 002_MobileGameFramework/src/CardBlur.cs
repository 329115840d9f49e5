/*
 * Plays a one-shot card flash on Start. The object is made invisible at unit scale, then two scale
 * tweens and a fade in and fade out are queued with different delays, and the object is destroyed
 * after one second.
 */
using UnityEngine;

public class CardBlur : MonoBehaviour
{
    private void Start ()
    {
		Animation();
	}

	private void Animation()
	{
		// Alpha and scale are reset first so the tweens always start from the same hidden state.
		ColorTool.SetAlpha(gameObject, 0);
		gameObject.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);

		RCTweenObject scaleUp = new RCTweenObject (1.2f, 1.2f, 1.2f, 0.1f, 0.0f, RCTween.EaseType_easeOutQuad, false);
		RCTween.ScaleTo (gameObject, scaleUp);

		RCTweenObject scaleDown = new RCTweenObject (0.5f, 0.5f, 0.5f, 0.25f, 0.1f, RCTween.EaseType_easeInQuad, false);
		RCTween.ScaleTo (gameObject, scaleDown);

		RCTween.FadeIn (gameObject, 0.1f, 0.0f, RCTween.EaseType_linear, 0.6f);
		RCTween.FadeOut (gameObject, 0.25f, 0.15f, "linear", 0.0f);

		Destroy (gameObject, 1.0f);
	}
}
