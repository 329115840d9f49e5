using System;

namespace MobileGameFramework.Purchase
{
    public interface IPurchaseHandler
    {
        void Init(PurchaseConfiguration purchasingConfiguration, Action<PurchaseProduct[]> successfulCallback, Action<string> failureCallback);
        void BuyProduct(string productID, Action callback, Action<string> failureCallback);
        DateTime GetSubscriptionExpirationDate(string productID);
        bool IsSubscriptionActive(string productID);
        bool IsFreeTrialAvailable(string productID);
        bool IsFreeTrialActive(string productID);
    }
}
