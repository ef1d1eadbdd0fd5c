using UnityEngine;
using UnityEngine.UI;

public class Developer : MonoBehaviour
{
	void Update ()
	{
		if (Input.GetKeyDown(KeyCode.Q))
		{
            // The second argument renders the shot at four times the screen resolution, and the
            // tick count gives each file its own name.
            Application.CaptureScreenshot("D:\\Screenshots\\"+System.DateTime.Now.Ticks+".png",4);
		}

        if (Input.GetKeyDown(KeyCode.F1))
		{
            // GetInt returns 0 for a key that was never set, so the first press on a fresh save
            // gives exactly 5000.
            PlayerPrefs.SetInt(DataList.TOTAL_COINS, PlayerPrefs.GetInt(DataList.TOTAL_COINS) + 5000);
		}

		if (Input.GetKeyDown(KeyCode.I))
		{
            PlayerPrefs.SetInt(DataList.LAST_LEVEL_UNLOCKED, PlayerPrefs.GetInt(DataList.LAST_LEVEL_UNLOCKED) + 8);
		}

		if (Input.GetKeyDown(KeyCode.Delete))
		{
			PlayerPrefs.DeleteAll();
			print("Memory Card Cleared!");
		}

		// This runs every frame whether or not a key was pressed, so the console gets one line per
		// frame.
		print ("Wave Index : " + PlayerPrefs.GetInt(DataList.WAVE_INDEX) +
            " | Last Wave : " + PlayerPrefs.GetInt(DataList.LAST_LEVEL_UNLOCKED) +
			" | State Index : " + PlayerPrefs.GetInt(DataList.STATE_INDEX) +
			" | Last State : " + PlayerPrefs.GetInt(DataList.LAST_STATE_UNLOCKED) +
			" | Started : " + ScreenManager.Started +
			" | Killed : " + Variable.Killed +
			" | Target : " + Variable.Target +
			" | Ammo : " + PlayerPrefs.GetInt ("Ammo") +
			" | Bag : " + PlayerPrefs.GetInt ("Bag") +
			" | BagCapacity : " + PlayerPrefs.GetInt("BagCapacity") +
			" | SelectedBagIndex : " + PlayerPrefs.GetInt("SelectedBagIndex"));

		if (Input.GetKeyDown(KeyCode.H))
		{
			Image[] images = ScreenManager.GetChild("Canvas", "HudPanel").GetComponentsInChildren<Image>();
			Text[] texts = ScreenManager.GetChild("Canvas", "HudPanel").GetComponentsInChildren<Text>();

			if (images.Length > 0)
			{
				for (int i = 0; i < images.Length; i++)
				{
					images[i].enabled = false;
				}
			}

			if (texts.Length > 0)
			{
				for (int i = 0; i < texts.Length; i++) 
				{
					texts[i].enabled = false;
				}
			}

			// The crosshair is drawn by Gun.OnGUI and not by the canvas, so it has to be switched
			// off through its own flag.
			GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.showCrosshair = false;
		}

		if (Input.GetKeyDown(KeyCode.S))
		{
			Image[] images = ScreenManager.GetChild("Canvas", "HudPanel").GetComponentsInChildren<Image>();
			Text[] texts = ScreenManager.GetChild("Canvas", "HudPanel").GetComponentsInChildren<Text>();

			if (images.Length > 0)
			{
				for (int i = 0; i < images.Length; i++)
				{
					images[i].enabled = true;
				}
			}

			if (texts.Length > 0)
			{
				for (int i = 0; i < texts.Length; i++) 
				{
					texts[i].enabled = true;
				}
			}

			GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.showCrosshair = true;
		}
	}
}
