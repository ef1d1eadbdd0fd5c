using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counter of energies to buy on the energy confirm panel, from 1, at price coins each.
/// </summary>
public class Energy : MonoBehaviour
{
	public int price = 200;
	public Text countText;
	public Text priceText;
	int energies = 1;

	public void Add ()
	{
		energies++;
		Reload();
	}

	public void Subtract ()
	{
		energies--;
		if (energies < 1)
		{
			energies = 1;
		}
		Reload();
	}

	public int GetEnergiesPurchased ()
	{
		return energies;
	}

	public int GetCoins ()
	{
		return energies * price;
	}

	public void Reset ()
	{
		energies = 1;
		Reload();
	}

	public void Reload ()
	{
		countText.text = energies.ToString();
		priceText.text = GetCoins().ToString();
	}
}
