/*
 * A mutable product record that the purchase manager shares by reference, setting isPurchased in
 * place.
 */
namespace MobileGameFramework.Purchase
{
    public class PurchaseProduct
    {
        public string id;
        public string title;
        public string description;
        public string currency;
        public string price;
        public ProductConfiguration.ProductType productType;
        public bool isPurchased;
    }
}
