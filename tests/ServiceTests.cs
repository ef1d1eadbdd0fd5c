/*
 * Checks behaviour that reaches past the menus: the saved weapon index picking the gun in hand,
 * developer keys rewriting prefs, HUD, clock and ammo, and the order of ad and analytics messages
 * written to the captured log. Clock and Lock read state from the scene, namely the HUD time text
 * and the third child of a wave button.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ServiceTests
{
	[Fact]
	public void TheSavedWeaponIsInHandWithItsCoverAndTheSwitchCyclesTheGuns()
	{
		Play.Fresh();
		// Index 1 selects the second gun, so Gun 2 and its cover are expected and Gun 1's cover is
		// absent; each switch destroys the other gun's object.
		PlayerPrefs.SetInt("WeaponIndex", 1);
		PlayerPrefs.SetInt("Bag", 100);
		Play.Load("WaveMode");
		Host.Wait(1f);
		Assert.Equal("Gun 2", Play.Gun.name);
		Assert.Equal(15f, Play.Gun.jerkPitch);
		Assert.NotNull(Play.Find("Gun2Cover"));
		Assert.Null(Play.Find("Gun1Cover"));
		Play.Click("SwitchGunButton");
		Assert.Equal("Gun 1", Play.Gun.name);
		Assert.Null(Play.Find("Gun 2"));
		Play.Click("SwitchGunButton");
		Assert.Equal("Gun 2", Play.Gun.name);
		Assert.Null(Play.Find("Gun 1"));
	}

	[Fact]
	public void DeveloperKeysChangeThePrefsTheHudTheClockAndTheAmmo()
	{
		Player player = Play.Hunt("WaveMode", 0);
		Play.Key(KeyCode.Q);
		Assert.Contains(".png (size x4)", Play.Log.ToString());
		Play.Key(KeyCode.F1);
		Play.Key(KeyCode.I);
		Assert.Equal(5000, Play.Coins);
		Assert.Equal(8, PlayerPrefs.GetInt("LastLevelUnlocked"));
		int clock = Clock(player), ammo = Play.Gun.ammo;
		Play.Key(KeyCode.T);
		Play.Key(KeyCode.Y);
		// The range accepts 299 as well as 300, which leaves room for one second of the clock to
		// pass between the two reads.
		Assert.InRange(Clock(player) - clock, 299, 300);
		Assert.Equal(ammo + 50, Play.Gun.ammo);
		Play.Key(KeyCode.H);
		Assert.False(player.timeText.enabled || Play.Find("FireButton").GetComponent<Image>().enabled || Play.Gun.showCrosshair);
		Play.Key(KeyCode.S);
		Assert.True(player.timeText.enabled && Play.Find("FireButton").GetComponent<Image>().enabled && Play.Gun.showCrosshair);
		Assert.Contains(".png (size x1)", Play.Log.ToString());
		ScreenManager.SetActive("Canvas", "SelectWavePanel");
		Host.Wait(Host.Frame);
		Assert.False(Lock("Wave 8"));
		Assert.True(Lock("Wave 10"));
		Play.Key(KeyCode.Insert);
		Assert.Equal(9, PlayerPrefs.GetInt("LastLevelUnlocked"));
		Assert.False(Lock("Wave 10"));
		Play.Key(KeyCode.F12);
		Assert.Equal(6, PlayerPrefs.GetInt("LastLevelUnlocked"));
		Assert.True(Lock("Wave 8"));
		Play.Key(KeyCode.Delete);
		Assert.Equal(0, Play.Coins);
		Assert.False(PlayerPrefs.HasKey("LastLevelUnlocked"));
		Assert.Contains("Memory Card Cleared!", Play.Log.ToString());
	}

	[Fact]
	public void TheBannerShowsInTheMenuOnlyAndPlayLoadsAnInterstitialAndLogsTheScreen()
	{
		Play.Menu();
		Assert.Contains("Ads stand-in: banner shown", Play.Log.ToString());
		Play.Hunt("InfinityMode", 1);
		string log = Play.Log.ToString();
		// Comparing last positions checks order: the banner must have been hidden after it was
		// last shown, not merely mentioned somewhere in the log.
		Assert.True(log.LastIndexOf("banner hidden") > log.LastIndexOf("banner shown"));
		Assert.Contains("Ads stand-in: interstitial loaded", log);
		Assert.Contains("Analytics stand-in: screen InfinityMode", log);
		Play.Click("PauseButton");
		Play.Click("MenuButton");
		Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
		log = Play.Log.ToString();
		// The menu reload shows the interstitial that was loaded earlier, then the banner again.
		Assert.True(log.LastIndexOf("banner shown") > log.LastIndexOf("interstitial shown"));
		Assert.True(log.LastIndexOf("interstitial shown") > log.LastIndexOf("interstitial loaded"));
	}

	/// <summary>The hunt clock in seconds, as the HUD shows it.</summary>
	static int Clock(Player player)
	{
		string[] parts = player.timeText.text.Split(" : ");
		// Text such as "04 : 59" splits on " : " into minutes and seconds, giving 4 * 60 + 59 =
		// 299; any other format makes int.Parse or the index throw.
		return int.Parse(parts[0]) * 60 + int.Parse(parts[1]);
	}

	static bool Lock(string wave)
	{
		// GetChild(2) throws if the wave button has fewer than three children; an active third
		// child counts as locked.
		return Play.Find(wave).transform.GetChild(2).gameObject.activeSelf;
	}
}
