/*
 * Works like the localized on/off button, but OnText and OffText are written to the labels exactly
 * as given, with no translation lookup.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using I2.Loc;

public class OnOffButtonDebug : MonoBehaviour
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

        // Only one of the two main labels is written, so buttonTextTM keeps its old text when
        // buttonText is set.
        if (buttonText != null)
            buttonText.text = OnText;
        else if (buttonTextTM != null)
            buttonTextTM.text = OnText;

        if (buttonTextTMOff != null)
        {
            buttonTextTMOff.gameObject.SetActive(false);

            buttonTextTMOff.text = OnText;

            buttonTextTM.gameObject.SetActive(true);
        }
    }

    public void Off()
    {
        GetComponent<Image>().sprite = OffSprite;

        if (buttonText != null)
            buttonText.text = OffText;
        else if (buttonTextTM != null)
            buttonTextTM.text = OffText;

        if (buttonTextTMOff != null)
        {
            buttonTextTMOff.gameObject.SetActive(true);

            buttonTextTMOff.text = OffText;

            // buttonTextTM must be assigned whenever buttonTextTMOff is, because it is used here
            // without a check.
            buttonTextTM.gameObject.SetActive(false);
        }
    }
}
