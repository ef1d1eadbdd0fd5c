// Stand-in for the store's billing service: there is no store here, so every purchase answers
// unpaid and nothing is granted.
using UnityEngine;

public static class InAppPurchase
{
	public static void Purchase(string productId)
	{
		Debug.Log("Billing stand-in: " + productId + " not paid, nothing granted");
	}
}
