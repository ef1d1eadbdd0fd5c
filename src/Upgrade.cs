/*
 * Runs one upgrade button whose level is stored in PlayerPrefs under the key in data. It lights
 * one indicator object per level gained and makes the button non-interactive at maximumLevel.
 */
using UnityEngine;
using UnityEngine.UI;

public class Upgrade : MonoBehaviour
{

	public int maximumLevel;
	int currentLevel;
	public GameObject[] levels;
	public string data;
	public bool incremental;
	
	void Start ()
	{
		currentLevel = PlayerPrefs.GetInt(data);
		if (currentLevel >= maximumLevel)
		{
			GetComponent<Button>().interactable = false;
			transform.Find("Image").gameObject.SetActive(false);
		}
		if (levels.Length > 0)
		{
			// Levels start at 1, so level 2 shows levels[0] and levels[1].
			for (int i = 0; i < currentLevel; i++)
			{
				levels[i].SetActive(true);
			}
		}
	}

	public void UpgradeWeapon()
	{
		currentLevel++;
		// For example, with a maximum of 3, going from level 2 to 3 disables the button and shows
		// levels[2].
		if (currentLevel >= maximumLevel)
		{
			currentLevel = maximumLevel;
			GetComponent<Button>().interactable = false;
			transform.Find("Image").gameObject.SetActive(false);
		}
		PlayerPrefs.SetInt(data, currentLevel);
		levels[currentLevel - 1].SetActive(true);
	}
}
