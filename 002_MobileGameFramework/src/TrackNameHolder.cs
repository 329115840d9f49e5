/*
 * Shows a track's name, number, stars and checkmark, then fades out through Animator triggers two
 * seconds after the last Show call. Calling Show restarts the countdown and fades the panel back
 * in if it was hidden.
 */
using TMPro;
using UnityEngine;

public class TrackNameHolder : MonoBehaviour
{
    public TextMeshProUGUI trackNameText;
    public TextMeshProUGUI trackNumText;
    public TextMeshProUGUI starsText;

    public GameObject checkmark;

    /// <summary>
    /// Seconds the panel stays visible after each Show call.
    /// </summary>
    private float showForSeconds = 2f;

    private float showPositionY;

    private bool isHidden;

    private float hideCounter;

    private Animator animator;

    private void Awake()
    {
        animator = GetComponent<Animator>();
        isHidden = false;
        hideCounter = showForSeconds;
        showPositionY = base.transform.localPosition.y;
        showPositionY = GetComponent<RectTransform>().anchoredPosition.y;
    }

    public void SetData(string trackName, string trackNum, string starsAmountText, bool showCheckmark)
    {
        trackNameText.text = trackName;
        trackNumText.text = trackNum;
        starsText.text = starsAmountText;
        if (showCheckmark)
        {
            checkmark.SetActive(true);
        }
        else
        {
            checkmark.SetActive(false);
        }
    }

    public void Show()
    {
        hideCounter = showForSeconds;
        if (isHidden)
        {
            isHidden = false;
            // The isHidden flag makes sure the FadeIn and FadeOut triggers only fire on a real
            // change of state, so the Animator (which needs those two triggers) is not
            // re-triggered.
            animator.SetTrigger("FadeIn");
        }
    }

    private void Hide()
    {
        if (!isHidden)
        {
            isHidden = true;
            animator.SetTrigger("FadeOut");
        }
    }

    private void Update()
    {
        // The counter keeps going below zero while the panel is hidden. Hide ignores the repeat
        // calls, and Show resets the counter to 2.
        hideCounter -= Time.deltaTime;
        if (hideCounter <= 0f)
        {
            Hide();
        }
    }
}
