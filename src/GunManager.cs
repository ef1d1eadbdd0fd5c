/*
 * Keeps a list of gun objects with exactly one active, and exposes that one's Gun component as
 * CurrentGun. On start it restores the saved weapon index, turns on the matching HUD cover and
 * loads that weapon's upgrades. It can also cycle to the next gun and play its pick animation.
 */
using UnityEngine;
using UnityEngine.UI;

public class GunManager : MonoBehaviour
{

	public GameObject[] guns;
	public int gunIndex;

	/// <summary>
	/// This looks up the component on every access, so it always follows the current gunIndex.
	/// </summary>
	public Gun CurrentGun { get { return guns[gunIndex].GetComponent<Gun>(); } }

	void Start ()
	{
		gunIndex = PlayerPrefs.GetInt("WeaponIndex");
		SwitchGun(gunIndex);
		// Only indexes 0 and 1 set HUD covers or load upgrades; any other saved index only
		// activates the gun.
		if (gunIndex == 0)
		{
			ScreenManager.GetChild("Canvas", "HudPanel").transform.Find("Gun1Cover").gameObject.SetActive(true);
			ScreenManager.GetChild("Canvas", "HudPanel").transform.Find("Gun2Cover").gameObject.SetActive(false);
			CurrentGun.LoadWeapon1Upgrades();
		}
		else if (gunIndex == 1)
		{
			ScreenManager.GetChild("Canvas", "HudPanel").transform.Find("Gun1Cover").gameObject.SetActive(false);
			ScreenManager.GetChild("Canvas", "HudPanel").transform.Find("Gun2Cover").gameObject.SetActive(true);
			CurrentGun.LoadWeapon2Upgrades();
		}
	}

	public void SwitchGun()
	{
		Next();
		CurrentGun.Pick();
	}

	public void SwitchGun (int index)
	{
		if (guns.Length > 0)
		{
			for (int i = 0; i < guns.Length; i++)
			{
				guns[i].SetActive(false);
			}
			guns[index].SetActive(true);
			gunIndex = index;
		}
	}

	public void Next ()
	{
		if (guns.Length > 0)
		{
			for (int i = 0; i < guns.Length; i++)
			{
				guns[i].SetActive(false);
			}
			gunIndex += 1;
			// The index wraps to the start, so with two guns index 1 goes to 0.
			if (gunIndex > guns.Length - 1)
			{
				gunIndex = 0;
			}
			guns[gunIndex].SetActive(true);
		}
	}
}
