/*
 * Scatters a coin: on Start it tweens to a random point up to spread units away on x and y over
 * half a second, runs a scale tween, then destroys itself.
 */
using UnityEngine;

public class CoinDailyReward : MonoBehaviour
{
	private float spread = 2f;

	void Start()
	{
		float scale = UnityEngine.Random.Range(0.85f, 1.1f);
		Vector3 pos = gameObject.transform.position;
		pos.x += UnityEngine.Random.Range(-0.25f, 0.25f);
		pos.y += UnityEngine.Random.Range(-0.25f, 0.25f);
		RCTweenObject tweenObject = new RCTweenObject(transform.position.x + UnityEngine.Random.Range(-spread, spread), transform.position.y + UnityEngine.Random.Range(-spread, spread), transform.position.z, 0.5f, 0f, RCTween.EaseType_easeOutQuad, false);
		RCTween.MoveTo(gameObject, tweenObject);
		RCTween.ScaleOut(gameObject, 0.2f, scale, "linear");
		// The lifetime follows the random scale, so it lands between 1.85 and 2.1 seconds.
		Destroy(gameObject, 1f + scale);
	}
}
