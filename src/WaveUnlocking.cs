/*
 * Refreshes the wave-select buttons from the saved unlocked-level count. Waves before it show as
 * unlocked and still, the wave at it is unlocked, animated and saved as WAVE_INDEX, and later
 * waves are locked. The refresh runs in Update only while reload is true, which holds at start and
 * after Reload. Insert and F12 raise the saved count and ask for a refresh.
 */
using UnityEngine;
using UnityEngine.UI;

public class WaveUnlocking : MonoBehaviour
{
	const int MaxLevel = 5;
	public GameObject[] buttons;
	/// <summary>
	/// Starts true so the buttons are built on the first frame.
	/// </summary>
	bool reload = true;

	void Update ()
	{
		if (Input.GetKeyDown(KeyCode.Insert))
		{
			PlayerPrefs.SetInt(DataList.LAST_LEVEL_UNLOCKED, PlayerPrefs.GetInt(DataList.LAST_LEVEL_UNLOCKED) + 1);
			PlayerPrefs.Save();
			Reload();
		}

		if (Input.GetKeyDown(KeyCode.F12))
		{
			// Writes MaxLevel + 1 (6).
			PlayerPrefs.SetInt(DataList.LAST_LEVEL_UNLOCKED, MaxLevel + 1);
			PlayerPrefs.Save();
			Reload();
		}

		if (gameObject.activeSelf)
		{
			PlayerPrefs.SetInt("CalledFrom", 1);
			if (reload)
			{
				if (buttons.Length > 0)
				{
					// For example, lastLevel 2 leaves buttons 0 and 1 unlocked, animates button 2
					// and locks the rest.
					int lastLevel = PlayerPrefs.GetInt(DataList.LAST_LEVEL_UNLOCKED);
					for (int i = 0; i < buttons.Length; i++)
					{
						var btn = buttons[i];
						var script = btn.GetComponent<ButtonTransition>();
						if (i < lastLevel)
						{
							btn.GetComponent<Image>().sprite = script.unpressed;
							btn.GetComponent<Animator>().enabled = false;
							btn.GetComponent<RectTransform>().sizeDelta = new Vector2(200, 200);
							// The third child of each button is shown only while the button is
							// locked.
							script.transform.GetChild(2).gameObject.SetActive(false);
							script.locked = false;
						}
						else if (i == lastLevel)
						{
							btn.GetComponent<Image>().sprite = script.unpressed;
							btn.GetComponent<Animator>().enabled = true;
							script.transform.GetChild(2).gameObject.SetActive(false);
							script.locked = false;
							// The animated button becomes the saved wave index.
							PlayerPrefs.SetInt(DataList.WAVE_INDEX, i);
						}
						else
						{
							btn.GetComponent<Image>().sprite = script.lockedUnpressed;
							btn.GetComponent<Animator>().enabled = false;
							btn.GetComponent<RectTransform>().sizeDelta = new Vector2(200, 200);
							script.transform.GetChild(2).gameObject.SetActive(true);
							script.locked = true;
						}
					}
				}
				// Clearing the flag keeps the buttons untouched until Reload is called again.
				reload = false;
			}
		}
	}

	public void Reload()
	{
		reload = true;
	}

	public void DisableAllAnimators()
	{
		for (int i = 0; i < buttons.Length; i++)
		{
			buttons[i].GetComponent<Animator>().enabled = false;
			buttons[i].GetComponent<RectTransform>().sizeDelta = new Vector2(200f, 200f);
			buttons[i].GetComponent<Image>().color = Color.white;
		}
	}
}
