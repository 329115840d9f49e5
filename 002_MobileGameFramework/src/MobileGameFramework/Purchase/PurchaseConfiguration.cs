using UnityEngine;

namespace MobileGameFramework.Purchase
{
	/// <summary>
	/// Beinhalted die Produkt-IDs, jeweils in der Konfiguration und auf den Plattformen, und die Preise
	/// </summary>
	public class PurchaseConfiguration : MonoBehaviour
	{
		public string googlePlayPublicKey;
		public ProductConfiguration[] productConfigurations;
	}
}
