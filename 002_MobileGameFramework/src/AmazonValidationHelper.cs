/*
 * Logs the URL, starts a WWW request to it and waits for it in a coroutine, keeping the passed
 * handler in a field.
 */
using UnityEngine;
using System.Collections;

using MobileGameFramework.Purchase;

public class AmazonValidationHelper : MonoBehaviour
{
	PurchaseHandlerAmazonStore handler;

	public void StartValidationRequest(string url, PurchaseHandlerAmazonStore handler)
	{
		this.handler = handler;

		Debug.Log("VALIDATION URL: " + url);

		WWW request = new WWW(url);
		StartCoroutine(WaitForRequest(request));
	}

	IEnumerator WaitForRequest(WWW www)
	{
		yield return www;
	}
}
