/*
 * Drives the main menu through Play and checks three things: which panel ScreenManager reports
 * after Escape presses and clicks, that the exit confirmation ends the application, and that the
 * claim button sets the coin total.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
	[Fact]
	public void NavigationFollowsTheBackTargetsTheButtonsSet()
	{
		Play.Menu();
		Play.Key(KeyCode.Escape);
		Assert.Equal("ExitPanel", Play.Screen);
		Play.Key(KeyCode.Escape);
		Assert.Equal("MainMenuPanel", Play.Screen);
		Play.Click("StartButton");
		Assert.Equal("SelectModePanel", Play.Screen);
		Play.Click("BackButton");
		Assert.Equal("MainMenuPanel", Play.Screen);
		Play.Click("ExitButton");
		Play.Click("NoButton");
		Assert.Equal("MainMenuPanel", Play.Screen);
		Play.Key(KeyCode.Escape);
		Assert.Equal("ExitPanel", Play.Screen);

		Play.Hunt("WaveMode", 0);
		Play.Click("PauseButton");
		Play.Click("GetCartridgesButton");
		// Escape in the cartridge shop opened from the pause panel lands on the bag shop, and Back
		// there returns to the paused panel.
		Play.Key(KeyCode.Escape);
		Assert.Equal("BagPurchasePanel", Play.Screen);
		Play.Click("BackButton");
		Assert.Equal("PausedPanel", Play.Screen);
	}

	[Fact]
	public void QuitEndsTheGame()
	{
		Play.Menu();
		Play.Click("ExitButton");
		Play.Click("YesButton");
		Assert.True(Application.HasQuit);
	}

	[Fact]
	public void ClaimSetsTheStartingCoins()
	{
		Play.Menu();
		PlayerPrefs.SetInt("TOTAL_COIN_KEY", 9000);
		// The claim replaces the balance instead of adding to it: 9000 becomes 3500.
		Play.Click("ClaimsButton");
		Assert.Equal(3500, Play.Coins);
		Assert.Equal(1, PlayerPrefs.GetInt("Claimed"));
	}
}
