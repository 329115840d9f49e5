/*
 * On enable, keeps its object visible only while the store price for itemID exactly equals
 * expectedOriginalString.
 */
using UnityEngine;

public class StruckOutPrice : MonoBehaviour
{
    public string itemID;
    public string expectedOriginalString;


	void OnEnable()
    {
		if (!MGF.purchase.GetPurchaseProduct(itemID).price.Equals(expectedOriginalString))
        {
			gameObject.SetActive(false);
        }
        else
        {
			gameObject.SetActive(true);
		}

	}
}
