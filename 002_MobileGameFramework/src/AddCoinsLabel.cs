/*
 * Shows a floating "+amount" label: on Start it writes the text, starts a move and a fade through
 * RCTween, and destroys the object two seconds later.
 */
using UnityEngine;
using UnityEngine.UI;

public class AddCoinsLabel : MonoBehaviour
{
    public Text textLabel;
	public int coinsAmount;

    private void Start ()
    {
		textLabel.text = "+"+coinsAmount.ToString();

		RCTweenObject tweenArgObj = new RCTweenObject(transform.position.x, transform.position.y + 0.5f, transform.position.z, 2, 0, RCTween.EaseType_easeOutQuad, false);
		RCTween.MoveTo(gameObject, tweenArgObj);

		RCTween.FadeOut(gameObject, 0.5f, 1.5f, "linear", 0);

		Destroy(gameObject, 2);
	}
}
