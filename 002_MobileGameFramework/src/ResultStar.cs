/*
 * A result-screen star that starts unlit and can be lit either instantly or with a delayed
 * animation.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResultStar : MonoBehaviour
{
    public GameObject starOn;
    public bool isOn = false;

    private void Awake()
    {
        isOn = false;
        starOn.SetActive(false);
    }

    /// <summary>
    /// isOn is set right away even when the star is delayed, so callers already see it as lit. A
    /// non-zero delay starts it at scale 0.7 and alpha 0, then scales and fades it in with a sound.
    /// </summary>
    public void ShowStar(float delay = 0f)
    {
        starOn.SetActive(true);
        isOn = true;

        if (delay != 0f)
        {
            starOn.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
            starOn.GetComponent<Image>().color = new Color(starOn.GetComponent<Image>().color.r, starOn.GetComponent<Image>().color.g, starOn.GetComponent<Image>().color.b, 0f);

            RCTween.ScaleIn(starOn, 0.25f, delay, RCTween.EaseType_easeOutBack);
            RCTween.FadeIn(starOn, 0.1f, delay, RCTween.EaseType_linear);
            SoundManager.instance.PlaySoundWithDelay(SoundManager.snd_GetStar2, delay);
        }
    }
}
