/*
 * Switches one day tile of a login-reward grid between three looks (a plain frame with its reward,
 * a claimable frame with its reward, and a claimed frame with the reward hidden) by toggling five
 * GameObjects set in the Inspector. ShowClaimAnimation moves from the claimable look to the
 * claimed look with fades, a checkmark scale-in and a delayed coroutine that hides the other
 * parts. PlayFlipAnimationToBasicState squashes the tile, then a coroutine restores the basic look
 * and scales it back. Every method here assumes all five references are assigned.
 */
using System.Collections;
using UnityEngine;

public class LoginRewardDay : MonoBehaviour
{
    public GameObject dayFrameBasic;

    public GameObject dayFrameClaimable;

    public GameObject dayFrameClaimed;

    public GameObject rewardObject;

    public GameObject rewardText;

    public void ShowBasicState()
    {
        // Tweens on the reward are stopped and its alpha is reset to 1 first, so a reward that
        // ShowClaimAnimation faded out becomes fully visible again when the tile is reused.
        RCTween.Stop(rewardText, false);
        RCTween.Stop(rewardObject, false);
        ColorTool.SetAlpha(rewardText, 1f);
        ColorTool.SetAlpha(rewardObject, 1f);
        // Each SetActive call is guarded by an activeSelf check, so only parts whose state
        // actually differs are toggled.
        if (!dayFrameBasic.activeSelf)
        {
            dayFrameBasic.SetActive(true);
        }
        if (!rewardObject.activeSelf)
        {
            rewardObject.SetActive(true);
        }
        if (!rewardText.activeSelf)
        {
            rewardText.SetActive(true);
        }
        if (dayFrameClaimable.activeSelf)
        {
            dayFrameClaimable.SetActive(false);
        }
        if (dayFrameClaimed.activeSelf)
        {
            dayFrameClaimed.SetActive(false);
        }
    }

    public void ShowClaimableState()
    {
        RCTween.Stop(rewardText, false);
        RCTween.Stop(rewardObject, false);
        ColorTool.SetAlpha(rewardText, 1f);
        ColorTool.SetAlpha(rewardObject, 1f);
        if (!rewardObject.activeSelf)
        {
            rewardObject.SetActive(true);
        }
        if (!dayFrameClaimable.activeSelf)
        {
            dayFrameClaimable.SetActive(true);
        }
        if (!rewardText.activeSelf)
        {
            rewardText.SetActive(true);
        }
        if (dayFrameBasic.activeSelf)
        {
            dayFrameBasic.SetActive(false);
        }
        if (dayFrameClaimed.activeSelf)
        {
            dayFrameClaimed.SetActive(false);
        }
    }

    public void ShowClaimedState()
    {
        // There is no tween stop or alpha reset here, because every part except the claimed frame
        // is simply deactivated.
        if (!dayFrameClaimed.activeSelf)
        {
            dayFrameClaimed.SetActive(true);
        }
        if (dayFrameBasic.activeSelf)
        {
            dayFrameBasic.SetActive(false);
        }
        if (rewardObject.activeSelf)
        {
            rewardObject.SetActive(false);
        }
        if (dayFrameClaimable.activeSelf)
        {
            dayFrameClaimable.SetActive(false);
        }
        if (rewardText.activeSelf)
        {
            rewardText.SetActive(false);
        }
    }

    public void ShowClaimAnimation()
    {
        if (!dayFrameClaimed.activeSelf)
        {
            dayFrameClaimed.SetActive(true);
        }
        // Tiles whose GameObject name ends in "4" or "7" hide the reward at once. All other tiles
        // fade the reward and text out with 0.25 as the timing argument.
        if (base.name.EndsWith("4") || base.name.EndsWith("7"))
        {
            if (rewardObject.activeSelf)
            {
                rewardObject.SetActive(false);
            }
            if (rewardText.activeSelf)
            {
                rewardText.SetActive(false);
            }
        }
        else
        {
            RCTween.FadeOut(rewardObject, 0.25f, 0f, RCTween.EaseType_linear, 0f);
            RCTween.FadeOut(rewardText, 0.25f, 0f, RCTween.EaseType_linear, 0f);
        }
        // The claimed frame is set to alpha 0 before the fade-in, so it starts fully transparent
        // rather than popping in at full opacity.
        ColorTool.SetAlpha(dayFrameClaimed, 0f);
        RCTween.FadeIn(dayFrameClaimed, 0.5f, 0f, "linear", 1f);
        // Requires a child named exactly "Checkmark" under the claimed frame. Find returns null
        // otherwise, and the .gameObject access then throws.
        GameObject checkmark = dayFrameClaimed.transform.Find("Checkmark").gameObject;
        checkmark.transform.localScale = new Vector3(2f, 2f, 2f);
        RCTween.ScaleIn(checkmark, 0.3f, 0.2f, RCTween.EaseType_linear);
        // The 0.27 delay is just past the 0.25 given to the fade-outs, so the reward parts are
        // deactivated after their fade instead of cutting it short.
        StartCoroutine(DeactivateBasicAndClaimableStateWithDelay(0.27f));
    }

    public void PlayFlipAnimationToBasicState()
    {
        // Scales the whole tile toward (0, 1, 1) over 0.5. ShowBasicStateWithDelay waits the same
        // 0.5 before it swaps the look and scales back to 1, so the swap happens while the tile is
        // edge-on.
        RCTween.ScaleTo(base.gameObject, new RCTweenObject(0f, 1f, 1f, 0.5f, 0f, RCTween.EaseType_easeInBack, true));
        StartCoroutine(ShowBasicStateWithDelay(0.5f));
    }

    private IEnumerator ShowBasicStateWithDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        ShowBasicState();
        RCTween.ScaleTo(base.gameObject, new RCTweenObject(1f, 1f, 1f, 0.5f, 0f, RCTween.EaseType_easeOutBack, true));
    }

    private IEnumerator DeactivateBasicAndClaimableStateWithDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        if (dayFrameBasic.activeSelf)
        {
            dayFrameBasic.SetActive(false);
        }
        if (rewardObject.activeSelf)
        {
            rewardObject.SetActive(false);
        }
        if (rewardText.activeSelf)
        {
            rewardText.SetActive(false);
        }
        if (dayFrameClaimable.activeSelf)
        {
            dayFrameClaimable.SetActive(false);
        }
    }
}
