/*
 * Sets the interactable flag of a Button on the same GameObject and fades its label to the
 * matching colour.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonTextFader : MonoBehaviour
{
    public Text buttonText;
    public Color activeColor;
    public Color inactiveColor;
    private Button button;
    public float fadeDuration = 0.1f;

    private void Awake()
    {
        // A Button must be on this GameObject, or SetInteractible fails on null.
        button = GetComponent<Button>();
    }

    public void SetInteractible(bool isInteractible)
    {
        button.interactable = isInteractible;
        if (isInteractible)
        {
            // The fade follows Time.timeScale and also changes alpha.
            buttonText.CrossFadeColor(activeColor, fadeDuration, false, true);
        }
        else
        {
            buttonText.CrossFadeColor(inactiveColor, fadeDuration, false, true);
        }
    }
}
