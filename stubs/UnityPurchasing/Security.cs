// Stand-in for Unity IAP's receipt validation (UnityEngine.Purchasing.Security): every validator
// refuses every receipt, and the obfuscator decodes nothing.
using System;

namespace UnityEngine.Purchasing.Security
{
	public class IAPSecurityException : Exception
	{
		public IAPSecurityException(string message) : base(message) { }
	}

	public static class Obfuscator
	{
		/// <summary>Hands back no decoded bytes: the hidden data stays hidden.</summary>
		public static byte[] DeObfuscate(byte[] data, int[] order, int key)
		{
			return new byte[0];
		}
	}

	public interface IPurchaseReceipt { }

	public enum GooglePurchaseState { Purchased }

	public class GooglePlayReceipt : IPurchaseReceipt
	{
		public string purchaseToken { get; private set; }
		public GooglePurchaseState purchaseState { get; private set; }
		public DateTime purchaseDate { get; private set; }
	}

	public class AppleInAppPurchaseReceipt : IPurchaseReceipt
	{
		public string productID { get; private set; }
		public DateTime subscriptionExpirationDate { get; private set; }
		public int isFreeTrial { get; private set; }
	}

	public class AppleReceipt
	{
		public AppleInAppPurchaseReceipt[] inAppPurchaseReceipts { get; private set; }
	}

	public class CrossPlatformValidator
	{
		public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId) { }

		public IPurchaseReceipt[] Validate(string unityIAPReceipt)
		{
			throw new IAPSecurityException("receipt refused: no store here signs receipts");
		}
	}

	public class AppleValidator
	{
		public AppleValidator(byte[] appleRootCertificate) { }

		public AppleReceipt Validate(byte[] receiptData)
		{
			throw new IAPSecurityException("receipt refused: no store here signs receipts");
		}
	}
}
