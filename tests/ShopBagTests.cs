/*
 * Exercises the weapon upgrade, bullet, bag and wave-selection shops, both in the menu and from
 * inside a hunt. Each test asserts coin totals, the prefs each purchase writes and which panel
 * ScreenManager reports afterwards. Tests reach a weapon panel through Weapons, which clears state
 * with Play.Menu and unlocks the lake map and the first weapon before clicking through. They start
 * a hunt with the local Hunt helper. Shown, Level, Lock and the animation helpers read activeSelf
 * or Animator.enabled of named objects, so they throw when a name is missing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ShopBagTests
{
	[Fact]
	public void Weapon1UpgradesWaitForWaveTwoCost500UpToTheCapAndArmTheGun()
	{
		Weapons(0, 5000);
		// With LastLevelUnlocked still 0, the grip upgrade only opens GunUpgradePopup and charges
		// nothing; setting it to 2 lets the next three clicks through.
		Play.Click("Weapon1GripUpgradeButton");
		Assert.True(Shown("GunUpgradePopup"));
		Assert.Equal(5000, Play.Coins);
		PlayerPrefs.SetInt("LastLevelUnlocked", 2);
		for (int i = 0; i < 3; i++)
		{
			Play.Click("Weapon1GripUpgradeButton");
		}
		// Host.Click returns a message instead of null when a button cannot be pressed, so after
		// three grip levels the button reports that it is not interactable.
		Assert.Equal("Weapon1GripUpgradeButton is not interactable", Host.Click("Weapon1GripUpgradeButton"));
		Play.Click("Weapon1RangeUpgradeButton");
		// Three grip levels and one range level at 500 each: 5000 - 4 * 500 = 3000.
		Assert.Equal(3000, Play.Coins);
		Assert.Equal(3, PlayerPrefs.GetInt("Weapon1Grip"));
		Assert.Equal(1, PlayerPrefs.GetInt("Weapon1Range"));
		Assert.True(Level("Weapon1GripUpgradeButton", 3));
		Assert.True(Level("Weapon1RangeUpgradeButton", 1));
		Assert.False(Level("Weapon1RangeUpgradeButton", 2));
		Play.Click("Weapon1NextButton");
		Hunt();
		// The hunt started from Weapon1NextButton hands the gun the bought levels, giving
		// quickness 0.40 and range 40.
		Assert.Equal(0.40f, Play.Gun.quickness);
		Assert.Equal(40f, Play.Gun.range);
		Assert.NotNull(Play.Find("Gun1Cover"));
	}

	[Fact]
	public void Weapon2UpgradesCost500EachUpToTheirCapsAndArmTheGun()
	{
		Weapons(1, 5000);
		// Eight clicks at 500 cost 4000 of the 5000, leaving 1000; a ninth click on Recoil is
		// refused once recoil reaches 4.
		foreach (string part in new[] { "Magazine", "Magazine", "Grip", "Range", "Recoil", "Recoil", "Recoil", "Recoil" })
		{
			Play.Click("Weapon2" + part + "UpgradeButton");
		}
		Assert.Equal("Weapon2RecoilUpgradeButton is not interactable", Host.Click("Weapon2RecoilUpgradeButton"));
		Assert.Equal(1000, Play.Coins);
		Assert.Equal(2, PlayerPrefs.GetInt("Weapon2Magazine"));
		Assert.Equal(4, PlayerPrefs.GetInt("Weapon2Recoil"));
		Assert.True(Level("Weapon2MagazineUpgradeButton", 2));
		Assert.False(Level("Weapon2MagazineUpgradeButton", 3));
		Play.Click("Weapon2NextButton");
		// Weapon 2 goes to the bag shop instead of the wave list; the bag bought there must be
		// paid from the 1000 left.
		Assert.Equal("BagPurchasePanel", Play.Screen);
		Play.Click("Bag1BuyButton");
		Hunt();
		Assert.Equal(9, Play.Gun.chamber);
		Assert.Equal(0.30f, Play.Gun.quickness);
		Assert.Equal(40f, Play.Gun.range);
		// Four recoil levels bring jerkPitch to 0, where ServiceTests expects 15 for Gun 2 without
		// upgrades.
		Assert.Equal(0f, Play.Gun.jerkPitch);
	}

	[Fact]
	public void BoughtBulletsGoToTheStockAndIntoTheBagUpToItsCapacity()
	{
		Play.Menu();
		PlayerPrefs.SetInt("TOTAL_COIN_KEY", 1000);
		PlayerPrefs.SetString("SceneName", "WaveMode");
		Play.Click("BulletPlusButton");
		// With the counter at zero the confirm does nothing: no popup and no charge.
		Play.Click("BulletPurchasedConfirmButton");
		Assert.False(Shown("CartrigdesPurchasedPopup"));
		Assert.Equal(1000, Play.Coins);
		// Up three times and Down once leaves the counter at 2, priced at 100 and adding 20
		// bullets to the stock.
		foreach (string step in new[] { "Up", "Up", "Up", "Down" })
		{
			Play.Click("BulletPurchased" + step + "Button");
		}
		Assert.Equal("100", Play.Find("Price").GetComponent<Text>().text);
		Play.Click("BulletPurchasedConfirmButton");
		Assert.Equal(900, Play.Coins);
		Assert.Equal(20, PlayerPrefs.GetInt("BulletStock"));
		Play.Click("InactiveButton1");
		Assert.Equal("BagConfirmPanel", Play.Screen);
		// A bag of capacity 0 takes no bullets, so Bag stays 0 until the 500-coin upgrade raises
		// capacity to 5.
		Play.Click("Bag1UpButton");
		Assert.Equal(0, PlayerPrefs.GetInt("Bag"));
		Play.Click("BagUpgradeButton");
		Assert.Equal(400, Play.Coins);
		Assert.Equal(5, PlayerPrefs.GetInt("BagCapacity"));
		// Six clicks move only five bullets because the sixth hits the capacity, so the stock goes
		// from 20 to 15.
		for (int i = 0; i < 6; i++)
		{
			Play.Click("Bag1UpButton");
		}
		Assert.Equal(5, PlayerPrefs.GetInt("Bag"));
		Assert.Equal(15, PlayerPrefs.GetInt("BulletStock"));
		Play.Click("BagNextButton");
		Assert.Equal("SelectWavePanel", Play.Screen);
	}

	[Fact]
	public void EachBagSetsItsSizeForItsPriceAndOpensTheWaveList()
	{
		Play.Menu();
		PlayerPrefs.SetInt("TOTAL_COIN_KEY", 1500);
		PlayerPrefs.SetString("SceneName", "WaveMode");
		ScreenManager.SetActive("Canvas", "BagPurchasePanel");
		// Bag i costs 100 * i coins and fills to sizes[i - 1]; 100 + 200 + 300 + 400 + 500 = 1500
		// spends every coin by the fifth bag.
		int[] sizes = { 7, 15, 20, 50, 100 };
		int coins = 1500;
		for (int i = 1; i <= 5; i++)
		{
			if (i > 1)
			{
				Play.Click("NextBagButton");
			}
			Play.Click("Bag" + i + "BuyButton");
			coins -= 100 * i;
			Assert.Equal(coins, Play.Coins);
			Assert.Equal(sizes[i - 1], PlayerPrefs.GetInt("BagCapacity"));
			Assert.Equal(sizes[i - 1], PlayerPrefs.GetInt("Bag"));
			Assert.Equal("SelectWavePanel", Play.Screen);
			// Back returns to the bag shop so that the next pass can page forward with
			// NextBagButton.
			Play.Click("BackButton");
		}
	}

	[Fact]
	public void InTheEndlessModeTheBagStartsTheHuntForOneEnergy()
	{
		Play.Menu();
		PlayerPrefs.SetInt("TOTAL_COIN_KEY", 100);
		PlayerPrefs.SetString("SceneName", "InfinityMode");
		PlayerPrefs.SetInt("StateIndex", 2);
		ScreenManager.SetActive("Canvas", "BagPurchasePanel");
		Play.Click("Bag1BuyButton");
		// Without energy the purchase still takes the 100 coins and sets capacity 7, but it shows
		// NoMoreEnergyPopup instead of starting the hunt.
		Assert.True(Shown("NoMoreEnergyPopup"));
		Assert.Equal(0, Play.Coins);
		Assert.Equal(7, PlayerPrefs.GetInt("BagCapacity"));
		PlayerPrefs.SetInt("Energy", 1);
		ScreenManager.SetActive("Canvas", "BagConfirmPanel");
		// With one energy, BagNextButton spends it and loads InfinityMode, where the gun receives
		// the capacity of 7.
		Play.Click("BagNextButton");
		Assert.Equal(0, PlayerPrefs.GetInt("Energy"));
		Host.Wait(1f);
		Assert.Equal("InfinityMode", SceneManager.GetActiveScene().name);
		Assert.Equal(7, Play.Gun.bagCapacity);
	}

	[Fact]
	public void ABagBoughtWhenTheGunRunsDryRefillsAndReloadsIt()
	{
		Play.Hunt("WaveMode", 0);
		// An empty bag with one round left means a single F shot runs the gun dry, and
		// NoCartridgePopup appears after the wait.
		Play.Gun.bag = 0;
		Play.Gun.ammo = 1;
		Play.Key(KeyCode.F);
		Host.Wait(1.5f);
		Assert.True(Shown("NoCartridgePopup"));
		PlayerPrefs.SetInt("TOTAL_COIN_KEY", 100);
		Play.Click("InactiveButtonGamePlay");
		Assert.Equal("BagPurchasePanel", Play.Screen);
		Play.Click("Bag1BuyButton");
		Assert.Equal("GamePlay", Play.Screen);
		Assert.True(Shown("HudPanel"));
		Host.Wait(1.2f);
		// After the purchase the reload splits Bag1's 7 into 2 rounds in the gun and 5 left in the
		// bag.
		Assert.Equal(2, Play.Gun.ammo);
		Assert.Equal(5, Play.Gun.bag);
		Assert.Equal(7, Play.Gun.bagCapacity);
	}

	[Fact]
	public void TheWaveListUnlocksUpToTheLastWaveAndHuntsThePickedOne()
	{
		Weapons(0, 0);
		PlayerPrefs.SetInt("LastLevelUnlocked", 3);
		Play.Click("Weapon1NextButton");
		// Wave button N stores index N - 1, so LastLevelUnlocked 3 preselects Wave 4, which is
		// unlocked and animated; Wave 3 is open but not animated, and Wave 5 is locked.
		Assert.Equal(3, PlayerPrefs.GetInt("WaveIndex"));
		Assert.False(Lock("Wave 3") || Animated("Wave 3"));
		Assert.True(Animated("Wave 4") && !Lock("Wave 4"));
		Assert.True(Lock("Wave 5") && Play.Find("Wave 5").GetComponent<ButtonTransition>().locked);
		// A locked wave shows LockedWaveMessage and leaves WaveIndex unchanged.
		Play.Click("Wave 5");
		Assert.True(Play.Find("LockedWaveMessage") != null);
		Assert.Equal(3, PlayerPrefs.GetInt("WaveIndex"));
		Play.Click("Wave 2");
		Assert.Equal(1, PlayerPrefs.GetInt("WaveIndex"));
		Assert.True(Animated("Wave 2") && !Animated("Wave 4"));
		Play.Click("HuntButton");
		// Starting the hunt removes the message before the scene changes.
		Assert.Null(Play.Find("LockedWaveMessage"));
		Host.Wait(1f);
		Assert.Equal("WaveMode", SceneManager.GetActiveScene().name);
		Assert.Equal(5, Variable.Target);
	}

	[Fact]
	public void StagesAreSavedInTheMenuAndRestartedInPlay()
	{
		Play.Menu();
		Play.Click("StartButton");
		// Stage buttons in the menu store their own number in StateIndex, so State 3 stores 3,
		// unlike wave buttons, which store one less.
		Play.Click("State 3");
		Assert.Equal(3, PlayerPrefs.GetInt("StateIndex"));
		Assert.True(StageAnimated("State 3") && !StageAnimated("State 1"));
		Player player = Play.Hunt("InfinityMode", 1);
		PlayerPrefs.SetInt("TOTAL_COIN_KEY", 100);
		Play.Click("PauseButton");
		Play.Click("GetCartridgesButton");
		Play.Click("Bag1BuyButton");
		Assert.Equal("SelectInfinityPanel", Play.Screen);
		Play.Click("GState 3");
		Assert.Equal(3, PlayerPrefs.GetInt("StateIndex"));
		// Picking GState 3 in play moves the player onto the PlayerPosition 3 marker; the
		// restarted clock then reads 04 : 59 after 1.5 seconds.
		Assert.Equal(Play.Find("PlayerPosition 3").transform.position, player.transform.position);
		Play.Click("GamePlayHuntButton");
		Host.Wait(1.5f);
		Assert.Equal("04 : 59", player.timeText.text);
	}

	[Fact]
	public void PurchasesWithTooFewCoinsShowThePopupAndChangeNothing()
	{
		// 99 coins is one short of the 100 that the cheapest items here cost, so each Refused call
		// expects the popup and then dismisses it.
		Weapons(1, 99);
		PlayerPrefs.SetString("SceneName", "WaveMode");
		Refused("Weapon2MagazineUpgradeButton");
		ScreenManager.SetActive("Canvas", "BagPurchasePanel");
		Refused("Bag1BuyButton");
		ScreenManager.SetActive("Canvas", "BagConfirmPanel");
		Refused("BagUpgradeButton");
		ScreenManager.SetActive("Canvas", "BulletPurchasePanel");
		Play.Click("BulletPurchasedUpButton");
		Play.Click("BulletPurchasedUpButton");
		Refused("BulletPurchasedConfirmButton");
		Assert.Equal(99, Play.Coins);
		foreach (string key in new[] { "Weapon2Magazine", "Bag", "BagCapacity", "BulletStock" })
		{
			Assert.Equal(0, PlayerPrefs.GetInt(key));
		}
		// A refusal leaves the panel open, so raising the coins to exactly 100 lets the same
		// confirm go through and empties the balance.
		Assert.Equal("BulletPurchasePanel", Play.Screen);
		PlayerPrefs.SetInt("TOTAL_COIN_KEY", 100);
		Play.Click("BulletPurchasedConfirmButton");
		Assert.Equal(0, Play.Coins);
		Assert.Equal(20, PlayerPrefs.GetInt("BulletStock"));
	}

	[Fact]
	public void CountersAndTheBagShelfStayInRange()
	{
		Play.Menu();
		// A stock of 1 limits the bag to one bullet even though capacity is 10, so the second
		// click has nothing to move.
		PlayerPrefs.SetInt("BagCapacity", 10);
		PlayerPrefs.SetInt("BulletStock", 1);
		ScreenManager.SetActive("Canvas", "BagConfirmPanel");
		Play.Click("Bag1UpButton");
		Play.Click("Bag1UpButton");
		Assert.Equal(1, PlayerPrefs.GetInt("Bag"));
		Assert.Equal(0, PlayerPrefs.GetInt("BulletStock"));
		ScreenManager.SetActive("Canvas", "BulletPurchasePanel");
		// Down at zero keeps the count and the price at 0 instead of going negative.
		Play.Click("BulletPurchasedDownButton");
		Assert.Equal("0", Play.Find("Count").GetComponent<Text>().text);
		Assert.Equal("0", Play.Find("Price").GetComponent<Text>().text);
		ShopBag shop = ScreenManager.SetActive("Canvas", "BagPurchasePanel").GetComponent<ShopBag>();
		Host.Wait(Host.Frame);
		// On the first bag the Previous arrow is gone, and after four Next clicks the Next arrow
		// is gone; calling ShowNext or ShowPrevious directly past either end keeps Bag5 or Bag1 in
		// place.
		Assert.Null(Play.Find("PreviousBagButton"));
		for (int i = 0; i < 4; i++)
		{
			Play.Click("NextBagButton");
		}
		Assert.Null(Play.Find("NextBagButton"));
		shop.ShowNext();
		Assert.True(Play.Find("Bag5") && !Play.Find("Bag4"));
		for (int i = 0; i < 4; i++)
		{
			Play.Click("PreviousBagButton");
		}
		shop.ShowPrevious();
		Assert.True(Play.Find("Bag1") && !Play.Find("Bag2"));
	}

	[Fact]
	public void AWaveListOpenedByABagInPlayGoesBackToTheBags()
	{
		Play.Hunt("WaveMode", 0);
		PlayerPrefs.SetInt("TOTAL_COIN_KEY", 100);
		Play.Click("PauseButton");
		Play.Click("GetCartridgesButton");
		// A bag bought from the pause panel in WaveMode leads to the wave list, and Back steps
		// through the bag shop to the paused panel.
		Play.Click("Bag1BuyButton");
		Assert.Equal("SelectWavePanel", Play.Screen);
		Play.Click("BackButton");
		Assert.Equal("BagPurchasePanel", Play.Screen);
		Play.Click("BackButton");
		Assert.Equal("PausedPanel", Play.Screen);
	}

	/// <summary>The weapon panel of the given weapon, reached from the lake map.</summary>
	static void Weapons(int weapon, int coins)
	{
		// Play.Menu clears prefs first, so the coins and unlocks set after it are the only state;
		// WeaponIndex decides which weapon panel LakeButton opens.
		Play.Menu();
		PlayerPrefs.SetInt("TOTAL_COIN_KEY", coins);
		PlayerPrefs.SetInt("Map1Unlocked", 1);
		PlayerPrefs.SetInt("Weapon1Unlocked", 1);
		PlayerPrefs.SetInt("WeaponIndex", weapon);
		Play.Click("StartButton");
		Play.Click("LakeButton");
	}

	static void Hunt()
	{
		Play.Click("HuntButton");
		// The one-second wait lets the scene load finish before the tests read the gun.
		Host.Wait(1f);
	}

	static void Refused(string button)
	{
		Play.Click(button);
		// The button name is passed as the assert message, so a failure names the purchase that
		// was not refused.
		Assert.True(Shown("NotEnoughCoinsPopup"), button);
		Play.Click("InactiveButton");
	}

	static bool Shown(string name)
	{
		// ScreenManager.GetChild must find the object even while it is inactive, because
		// GameObject.Find returns null for inactive objects and the tests also assert false here.
		return ScreenManager.GetChild("Canvas", name).activeSelf;
	}

	static bool Level(string upgrade, int level)
	{
		// Each upgrade button holds children named "Level 1", "Level 2" and so on, and an active
		// child marks a bought level.
		return Play.Find(upgrade).transform.Find("Level " + level).gameObject.activeSelf;
	}

	static bool Lock(string wave)
	{
		return Play.Find(wave).transform.GetChild(2).gameObject.activeSelf;
	}

	static bool Animated(string wave)
	{
		// An enabled Animator marks the picked wave; picking another wave turns the earlier one
		// off.
		return Play.Find(wave).GetComponent<Animator>().enabled;
	}

	static bool StageAnimated(string stage)
	{
		// Stages animate their Name child instead of the button itself.
		return Play.Find(stage).transform.Find("Name").GetComponent<Animator>().enabled;
	}
}
