using System;

namespace MobileGameFramework.Purchase
{
    public interface IPurchaseHandlerAppleExtension
    {
        void RestorePurchase(Action<PurchaseProduct[]> callback, Action<string> failureCallback);
    }
}
