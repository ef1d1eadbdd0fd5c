/*
 * Turns button presses into game actions: a button passes its GameObject to Click, and a coroutine
 * reads that object's ButtonTransition, shows the pressed sprite and plays the click sound, waits
 * out its delays, then runs the action picked by its id string. Actions switch panels through
 * ScreenManager and record a goBackPanel name on each destination's Escape component. They also
 * move coins, energy, bags and cartridges stored in PlayerPrefs and drive the gun, duck physics
 * and ads. Keys like SceneName, WeaponIndex and Energy, written by one button, steer the branches
 * a later button takes. FncLevelBtnPress and FncBtnPress are separate entry points that skip the
 * coroutine.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

/// <summary>
/// Needs an AudioSource on the same GameObject, because Transit and FncBtnPress both fetch it from
/// this object to play click sounds. Click, FncLevelBtnPress and FncBtnPress are the public methods
/// buttons call.
/// </summary>
public class TransitionManager : MonoBehaviour
{
    /// <summary>
    /// Static so any class can read it without a reference to this component. It is true only while
    /// a transitioning button shows its pressed sprite and its delays run, and it is reset before
    /// the action executes. Buttons without useTransition never change it.
    /// </summary>
    public static bool ButtonPressed = false;
    /// <summary>
    /// Played only by FncBtnPress through PlayOneShot; the Click path plays the clips set on each
    /// ButtonTransition instead.
    /// </summary>
    public AudioClip AC_ButtonClick;

    /// <summary>
    /// Backing field for myAudioSource, filled on first read.
    /// </summary>
    private AudioSource _myAudioSource;
    /// <summary>
    /// Lazy accessor: the component lookup happens on first read and the result is reused
    /// afterwards. Only FncBtnPress goes through it; Transit calls
    /// GetComponent&lt;AudioSource&gt;() directly on every press.
    /// </summary>
    private AudioSource myAudioSource
    {
        get
        {
            // UnityEngine.Object's bool conversion is false both for null and for a destroyed
            // component, so a removed AudioSource is looked up again instead of being returned
            // stale. If none exists, null is stored and the lookup repeats on every later read.
            if (!_myAudioSource)
            {
                _myAudioSource = GetComponent<AudioSource>();

            }
            return _myAudioSource;
        }
    }
    /// <summary>
    /// The banner is skipped entirely when no AdsIntegration instance exists, so the scene still
    /// runs without the ads object.
    /// </summary>
    void Start()
    {
        if (AdsIntegration.Instance)
            AdsIntegration.Instance.ShowBanner();
    }
    /// <summary>
    /// Entry point wired to buttons, which pass their own GameObject. StartCoroutine runs the
    /// coroutine synchronously up to its first yield, so a button without useTransition has its
    /// whole action done before Click returns, and one with useTransition gets it after its delays.
    /// Deactivating this component's GameObject stops any Transit still running.
    /// </summary>
    public void Click(GameObject control)
    {
        StartCoroutine(Transit(control));
    }
    /// <summary>
    /// Runs one press from start to end: validation, an optional pressed/unpressed sprite swap and
    /// sound, then a long chain of independent if statements on transit.id. Each block runs only
    /// when id equals its literal exactly (ordinal, case-sensitive), and an unknown id falls
    /// through with nothing done beyond the sound and sprite.
    /// </summary>
    IEnumerator Transit(GameObject control)
    {
        // Every setting for the press comes from this component on the pressed object. Its
        // dependencies array supplies the other objects many actions work on, and the index an
        // action reads (0 or 1) must be filled in the Inspector, or the array access throws.
        ButtonTransition transit = control.GetComponent<ButtonTransition>();
        if (!transit)
        {
            Debug.LogError(control.name + " GameObject has no ButtonTransition Component attached!");
            yield break;
        }
        // A button set to play audio must have clickAudio assigned. Otherwise the press is
        // abandoned before any visual change or action, and only the error is logged.
        // lockedClickedAudio is not checked here.
        if (transit.useAudio && !transit.clickAudio)
        {
            Debug.LogError(control.name + " GameObject has no clickAudio variable assigned!");
            yield break;
        }

        if (transit && transit.useTransition)
        {
            // The Button stays non-interactable through both waits below, so it ignores taps while
            // the press animation plays. It is re-enabled before the action runs.
            control.GetComponent<Button>().interactable = false;

            ButtonPressed = true;
            // The locked flag picks the locked pressed and unpressed sprites. The same flag
            // chooses the sound below, so one flag switches the whole look of the press.
            control.GetComponent<Image>().sprite = transit.locked ? transit.lockedPressed : transit.pressed;
            if (transit.useAudio)
            {
                // The clip is swapped on this manager's single AudioSource, so a new press cuts
                // off a sound still playing from the previous one.
                GetComponent<AudioSource>().clip = transit.locked ? transit.lockedClickedAudio : transit.clickAudio;
                GetComponent<AudioSource>().Play();
            }
            // WaitForSeconds counts scaled time, so with Time.timeScale at zero this wait does not
            // finish and the action is postponed. Example: transitionDelay 0.1 and triggerDelay
            // 0.2 show the pressed sprite for 0.1 s and run the action about 0.3 s after the tap.
            yield return new WaitForSeconds(transit.transitionDelay);

            control.GetComponent<Image>().sprite = transit.locked ? transit.lockedUnpressed : transit.unpressed;
            yield return new WaitForSeconds(transit.triggerDelay);
            // Re-enabled before the action, so actions that disable the button themselves, such as
            // the whistle and the energy-spending bag buttons, have the last word and leave it
            // off.
            control.GetComponent<Button>().interactable = true;
            ButtonPressed = false;
        }
        else //if transition is not used just play the audio
        {
            // Without a transition there is no wait and no interactable lock, so the sound starts
            // and the action below runs in the same frame as the tap.
            if (transit.useAudio)
            {
                GetComponent<AudioSource>().clip = transit.locked ? transit.lockedClickedAudio : transit.clickAudio;
                GetComponent<AudioSource>().Play();
            }
        }
        // From here each id block stands alone. ScreenManager.SetActive returns the panel object
        // that the code then configures. ScreenManager.GetChild returns a child object that the
        // code switches on itself, which is how popups are shown over the current panel.
        string id = transit.id;

        //common ones
        if (id == "BackButton")
        {
            // GetComponentInParent checks the button itself and then its ancestors, so the nearest
            // Escape at or above the back button decides where it goes.
            control.GetComponentInParent<Escape>().GoBack();
        }
        if (id == "ClaimsButton")
        {
            // Sets the stored coin total to exactly 3500, whatever it held before, then shows the
            // main menu and stores Claimed = 1. Both writes go to disk right away through
            // PlayerPrefs.Save.
            PlayerPrefs.SetInt("TOTAL_COIN_KEY", 3500);
            PlayerPrefs.Save();
            ScreenManager.SetActive("Canvas", "MainMenuPanel");
            PlayerPrefs.SetInt("Claimed", 1);
            PlayerPrefs.Save();
        }
        if (id == "StartButton")
        {
            // Opening mode selection from the main menu points Back at MainMenuPanel and runs
            // ModeUnlocking.Reset each time the panel is opened this way.
            GameObject selectMode = ScreenManager.SetActive("Canvas", "SelectModePanel");
            selectMode.GetComponent<Escape>().goBackPanel = "MainMenuPanel";
            selectMode.GetComponent<ModeUnlocking>().Reset();
        }
        if (id == "ExitButton")
        {
            // The exit prompt's Back leads to the main menu, and NoButton below returns there the
            // same way.
            GameObject exit = ScreenManager.SetActive("Canvas", "ExitPanel");
            exit.GetComponent<Escape>().goBackPanel = "MainMenuPanel";
        }
        if (id == "NoButton")
        {
            // Declining the exit prompt returns to the main menu and sets its back target to
            // ExitPanel. An interstitial is requested only when one has finished loading.
            GameObject mainmenu = ScreenManager.SetActive("Canvas", "MainMenuPanel");
            mainmenu.GetComponent<Escape>().goBackPanel = "ExitPanel";
            if (AdsIntegration.Instance && AdsIntegration.Instance.IsInterstitialLoaded())
                AdsIntegration.Instance.ShowInterstitial();
        }
        if (id == "YesButton")
        {
            Application.Quit();
        }
        if (id == "SoundButton")
        {
            // GetInt returns 0 for a missing key, so a first press with no saved Volume switches
            // sound on. Values other than 0 or 1 match neither branch and leave volume and sprite
            // unchanged. The pressed sprite stands for sound on and unpressed for muted, replacing
            // the sprite the transition left.
            int val = PlayerPrefs.GetInt("Volume");
            if (val == 0)
            {
                control.GetComponent<Image>().sprite = transit.pressed;
                // AudioListener.volume is global, so this mutes or restores every sound in the
                // scene, not only button clicks.
                AudioListener.volume = 1.0f;
                PlayerPrefs.SetInt("Volume", 1);
            }
            else if (val == 1)
            {
                control.GetComponent<Image>().sprite = transit.unpressed;
                AudioListener.volume = 0.0f;
                PlayerPrefs.SetInt("Volume", 0);
            }
        }
        // The id itself is passed as the product identifier, the same convention the coin packs
        // use further down.
        if (id == "remove_ads")
        {
            InAppPurchase.Purchase(id);
        }
        if (id == "StoreButton")
        {
            // The current screen name is read before SetActive, because the store's back target
            // must name the screen from before the switch. The Coins, Energy, InAppPurchases and
            // Bullet buttons below use the same capture-then-switch order.
            string currentScreen = ScreenManager.Instance.CurrentScreen;
            GameObject purchaseMode = ScreenManager.SetActive("Canvas", "InAppPurchasePanel");
            purchaseMode.GetComponent<Escape>().goBackPanel = currentScreen;
        }
        if (id == "CoinsPlusButton")
        {
            string currentScreen = ScreenManager.Instance.CurrentScreen;
            GameObject purchaseMode = ScreenManager.SetActive("Canvas", "CoinsPanel");
            purchaseMode.GetComponent<Escape>().goBackPanel = currentScreen;

        }
        if (id == "EnergyPlusButton")
        {
            string currentScreen = ScreenManager.Instance.CurrentScreen;
            GameObject purchaseMode = ScreenManager.SetActive("Canvas", "EnergyPanel");
            purchaseMode.GetComponent<Escape>().goBackPanel = currentScreen;
        }
        if (id == "EarnFreeCoinsButton")
        {
            // Unlike the purchase panels, this panel's back target is fixed to CoinsPanel instead
            // of being taken from the current screen.
            GameObject defaultControl = ScreenManager.SetActive("Canvas", "EarnFreeCoinsPanel");
            defaultControl.GetComponent<Escape>().goBackPanel = "CoinsPanel";
        }
        if (id == "InAppPurchasesButton")
        {

            string currentScreen = ScreenManager.Instance.CurrentScreen;
            GameObject purchaseMode = ScreenManager.SetActive("Canvas", "InAppPurchasePanel");
            purchaseMode.GetComponent<Escape>().goBackPanel = currentScreen;

        }
        if (id == "RateButton")
        {
            // Hands off to the system through Application.OpenURL; no game state changes, and the
            // tap sound has already played.
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.app");
        }
        if (id == "MoreButton")
        {
            Application.OpenURL("https://play.google.com/store/apps/developer?id=Sample+Developer");
        }
        if (id == "FacebookButton")
        {
            // FacebookIntegration.Instance is used without a presence check, unlike the ads
            // objects.
            FacebookIntegration.Instance.OpenFacebook();
        }
        if (id == "VideoButton")
        {
            // The reward amount is read from the text of the button's second child (child index 1)
            // and must be a plain integer for int.Parse, which throws otherwise. Example: a label
            // of 50 passes 50 to ShowRewardedVideo.
            int amount = int.Parse(transit.transform.GetChild(1).GetComponent<Text>().text);
            // When no rewarded video is ready, a loaded interstitial is shown instead, and the
            // parsed amount goes unused.
            if (VideoAdsIntegration.Instance.IsReady)
            {
                VideoAdsIntegration.Instance.ShowRewardedVideo(amount);
            }
            else
            {
                if (AdsIntegration.Instance && AdsIntegration.Instance.IsInterstitialLoaded())
                    AdsIntegration.Instance.ShowInterstitial();
            }
        }
        if (id == "TwitterButton")
        {

        }
        if (id == "LeaderboardButton")
        {
            LeaderboardIntegration.Instance.ShowLeaderboard();
        }
        // Each coin pack id doubles as its store product identifier, so renaming a
        // ButtonTransition id changes which product is requested.
        if (id == "3000_coins" || id == "7500_coins" || id == "15000_coins" || id == "28000_coins" || id == "35000_coins" || id == "75000_coins")
        {
            InAppPurchase.Purchase(id);
        }
        if (id == "EnergyBuyButton")
        {
            string currentScreen = ScreenManager.Instance.CurrentScreen;
            GameObject energy = ScreenManager.SetActive("Canvas", "EnergyConfirmPanel");
            // Energy.Reload runs on the confirm panel before it is configured, and Back returns to
            // the screen that was current when Buy was pressed.
            energy.GetComponent<Energy>().Reload();
            energy.GetComponent<Escape>().goBackPanel = currentScreen;
        }
        if (id == "EnergyUpButton")
        {
            // Up, Down and Confirm all use the Energy component on their own dependencies[0]. The
            // three buttons must point at the same object for the amount chosen with Up and Down
            // to be the one Confirm buys.
            Energy energy = transit.dependencies[0].GetComponent<Energy>();
            energy.Add();
        }
        if (id == "EnergyDownButton")
        {
            Energy energy = transit.dependencies[0].GetComponent<Energy>();
            // Subtract is called with no lower-bound check in this block; any limit is up to
            // Energy.
            energy.Subtract();
        }
        if (id == "EnergyConfirmButton")
        {
            Energy energy = transit.dependencies[0].GetComponent<Energy>();
            // Affordability uses >=, so an exact balance is enough: 300 coins buys a 300-coin
            // amount and leaves 0.
            int currentCoins = PlayerPrefs.GetInt("TOTAL_COIN_KEY");
            if (currentCoins >= energy.GetCoins())
            {
                int currentEnergy = PlayerPrefs.GetInt("Energy");
                int newEnergy = currentEnergy + energy.GetEnergiesPurchased();
                // Energy is capped at 7, but the full price is still taken. Example: 5 stored plus
                // 4 bought gives 9, which is stored as 7, and GetCoins() is deducted in full.
                if (newEnergy > 7)
                    newEnergy = 7;
                PlayerPrefs.SetInt("Energy", newEnergy);
                // Coins and energy are written together and saved. Energy.Reset runs last, so
                // GetCoins and GetEnergiesPurchased are read while the chosen quantity is still in
                // place.
                PlayerPrefs.SetInt("TOTAL_COIN_KEY", (currentCoins - energy.GetCoins()));
                PlayerPrefs.Save();
                energy.Reset();

            }
            else
            {
                // The popup is switched on over the current panel; this branch changes no
                // navigation and no back target.
                GameObject notEnoughCoins = ScreenManager.GetChild("Canvas", "NotEnoughCoinsPopup");
                notEnoughCoins.SetActive(true);

            }
        }
        if (id == "LakeButton")
        {
            // Map1Unlocked must equal exactly 1. A missing key reads 0 and leads to the purchase
            // branch.
            int unlocked = PlayerPrefs.GetInt("Map1Unlocked");
            if (unlocked == 1)
            {
                int weaponIndex = PlayerPrefs.GetInt("WeaponIndex");
                if (weaponIndex == 0)
                {
                    // WeaponIndex 0 means the first weapon was last chosen, and Weapon1Unlocked
                    // then picks its select panel (nonzero) or its buy-confirm panel (0). Any
                    // nonzero WeaponIndex opens the second weapon's select panel without checking
                    // Weapon2Unlocked.
                    GameObject defaultControl = ScreenManager.SetActive("Canvas", PlayerPrefs.GetInt("Weapon1Unlocked") == 0 ? "SelectWeapon1ConfirmPanel" : "SelectWeapon1Panel");
                    defaultControl.GetComponent<Escape>().goBackPanel = "SelectModePanel";
                }
                else
                {
                    GameObject defaultControl = ScreenManager.SetActive("Canvas", "SelectWeapon2Panel");
                    defaultControl.GetComponent<Escape>().goBackPanel = "SelectModePanel";
                }
            }
            else
            {
                //buy map, 1500 coins
                int coins = PlayerPrefs.GetInt("TOTAL_COIN_KEY");
                // Unlocking the lake costs 1500 coins. With 2000 coins the balance becomes 500 and
                // LakeUnlockedPopup shows. No panel switch happens, so the player stays on mode
                // selection.
                if (coins >= 1500)
                {

                    PlayerPrefs.SetInt("TOTAL_COIN_KEY", coins - 1500);
                    PlayerPrefs.SetInt("Map1Unlocked", 1);
                    PlayerPrefs.Save();
                    ScreenManager.GetChild("Canvas", "LakeUnlockedPopup").SetActive(true);

                }
                else
                {

                    GameObject notEnoughCoins = ScreenManager.GetChild("Canvas", "NotEnoughCoinsPopup");
                    notEnoughCoins.SetActive(true);
                    notEnoughCoins.GetComponent<Escape>().goBackPanel = "SelectModePanel";
                }

            }
            // SceneName is written whichever branch ran, even when the map could not be afforded.
            // Weapon1NextButton, the bag buttons, HuntButton and Loading read it to tell wave mode
            // from infinity mode.
            PlayerPrefs.SetString("SceneName", "WaveMode");
        }
        if (id == "JungleButton")
        {
            int unlocked = PlayerPrefs.GetInt("Map2Unlocked");
            if (unlocked == 1)
            {
                int weaponIndex = PlayerPrefs.GetInt("WeaponIndex");
                if (weaponIndex == 0)
                {
                    GameObject defaultControl = ScreenManager.SetActive("Canvas", PlayerPrefs.GetInt("Weapon1Unlocked") == 0 ? "SelectWeapon1ConfirmPanel" : "SelectWeapon1Panel");
                    defaultControl.GetComponent<Escape>().goBackPanel = "SelectModePanel";
                }
                else
                {
                    GameObject defaultControl = ScreenManager.SetActive("Canvas", "SelectWeapon2Panel");
                    defaultControl.GetComponent<Escape>().goBackPanel = "SelectModePanel";
                }
            }
            else
            {
                // The jungle has a level gate before its price: LastLevelUnlocked must be 4 or
                // more (> 3). Otherwise JungleLockedPopup shows and no coins are touched.
                int lastLevel = PlayerPrefs.GetInt("LastLevelUnlocked");
                if (lastLevel > 3) //unlocked
                {
                    //buy
                    int coins = PlayerPrefs.GetInt("TOTAL_COIN_KEY");
                    // Price 2500: with 3000 coins the balance becomes 500, Map2Unlocked is set and
                    // saved, and JungleUnlockedPopup shows.
                    if (coins >= 2500)
                    {

                        PlayerPrefs.SetInt("TOTAL_COIN_KEY", coins - 2500);
                        PlayerPrefs.SetInt("Map2Unlocked", 1);
                        PlayerPrefs.Save();
                        ScreenManager.GetChild("Canvas", "JungleUnlockedPopup").SetActive(true);

                    }
                    else
                    {

                        GameObject notEnoughCoins = ScreenManager.GetChild("Canvas", "NotEnoughCoinsPopup");
                        notEnoughCoins.SetActive(true);
                        notEnoughCoins.GetComponent<Escape>().goBackPanel = "SelectModePanel";
                    }

                }
                else
                {
                    ScreenManager.GetChild("Canvas", "JungleLockedPopup").SetActive(true);
                }
            }
            // Marks infinity mode for the screens that follow, again whether the map was opened,
            // bought or refused.
            PlayerPrefs.SetString("SceneName", "InfinityMode");
        }
        if (id == "Weapon1ConfirmButton")
        {
            int coins = PlayerPrefs.GetInt("TOTAL_COIN_KEY");
            // Weapon 1 costs 1500. On success the player goes straight to that weapon's select
            // panel, with Back pointing at mode selection.
            if (coins >= 1500)
            {
                PlayerPrefs.SetInt("TOTAL_COIN_KEY", coins - 1500);
                PlayerPrefs.SetInt("Weapon1Unlocked", 1);
                GameObject defaultControl = ScreenManager.SetActive("Canvas", "SelectWeapon1Panel");
                defaultControl.GetComponent<Escape>().goBackPanel = "SelectModePanel";

            }
            else
            {
                GameObject notEnoughCoins = ScreenManager.GetChild("Canvas", "NotEnoughCoinsPopup");
                notEnoughCoins.SetActive(true);
            }
        }
        if (id == "Weapon1NextWeaponButton")
        {
            int lastLevel = PlayerPrefs.GetInt("LastLevelUnlocked");
            // Weapon 2 has the same level gate as the jungle. LastLevelUnlocked of 4 or more opens
            // its confirm or select panel depending on Weapon2Unlocked, and anything lower opens
            // SelectWeapon2LockedPanel.
            if (lastLevel > 3)
            {
                GameObject defaultControl = ScreenManager.SetActive("Canvas", PlayerPrefs.GetInt("Weapon2Unlocked") == 0 ? "SelectWeapon2ConfirmPanel" : "SelectWeapon2Panel");
                defaultControl.GetComponent<Escape>().goBackPanel = "SelectModePanel";
            }
            else
            {
                GameObject defaultControl = ScreenManager.SetActive("Canvas", "SelectWeapon2LockedPanel");
                defaultControl.GetComponent<Escape>().goBackPanel = "SelectModePanel";
            }
        }
        if (id == "Weapon1NextButton")
        {
            // Choosing weapon 1 sets both bag keys to 1000, replacing any earlier bag purchase.
            PlayerPrefs.SetInt("WeaponIndex", 0);
            PlayerPrefs.SetInt("BagCapacity", 1000);
			PlayerPrefs.SetInt("Bag", 1000);
            // In wave mode the next step is wave selection, with WaveUnlocking reloaded on that
            // panel. Any other SceneName starts the Move on dependencies[0] instead.
            if (PlayerPrefs.GetString("SceneName") == "WaveMode")
            {
                GameObject wave = ScreenManager.SetActive("Canvas", "SelectWavePanel");
                wave.GetComponent<Escape>().goBackPanel = "SelectWeapon1Panel";
                wave.GetComponent<WaveUnlocking>().Reload();
            }
            else
            {
                print("Executed");
                GameObject proceed = transit.dependencies[0];
                proceed.GetComponent<Move>().Activate();
            }
        }
        if (id == "Weapon1GripUpgradeButton")
        {
            int lastLevel = PlayerPrefs.GetInt("LastLevelUnlocked");
            // Weapon 1 upgrades need LastLevelUnlocked of at least 2. Below that, GunUpgradePopup
            // shows with Back set to the current screen, and no coins change.
            if (lastLevel < 2)
            {
                string currentScreen = ScreenManager.Instance.CurrentScreen;
                GameObject upgradePopup = ScreenManager.GetChild("Canvas", "GunUpgradePopup");
                upgradePopup.SetActive(true);
                upgradePopup.GetComponent<Escape>().goBackPanel = currentScreen;
            }
            else
            {
                int coins = PlayerPrefs.GetInt("TOTAL_COIN_KEY");
                // Each upgrade costs 500. Coins are written before UpgradeWeapon is called on the
                // Upgrade component of the pressed button itself, so every upgrade button needs
                // its own Upgrade.
                if (coins >= 500)
                {
                    PlayerPrefs.SetInt("TOTAL_COIN_KEY", coins - 500);
                    Upgrade upgrade = control.GetComponent<Upgrade>();
                    upgrade.UpgradeWeapon();

                }
                else
                {
                    GameObject notEnoughCoins = ScreenManager.GetChild("Canvas", "NotEnoughCoinsPopup");
                    notEnoughCoins.SetActive(true);
                }
            }
        }
        if (id == "Weapon1RangeUpgradeButton")
        {
            int lastLevel = PlayerPrefs.GetInt("LastLevelUnlocked");
            if (lastLevel < 2)
            {
                string currentScreen = ScreenManager.Instance.CurrentScreen;
                GameObject upgradePopup = ScreenManager.GetChild("Canvas", "GunUpgradePopup");
                upgradePopup.SetActive(true);
                upgradePopup.GetComponent<Escape>().goBackPanel = currentScreen;
            }
            else
            {
                int coins = PlayerPrefs.GetInt("TOTAL_COIN_KEY");
                if (coins >= 500)
                {
                    PlayerPrefs.SetInt("TOTAL_COIN_KEY", coins - 500);
                    Upgrade upgrade = control.GetComponent<Upgrade>();
                    upgrade.UpgradeWeapon();

                }
                else
                {
                    GameObject notEnoughCoins = ScreenManager.GetChild("Canvas", "NotEnoughCoinsPopup");
                    notEnoughCoins.SetActive(true);
                }
            }
        }
        if (id == "Weapon2ConfirmButton")
        {
            int coins = PlayerPrefs.GetInt("TOTAL_COIN_KEY");
            // Weapon 2 costs 2200: a balance of 2500 leaves 300 and sets Weapon2Unlocked.
            if (coins >= 2200)
            {
                PlayerPrefs.SetInt("TOTAL_COIN_KEY", coins - 2200);
                PlayerPrefs.SetInt("Weapon2Unlocked", 1);
                GameObject defaultControl = ScreenManager.SetActive("Canvas", "SelectWeapon2Panel");
                defaultControl.GetComponent<Escape>().goBackPanel = "SelectModePanel";

            }
            else
            {
                GameObject notEnoughCoins = ScreenManager.GetChild("Canvas", "NotEnoughCoinsPopup");
                notEnoughCoins.SetActive(true);
            }
        }
        if (id == "Weapon2PreviousWeaponButton")
        {
            // Going back to weapon 1 re-checks Weapon1Unlocked each time, so the buy-confirm panel
            // keeps appearing until weapon 1 is bought.
            GameObject defaultControl = ScreenManager.SetActive("Canvas", PlayerPrefs.GetInt("Weapon1Unlocked") == 0 ? "SelectWeapon1ConfirmPanel" : "SelectWeapon1Panel");
            defaultControl.GetComponent<Escape>().goBackPanel = "SelectModePanel";
        }
        if (id == "Weapon2NextButton")
        {
            // Selecting weapon 2 stores WeaponIndex 1, which LakeButton and JungleButton read the
            // next time to open weapon 2's panel. It also sets the bag keys to 1000.
            PlayerPrefs.SetInt("WeaponIndex", 1);
            PlayerPrefs.SetInt("BagCapacity", 1000);
			PlayerPrefs.SetInt("Bag", 1000);
            if (PlayerPrefs.GetString("SceneName") == "WaveMode")
            {
                GameObject wave = ScreenManager.SetActive("Canvas", "SelectWavePanel");
                wave.GetComponent<Escape>().goBackPanel = "SelectWeapon1Panel";
                wave.GetComponent<WaveUnlocking>().Reload();
            }
            else
            {
                GameObject proceed = transit.dependencies[0];
                proceed.GetComponent<Move>().Activate();
            }
            PlayerPrefs.SetInt("WeaponIndex", 1);
            GameObject defaultControl = ScreenManager.SetActive("Canvas", "BagPurchasePanel");
            defaultControl.GetComponent<Escape>().goBackPanel = "SelectWeapon2Panel";
        }
        if (id == "Weapon2MagazineUpgradeButton")
        {
            // Weapon 2's four upgrades (magazine, grip, range, recoil) share one rule: 500 coins
            // each, no level gate, and the Upgrade on the pressed button applies it.
            int coins = PlayerPrefs.GetInt("TOTAL_COIN_KEY");
            if (coins >= 500)
            {
                PlayerPrefs.SetInt("TOTAL_COIN_KEY", coins - 500);
                Upgrade upgrade = control.GetComponent<Upgrade>();
                upgrade.UpgradeWeapon();

            }
            else
            {
                GameObject notEnoughCoins = ScreenManager.GetChild("Canvas", "NotEnoughCoinsPopup");
                notEnoughCoins.SetActive(true);
            }
        }
        if (id == "Weapon2GripUpgradeButton")
        {
            int coins = PlayerPrefs.GetInt("TOTAL_COIN_KEY");
            if (coins >= 500)
            {
                PlayerPrefs.SetInt("TOTAL_COIN_KEY", coins - 500);
                Upgrade upgrade = control.GetComponent<Upgrade>();
                upgrade.UpgradeWeapon();

            }
            else
            {
                GameObject notEnoughCoins = ScreenManager.GetChild("Canvas", "NotEnoughCoinsPopup");
                notEnoughCoins.SetActive(true);
            }
        }
        if (id == "Weapon2RangeUpgradeButton")
        {
            int coins = PlayerPrefs.GetInt("TOTAL_COIN_KEY");
            if (coins >= 500)
            {
                PlayerPrefs.SetInt("TOTAL_COIN_KEY", coins - 500);
                Upgrade upgrade = control.GetComponent<Upgrade>();
                upgrade.UpgradeWeapon();

            }
            else
            {
                GameObject notEnoughCoins = ScreenManager.GetChild("Canvas", "NotEnoughCoinsPopup");
                notEnoughCoins.SetActive(true);
            }
        }
        if (id == "Weapon2RecoilUpgradeButton")
        {
            int coins = PlayerPrefs.GetInt("TOTAL_COIN_KEY");
            if (coins >= 500)
            {
                PlayerPrefs.SetInt("TOTAL_COIN_KEY", coins - 500);
                Upgrade upgrade = control.GetComponent<Upgrade>();
                upgrade.UpgradeWeapon();

            }
            else
            {
                GameObject notEnoughCoins = ScreenManager.GetChild("Canvas", "NotEnoughCoinsPopup");
                notEnoughCoins.SetActive(true);
            }
        }
        if (id == "BulletPlusButton")
        {
            // BulletPurchasePanel's back target is the screen current at the tap.
            string currentScreen = ScreenManager.Instance.CurrentScreen;
            GameObject defaultControl = ScreenManager.SetActive("Canvas", "BulletPurchasePanel");
            defaultControl.GetComponent<Escape>().goBackPanel = currentScreen;
        }
        if (id == "BulletPurchasedUpButton")
        {
            // Up and Down call Add and Subtract on the Cartridge in dependencies[0], the same
            // object Confirm reads. No coins or stock change in these blocks.
            Cartridge cartridge = transit.dependencies[0].GetComponent<Cartridge>();
            cartridge.Add();
        }
        if (id == "BulletPurchasedDownButton")
        {
            Cartridge cartridge = transit.dependencies[0].GetComponent<Cartridge>();
            cartridge.Subtract();
        }
        if (id == "BulletPurchasedConfirmButton")
        {

            Cartridge cartridge = transit.dependencies[0].GetComponent<Cartridge>();
            // The price comes from the Cartridge. Its GetBulletsPurchased is read after the coins
            // are written but before Reset.
            int value = cartridge.GetCoins();

            int currentCoins = PlayerPrefs.GetInt("TOTAL_COIN_KEY");
            if (currentCoins >= value)
            {
                // A zero price ends the coroutine at once, so nothing is bought, no popup shows,
                // and the remaining id checks are skipped.
                if (value == 0)
                    yield break;
                PlayerPrefs.SetInt("TOTAL_COIN_KEY", currentCoins - value);

                // Bought bullets are added to the stored BulletStock. Example: 40 in stock plus 20
                // bought stores 60.
                int currentBulletStock = PlayerPrefs.GetInt("BulletStock");
                PlayerPrefs.SetInt("BulletStock", currentBulletStock + cartridge.GetBulletsPurchased());
                cartridge.Reset();
            
                GameObject purchasedPopup = ScreenManager.GetChild("Canvas", "CartrigdesPurchasedPopup");
                purchasedPopup.SetActive(true);
            }
            else
            {
                string currentScreen = ScreenManager.Instance.CurrentScreen;
                GameObject notEnoughCoins = ScreenManager.GetChild("Canvas", "NotEnoughCoinsPopup");
                notEnoughCoins.SetActive(true);
                // GetComponentInParent starts at the popup itself, so an Escape on the popup
                // receives the back target; otherwise the nearest ancestor's Escape does.
                notEnoughCoins.GetComponentInParent<Escape>().goBackPanel = currentScreen;
            }
        }
        if (id == "BagPurchaseNext")
        {
            // Moves from the bag shop to wave selection, with Back returning to BagPurchasePanel.
            GameObject defaultControl = ScreenManager.SetActive("Canvas", "SelectWavePanel");
            defaultControl.GetComponent<Escape>().goBackPanel = "BagPurchasePanel";
        }
        if (id == "Bag1BuyButton")
        {
            int coins = PlayerPrefs.GetInt("TOTAL_COIN_KEY");
            // Five bag tiers share one flow and differ only in price and size: 100 coins for 7,
            // 200 for 15, 300 for 20, 400 for 50, 500 for 100. Both Bag and BagCapacity are set to
            // the tier size, replacing whatever remained of an earlier bag.
            if (coins >= 100)
            {
                PlayerPrefs.SetInt("TOTAL_COIN_KEY", coins - 100);
                PlayerPrefs.SetInt("BagCapacity", 7);
				PlayerPrefs.SetInt("Bag", 7);
                // The flow splits by scene. In MainMenu the purchase leads on to the next menu
                // step. In any other scene it either resumes gameplay or returns to level
                // selection.
                if (SceneManager.GetActiveScene().name == "MainMenu")
                {
                    if (PlayerPrefs.GetString("SceneName") == "WaveMode")
                    {
                        GameObject wave = ScreenManager.SetActive("Canvas", "SelectWavePanel");
                        wave.GetComponent<Escape>().goBackPanel = "BagPurchasePanel";
                    }
                    else
                    {
                        // Outside wave mode the purchase also starts the hunt, which costs one
                        // energy and needs at least one left. With 0 energy NoMoreEnergyPopup
                        // shows, but the coins and bag already written are kept.
                        int energy = PlayerPrefs.GetInt("Energy");
                        if (energy > 0)
                        {
                            // The button is turned off before the Move starts, overriding the
                            // re-enable done by the transition, so a second tap cannot spend
                            // another energy.
                            control.GetComponent<Button>().interactable = false;
                            GameObject defaultControl = transit.dependencies[1];
                            defaultControl.GetComponent<Move>().Activate();
                            // The stored value is read again and lowered by one. Example: 3
                            // becomes 2.
                            PlayerPrefs.SetInt("Energy", PlayerPrefs.GetInt("Energy") - 1);

                        }
                        else
                        {
                            GameObject noMoreEnergy = ScreenManager.GetChild("Canvas", "NoMoreEnergyPopup");
                            noMoreEnergy.SetActive(true);
                        }

                    }

                }
                else
                {
                    // dependencies[0] must carry an Escape whose goBackPanel records where the bag
                    // panel was opened from. The GetCartridges and InactiveButtonGamePlay buttons
                    // store HudPanel there when pressed during gameplay.
                    string previous = control.GetComponent<ButtonTransition>().dependencies[0].GetComponent<Escape>().goBackPanel;
                    if (previous == "HudPanel")
                    {
                        ScreenManager.SetActive("Canvas", "HudPanel");
                        // CurrentScreen is set to GamePlay by hand; this is the value the
                        // GetCartridges buttons translate back to HudPanel.
                        ScreenManager.Instance.CurrentScreen = "GamePlay";
                        // The new bag is pushed into the live gun, so it takes effect without
                        // reloading the scene. Each line looks the player up again by tag.
                        GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.bagCapacity = PlayerPrefs.GetInt("BagCapacity");
                        GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.bag = PlayerPrefs.GetInt("Bag");
                        // An empty magazine is refilled straight away. Gun index 0 and guns
                        // without multipleReload call Reload; the others call BeginReload.
                        if (GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.ammo <= 0)
                        {
                            if (GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().gunIndex == 0)
                            {
                                GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.Reload();
                            }
                            else if (GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.multipleReload)
                            {
                                GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.BeginReload();
                            }
                            else
                            {
                                GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.Reload();
                            }
                        }
                        // IsBagEmpty is cleared after the reload choice, and then gameplay
                        // resumes.
                        GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.IsBagEmpty = false;
                        ScreenManager.GamePlay();
                    }
                    else
                    {
                        // When the panel was not opened from the HUD outside MainMenu, the player
                        // goes to the wave or infinity selection panel, chosen by SceneName.
                        GameObject defaultControl = ScreenManager.SetActive("Canvas", PlayerPrefs.GetString("SceneName") == "WaveMode" ? "SelectWavePanel" : "SelectInfinityPanel");
                        defaultControl.GetComponent<Escape>().goBackPanel = "BagPurchasePanel";
                    }
                }
            }
            else
            {
                GameObject notEnoughCoins = ScreenManager.GetChild("Canvas", "NotEnoughCoinsPopup");
                notEnoughCoins.SetActive(true);
            }
        }
        if (id == "Bag2BuyButton")
        {
            int coins = PlayerPrefs.GetInt("TOTAL_COIN_KEY");
            // Same flow as the first bag, for 200 coins and 15 cartridges; the coin deduction is
            // saved at once.
            if (coins >= 200)
            {
                PlayerPrefs.SetInt("TOTAL_COIN_KEY", coins - 200);
                PlayerPrefs.Save();
                PlayerPrefs.SetInt("BagCapacity", 15);
				PlayerPrefs.SetInt("Bag", 15);
                if (SceneManager.GetActiveScene().name == "MainMenu")
                {
                    if (PlayerPrefs.GetString("SceneName") == "WaveMode")
                    {
                        GameObject wave = ScreenManager.SetActive("Canvas", "SelectWavePanel");
                        wave.GetComponent<Escape>().goBackPanel = "BagPurchasePanel";
                    }
                    else
                    {
                        int energy = PlayerPrefs.GetInt("Energy");
                        if (energy > 0)
                        {
                            control.GetComponent<Button>().interactable = false;
                            GameObject defaultControl = transit.dependencies[1];
                            defaultControl.GetComponent<Move>().Activate();
                            PlayerPrefs.SetInt("Energy", PlayerPrefs.GetInt("Energy") - 1);

                        }
                        else
                        {
                            GameObject noMoreEnergy = ScreenManager.GetChild("Canvas", "NoMoreEnergyPopup");
                            noMoreEnergy.SetActive(true);
                        }

                    }

                }
                else
                {
                    string previous = control.GetComponent<ButtonTransition>().dependencies[0].GetComponent<Escape>().goBackPanel;
                    if (previous == "HudPanel")
                    {
                        ScreenManager.SetActive("Canvas", "HudPanel");
                        ScreenManager.Instance.CurrentScreen = "GamePlay";
                        GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.bagCapacity = PlayerPrefs.GetInt("BagCapacity");
                        GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.bag = PlayerPrefs.GetInt("Bag");
                        if (GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.ammo <= 0)
                        {
                            if (GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().gunIndex == 0)
                            {
                                GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.Reload();
                            }
                            else if (GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.multipleReload)
                            {
                                GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.BeginReload();
                            }
                            else
                            {
                                GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.Reload();
                            }
                        }
                        GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.IsBagEmpty = false;
                        ScreenManager.GamePlay();
                    }
                    else
                    {
                        GameObject defaultControl = ScreenManager.SetActive("Canvas", PlayerPrefs.GetString("SceneName") == "WaveMode" ? "SelectWavePanel" : "SelectInfinityPanel");
                        defaultControl.GetComponent<Escape>().goBackPanel = "BagPurchasePanel";
                    }
                }
            }
            else
            {
                GameObject notEnoughCoins = ScreenManager.GetChild("Canvas", "NotEnoughCoinsPopup");
                notEnoughCoins.SetActive(true);
            }
        }
        if (id == "Bag3BuyButton")
        {
            int coins = PlayerPrefs.GetInt("TOTAL_COIN_KEY");
            // Third tier: 300 coins for a bag of 20.
            if (coins >= 300)
            {
                PlayerPrefs.SetInt("TOTAL_COIN_KEY", coins - 300);
                PlayerPrefs.Save();
                PlayerPrefs.SetInt("BagCapacity", 20);
				PlayerPrefs.SetInt("Bag", 20);
                if (SceneManager.GetActiveScene().name == "MainMenu")
                {
                    if (PlayerPrefs.GetString("SceneName") == "WaveMode")
                    {
                        GameObject wave = ScreenManager.SetActive("Canvas", "SelectWavePanel");
                        wave.GetComponent<Escape>().goBackPanel = "BagPurchasePanel";
                    }
                    else
                    {
                        int energy = PlayerPrefs.GetInt("Energy");
                        if (energy > 0)
                        {
                            control.GetComponent<Button>().interactable = false;
                            GameObject defaultControl = transit.dependencies[1];
                            defaultControl.GetComponent<Move>().Activate();
                            PlayerPrefs.SetInt("Energy", PlayerPrefs.GetInt("Energy") - 1);

                        }
                        else
                        {
                            GameObject noMoreEnergy = ScreenManager.GetChild("Canvas", "NoMoreEnergyPopup");
                            noMoreEnergy.SetActive(true);
                        }

                    }

                }
                else
                {
                    string previous = control.GetComponent<ButtonTransition>().dependencies[0].GetComponent<Escape>().goBackPanel;
                    if (previous == "HudPanel")
                    {
                        ScreenManager.SetActive("Canvas", "HudPanel");
                        ScreenManager.Instance.CurrentScreen = "GamePlay";
                        GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.bagCapacity = PlayerPrefs.GetInt("BagCapacity");
                        GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.bag = PlayerPrefs.GetInt("Bag");
                        if (GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.ammo <= 0)
                        {
                            if (GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().gunIndex == 0)
                            {
                                GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.Reload();
                            }
                            else if (GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.multipleReload)
                            {
                                GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.BeginReload();
                            }
                            else
                            {
                                GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.Reload();
                            }
                        }
                        GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.IsBagEmpty = false;
                        ScreenManager.GamePlay();
                    }
                    else
                    {
                        GameObject defaultControl = ScreenManager.SetActive("Canvas", PlayerPrefs.GetString("SceneName") == "WaveMode" ? "SelectWavePanel" : "SelectInfinityPanel");
                        defaultControl.GetComponent<Escape>().goBackPanel = "BagPurchasePanel";
                    }
                }
            }
            else
            {
                GameObject notEnoughCoins = ScreenManager.GetChild("Canvas", "NotEnoughCoinsPopup");
                notEnoughCoins.SetActive(true);
            }
        }
        if (id == "Bag4BuyButton")
        {
            int coins = PlayerPrefs.GetInt("TOTAL_COIN_KEY");
            // Fourth tier: 400 coins for a bag of 50.
            if (coins >= 400)
            {
                PlayerPrefs.SetInt("TOTAL_COIN_KEY", coins - 400);
                PlayerPrefs.Save();
                PlayerPrefs.SetInt("BagCapacity", 50);
				PlayerPrefs.SetInt("Bag", 50);
                if (SceneManager.GetActiveScene().name == "MainMenu")
                {
                    if (PlayerPrefs.GetString("SceneName") == "WaveMode")
                    {
                        GameObject wave = ScreenManager.SetActive("Canvas", "SelectWavePanel");
                        wave.GetComponent<Escape>().goBackPanel = "BagPurchasePanel";
                    }
                    else
                    {
                        int energy = PlayerPrefs.GetInt("Energy");
                        if (energy > 0)
                        {
                            control.GetComponent<Button>().interactable = false;
                            GameObject defaultControl = transit.dependencies[1];
                            defaultControl.GetComponent<Move>().Activate();
                            PlayerPrefs.SetInt("Energy", PlayerPrefs.GetInt("Energy") - 1);

                        }
                        else
                        {
                            GameObject noMoreEnergy = ScreenManager.GetChild("Canvas", "NoMoreEnergyPopup");
                            noMoreEnergy.SetActive(true);
                        }

                    }

                }
                else
                {
                    string previous = control.GetComponent<ButtonTransition>().dependencies[0].GetComponent<Escape>().goBackPanel;
                    if (previous == "HudPanel")
                    {
                        ScreenManager.SetActive("Canvas", "HudPanel");
                        ScreenManager.Instance.CurrentScreen = "GamePlay";
                        GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.bagCapacity = PlayerPrefs.GetInt("BagCapacity");
                        GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.bag = PlayerPrefs.GetInt("Bag");
                        if (GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.ammo <= 0)
                        {
                            if (GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().gunIndex == 0)
                            {
                                GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.Reload();
                            }
                            else if (GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.multipleReload)
                            {
                                GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.BeginReload();
                            }
                            else
                            {
                                GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.Reload();
                            }
                        }
                        GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.IsBagEmpty = false;
                        ScreenManager.GamePlay();
                    }
                    else
                    {
                        GameObject defaultControl = ScreenManager.SetActive("Canvas", PlayerPrefs.GetString("SceneName") == "WaveMode" ? "SelectWavePanel" : "SelectInfinityPanel");
                        defaultControl.GetComponent<Escape>().goBackPanel = "BagPurchasePanel";
                    }
                }
            }
            else
            {
                GameObject notEnoughCoins = ScreenManager.GetChild("Canvas", "NotEnoughCoinsPopup");
                notEnoughCoins.SetActive(true);
            }
        }
        if (id == "Bag5BuyButton")
        {
            int coins = PlayerPrefs.GetInt("TOTAL_COIN_KEY");
            // Fifth tier: 500 coins for a bag of 100. With exactly 500 coins the balance becomes
            // 0.
            if (coins >= 500)
            {
                PlayerPrefs.SetInt("TOTAL_COIN_KEY", coins - 500);
                PlayerPrefs.Save();
                PlayerPrefs.SetInt("BagCapacity", 100);
				PlayerPrefs.SetInt("Bag", 100);
                if (SceneManager.GetActiveScene().name == "MainMenu")
                {
                    if (PlayerPrefs.GetString("SceneName") == "WaveMode")
                    {
                        GameObject wave = ScreenManager.SetActive("Canvas", "SelectWavePanel");
                        wave.GetComponent<Escape>().goBackPanel = "BagPurchasePanel";
                    }
                    else
                    {
                        int energy = PlayerPrefs.GetInt("Energy");
                        if (energy > 0)
                        {
                            control.GetComponent<Button>().interactable = false;
                            GameObject defaultControl = transit.dependencies[1];
                            defaultControl.GetComponent<Move>().Activate();
                            PlayerPrefs.SetInt("Energy", PlayerPrefs.GetInt("Energy") - 1);

                        }
                        else
                        {
                            GameObject noMoreEnergy = ScreenManager.GetChild("Canvas", "NoMoreEnergyPopup");
                            noMoreEnergy.SetActive(true);
                        }

                    }

                }
                else
                {
                    string previous = control.GetComponent<ButtonTransition>().dependencies[0].GetComponent<Escape>().goBackPanel;
                    if (previous == "HudPanel")
                    {
                        ScreenManager.SetActive("Canvas", "HudPanel");
                        ScreenManager.Instance.CurrentScreen = "GamePlay";
                        GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.bagCapacity = PlayerPrefs.GetInt("BagCapacity");
                        GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.bag = PlayerPrefs.GetInt("Bag");
                        if (GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.ammo <= 0)
                        {
                            if (GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().gunIndex == 0)
                            {
                                GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.Reload();
                            }
                            else if (GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.multipleReload)
                            {
                                GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.BeginReload();
                            }
                            else
                            {
                                GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.Reload();
                            }
                        }
                        GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.IsBagEmpty = false;
                        ScreenManager.GamePlay();
                    }
                    else
                    {
                        GameObject defaultControl = ScreenManager.SetActive("Canvas", PlayerPrefs.GetString("SceneName") == "WaveMode" ? "SelectWavePanel" : "SelectInfinityPanel");
                        defaultControl.GetComponent<Escape>().goBackPanel = "BagPurchasePanel";
                    }
                }
            }
            else
            {
                GameObject notEnoughCoins = ScreenManager.GetChild("Canvas", "NotEnoughCoinsPopup");
                notEnoughCoins.SetActive(true);
            }
        }
        if (id == "BagUpgradeButton")
        {
            int coins = PlayerPrefs.GetInt("TOTAL_COIN_KEY");
            // The price comes from BagManager.GetRequiredCoins, and only affordability is checked
            // here. This block writes no coins itself.
            if (coins >= transit.dependencies[0].GetComponent<BagManager>().GetRequiredCoins())
            {
                transit.dependencies[0].GetComponent<BagManager>().Upgrade();

            }
            else
            {
                GameObject notEnoughCoins = ScreenManager.GetChild("Canvas", "NotEnoughCoinsPopup");
                notEnoughCoins.SetActive(true);
            }
        }
        if (id == "NextBagButton")
        {
            // Browsing to the next or previous bag is handled entirely by the ShopBag on
            // dependencies[0].
            transit.dependencies[0].GetComponent<ShopBag>().ShowNext();
        }
        if (id == "PreviousBagButton")
        {
            transit.dependencies[0].GetComponent<ShopBag>().ShowPrevious();
        }
        if (id == "Bag1UpButton")
        {
            // Adds a cartridge through the BagManager on dependencies[0]; this block makes no coin
            // check.
            transit.dependencies[0].GetComponent<BagManager>().AddCartridge();
        }
        if (id == "BagNextButton")
        {
            // Continues from the bag screen without buying. It follows the same scene split as the
            // bag buy buttons, but with BagConfirmPanel or BagPanel as the back targets.
            if (SceneManager.GetActiveScene().name == "MainMenu")
            {
                if (PlayerPrefs.GetString("SceneName") == "WaveMode")
                {
                    GameObject wave = ScreenManager.SetActive("Canvas", "SelectWavePanel");
                    wave.GetComponent<Escape>().goBackPanel = "BagConfirmPanel";
                }
                else
                {
                    int energy = PlayerPrefs.GetInt("Energy");
                    if (energy > 0)
                    {
                        
                        control.GetComponent<Button>().interactable = false;
                        GameObject defaultControl = transit.dependencies[1];
						defaultControl.GetComponent<Move>().Activate();
						PlayerPrefs.SetInt("Energy", PlayerPrefs.GetInt("Energy") - 1);

                    }
                    else
                    {
                        GameObject noMoreEnergy = ScreenManager.GetChild("Canvas", "NoMoreEnergyPopup");
                        noMoreEnergy.SetActive(true);
                    }

                }

            }
            else
            {
                string previous = control.GetComponent<ButtonTransition>().dependencies[0].GetComponent<Escape>().goBackPanel;
                if (previous == "HudPanel")
                {
                    ScreenManager.SetActive("Canvas", "HudPanel");
                    ScreenManager.Instance.CurrentScreen = "GamePlay";
                    GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.bagCapacity = PlayerPrefs.GetInt("BagCapacity");
                    GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.bag = PlayerPrefs.GetInt("Bag");
                    if (GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.ammo <= 0)
                    {
                        if (GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().gunIndex == 0)
                        {
                            GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.Reload();
                        }
                        else if (GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.multipleReload)
                        {
                            GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.BeginReload();
                        }
                        else
                        {
                            GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.Reload();
                        }
                    }
                    GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.IsBagEmpty = false;
                    ScreenManager.GamePlay();
                }
                else
                {
                    GameObject defaultControl = ScreenManager.SetActive("Canvas", PlayerPrefs.GetString("SceneName") == "WaveMode" ? "SelectWavePanel" : "SelectInfinityPanel");
                    defaultControl.GetComponent<Escape>().goBackPanel = "BagPanel";
                }
            }
        }
        if (id == "HuntButton")
        {
            // LockedWaveMessage is hidden before leaving wave selection; in infinity mode it is
            // left as it is.
            if (PlayerPrefs.GetString("SceneName") != "InfinityMode")
            {
                ScreenManager.GetChild("SelectWavePanel", "LockedWaveMessage").SetActive(false);
            }
            // Energy is not checked here, so hunting goes ahead with any energy value.
            GameObject defaultControl = transit.dependencies[0];
			
			// The Move on dependencies[0] carries the hunt forward, and an interstitial follows
			// only when one is loaded.
			defaultControl.GetComponent<Move>().Activate();
            if (AdsIntegration.Instance && AdsIntegration.Instance.IsInterstitialLoaded())
                AdsIntegration.Instance.ShowInterstitial();
        }
        if (id == "GamePlayHuntButton")
        {
            if (PlayerPrefs.GetString("SceneName") != "InfinityMode")
            {
                ScreenManager.GetChild("SelectWavePanel", "LockedWaveMessage").SetActive(false);
            }
            // The in-game hunt checks the stored Bag count instead: 0 or less shows
            // PutCartridgesPopup, and nothing else happens.
            if (PlayerPrefs.GetInt("Bag") <= 0)
            {
                GameObject putCartridges = ScreenManager.GetChild("Canvas", "PutCartridgesPopup");
                putCartridges.SetActive(true);

            }
            else
            {
                GameObject defaultControl = transit.dependencies[0];
                defaultControl.GetComponent<Move>().Activate();
            }
        }
        if (id == "ProceedButton")
        {
        }
        if (id == "State 1")
        {
            // States 1 to 26 differ only in the number stored. StateIndex is saved, the
            // InfinityUnlocking on dependencies[0] turns every animator off, and then only the
            // pressed button's Name child animates.
            PlayerPrefs.SetInt("StateIndex", 1);
            transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
            // transform.Find with a plain name searches direct children only, so the child must be
            // called exactly Name.
            control.transform.Find("Name").GetComponent<Animator>().enabled = true;
        }
        if (id == "State 2")
        {
            PlayerPrefs.SetInt("StateIndex", 2);
            transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
            control.transform.Find("Name").GetComponent<Animator>().enabled = true;
        }
        if (id == "State 3")
        {
            PlayerPrefs.SetInt("StateIndex", 3);
            transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
            control.transform.Find("Name").GetComponent<Animator>().enabled = true;
        }
        if (id == "State 4")
        {
            PlayerPrefs.SetInt("StateIndex", 4);
            transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
            control.transform.Find("Name").GetComponent<Animator>().enabled = true;
        }
        if (id == "State 5")
        {
            PlayerPrefs.SetInt("StateIndex", 5);
            transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
            control.transform.Find("Name").GetComponent<Animator>().enabled = true;
        }
        if (id == "State 6")
        {
            PlayerPrefs.SetInt("StateIndex", 6);
            transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
            control.transform.Find("Name").GetComponent<Animator>().enabled = true;
        }
        if (id == "State 7")
        {
            PlayerPrefs.SetInt("StateIndex", 7);
            transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
            control.transform.Find("Name").GetComponent<Animator>().enabled = true;
        }
        if (id == "State 8")
        {
            PlayerPrefs.SetInt("StateIndex", 8);
            transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
            control.transform.Find("Name").GetComponent<Animator>().enabled = true;
        }
        if (id == "State 9")
        {
            PlayerPrefs.SetInt("StateIndex", 9);
            transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
            control.transform.Find("Name").GetComponent<Animator>().enabled = true;
        }
        if (id == "State 10")
        {
            PlayerPrefs.SetInt("StateIndex", 10);
            transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
            control.transform.Find("Name").GetComponent<Animator>().enabled = true;
        }
        if (id == "State 11")
        {
            PlayerPrefs.SetInt("StateIndex", 11);
            transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
            control.transform.Find("Name").GetComponent<Animator>().enabled = true;
        }
        if (id == "State 12")
        {
            PlayerPrefs.SetInt("StateIndex", 12);
            transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
            control.transform.Find("Name").GetComponent<Animator>().enabled = true;
        }
        if (id == "State 13")
        {
            PlayerPrefs.SetInt("StateIndex", 13);
            transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
            control.transform.Find("Name").GetComponent<Animator>().enabled = true;
        }
        if (id == "State 14")
        {
            PlayerPrefs.SetInt("StateIndex", 14);
            transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
            control.transform.Find("Name").GetComponent<Animator>().enabled = true;
        }
        if (id == "State 15")
        {
            PlayerPrefs.SetInt("StateIndex", 15);
            transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
            control.transform.Find("Name").GetComponent<Animator>().enabled = true;
        }
        if (id == "State 16")
        {
            PlayerPrefs.SetInt("StateIndex", 16);
            transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
            control.transform.Find("Name").GetComponent<Animator>().enabled = true;
        }
        if (id == "State 17")
        {
            PlayerPrefs.SetInt("StateIndex", 17);
            transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
            control.transform.Find("Name").GetComponent<Animator>().enabled = true;
        }
        if (id == "State 18")
        {
            PlayerPrefs.SetInt("StateIndex", 18);
            transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
            control.transform.Find("Name").GetComponent<Animator>().enabled = true;
        }
        if (id == "State 19")
        {
            PlayerPrefs.SetInt("StateIndex", 19);
            transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
            control.transform.Find("Name").GetComponent<Animator>().enabled = true;
        }
        if (id == "State 20")
        {
            PlayerPrefs.SetInt("StateIndex", 20);
            transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
            control.transform.Find("Name").GetComponent<Animator>().enabled = true;
        }
        if (id == "State 21")
        {
            PlayerPrefs.SetInt("StateIndex", 21);
            transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
            control.transform.Find("Name").GetComponent<Animator>().enabled = true;
        }
        if (id == "State 22")
        {
            PlayerPrefs.SetInt("StateIndex", 22);
            transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
            control.transform.Find("Name").GetComponent<Animator>().enabled = true;
        }
        if (id == "State 23")
        {
            PlayerPrefs.SetInt("StateIndex", 23);
            transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
            control.transform.Find("Name").GetComponent<Animator>().enabled = true;
        }
        if (id == "State 24")
        {
            PlayerPrefs.SetInt("StateIndex", 24);
            transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
            control.transform.Find("Name").GetComponent<Animator>().enabled = true;
        }
        if (id == "State 25")
        {
            PlayerPrefs.SetInt("StateIndex", 25);
            transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
            control.transform.Find("Name").GetComponent<Animator>().enabled = true;
        }

        if (id == "State 26")
        {
            // Last of the menu states; an id outside State 1 to State 26 stores no StateIndex.
            PlayerPrefs.SetInt("StateIndex", 26);
            transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
            control.transform.Find("Name").GetComponent<Animator>().enabled = true;
        }

        if (id == "GState 1")
        {
            // GState ids repeat the State steps during play and then restart the run:
            // ResetInfinity clears ducks and groups, and Player.StartInfinity begins again with
            // the new StateIndex already saved.
            PlayerPrefs.SetInt("StateIndex", 1);
            transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
            control.transform.Find("Name").GetComponent<Animator>().enabled = true;
            // ResetInfinity runs before StartInfinity. Unity's Destroy removes objects at the end
            // of the frame, so the old ducks still exist while StartInfinity runs in this same
            // frame.
            ResetInfinity();
            GameObject.FindWithTag("Player").GetComponent<Player>().StartInfinity();
        }
        if (id == "GState 2")
        {
            PlayerPrefs.SetInt("StateIndex", 2);
            transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
            control.transform.Find("Name").GetComponent<Animator>().enabled = true;
            ResetInfinity();
            GameObject.FindWithTag("Player").GetComponent<Player>().StartInfinity();
        }
        if (id == "GState 3")
        {
            PlayerPrefs.SetInt("StateIndex", 3);
            transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
            control.transform.Find("Name").GetComponent<Animator>().enabled = true;
            ResetInfinity();
            GameObject.FindWithTag("Player").GetComponent<Player>().StartInfinity();
        }
        if (id == "GState 4")
        {
            PlayerPrefs.SetInt("StateIndex", 4);
            transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
            control.transform.Find("Name").GetComponent<Animator>().enabled = true;
            ResetInfinity();
            GameObject.FindWithTag("Player").GetComponent<Player>().StartInfinity();
        }
        if (id == "GState 5")
        {
            PlayerPrefs.SetInt("StateIndex", 5);
            transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
            control.transform.Find("Name").GetComponent<Animator>().enabled = true;
            ResetInfinity();
            GameObject.FindWithTag("Player").GetComponent<Player>().StartInfinity();
        }
        if (id == "GState 6")
        {
            PlayerPrefs.SetInt("StateIndex", 6);
            transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
            control.transform.Find("Name").GetComponent<Animator>().enabled = true;
            ResetInfinity();
            GameObject.FindWithTag("Player").GetComponent<Player>().StartInfinity();
        }
        if (id == "GState 7")
        {
            PlayerPrefs.SetInt("StateIndex", 7);
            transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
            control.transform.Find("Name").GetComponent<Animator>().enabled = true;
            ResetInfinity();
            GameObject.FindWithTag("Player").GetComponent<Player>().StartInfinity();
        }
        if (id == "GState 8")
        {
            PlayerPrefs.SetInt("StateIndex", 8);
            transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
            control.transform.Find("Name").GetComponent<Animator>().enabled = true;
            ResetInfinity();
            GameObject.FindWithTag("Player").GetComponent<Player>().StartInfinity();
        }
        if (id == "GState 9")
        {
            PlayerPrefs.SetInt("StateIndex", 9);
            transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
            control.transform.Find("Name").GetComponent<Animator>().enabled = true;
            ResetInfinity();
            GameObject.FindWithTag("Player").GetComponent<Player>().StartInfinity();
        }
        if (id == "GState 10")
        {
            PlayerPrefs.SetInt("StateIndex", 10);
            transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
            control.transform.Find("Name").GetComponent<Animator>().enabled = true;
            ResetInfinity();
            GameObject.FindWithTag("Player").GetComponent<Player>().StartInfinity();
        }

        if (id == "GState 11")
        {
            PlayerPrefs.SetInt("StateIndex", 11);
            transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
            control.transform.Find("Name").GetComponent<Animator>().enabled = true;
            ResetInfinity();
            GameObject.FindWithTag("Player").GetComponent<Player>().StartInfinity();
        }

        if (id == "GState 12")
        {
            PlayerPrefs.SetInt("StateIndex", 12);
            transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
            control.transform.Find("Name").GetComponent<Animator>().enabled = true;
            ResetInfinity();
            GameObject.FindWithTag("Player").GetComponent<Player>().StartInfinity();
        }

        if (id == "GState 13")
        {
            PlayerPrefs.SetInt("StateIndex", 13);
            transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
            control.transform.Find("Name").GetComponent<Animator>().enabled = true;
            ResetInfinity();
            GameObject.FindWithTag("Player").GetComponent<Player>().StartInfinity();
        }

        if (id == "GState 14")
        {
            PlayerPrefs.SetInt("StateIndex", 14);
            transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
            control.transform.Find("Name").GetComponent<Animator>().enabled = true;
            ResetInfinity();
            GameObject.FindWithTag("Player").GetComponent<Player>().StartInfinity();
        }

        if (id == "GState 15")
        {
            PlayerPrefs.SetInt("StateIndex", 15);
            transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
            control.transform.Find("Name").GetComponent<Animator>().enabled = true;
            ResetInfinity();
            GameObject.FindWithTag("Player").GetComponent<Player>().StartInfinity();
        }

        if (id == "GState 16")
        {
            PlayerPrefs.SetInt("StateIndex", 16);
            transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
            control.transform.Find("Name").GetComponent<Animator>().enabled = true;
            ResetInfinity();
            GameObject.FindWithTag("Player").GetComponent<Player>().StartInfinity();
        }

        if (id == "GState 17")
        {
            PlayerPrefs.SetInt("StateIndex", 17);
            transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
            control.transform.Find("Name").GetComponent<Animator>().enabled = true;
            ResetInfinity();
            GameObject.FindWithTag("Player").GetComponent<Player>().StartInfinity();
        }

        if (id == "GState 18")
        {
            PlayerPrefs.SetInt("StateIndex", 18);
            transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
            control.transform.Find("Name").GetComponent<Animator>().enabled = true;
            ResetInfinity();
            GameObject.FindWithTag("Player").GetComponent<Player>().StartInfinity();
        }

        if (id == "GState 19")
        {
            PlayerPrefs.SetInt("StateIndex", 19);
            transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
            control.transform.Find("Name").GetComponent<Animator>().enabled = true;
            ResetInfinity();
            GameObject.FindWithTag("Player").GetComponent<Player>().StartInfinity();
        }

        if (id == "GState 20")
        {
            PlayerPrefs.SetInt("StateIndex", 20);
            transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
            control.transform.Find("Name").GetComponent<Animator>().enabled = true;
            ResetInfinity();
            GameObject.FindWithTag("Player").GetComponent<Player>().StartInfinity();
        }

        if (id == "GState 21")
        {
            PlayerPrefs.SetInt("StateIndex", 21);
            transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
            control.transform.Find("Name").GetComponent<Animator>().enabled = true;
            ResetInfinity();
            GameObject.FindWithTag("Player").GetComponent<Player>().StartInfinity();
        }

        if (id == "GState 22")
        {
            PlayerPrefs.SetInt("StateIndex", 22);
            transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
            control.transform.Find("Name").GetComponent<Animator>().enabled = true;
            ResetInfinity();
            GameObject.FindWithTag("Player").GetComponent<Player>().StartInfinity();
        }

        if (id == "GState 23")
        {
            PlayerPrefs.SetInt("StateIndex", 23);
            transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
            control.transform.Find("Name").GetComponent<Animator>().enabled = true;
            ResetInfinity();
            GameObject.FindWithTag("Player").GetComponent<Player>().StartInfinity();
        }

        if (id == "GState 24")
        {
            PlayerPrefs.SetInt("StateIndex", 24);
            transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
            control.transform.Find("Name").GetComponent<Animator>().enabled = true;
            ResetInfinity();
            GameObject.FindWithTag("Player").GetComponent<Player>().StartInfinity();
        }
        if (id == "GState 25")
        {
            PlayerPrefs.SetInt("StateIndex", 25);
            transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
            control.transform.Find("Name").GetComponent<Animator>().enabled = true;
            ResetInfinity();
            GameObject.FindWithTag("Player").GetComponent<Player>().StartInfinity();
        }
        if (id == "GState 26")
        {
            // GState 26 closes the range, mirroring State 26.
            PlayerPrefs.SetInt("StateIndex", 26);
            transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
            control.transform.Find("Name").GetComponent<Animator>().enabled = true;
            ResetInfinity();
            GameObject.FindWithTag("Player").GetComponent<Player>().StartInfinity();
        }
        if (id == "ResumeButton")
        {

            // Resume undoes Pause step by step: the HUD is shown, GamePlay is called, the
            // crosshair comes back, and active ducks are made non-kinematic so physics moves them
            // again.
            ScreenManager.SetActive("Canvas", "HudPanel");
            ScreenManager.GamePlay();
            GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.showCrosshair = true;

            GameObject[] ducks = GameObject.FindGameObjectsWithTag("Duck");
            if (ducks.Length > 0)
            {
                // Ducks whose own active flag is off are skipped, so only ducks still in play
                // regain physics.
                for (int i = 0; i < ducks.Length; i++)
                {
                    if (ducks[i].activeSelf)
                        ducks[i].GetComponent<Rigidbody>().isKinematic = false;
                }
            }
        }
        if (id == "RestartButton")
        {
            // Restarting needs at least one energy. With none, NoMoreEnergyPopup shows and the
            // scene is kept.
            int energy = PlayerPrefs.GetInt("Energy");
            if (energy > 0)
            {
                // Run earnings are added to the totals before reloading: CURRENT_COINS_KEY goes
                // into TOTAL_COIN_KEY and CURRENT_SCORE_KEY into TOTAL_SCORE_KEY. Example: a total
                // of 1200 plus 150 earned stores 1350.
                PlayerPrefs.SetInt("TOTAL_COIN_KEY", PlayerPrefs.GetInt("TOTAL_COIN_KEY") + PlayerPrefs.GetInt("CURRENT_COINS_KEY"));
                PlayerPrefs.SetInt("TOTAL_SCORE_KEY", PlayerPrefs.GetInt("TOTAL_SCORE_KEY") + PlayerPrefs.GetInt("CURRENT_SCORE_KEY"));
                ScreenManager.Menu();
                GameObject defaultControl = ScreenManager.SetActive("Canvas", "LoadingPanel");
                // The loading panel reloads the active scene by name, setting sceneName and
                // passing the same name to Release.
                defaultControl.GetComponent<Loading>().sceneName = SceneManager.GetActiveScene().name;
                defaultControl.GetComponent<Loading>().Release(SceneManager.GetActiveScene().name);
            }
            else
            {
                GameObject noMoreEnergy = ScreenManager.GetChild("Canvas", "NoMoreEnergyPopup");
                noMoreEnergy.SetActive(true);
            }

            // An ad is attempted whether or not the restart happened: a ready video first,
            // otherwise a loaded interstitial. Each ad singleton is checked for presence before
            // use.
            if (VideoAdsIntegration.Instance)
            {
                if (VideoAdsIntegration.Instance.IsReady)
                {
                    VideoAdsIntegration.Instance.ShowVideo();
                }
                else
                {
                    if (AdsIntegration.Instance && AdsIntegration.Instance.IsInterstitialLoaded())
                        AdsIntegration.Instance.ShowInterstitial();
                }
            }
            else
            {
                if (AdsIntegration.Instance && AdsIntegration.Instance.IsInterstitialLoaded())
                    AdsIntegration.Instance.ShowInterstitial();
            }

        }
        if (id == "MenuButton")
        {
            // Returning to the menu adds the run's earnings the same way as Restart but needs no
            // energy.
            PlayerPrefs.SetInt("TOTAL_COIN_KEY", PlayerPrefs.GetInt("TOTAL_COIN_KEY") + PlayerPrefs.GetInt("CURRENT_COINS_KEY"));
            PlayerPrefs.SetInt("TOTAL_SCORE_KEY", PlayerPrefs.GetInt("TOTAL_SCORE_KEY") + PlayerPrefs.GetInt("CURRENT_SCORE_KEY"));
            ScreenManager.Menu();
            GameObject defaultControl = ScreenManager.SetActive("Canvas", "LoadingPanel");
            // MainMenu is the same scene name that other blocks compare with
            // SceneManager.GetActiveScene().name.
            defaultControl.GetComponent<Loading>().sceneName = "MainMenu";
            defaultControl.GetComponent<Loading>().Release("MainMenu");

            if (AdsIntegration.Instance && AdsIntegration.Instance.IsInterstitialLoaded())
                AdsIntegration.Instance.ShowInterstitial();
        }
        if (id == "PauseButton")
        {
            // Pause shows PausedPanel, calls Menu, hides the crosshair and freezes ducks;
            // ResumeButton reverses these same steps.
            ScreenManager.SetActive("Canvas", "PausedPanel");
            ScreenManager.Menu();
            GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.showCrosshair = false;
            // Setting isKinematic on each active duck stops physics from moving it while the game
            // is paused.
            GameObject[] ducks = GameObject.FindGameObjectsWithTag("Duck");
            if (ducks.Length > 0)
            {
                for (int i = 0; i < ducks.Length; i++)
                {
                    //if ducks have not flied away yet
                    if (ducks[i].activeSelf)
                        ducks[i].GetComponent<Rigidbody>().isKinematic = true;
                }
            }
        }
        if (id == "FireButton")
        {
            // Fire looks up the GunManager on the player's child named Guns. The zoom and bag code
            // uses GetComponentInChildren instead, which returns the first GunManager found in the
            // player's hierarchy.
            Gun gun = GameObject.FindWithTag("Player").transform.Find("Guns").GetComponent<GunManager>().CurrentGun;
            gun.Fire();

        }
        if (id == "ZoomButton")
        {
            // Zoom buttons act on whichever gun is current at the moment of the tap.
            GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.ToggleZoom();
        }
        if (id == "ZoomInButton")
        {
            GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.ZoomIn();
        }
        if (id == "ZoomOutButton")
        {
            GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.ZoomOut();
        }
        if (id == "WhistleButton")
        {

            // FindWithTag returns a single object, so only one tagged group is whistled even when
            // several exist.
            GameObject group = GameObject.FindWithTag("Group");
            group.GetComponent<DuckGroup>().Whistle();
            control.GetComponent<AudioSource>().Play();
            // Set after the transition has re-enabled the button, so it stays non-interactable
            // after one use until other code turns it back on.
            control.GetComponent<Button>().interactable = false;
        }
        if (id == "GetCartridgesButton")
        {
            string currentScreen = ScreenManager.Instance.CurrentScreen;
            GameObject defaultControl = ScreenManager.SetActive("Canvas", "BagPurchasePanel");
            // During play the screen is recorded as GamePlay, so it is translated to HudPanel
            // here; the bag buy buttons look for that exact value to resume play.
            defaultControl.GetComponent<Escape>().goBackPanel = currentScreen == "GamePlay" ? "HudPanel" : currentScreen;
            // Turns off the panel's Escape component for this visit; nothing in this class turns
            // it back on.
            defaultControl.GetComponent<Escape>().enabled = false;
        }
        if (id == "GetCartridgesButton1")
        {
            string currentScreen = ScreenManager.Instance.CurrentScreen;
            GameObject defaultControl = ScreenManager.SetActive("Canvas", "BulletPurchasePanel");
            // Same HudPanel translation as GetCartridgesButton, but the bullet panel's Escape
            // keeps its enabled state.
            defaultControl.GetComponent<Escape>().goBackPanel = currentScreen == "GamePlay" ? "HudPanel" : currentScreen;
        }
        if (id == "GetEnergyButton")
        {
            string currentScreen = ScreenManager.Instance.CurrentScreen;
            GameObject defaultControl = ScreenManager.SetActive("Canvas", "EnergyConfirmPanel");
            defaultControl.GetComponent<Escape>().goBackPanel = currentScreen;
        }
        if (id == "GetCoinsButton")
        {
            string currentScreen = ScreenManager.Instance.CurrentScreen;
            GameObject defaultControl = ScreenManager.SetActive("Canvas", "CoinsPanel");
            defaultControl.GetComponent<Escape>().goBackPanel = currentScreen;

        }

        if (id == "InactiveButton")
        {
            // Hides the object in dependencies[0] and does nothing else.
            control.GetComponent<ButtonTransition>().dependencies[0].SetActive(false);
        }
        if (id == "InactiveButtonGamePlay")
        {
            // Hides dependencies[0], then opens the bag shop with the same HudPanel translation
            // and disabled Escape as GetCartridgesButton.
            control.GetComponent<ButtonTransition>().dependencies[0].SetActive(false);
            string currentScreen = ScreenManager.Instance.CurrentScreen;
            GameObject defaultControl = ScreenManager.SetActive("Canvas", "BagPurchasePanel");
            defaultControl.GetComponent<Escape>().goBackPanel = currentScreen == "GamePlay" ? "HudPanel" : currentScreen;
            defaultControl.GetComponent<Escape>().enabled = false;
        }
        if (id == "InactiveButton1")
        {
            control.GetComponent<ButtonTransition>().dependencies[0].SetActive(false);
            string currentScreen = ScreenManager.Instance.CurrentScreen;
            // BagConfirmPanel gets the current screen as its back target untranslated, so a
            // GamePlay value stays GamePlay.
            GameObject defaultControl = ScreenManager.SetActive("Canvas", "BagConfirmPanel");
            defaultControl.SetActive(true);
            defaultControl.GetComponent<Escape>().goBackPanel = currentScreen;
        }
        if (id == "ProceedButton")
        {
            // The Deactivator on dependencies[0] is enabled before Activate is called on it,
            // followed by the same video-then-interstitial ad order as Restart.
            transit.dependencies[0].GetComponent<Deactivator>().enabled = true;
            transit.dependencies[0].GetComponent<Deactivator>().Activate();
            if (VideoAdsIntegration.Instance)
            {
                if (VideoAdsIntegration.Instance.IsReady)
                {
                    VideoAdsIntegration.Instance.ShowVideo();
                }
                else
                {
                    if (AdsIntegration.Instance && AdsIntegration.Instance.IsInterstitialLoaded())
                        AdsIntegration.Instance.ShowInterstitial();
                }
            }
            else
            {
                if (AdsIntegration.Instance && AdsIntegration.Instance.IsInterstitialLoaded())
                    AdsIntegration.Instance.ShowInterstitial();
            }

        }

    }
    /// <summary>
    /// Clears the field for a new infinity run: DuckManager is reset, then every active object
    /// tagged Group or Duck is destroyed. DuckManager is found by object name, so an object named
    /// exactly DuckManager must exist in the scene.
    /// </summary>
    public void ResetInfinity()
    {
        GameObject.Find("DuckManager").GetComponent<DuckManager>().Reset();
        GameObject[] groups = GameObject.FindGameObjectsWithTag("Group");
        if (groups.Length > 0)
        {
            for (int i = 0; i < groups.Length; i++)
            {
                // Destroy is deferred to the end of the frame, so the Duck search below still sees
                // every duck, whatever its parent.
                Destroy(groups[i]);
            }
        }
        GameObject[] ducks = GameObject.FindGameObjectsWithTag("Duck");
        if (ducks.Length > 0)
        {
            for (int i = 0; i < ducks.Length; i++)
            {
                Destroy(ducks[i]);
            }
        }
    }
    /// <summary>
    /// Loads the scene whose name is stored under SceneName, through the LoadingPanel, the same way
    /// Restart and Menu load theirs.
    /// </summary>
    void Loading()
    {
        GameObject defaultControl = ScreenManager.SetActive("Canvas", "LoadingPanel");
        defaultControl.GetComponent<Loading>().sceneName = PlayerPrefs.GetString("SceneName");
        defaultControl.GetComponent<Loading>().Release(PlayerPrefs.GetString("SceneName"));
    }


    /// <summary>
    /// Returns straight to the HUD and calls GamePlay without loading a scene.
    /// </summary>
    void QuickLoading()
    {
        ScreenManager.SetActive("Canvas", "HudPanel");
        ScreenManager.GamePlay();
    }
    /// <summary>
    /// Makes the HuntButton inside BuyCartridgesPopup tappable again; the popup is found under
    /// Canvas and the button by its child name.
    /// </summary>
    void EnableHuntInteractivity()
    {
        ScreenManager.GetChild("Canvas", "BuyCartridgesPopup").transform.Find("HuntButton").GetComponent<Button>().interactable = true;
    }

    /// <summary>
    /// Wave buttons call this directly, so no transition or click sound plays. The wave is chosen
    /// from the button's place among its siblings.
    /// </summary>
    public void FncLevelBtnPress(Button btn)
    {
        // The wave number is the button's position under its parent, so reordering buttons in the
        // hierarchy changes which wave each one selects. Example: the third button stores
        // WaveIndex 2.
        int index = btn.transform.GetSiblingIndex();

        GameObject control = btn.gameObject;
        ButtonTransition transit = btn.GetComponent<ButtonTransition>(); 
        // A locked wave shows LockedWaveMessage through its Deactivator and stores nothing.
        if (transit.locked)
        {
            ScreenManager.GetChild("SelectWavePanel", "LockedWaveMessage").GetComponent<Deactivator>().Activate();
            return;
        }
        // Saved in every scene; only in the WaveMode scene is it also passed to the player at
        // once.
        PlayerPrefs.SetInt("WaveIndex", index);

        if (SceneManager.GetActiveScene().name == "WaveMode")
        {
            // Inside the WaveMode scene the player switches to the chosen wave immediately.
            GameObject.FindWithTag("Player").GetComponent<Player>().FncSelectLevel(index);
        }
        // All wave animators are turned off first, then the chosen button is tinted yellow and its
        // Animator enabled, so the new choice is the one animating.
        transit.dependencies[0].GetComponent<WaveUnlocking>().DisableAllAnimators();
        transit.GetComponent<Image>().color = Color.yellow;
        control.GetComponent<Animator>().enabled = true;
    }


    /// <summary>
    /// Buttons routed here are identified by their GameObject name, not a ButtonTransition id;
    /// names other than the two cases only play the click.
    /// </summary>
    public void FncBtnPress(Transform btn)
    {
        // Names are matched exactly, so renaming either button in the hierarchy silently turns it
        // into a click-only button.
        switch (btn.name)
        {
            case "Btn_MoreGames":
                Application.OpenURL("https://play.google.com/store/apps/developer?id=Sample+Publisher");
                break;
            case "Btn_RateUs":
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.app");
                break;
        }
        // The click plays after the switch for every name, through the cached AudioSource;
        // PlayOneShot lets it overlap a clip that is already playing.
        myAudioSource.PlayOneShot(AC_ButtonClick);
    }

}
