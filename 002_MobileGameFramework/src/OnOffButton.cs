/*
 * Switches a toggle button between states by setting its Image sprite and showing the translated
 * OnText or OffText. The legacy Text label is used over buttonTextTM when both are set. If
 * buttonTextTMOff is set, the two TextMeshPro labels are swapped so only the one for the current
 * state is visible.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using I2.Loc;

public class OnOffButton : MonoBehaviour
{
    public Sprite OnSprite;
    public Sprite OffSprite;
    public string OnText;
    public string OffText;
    public Text buttonText;
    public TextMeshProUGUI buttonTextTM;
    public TextMeshProUGUI buttonTextTMOff;

    public void On()
    {
        GetComponent<Image>().sprite = OnSprite;

        if (buttonText != null)
            buttonText.text = LocalizationManager.GetTranslation(OnText);
        else if (buttonTextTM != null)
            buttonTextTM.text = LocalizationManager.GetTranslation(OnText);

        if (buttonTextTMOff != null)
        {
            buttonTextTMOff.gameObject.SetActive(false);

            buttonTextTMOff.text = LocalizationManager.GetTranslation(OnText);

            // buttonTextTM is used here without a null check, so it must be assigned whenever
            // buttonTextTMOff is.
            buttonTextTM.gameObject.SetActive(true);
        }
    }

    public void Off()
    {
        GetComponent<Image>().sprite = OffSprite;

        if (buttonText != null)
            buttonText.text = LocalizationManager.GetTranslation(OffText);
        else if (buttonTextTM != null)
            buttonTextTM.text = LocalizationManager.GetTranslation(OffText);

        if (buttonTextTMOff != null)
        {
            buttonTextTMOff.gameObject.SetActive(true);

            buttonTextTMOff.text = LocalizationManager.GetTranslation(OffText);

            buttonTextTM.gameObject.SetActive(false);
        }
    }
}
