/*
 * Shows the price string the purchase service returns for itemID in the attached TextMeshPro
 * label, trying once at start and then every frame until the service is ready. The
 * gotPriceFromStore flag then stops further lookups.
 */
using UnityEngine;
using TMPro;

public class DynamicPriceText : MonoBehaviour
{

    public string itemID;

    bool gotPriceFromStore;
    TextMeshProUGUI textMesh;
    // Start is called before the first frame update
    void Start()
    {

        textMesh = GetComponent<TextMeshProUGUI>();
        if (textMesh != null)
        {
            if (MGF.purchase.isReady)
            {
                textMesh.text = MGF.purchase.GetPurchaseProduct(itemID).price;

                gotPriceFromStore = true;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // A missing text component leaves the flag false, so this check keeps running every frame
        // without writing anything.
        if (!gotPriceFromStore)
        {
            if (textMesh != null)
            {
                if (MGF.purchase.isReady)
                {
                    textMesh.text = MGF.purchase.GetPurchaseProduct(itemID).price;

                    gotPriceFromStore = true;
                }
            }
        }
    }
}
