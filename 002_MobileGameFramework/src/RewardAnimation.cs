/*
 * Shows a reward popup by writing the given text to the child Text label, floating the object 1.5
 * units up while scaling it to 1.6 and back to 1, then scaling it out and moving it back to
 * startPosition. StopAnimation cancels the object's tweens, sets its scale to zero and hides it.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class RewardAnimation : MonoBehaviour
{
    public Transform startPosition;

    public void AnimateReward(string text)
    {
        // Reactivates a popup that StopAnimation has hidden, so it can be shown again.
        if (!this.gameObject.activeSelf)
        {
            this.gameObject.SetActive(true);
        }
        // Needs a child named exactly Text that has a TextMeshProUGUI; otherwise Find returns null
        // and this line throws.
        this.transform.Find("Text").GetComponent<TextMeshProUGUI>().text = text;
        // The target is the current position plus 1.5 on y, so a popup at y 2 rises to y 3.5.
        RCTweenObject riseMovement = new RCTweenObject(this.transform.position.x, this.transform.position.y + 1.5f, this.transform.position.z, 1.4f, 0f, RCTween.EaseType_easeInQuad, false);
        RCTween.MoveTo(this.gameObject, riseMovement);
        RCTween.ScaleTo(this.gameObject, new RCTweenObject(1.6f, 1.6f, 1.6f, 0.3f, 0f, RCTween.EaseType_easeOutQuad, false));
        RCTween.ScaleTo(this.gameObject, new RCTweenObject(1f, 1f, 1f, 0.3f, 0.3f, RCTween.EaseType_easeInQuad, false));
        RCTween.ScaleOut(this.gameObject, 0.3f, 1.1f, RCTween.EaseType_easeInBack);
        RCTweenObject returnMovement = new RCTweenObject(this.startPosition.position.x, this.startPosition.position.y, this.startPosition.position.z, 0.1f, 1.4f, RCTween.EaseType_linear, false);
        RCTween.MoveTo(this.gameObject, returnMovement);
    }

    public void StopAnimation()
    {
        RCTween.Stop(this.gameObject, false);
        this.gameObject.transform.localScale = UnityEngine.Vector3.zero;
        this.gameObject.SetActive(false);
    }
}
