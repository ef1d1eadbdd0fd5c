/*
 * Covers the menu's button behaviour and purchases: the ButtonTransition press sequence and its
 * delays, the sound toggle, calls to billing, links, leaderboard and reward videos, and
 * coin-priced energy, maps and weapons. Said captures only the log text written during one click
 * by noting the StringWriter length beforehand. Shown here checks whether GameObject.Find sees the
 * object, so it is false for inactive objects, unlike the Shown in ShopBagTests, which reads
 * activeSelf. Coins writes the balance straight to prefs, so it has to follow Play.Menu, which
 * clears them.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Xunit;

public class ShopTests
{
	/// <summary>Clicks the button and returns what the game wrote to the log meanwhile.</summary>
	static string Said(string button)
	{
		// The builder length before the click marks where new output starts. If it is 120 before
		// and 150 after, Substring returns the last 30 characters.
		int start = Play.Log.GetStringBuilder().Length;
		Play.Click(button);
		return Play.Log.ToString().Substring(start);
	}

	static bool Shown(string name)
	{
		return Play.Find(name) != null;
	}

	static GameObject Lock(string map)
	{
		// Each map button has a child named Lock; when the lock is active, the map is not yet
		// bought.
		return Play.Find(map).transform.Find("Lock").gameObject;
	}

	static string TextOf(string name)
	{
		return Play.Find(name).GetComponent<Text>().text;
	}

	static void Coins(int coins)
	{
		PlayerPrefs.SetInt("TOTAL_COIN_KEY", coins);
	}

	[Fact]
	public void PressShowsThePressedSpriteAndClickThenActsAfterBothDelays()
	{
		Play.Menu();
		GameObject store = Play.Find("StoreButton");
		ButtonTransition transit = store.GetComponent<ButtonTransition>();
		Image image = store.GetComponent<Image>();
		// Invoking onClick directly skips Host.Click so each stage can be observed. The pressed
		// sprite and the click sound come at once, and the button stays disabled until the
		// sequence ends.
		store.GetComponent<Button>().onClick.Invoke();
		Assert.Same(transit.pressed, image.sprite);
		Assert.Same(transit.clickAudio, Play.Find("TransitionManager").GetComponent<AudioSource>().clip);
		Assert.False(store.GetComponent<Button>().interactable);
		// One frame short of transitionDelay the sprite is still pressed, and the next frame swaps
		// it to unpressed. The same one-frame split around triggerDelay shows the panel changes
		// only once that delay elapses.
		Host.Wait(transit.transitionDelay - Host.Frame);
		Assert.Same(transit.pressed, image.sprite);
		Host.Wait(Host.Frame);
		Assert.Same(transit.unpressed, image.sprite);
		Host.Wait(transit.triggerDelay - Host.Frame);
		Assert.Equal("MainMenuPanel", Play.Screen);
		Host.Wait(Host.Frame);
		Assert.Equal("InAppPurchasePanel", Play.Screen);
		Assert.True(store.GetComponent<Button>().interactable);
		// When the sequence ends, the button is interactable again and the shared ButtonPressed
		// flag is cleared.
		Assert.False(TransitionManager.ButtonPressed);
	}

	[Fact]
	public void SoundButtonTogglesTheVolume()
	{
		Play.Menu();
		GameObject sound = Play.Find("SoundButton");
		ButtonTransition transit = sound.GetComponent<ButtonTransition>();
		Play.Click("SoundButton");
		// From fresh prefs the first click stores Volume 1 with full volume and the pressed
		// sprite; the second stores 0 and mutes AudioListener.
		Assert.Equal(1, PlayerPrefs.GetInt("Volume"));
		Assert.Equal(1f, AudioListener.volume);
		Assert.Same(transit.pressed, sound.GetComponent<Image>().sprite);
		Play.Click("SoundButton");
		Assert.Equal(0, PlayerPrefs.GetInt("Volume"));
		Assert.Equal(0f, AudioListener.volume);
		Assert.Same(transit.unpressed, sound.GetComponent<Image>().sprite);
	}

	[Fact]
	public void PurchasesReachTheBillingServiceAndGrantNothingUnpaid()
	{
		Play.Menu();
		Coins(100);
		Play.Click("StoreButton");
		// No purchase is paid here, so the ad removal and each of the six coin packs log "not
		// paid" and the balance stays at 100.
		Assert.Contains("Billing stand-in: remove_ads not paid", Said("remove_ads"));
		Play.Click("BackButton");
		Play.Click("CoinsPlusButton");
		foreach (string pack in new[] { "3000_coins", "7500_coins", "15000_coins", "28000_coins", "35000_coins", "75000_coins" })
		{
			Assert.Contains("Billing stand-in: " + pack + " not paid", Said(pack));
		}
		Assert.Equal(100, Play.Coins);
	}

	[Fact]
	public void LinksOpenTheirPagesAndTheLeaderboardAsksForSignIn()
	{
		Play.Menu();
		// Both rate buttons open the same store page, and both more-games buttons open the same
		// developer page.
		Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=com.example.app", Said("RateButton"));
		Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=com.example.app", Said("Btn_RateUs"));
		Assert.Contains("OpenURL: https://play.google.com/store/apps/developer?id=", Said("MoreButton"));
		Assert.Contains("OpenURL: https://play.google.com/store/apps/developer?id=", Said("Btn_MoreGames"));
		Assert.Contains("OpenURL: https://www.facebook.com/", Said("FacebookButton"));
		// Without a signed-in player the leaderboard only logs, and the screen stays on the main
		// menu.
		Assert.Contains("Leaderboard stand-in: no player is signed in", Said("LeaderboardButton"));
		Assert.Equal("MainMenuPanel", Play.Screen);
	}

	[Fact]
	public void VideosPayTheShownAmountOrFiftyCoinsWithANotice()
	{
		Play.Menu();
		Play.Click("CoinsPlusButton");
		Play.Click("EarnFreeCoinsButton");
		// VideoButton pays whatever the Amount text reads, here 250; the free-coins video then
		// pays a fixed 50, so 250 + 50 = 300.
		Play.Find("Amount").GetComponent<Text>().text = "250";
		Play.Click("VideoButton");
		Assert.Equal(250, Play.Coins);
		Play.Click("FreeCoinsVideoButton");
		Assert.Equal(300, Play.Coins);
		Assert.True(Shown("CoinsEarnedNotice"));
		// The notice hides itself within two seconds.
		Host.Wait(2f);
		Assert.False(Shown("CoinsEarnedNotice"));
		// With closeNext set, the next video pays nothing and shows no notice.
		Vungle.closeNext = true;
		Play.Click("FreeCoinsVideoButton");
		Assert.Equal(300, Play.Coins);
		Assert.False(Shown("CoinsEarnedNotice"));

		Button video = Play.Find("FreeCoinsVideoButton").GetComponent<Button>();
		video.interactable = false;
		video.GetComponent<Image>().color = Color.black;
		// TraceAds makes the video button interactable again and resets its tint to white.
		VungleAdsIntegration.Instance.TraceAds(video);
		Assert.True(video.interactable);
		Assert.Equal(Color.white, video.GetComponent<Image>().color);
	}

	[Fact]
	public void DoubleCoinsVideoPaysTheSeasonCoinsAgain()
	{
		Play.Menu();
		Play.Hunt("WaveMode", 0);
		Coins(1000);
		PlayerPrefs.SetInt("CURRENT_COINS_KEY", 40);
		// Setting Killed to Target ends the wave; after 5.1 seconds the 40 in CURRENT_COINS_KEY
		// has been added, so 1000 + 40 = 1040.
		Variable.Killed = Variable.Target;
		Host.Wait(5.1f);
		Assert.Equal(1040, Play.Coins);
		Assert.Equal("40", TextOf("Value"));
		// Doubling pays the 40 again, 1040 + 40 = 1080, and the Value text shows 80.
		Play.Click("DoubleCoinsButton");
		Assert.Equal(1080, Play.Coins);
		Assert.Equal("80", TextOf("Value"));
		Assert.True(Shown("DoubleCoinsNotice"));
	}

	[Fact]
	public void EnergyIsBoughtByTheCountUpToSeven()
	{
		Play.Menu();
		Coins(1000);
		PlayerPrefs.SetInt("Energy", 5);
		Play.Click("EnergyPlusButton");
		Play.Click("EnergyBuyButton");
		Assert.Equal("EnergyConfirmPanel", Play.Screen);
		// Starting from 1, three Ups and one Down give a count of 3, and at 200 each the price is
		// 600.
		Play.Click("EnergyUpButton");
		Play.Click("EnergyUpButton");
		Play.Click("EnergyUpButton");
		Play.Click("EnergyDownButton");
		Assert.Equal("3", TextOf("Count"));
		Assert.Equal("600", TextOf("Price"));
		Play.Click("EnergyConfirmButton");
		// 5 + 3 would be 8, but Energy is stored as 7 while the full 600 is charged: 1000 - 600 =
		// 400.
		Assert.Equal(7, PlayerPrefs.GetInt("Energy"));
		Assert.Equal(400, Play.Coins);
		// The counter resets to 1 after a purchase; three energy at 600 is more than the 400 left,
		// so the popup shows and nothing is charged.
		Assert.Equal("1", TextOf("Count"));
		Play.Click("EnergyUpButton");
		Play.Click("EnergyUpButton");
		Play.Click("EnergyConfirmButton");
		Assert.True(Shown("NotEnoughCoinsPopup"));
		Assert.Equal(400, Play.Coins);
	}

	[Fact]
	public void MapsAreBoughtThenOpenTheWeaponsAndLoseTheirLocks()
	{
		Play.Menu();
		Coins(4500);
		Play.Click("StartButton");
		Assert.True(Lock("LakeButton").activeSelf);
		Assert.True(Lock("JungleButton").activeSelf);
		Play.Click("LakeButton");
		// The lake costs 1500 (4500 to 3000) and needs no level.
		Assert.Equal(3000, Play.Coins);
		Assert.True(Shown("LakeUnlockedPopup"));
		Play.Click("InactiveButton");
		// Once the map is bought, the next click opens the first weapon's confirm panel.
		Play.Click("LakeButton");
		Assert.Equal("SelectWeapon1ConfirmPanel", Play.Screen);
		Play.Click("BackButton");
		Play.Click("JungleButton");
		Assert.True(Shown("JungleLockedPopup"));
		Play.Click("InactiveButton");
		PlayerPrefs.SetInt("LastLevelUnlocked", 4);
		// The jungle is refused with JungleLockedPopup until LastLevelUnlocked reaches 4; after
		// that it costs 2500 (3000 to 500).
		Play.Click("JungleButton");
		Assert.Equal(500, Play.Coins);
		Assert.True(Shown("JungleUnlockedPopup"));
		Play.Click("InactiveButton");
		Play.Click("BackButton");
		Play.Click("StartButton");
		// Reopening the mode panel shows both locks gone for the saved unlocks.
		Assert.False(Lock("LakeButton").activeSelf);
		Assert.False(Lock("JungleButton").activeSelf);
	}

	[Fact]
	public void WeaponsAreBoughtInTurnOnceTheSecondIsReached()
	{
		Play.Menu();
		Coins(5000);
		PlayerPrefs.SetInt("Map1Unlocked", 1);
		PlayerPrefs.SetInt("LastLevelUnlocked", 3);
		Play.Click("StartButton");
		Play.Click("LakeButton");
		// At LastLevelUnlocked 3 the second weapon shows its locked panel; at 4 it offers its
		// confirm panel.
		Play.Click("Weapon1NextWeaponButton");
		Assert.Equal("SelectWeapon2LockedPanel", Play.Screen);
		Play.Click("Weapon2PreviousWeaponButton");
		Play.Click("Weapon1ConfirmButton");
		Assert.Equal("SelectWeapon1Panel", Play.Screen);
		// Weapon 1 costs 1500 (5000 to 3500) and weapon 2 costs 2200 (3500 to 1300); each purchase
		// moves to that weapon's panel.
		Assert.Equal(3500, Play.Coins);
		PlayerPrefs.SetInt("LastLevelUnlocked", 4);
		Play.Click("Weapon1NextWeaponButton");
		Assert.Equal("SelectWeapon2ConfirmPanel", Play.Screen);
		Play.Click("Weapon2ConfirmButton");
		Assert.Equal("SelectWeapon2Panel", Play.Screen);
		Assert.Equal(1300, Play.Coins);
		Play.Click("Weapon2PreviousWeaponButton");
		Assert.Equal("SelectWeapon1Panel", Play.Screen);
	}

	[Fact]
	public void NextButtonsOpenTheWavesOrTheBagsInWaveMode()
	{
		Play.Menu();
		PlayerPrefs.SetInt("Map1Unlocked", 1);
		PlayerPrefs.SetInt("Weapon1Unlocked", 1);
		PlayerPrefs.SetInt("Weapon2Unlocked", 1);
		PlayerPrefs.SetInt("LastLevelUnlocked", 4);
		Play.Click("StartButton");
		Play.Click("LakeButton");
		// From the lake map, weapon 1's Next opens the wave list and weapon 2's opens the bag
		// shop. Both save WeaponIndex and set Bag to 1000, here replacing 7.
		Play.Click("Weapon1NextButton");
		Assert.Equal("SelectWavePanel", Play.Screen);
		Assert.Equal(0, PlayerPrefs.GetInt("WeaponIndex"));
		Assert.Equal(1000, PlayerPrefs.GetInt("Bag"));
		// Back from either list returns to the weapon panel it was opened from.
		Play.Click("BackButton");
		Assert.Equal("SelectWeapon1Panel", Play.Screen);
		Play.Click("Weapon1NextWeaponButton");
		PlayerPrefs.SetInt("Bag", 7);
		Play.Click("Weapon2NextButton");
		Assert.Equal("BagPurchasePanel", Play.Screen);
		Assert.Equal(1, PlayerPrefs.GetInt("WeaponIndex"));
		Assert.Equal(1000, PlayerPrefs.GetInt("Bag"));
		Play.Click("BackButton");
		Assert.Equal("SelectWeapon2Panel", Play.Screen);
	}

	[Fact]
	public void NextButtonsBringUpTheBagsWhichStartTheEndlessHuntForOneEnergy()
	{
		Play.Menu();
		Coins(200);
		PlayerPrefs.SetInt("Map2Unlocked", 1);
		PlayerPrefs.SetInt("Weapon1Unlocked", 1);
		PlayerPrefs.SetInt("Weapon2Unlocked", 1);
		PlayerPrefs.SetInt("LastLevelUnlocked", 4);
		PlayerPrefs.SetInt("StateIndex", 1);
		Play.Click("StartButton");
		Play.Click("JungleButton");
		// On the jungle map, Next opens the bag shop even for weapon 1.
		Play.Click("Weapon1NextButton");
		Assert.Equal("BagPurchasePanel", Play.Screen);
		Assert.Equal(0, PlayerPrefs.GetInt("WeaponIndex"));
		Assert.Equal(1000, PlayerPrefs.GetInt("Bag"));
		Play.Click("BackButton");
		Assert.Equal("SelectWeapon1Panel", Play.Screen);
		Play.Click("Weapon1NextWeaponButton");
		Play.Click("Weapon2NextButton");
		Play.Click("Bag1BuyButton");
		Assert.True(Shown("NoMoreEnergyPopup"));
		// With no energy the popup stays, and 3 seconds later the game is still in the menu on the
		// bag shop.
		Host.Wait(3f);
		Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
		Assert.Equal("BagPurchasePanel", Play.Screen);

		PlayerPrefs.SetInt("Energy", 1);
		Play.Click("InactiveButton");
		// The purchase spends the one energy and loads InfinityMode; one more frame passes before
		// ScreenManager reports GamePlay.
		Play.Click("Bag1BuyButton");
		Assert.Equal(0, PlayerPrefs.GetInt("Energy"));
		Host.Wait(1f);
		Assert.Equal("InfinityMode", SceneManager.GetActiveScene().name);
		Host.Wait(Host.Frame);
		Assert.Equal("GamePlay", Play.Screen);
	}

	[Fact]
	public void ButtonsWithoutTransitionOrClickSoundDoNothing()
	{
		Play.Menu();
		Object.Destroy(Play.Find("CoinsPlusButton").GetComponent<ButtonTransition>());
		// Object.Destroy takes effect at the end of the frame, so one frame is run before the
		// click.
		Engine.RunFrame(Host.Frame);
		// Without a ButtonTransition the click only logs a message. Without clickAudio it logs,
		// the sprite stays unpressed and the screen never leaves the main menu.
		Assert.Contains("CoinsPlusButton GameObject has no ButtonTransition Component attached!", Said("CoinsPlusButton"));
		GameObject energy = Play.Find("EnergyPlusButton");
		energy.GetComponent<ButtonTransition>().clickAudio = null;
		Assert.Contains("EnergyPlusButton GameObject has no clickAudio variable assigned!", Said("EnergyPlusButton"));
		Assert.Same(energy.GetComponent<ButtonTransition>().unpressed, energy.GetComponent<Image>().sprite);
		Assert.Equal("MainMenuPanel", Play.Screen);
	}

	[Fact]
	public void EnergyCounterStaysAtOneAndAShortBalanceBuysNothing()
	{
		Play.Menu();
		Coins(200);
		PlayerPrefs.SetInt("Energy", 2);
		Play.Click("EnergyPlusButton");
		Play.Click("EnergyBuyButton");
		// Down at 1 keeps the count at 1, so one energy for 200 empties the 200 balance, and the
		// next confirm is refused with Energy still 3.
		Play.Click("EnergyDownButton");
		Assert.Equal("1", TextOf("Count"));
		Assert.Equal("200", TextOf("Price"));
		Play.Click("EnergyConfirmButton");
		Assert.Equal(3, PlayerPrefs.GetInt("Energy"));
		Assert.Equal(0, Play.Coins);
		Assert.False(Shown("NotEnoughCoinsPopup"));
		Play.Click("EnergyConfirmButton");
		Assert.True(Shown("NotEnoughCoinsPopup"));
		Assert.Equal(3, PlayerPrefs.GetInt("Energy"));
		Assert.Equal(0, Play.Coins);
	}

	[Fact]
	public void MapsAreRefusedWithoutTheCoinsOrTheLevel()
	{
		Play.Menu();
		// 1499 is one coin under the lake's 1500, so the popup shows, and its Escape leads back to
		// SelectModePanel.
		Coins(1499);
		Play.Click("StartButton");
		Play.Click("LakeButton");
		Assert.True(Shown("NotEnoughCoinsPopup"));
		Assert.Equal("SelectModePanel", Play.Find("NotEnoughCoinsPopup").GetComponent<Escape>().goBackPanel);
		Assert.Equal(1499, Play.Coins);
		Assert.Equal(0, PlayerPrefs.GetInt("Map1Unlocked"));
		Play.Click("InactiveButton");
		Coins(9000);
		// 9000 coins still cannot buy the jungle below level 4.
		PlayerPrefs.SetInt("LastLevelUnlocked", 3);
		Play.Click("JungleButton");
		Assert.True(Shown("JungleLockedPopup"));
		Assert.Equal(9000, Play.Coins);
		Play.Click("InactiveButton");
		Coins(2499);
		// At level 4, 2499 is one coin under the jungle's 2500 price, so the lock stays.
		PlayerPrefs.SetInt("LastLevelUnlocked", 4);
		Play.Click("JungleButton");
		Assert.True(Shown("NotEnoughCoinsPopup"));
		Assert.Equal(2499, Play.Coins);
		Assert.Equal(0, PlayerPrefs.GetInt("Map2Unlocked"));
		Assert.True(Lock("JungleButton").activeSelf);
	}

	[Fact]
	public void WeaponsAreRefusedWithoutTheCoins()
	{
		Play.Menu();
		// Weapon 1 at 1500 and weapon 2 at 2200 are each refused one coin short, and the confirm
		// panel stays open.
		Coins(1499);
		PlayerPrefs.SetInt("Map1Unlocked", 1);
		PlayerPrefs.SetInt("LastLevelUnlocked", 4);
		Play.Click("StartButton");
		Play.Click("LakeButton");
		Play.Click("Weapon1ConfirmButton");
		Assert.True(Shown("NotEnoughCoinsPopup"));
		Assert.Equal("SelectWeapon1ConfirmPanel", Play.Screen);
		Assert.Equal(0, PlayerPrefs.GetInt("Weapon1Unlocked"));
		Play.Click("InactiveButton");
		Coins(2199);
		Play.Click("Weapon1NextWeaponButton");
		Play.Click("Weapon2ConfirmButton");
		Assert.True(Shown("NotEnoughCoinsPopup"));
		Assert.Equal("SelectWeapon2ConfirmPanel", Play.Screen);
		Assert.Equal(0, PlayerPrefs.GetInt("Weapon2Unlocked"));
		Assert.Equal(2199, Play.Coins);
	}
}
