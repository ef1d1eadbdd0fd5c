using UnityEngine;

/// <summary>
/// Bag upgrades and loading: cartridges move from BulletStock into the Bag up to BagCapacity.
/// </summary>
public class BagManager : MonoBehaviour
{
	public int requiredCoins = 500;
	public int capacityStep = 5;

	public int GetRequiredCoins ()
	{
		return requiredCoins;
	}

	/// <summary>
	/// Takes the price itself, since the upgrade button only checks it.
	/// </summary>
	public void Upgrade ()
	{
		PlayerPrefs.SetInt("TOTAL_COIN_KEY", PlayerPrefs.GetInt("TOTAL_COIN_KEY") - requiredCoins);
		PlayerPrefs.SetInt("BagCapacity", PlayerPrefs.GetInt("BagCapacity") + capacityStep);
		PlayerPrefs.Save();
	}

	public void AddCartridge ()
	{
		int stock = PlayerPrefs.GetInt("BulletStock");
		int bag = PlayerPrefs.GetInt("Bag");
		if (stock > 0 && bag < PlayerPrefs.GetInt("BagCapacity"))
		{
			PlayerPrefs.SetInt("BulletStock", stock - 1);
			PlayerPrefs.SetInt("Bag", bag + 1);
		}
		PlayerPrefs.Save();
	}
}
