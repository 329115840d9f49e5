/*
 * Animates one spawned coin: it drifts to a random nearby point over half a second, scales out
 * after a random delay, then destroys itself.
 */
using UnityEngine;

public class CoinFacebook : MonoBehaviour
{

	private float spread = 0.8f;

	// Use this for initialization
	void Start ()
	{
		float delay = Random.Range (0.2f, 0.7f);
		Vector3 newPos = gameObject.transform.position;
		newPos.x += Random.Range (-0.1f, 0.1f);
		newPos.y += Random.Range (-0.1f, 0.1f);
		// The x target varies by plus or minus spread, and y from -0.2 up to spread.
		RCTweenObject spreadTween = new RCTweenObject (transform.position.x + Random.Range (-spread, spread), transform.position.y + Random.Range (-0.2f, spread), transform.position.z, 0.5f, 0, RCTween.EaseType_easeOutQuad, false);
		RCTween.MoveTo (gameObject, spreadTween);
		RCTween.ScaleOut (gameObject, 0.2f, delay, "linear");
		// Lifetime is one second plus the delay, for example 1.7 seconds for a delay of 0.7.
		Destroy (gameObject, 1 + delay);
	}
}
