using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counter of bullets to buy on the bullet purchase panel, from 0 in steps of step bullets, at price
/// coins a bullet.
/// </summary>
public class Cartridge : MonoBehaviour
{
	public int step = 10;
	public int price = 5;
	public Text countText;
	public Text priceText;
	int bullets;

	public void Add ()
	{
		bullets += step;
		Reload();
	}

	public void Subtract ()
	{
		bullets -= step;
		if (bullets < 0)
		{
			bullets = 0;
		}
		Reload();
	}

	public int GetBulletsPurchased ()
	{
		return bullets;
	}

	public int GetCoins ()
	{
		return bullets * price;
	}

	public void Reset ()
	{
		bullets = 0;
		Reload();
	}

	void Reload ()
	{
		countText.text = bullets.ToString();
		priceText.text = GetCoins().ToString();
	}
}
