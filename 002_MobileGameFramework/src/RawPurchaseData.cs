/*
 * Serializable data holders for raw store receipts: a Google Play receipt, a json-and-signature
 * pair, the Google Play purchase fields and an Apple App Store receipt. Every field is a string,
 * so values such as purchaseTime stay unparsed.
 */
using UnityEngine;
using System;
using UnityEngine.Purchasing;

[Serializable]
public class RawPurchaseDataGooglePlay
{
    public string Store;
    public string TransactionID;
    public string Payload;
}

[Serializable]
public class RawPurchaseDataGooglePlayJson
{
    public string json;
    public string signature;
}

[Serializable]
public class RawPurchaseDataGooglePlayPayload
{
    public string packageName;
    public string productId;
    public string purchaseTime;
    public string purchaseState;
    public string developerPayload;
    public string purchaseToken;
}

[Serializable]
public class RawPurchaseDataAppleAppstore
{
    public string Store;
    public string TransactionID;
    public string Payload;
}
