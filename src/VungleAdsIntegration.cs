/*
 * Keeps one object alive across scenes that starts the Vungle SDK and pays rewards for watched
 * videos. ShowVideoAd saves a reward code to PlayerPrefs before playing an incentivized ad, and
 * the finish handler reads that code back to choose the payout. TraceAds greys out and disables a
 * button while no ad is available.
 */
using UnityEngine;
using UnityEngine.UI;

public class VungleAdsIntegration : MonoBehaviour
{
  public static VungleAdsIntegration Instance = null;

  public string appID;

  private void Awake()
  {
    // A second copy destroys itself and returns before init, so the SDK is set up and its events
    // are subscribed only once.
    if (Instance)
    {
      Destroy(gameObject);
      return;
    }
    DontDestroyOnLoad(gameObject);
    Instance = this;

    Vungle.init(appID, null, null);
    Vungle.onAdStartedEvent += Vungle_onAdStartedEvent;
    Vungle.onAdFinishedEvent += Vungle_onAdFinishedEvent;
    Vungle.adPlayableEvent += Vungle_adPlayableEvent;
    Vungle.onLogEvent += Vungle_onLogEvent;
  }

  private void Vungle_onLogEvent(string obj)
  {
  }

  private void Vungle_adPlayableEvent(bool obj)
  {
  }

  private void Vungle_onAdStartedEvent()
  {
  }

  /// <summary>
  /// VideoCode, saved by ShowVideoAd, picks the reward. Code 0 pays the season coins held in
  /// TempCoins a second time; code 1 grants 50 coins. A video closed before its end pays nothing.
  /// </summary>
  private void Vungle_onAdFinishedEvent(AdFinishedEventArgs obj)
  {
    if (!obj.IsCompletedView)
    {
      return;
    }
    int videoCode = PlayerPrefs.GetInt("VideoCode");
    if(videoCode == 0)
    {
      int previousCoin = PlayerPrefs.GetInt("TempCoins");
      PlayerPrefs.SetInt("TOTAL_COIN_KEY", PlayerPrefs.GetInt("TOTAL_COIN_KEY") + previousCoin);

      // The coin Text on SeasonCompletedMessage is raised by TempCoins, or by twice TempCoins when
      // it shows 0. Showing 30 with TempCoins 30 gives 60, and showing 0 with TempCoins 30 also
      // gives 60.
      int currentCoin = int.Parse(ScreenManager.GetChild("Canvas", "SeasonCompletedMessage").transform.GetChild(1).GetChild(2).GetChild(1).GetComponent<Text>().text);
      int coin = currentCoin + (currentCoin == 0 ? 2 : 1) * previousCoin;
      ScreenManager.GetChild("Canvas", "SeasonCompletedMessage").transform.GetChild(1).GetChild(2).GetChild(1).GetComponent<Text>().text = coin.ToString();
      PlayerPrefs.Save();
      
      GameObject seasonCompletedPanel = ScreenManager.GetChild("Canvas", "SeasonCompletedMessage");
      // The panel's last child is activated through its Deactivator.
      seasonCompletedPanel.transform.GetChild(seasonCompletedPanel.transform.childCount - 1).GetComponent<Deactivator>().Activate();
    }
    else if(videoCode == 1)
    {
      PlayerPrefs.SetInt("TOTAL_COIN_KEY", PlayerPrefs.GetInt("TOTAL_COIN_KEY") + 50);
      GameObject earnFreeCoinsPanel = ScreenManager.GetChild("Canvas", "EarnFreeCoinsPanel");
      earnFreeCoinsPanel.transform.GetChild(earnFreeCoinsPanel.transform.childCount - 1).GetComponent<Deactivator>().Activate();
    }
  }

  public bool IsAdvertAvailable()
  {
    return Vungle.isAdvertAvailable();
  }

  public void ShowVideoAd(int videoCode)
  {
    // Saved first, because the finish event arrives later and reads the code back.
    PlayerPrefs.SetInt("VideoCode", videoCode);
    Vungle.playAdWithOptions(new System.Collections.Generic.Dictionary<string, object> {
      { "incentivized",   true }
    });
  }

  public void TraceAds(Button button)
  {
    if (Vungle.isAdvertAvailable())
    {
      button.GetComponent<Image>().color = Color.white;
      button.interactable = true;
    }
    else
    {
      button.GetComponent<Image>().color = Color.black;
      button.interactable = false;
    }
  }
}
