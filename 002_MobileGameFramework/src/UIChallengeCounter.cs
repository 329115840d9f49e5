/*
 * Shows challenge progress as a count over a target and picks a large or a small pair of text
 * fields in Init; Init must run before UpdateQuantity, which writes to the chosen pair.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIChallengeCounter : MonoBehaviour
{
    public Text textX_small;
    public Text textY_small;

    public Text textX_big;
    public Text textY_big;

    private Text textX;
    private Text textY;

    private int targetQuantity;

    public void Init(int targetQuantity)
    {
        this.targetQuantity = targetQuantity;

        //this quantities are very small to be visible in the UI
        if (targetQuantity > 9)
        {
            textX_small.gameObject.SetActive(false);
            textY_small.gameObject.SetActive(false);

            textX = textX_big;
            textY = textY_big;
        }
        else
        {
            textX_big.gameObject.SetActive(false);
            textY_big.gameObject.SetActive(false);

            textX = textX_small;
            textY = textY_small;
        }

        textX.text = "0";
        textY.text = "/" + targetQuantity;
    }

    public void UpdateQuantity(int quantity)
    {
        textX.text = quantity.ToString();
    }
}
