/*
 * When CheckVisiblity is called, shows its object only for players with no saved purchase and no
 * active subscription.
 */
using UnityEngine;

public class ShopInfo : MonoBehaviour
{
    public void CheckVisiblity()
    {
        if (PlayerPrefs.GetInt(PlayerPrefsKeys.HasMadePurchase) == 0 && !SubscriptionHandler.IsSubscriptionActive())
        {
            this.gameObject.SetActive(true);
        }
        else
        {
            this.gameObject.SetActive(false);
        }
    }
}
