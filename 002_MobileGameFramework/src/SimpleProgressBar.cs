/*
 * A bar that fills from the left: its fill object is scaled along x to the progress (0 to 1), at
 * once or tweened after a delay.
 */
using UnityEngine;

public class SimpleProgressBar : MonoBehaviour
{
    public GameObject fill;
    public float animationTime = 0.5f;

    public void SetProgress(float progress, bool animate, float delay)
    {
        progress = Mathf.Clamp01(progress);
        RCTween.Stop(fill);

        if (animate)
        {
            RCTween.ScaleTo(fill, new RCTweenObject(progress, RCTween.NULL, RCTween.NULL, animationTime, delay, RCTween.EaseType_easeOutQuad));
        }
        else
        {
            fill.transform.localScale = new Vector3(progress, fill.transform.localScale.y, fill.transform.localScale.z);
        }
    }
}
