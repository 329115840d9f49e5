/*
 * Shows one of three medal tiers, or none, on the result panel, either with sound and tweens or
 * all at once. Show first hides every medal, text and particle object. It then uses medalID to
 * pick that tier's medal, sunburst and text, and stores the tier's two particle objects in fields.
 * HideParticles and ShowParticles later toggle those stored objects, so they act on the tier from
 * the latest Show and need that Show to have chosen a medal. Hide only deactivates the panel.
 */
using UnityEngine;

public class ResultMedal : MonoBehaviour
{
    public GameObject BronzeMedal;
    public GameObject SilverMedal;
    public GameObject GoldMedal;
    public GameObject LooseText;
    public GameObject BronzeText;
    public GameObject SilverText;
    public GameObject GoldText;
    public GameObject BronzeSunburst;
    public GameObject SilverSunburst;
    public GameObject GoldSunburst;
    public GameObject BronzeParticles;
    public GameObject SilverParticles;
    public GameObject GoldParticles;
    public GameObject BronzeStarParticles;
    public GameObject SilverStarParticles;
    public GameObject GoldStarParticles;

    /// <summary>
    /// Copy of Show's delay. It is the start time for the medal tweens and, with 0.15 s added, for
    /// the sunburst.
    /// </summary>
    private float tweenDelay;
    /// <summary>
    /// Particle objects of the tier chosen by the latest Show. Both stay null when medalID is 0.
    /// </summary>
    private GameObject tempParticles;
    private GameObject tempStarParticles;

    /// <summary>
    /// Final medal scale. The medal enters at 1.8 times this value (2.16) and shrinks back to it.
    /// </summary>
    private float targetScale = 1.2f;

    /// <summary>
    /// medalID 0 means no medal and 1 to 3 mean bronze, silver and gold. delay postpones both the
    /// sound and the tweens, 1.0 s by default.
    /// </summary>
    public void Show(int medalID, bool animation, float delay = 1.0f)
    {
        gameObject.SetActive(true);

        // Everything starts hidden so that a repeated Show never leaves an earlier tier's medal,
        // text or particles visible.
        BronzeMedal.SetActive(false);
        SilverMedal.SetActive(false);
        GoldMedal.SetActive(false);

        LooseText.SetActive(false);
        BronzeText.SetActive(false);
        SilverText.SetActive(false);
        GoldText.SetActive(false);

        BronzeParticles.SetActive(false);
        SilverParticles.SetActive(false);
        GoldParticles.SetActive(false);

        BronzeStarParticles.SetActive(false);
        SilverStarParticles.SetActive(false);
        GoldStarParticles.SetActive(false);

        var medal = (GameObject)null;
        var sunburst = (GameObject)null;
        var txt = (GameObject)null;

        tempParticles = null;
        tempStarParticles = null;

        tweenDelay = delay;

        // The sound depends only on the tier: 0 gets the no-medal sound and every tier shares the
        // medal sound. Either plays only when animation is true.
        if (medalID == 0)
        {
            //Nothing To Show

            //Audio
            if (animation == true) SoundManager.instance.PlaySoundWithDelay(SoundManager.snd_gameover_no_medal, delay);
        }
        else if (medalID == 1)
        {
            medal = BronzeMedal;
            sunburst = BronzeSunburst;
            txt = BronzeText;

            tempParticles = BronzeParticles;
            tempStarParticles = BronzeStarParticles;

            //Audio
            if (animation == true) SoundManager.instance.PlaySoundWithDelay(SoundManager.snd_gameover_medal, delay);
        }
        else if (medalID == 2)
        {
            medal = SilverMedal;
            sunburst = SilverSunburst;
            txt = SilverText;

            tempParticles = SilverParticles;
            tempStarParticles = SilverStarParticles;

            //Audio
            if (animation == true) SoundManager.instance.PlaySoundWithDelay(SoundManager.snd_gameover_medal, delay);
        }
        else if (medalID == 3)
        {
            medal = GoldMedal;
            sunburst = GoldSunburst;
            txt = GoldText;

            tempParticles = GoldParticles;
            tempStarParticles = GoldStarParticles;

            //Audio
            if (animation == true) SoundManager.instance.PlaySoundWithDelay(SoundManager.snd_gameover_medal, delay);
        }

        //There Is Something To Show
        if (medalID != 0)
        {
            txt.SetActive(true);

            if (animation == true)
            {
                tempParticles.SetActive(true);

                sunburst.SetActive(true);
                tempStarParticles.SetActive(true);

                medal.SetActive(true);
                // Alpha starts at 0 so the fade below reveals the medal rather than it appearing
                // at full opacity.
                ColorTool.SetAlpha(medal, 0.0f);

                sunburst.transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
                // The sunburst grows from zero starting 0.15 s after the medal. With the default
                // delay that is 1.15 s against 1.0 s.
                RCTween.ScaleIn(sunburst, 0.5f, tweenDelay + 0.15f, RCTween.EaseType_easeOutBack);

                medal.transform.localScale = new Vector3(targetScale * 1.8f, targetScale * 1.8f, targetScale * 1.8f);
                // The scale-down and the fade both take 0.25 s from tweenDelay, so the medal
                // shrinks from 2.16 to 1.2 while it becomes visible.
                RCTweenObject tweenObject = new RCTweenObject(targetScale, targetScale, targetScale, 0.25f, tweenDelay, RCTween.EaseType_easeOutBack, true);
                RCTween.ScaleTo(medal, tweenObject);
                RCTween.FadeIn(medal, 0.25f, tweenDelay, "linear", 1.0f);
            }
            else
            {
                // The same objects are shown at once, with no sound, no tweens and no reset of
                // scale or alpha.
                tempParticles.SetActive(true);

                sunburst.SetActive(true);
                tempStarParticles.SetActive(true);

                medal.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Acts only on the particles stored by the latest Show that chose a medal.
    /// </summary>
    public void HideParticles()
    {
        tempParticles.SetActive(false);
        tempStarParticles.SetActive(false);
    }

    public void ShowParticles()
    {
        tempParticles.SetActive(true);
        tempStarParticles.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
