/*
 * Runs one play session for the player object, in one of two modes chosen by isWaveMode: numbered
 * waves (seasons) or an endless run through states. Start clears the run counters kept in
 * PlayerPrefs and in Variable, then sets up a wave through FncSelectLevel or a state through
 * StartInfinity. While ScreenManager.Started is true, Update counts the timer down each frame,
 * refreshes the HUD and checks for failure (empty bag, four crow warnings, time out) and for
 * success (Variable.Killed reaching Variable.Target). Success reaches SeasonCompleted,
 * AllSeasonsCompleted or StateCompleted through a delayed Invoke; these add the run coins and
 * score to the saved totals, advance the unlock and start the next wave or state.
 */
using UnityEngine;
using UnityEngine.UI;

public class Player : MonoBehaviour
{
  public GunManager gunManager = null;
  public Text bulletText = null;
  public Text timeText = null;
  public Text coinText = null;
  public Text scoreText = null;

  public GameObject seasonCompletedMessage = null;
  public GameObject seasonFailedMessage = null;
  public GameObject allSeasonsCompletedMessage = null;
  public GameObject stateCompletedMessage = null;
  public GameObject[] waves = null;
  public GameObject[] playerPositions = null;
  public GameObject[] lights = null;

  /// <summary>
  /// Set by Jerk and cleared by Update once the recoil tilt has fully played out.
  /// </summary>
  private bool jerk = false;
  /// <summary>
  /// Seconds left in the current wave or state. Every start method overwrites it, and Update
  /// subtracts frame time from it.
  /// </summary>
  private float timeLeft = 60;
  public bool isWaveMode = true;

  void Start()
  {
    AudioListener.volume = PlayerPrefs.GetInt("Volume");
    // The run counters are cleared before the wave or state is set up. The coin and score keys are
    // the ones Update shows and the completion methods add to the totals.
    Variable.Reset();
    ActivityCrow.WarningCounter = 0;
    PlayerPrefs.SetInt("CURRENT_COINS_KEY", 0);
    PlayerPrefs.SetInt("CURRENT_SCORE_KEY", 0);

    if(isWaveMode)
    {
      // WaveIndex is the zero-based index into waves that FncSelectLevel opens.
      int waveIndex = PlayerPrefs.GetInt("WaveIndex");
      FncSelectLevel(waveIndex);
    }
    else
    {
      StartInfinity();
    }

    // Each service singleton is checked before use, so the scene still runs when one is absent.
    if(ScreenManager.Instance)
    {
      ScreenManager.GamePlay();
      ScreenManager.Instance.CurrentScreen = "GamePlay";
    }

    if(AdsIntegration.Instance)
    {
      AdsIntegration.Instance.HideBanner();
      AdsIntegration.Instance.LoadInterstitial();
    }

    if(GoogleAnalyticsV3.instance)
    {
      GoogleAnalyticsV3.instance.LogScreen(PlayerPrefs.GetString("SceneName"));
    }
  }

  /// <summary>
  /// Extends the running timer; a negative value shortens it.
  /// </summary>
  public void AddTime(float time)
  {
    timeLeft += time;
  }

  /// <summary>
  /// Pitch step for the recoil tilt. Jerk and Update reload it from the current gun's jerkPitch.
  /// </summary>
  private float xRot = 10f;

  void Update()
  {
    // T adds 300 seconds and Y adds 50 rounds to the current gun. Both keys work at any time,
    // because they are checked outside the Started test.
    if (Input.GetKeyDown(KeyCode.T))
    {
      timeLeft += 300;
    }

    if (Input.GetKeyDown(KeyCode.Y))
    {
      GetComponentInChildren<GunManager>().CurrentGun.ammo += 50 ;
    }

    // Nothing below runs while ScreenManager.Started is false, so the timer and the end checks
    // pause with it.
    if (ScreenManager.Started)
    {
      timeLeft -= Time.deltaTime;
      bulletText.text = gunManager.CurrentGun.ammo.ToString() + " / " + gunManager.CurrentGun.bag.ToString();
      // Minutes and seconds are both cut to whole numbers, so 125.7 seconds shows as 02 : 05.
      timeText.text = ((int)(timeLeft / 60)).ToString("00") + " : " + ((int)(timeLeft % 60)).ToString("00");
      coinText.text = PlayerPrefs.GetInt("CURRENT_COINS_KEY").ToString();
      scoreText.text = PlayerPrefs.GetInt("CURRENT_SCORE_KEY").ToString();

      // Each end check is tested on its own, so several can fire in the same frame. An empty bag
      // calls ScreenManager.Menu and opens NoCartridgePopup.
      if (GetComponentInChildren<GunManager>().CurrentGun.IsBagEmpty)
      {
        print("Empty is Bag");
        ScreenManager.Menu();
        GameObject noCartridgePopup = ScreenManager.GetChild("Canvas", "NoCartridgePopup");
        noCartridgePopup.SetActive(true);
      }

      if(ActivityCrow.WarningCounter >= 4)
      {
        ActivityCrow.WarningCounter = 0;
        ScreenManager.Menu();
        DisplaySeasonFailedMessage();
      }

      if (timeLeft <= 0)
      {
        ScreenManager.Menu();
        // Clamping to zero means any later HUD update shows 00 : 00, not a negative time.
        timeLeft = 0;
        DisplaySeasonFailedMessage();
      }
      
      // Success comes once the kill count reaches the target. The completion methods run five
      // seconds later, through Invoke by method name.
      if (Variable.Killed >= Variable.Target)
      {
        if(isWaveMode)
        {
          if(GameObject.Find("BackgroundMusic"))
          {
            GameObject.Find("BackgroundMusic").GetComponent<AudioSource>().enabled = false;
          }
          ScreenManager.Menu();
          int waveIndex = PlayerPrefs.GetInt("WaveIndex");
          // Index 11 is the last wave, the same cap the unlock logic uses.
          if (waveIndex == 11)
          {
            Invoke("AllSeasonsCompleted", 5);
          }
          else
          {
            Invoke("SeasonCompleted", 5);
          }
        }
        else
        {
          int stateIndex = PlayerPrefs.GetInt("StateIndex");
          // From state 26 on, reaching the target starts no completion.
          if (stateIndex < 26)
          {
            ScreenManager.Menu();
            Invoke("StateCompleted", 5);
          }
        }
      }

      // Recoil: each frame tilts the player by -xRot and then shrinks xRot by the gun's quickness.
      // With jerkPitch 6 and quickness 2 the tilts are -6, -4 and -2, 12 degrees in all. xRot then
      // reaches 0, is reloaded to 6, and the tilt stops.
      if (jerk)
      {
        transform.Rotate(-xRot, 0f, 0f);
        xRot -= GetComponentInChildren<GunManager>().CurrentGun.quickness;
        xRot = Mathf.Clamp(xRot, 0f, GetComponentInChildren<GunManager>().CurrentGun.jerkPitch);
        if (xRot <= 0)
        {
          xRot = GetComponentInChildren<GunManager>().CurrentGun.jerkPitch;
          jerk = false;
        }
      }
    }
  }

  /// <summary>
  /// Turns every wave object off, so only the ones a start method enables next are active.
  /// </summary>
  private void DeactivateAllWaves()
  {
    if (waves.Length > 0)
    {
      for (int i = 0; i < waves.Length; i++)
      {
        waves[i].SetActive(false);
      }
    }
  }

  /// <summary>
  /// StartWaveN is one-based: wave N opens waves[N-1] and player position N-1. Waves 1 to 6 each
  /// open one wave object, with a target of 2N+1 kills and a timer of 50N+25 seconds. For example,
  /// wave 3 needs 7 kills in 175 seconds.
  /// </summary>
  public void StartWave1()
  {
    DeactivateAllWaves();
    waves[0].SetActive(true);
    waves[0].GetComponent<Wave>().Reset();
    SetPlayerPosition(0);
    Variable.Reset();
    Variable.Target = 3;
    timeLeft = 75;
    // The Deactivator on SeasonCompletedMessage is disabled for the new wave; every start method
    // does the same.
    ScreenManager.GetChild("Canvas", "SeasonCompletedMessage").GetComponent<Deactivator>().enabled = false;
  }

  public void StartWave2()
  {
    DeactivateAllWaves();
    waves[1].SetActive(true);
    waves[1].GetComponent<Wave>().Reset();
    SetPlayerPosition(1);
    Variable.Reset();
    Variable.Target = 5;
    timeLeft = 125;
    ScreenManager.GetChild("Canvas", "SeasonCompletedMessage").GetComponent<Deactivator>().enabled = false;
  }

  public void StartWave3()
  {
    DeactivateAllWaves();
    waves[2].SetActive(true);
    waves[2].GetComponent<Wave>().Reset();
    SetPlayerPosition(2);
    Variable.Reset();
    Variable.Target = 7;
    timeLeft = 175;
    ScreenManager.GetChild("Canvas", "SeasonCompletedMessage").GetComponent<Deactivator>().enabled = false;
  }

  public void StartWave4()
  {
    DeactivateAllWaves();
    waves[3].SetActive(true);
    waves[3].GetComponent<Wave>().Reset();
    SetPlayerPosition(3);
    Variable.Reset();
    Variable.Target = 9;
    timeLeft = 225;
    ScreenManager.GetChild("Canvas", "SeasonCompletedMessage").GetComponent<Deactivator>().enabled = false;
  }

  public void StartWave5()
  {
    DeactivateAllWaves();
    waves[4].SetActive(true);
    waves[4].GetComponent<Wave>().Reset();
    SetPlayerPosition(4);
    Variable.Reset();
    Variable.Target = 11;
    timeLeft = 275;
    ScreenManager.GetChild("Canvas", "SeasonCompletedMessage").GetComponent<Deactivator>().enabled = false;
  }

  public void StartWave6()
  {
    DeactivateAllWaves();
    waves[5].SetActive(true);
    waves[5].GetComponent<Wave>().Reset();
    SetPlayerPosition(5);
    Variable.Reset();
    Variable.Target = 13;
    timeLeft = 325;
    ScreenManager.GetChild("Canvas", "SeasonCompletedMessage").GetComponent<Deactivator>().enabled = false;
  }

  /// <summary>
  /// Waves 7 to 12 open three wave objects together, in a different mix for each wave. Targets and
  /// times follow the same 2N+1 and 50N+25 rule up to wave 11.
  /// </summary>
  public void StartWave7()
  {
    DeactivateAllWaves();
    waves[0].SetActive(true);
    waves[0].GetComponent<Wave>().Reset();
    waves[1].SetActive(true);
    waves[1].GetComponent<Wave>().Reset();
    waves[2].SetActive(true);
    waves[2].GetComponent<Wave>().Reset();
    SetPlayerPosition(6);
    Variable.Reset();
    Variable.Target = 15;
    timeLeft = 375;
    ScreenManager.GetChild("Canvas", "SeasonCompletedMessage").GetComponent<Deactivator>().enabled = false;
  }

  public void StartWave8()
  {
    DeactivateAllWaves();
    waves[0].SetActive(true);
    waves[0].GetComponent<Wave>().Reset();
    waves[1].SetActive(true);
    waves[1].GetComponent<Wave>().Reset();
    waves[3].SetActive(true);
    waves[3].GetComponent<Wave>().Reset();
    SetPlayerPosition(7);
    Variable.Reset();
    Variable.Target = 17;
    timeLeft = 425;
    ScreenManager.GetChild("Canvas", "SeasonCompletedMessage").GetComponent<Deactivator>().enabled = false;
  }

  public void StartWave9()
  {
    DeactivateAllWaves();
    waves[0].SetActive(true);
    waves[0].GetComponent<Wave>().Reset();
    waves[2].SetActive(true);
    waves[2].GetComponent<Wave>().Reset();
    waves[3].SetActive(true);
    waves[3].GetComponent<Wave>().Reset();
    SetPlayerPosition(8);
    Variable.Reset();
    Variable.Target = 19;
    timeLeft = 475;
    ScreenManager.GetChild("Canvas", "SeasonCompletedMessage").GetComponent<Deactivator>().enabled = false;
  }

  public void StartWave10()
  {
    DeactivateAllWaves();
    waves[0].SetActive(true);
    waves[0].GetComponent<Wave>().Reset();
    waves[2].SetActive(true);
    waves[2].GetComponent<Wave>().Reset();
    waves[4].SetActive(true);
    waves[4].GetComponent<Wave>().Reset();
    SetPlayerPosition(9);
    Variable.Reset();
    Variable.Target = 21;
    timeLeft = 525;
    ScreenManager.GetChild("Canvas", "SeasonCompletedMessage").GetComponent<Deactivator>().enabled = false;
  }

  public void StartWave11()
  {
    DeactivateAllWaves();
    waves[0].SetActive(true);
    waves[0].GetComponent<Wave>().Reset();
    waves[3].SetActive(true);
    waves[3].GetComponent<Wave>().Reset();
    waves[4].SetActive(true);
    waves[4].GetComponent<Wave>().Reset();
    SetPlayerPosition(10);
    Variable.Reset();
    Variable.Target = 23;
    timeLeft = 575;
    ScreenManager.GetChild("Canvas", "SeasonCompletedMessage").GetComponent<Deactivator>().enabled = false;
  }

  /// <summary>
  /// Wave 12 keeps the 2N+1 target of 25 but sets 180 seconds.
  /// </summary>
  public void StartWave12()
  {
    DeactivateAllWaves();
    waves[1].SetActive(true);
    waves[1].GetComponent<Wave>().Reset();
    waves[3].SetActive(true);
    waves[3].GetComponent<Wave>().Reset();
    waves[4].SetActive(true);
    waves[4].GetComponent<Wave>().Reset();
    SetPlayerPosition(11);
    Variable.Reset();
    Variable.Target = 25;
    timeLeft = 180;
    ScreenManager.GetChild("Canvas", "SeasonCompletedMessage").GetComponent<Deactivator>().enabled = false;
  }

  /// <summary>
  /// Moves and turns the player to playerPositions[index] and copies that rotation into the
  /// FPSController's originalRotation. With an empty array nothing happens, and that includes the
  /// lights and routes.
  /// </summary>
  private void SetPlayerPosition(int index)
  {
    if (playerPositions.Length > 0)
    {
      GetComponent<FPSController>().originalRotation = playerPositions[index].transform.rotation;
      transform.position = playerPositions[index].transform.position;
      transform.rotation = playerPositions[index].transform.rotation;
      // In the endless mode the duck routes and the lake come from the object named Routes (index
      // + 1), so index 0 reads Routes (1). In wave mode only the light at the same index stays on.
      if(!isWaveMode)
      {
        GameObject.Find("DuckManager").GetComponent<DuckManager>().routes[0] = GameObject.Find("Routes (" + (index + 1) + ")").GetComponent<Route>().positions[0];
        GameObject.Find("DuckManager").GetComponent<DuckManager>().routes[1] = GameObject.Find("Routes (" + (index + 1) + ")").GetComponent<Route>().positions[1];
        GameObject.Find("DuckManager").GetComponent<DuckManager>().lake = GameObject.Find("Routes (" + (index + 1) + ")").GetComponent<Route>().positions[2];
      }
      else
      {
        for(int i = 0; i < lights.Length; i++)
        {
          lights[i].SetActive(false);
        }
        print("Approached!");
        lights[index].SetActive(true);
      }
    }
  }

  /// <summary>
  /// For the first four states StateIndex maps to a one-based position, so state 3 uses position 2.
  /// From state 5 on, a position from 0 to 3 is picked at random, because the int overload of
  /// Random.Range excludes its upper bound. The state is given a target of 10000 kills and 300
  /// seconds.
  /// </summary>
  public void StartInfinity()
  {
    int stateIndex = PlayerPrefs.GetInt("StateIndex");
    SetPlayerPosition(stateIndex <= 4 ? stateIndex - 1 : Random.Range(0, 4));
    Variable.Reset();
    Variable.Target = 10000;
    timeLeft = 300;
  }

  /// <summary>
  /// Starts the recoil that Update plays out, beginning from the current gun's full jerkPitch.
  /// </summary>
  public void Jerk()
  {
    xRot = GetComponentInChildren<GunManager>().CurrentGun.jerkPitch;
    jerk = true;
  }
  
  private void DisplaySeasonCompletedMessage()
  {
    // The run coins are written into a nested Text of the message before it shows.
    // VungleAdsIntegration later reads and rewrites the same Text.
    seasonCompletedMessage.transform.GetChild(1).GetChild(2).GetChild(1).GetComponent<Text>().text = PlayerPrefs.GetInt("CURRENT_COINS_KEY").ToString();
    seasonCompletedMessage.SetActive(true);
  }

  /// <summary>
  /// Adds the run coins and score to the saved totals and shows the message. When the wave just
  /// played was the newest unlocked one, it also raises the unlock by one, capped at 11.
  /// </summary>
  private void SeasonCompleted()
  {
    PlayerPrefs.SetInt("TOTAL_COIN_KEY", PlayerPrefs.GetInt("TOTAL_COIN_KEY") + PlayerPrefs.GetInt("CURRENT_COINS_KEY"));
    PlayerPrefs.SetInt("TOTAL_SCORE_KEY", PlayerPrefs.GetInt("TOTAL_SCORE_KEY") + PlayerPrefs.GetInt("CURRENT_SCORE_KEY"));

    DisplaySeasonCompletedMessage();
    int lastLevelUnlocked = PlayerPrefs.GetInt("LastLevelUnlocked");
    int waveIndex = PlayerPrefs.GetInt("WaveIndex");
    if (waveIndex == lastLevelUnlocked)
    {
      // Finishing level 1 or level 3 for the first time also opens an upgrades popup or a
      // second-gun popup four seconds later.
      if(lastLevelUnlocked == 1)
      {
        Invoke("UpgradesAvailablePopup", 4);
      }
      else if(lastLevelUnlocked == 3)
      {
        Invoke("Gun2AvailablePopup", 4);
      }
      lastLevelUnlocked++;
      if(lastLevelUnlocked > 11)
      {
        lastLevelUnlocked = 11;
      }
      PlayerPrefs.SetInt("LastLevelUnlocked", lastLevelUnlocked);
      PlayerPrefs.Save();
    }

    // TempCoins keeps this run's coins for the rewarded video, which can pay them again after the
    // current keys are zeroed.
    PlayerPrefs.SetInt("TempCoins", PlayerPrefs.GetInt("CURRENT_COINS_KEY"));
    PlayerPrefs.SetInt("CURRENT_COINS_KEY", 0);
    PlayerPrefs.SetInt("CURRENT_SCORE_KEY", 0);

    // The wave started is the one after the newest unlocked level, not after the level just
    // played. Its index is saved so that winning it counts as that wave.
    PlayerPrefs.SetInt("WaveIndex", lastLevelUnlocked);
    // Wave index k maps to StartWave(k+1). For example, winning index 2 while 2 is the newest
    // unlocked raises the unlock to 3, saves WaveIndex 3 and runs StartWave4, which opens
    // waves[3].
    Invoke("StartWave" + (lastLevelUnlocked + 1), 0f);
    print("Season Completed Successfully!");
  }

  private void DisplayAllSeasonsCompletedMessage()
  {
    allSeasonsCompletedMessage.GetComponent<Deactivator>().Activate();
  }

  /// <summary>
  /// Runs after the last wave: banks the run coins and score, shows the final message and advances
  /// the unlock, capped at 11.
  /// </summary>
  private void AllSeasonsCompleted()
  {
    PlayerPrefs.SetInt("TOTAL_COIN_KEY", PlayerPrefs.GetInt("TOTAL_COIN_KEY") + PlayerPrefs.GetInt("CURRENT_COINS_KEY"));
    PlayerPrefs.SetInt("TOTAL_SCORE_KEY", PlayerPrefs.GetInt("TOTAL_SCORE_KEY") + PlayerPrefs.GetInt("CURRENT_SCORE_KEY"));
    PlayerPrefs.SetInt("CURRENT_COINS_KEY", 0);
    PlayerPrefs.SetInt("CURRENT_SCORE_KEY", 0);
    DisplayAllSeasonsCompletedMessage();
    // When WaveIndex and the unlock are both 11, the cap holds the unlock at 11, although the
    // value is still saved.
    int lastLevelUnlocked = PlayerPrefs.GetInt("LastLevelUnlocked");
    int waveIndex = PlayerPrefs.GetInt("WaveIndex");
    if (waveIndex == lastLevelUnlocked)
    {
      lastLevelUnlocked++;
      if(lastLevelUnlocked > 11)
      {
        lastLevelUnlocked = 11;
      }
      PlayerPrefs.SetInt("LastLevelUnlocked", lastLevelUnlocked);
      PlayerPrefs.Save();
    }
    print("All Seasons Completed Successfully!");
  }

  private void DisplaySeasonFailedMessage()
  {
    seasonFailedMessage.GetComponent<Deactivator>().Activate();
  }
  
  private void DisplayStateCompletedMessage()
  {
    stateCompletedMessage.GetComponent<Deactivator>().Activate();
  }

  private void StateCompleted()
  {
    DisplayStateCompletedMessage();
    // LastStateUnlocked defaults to 1 when it has never been saved. It rises by one only when the
    // state just won is the newest unlocked one.
    int lastStateUnlocked = PlayerPrefs.GetInt("LastStateUnlocked", 1);
    int nextStateIndex = PlayerPrefs.GetInt("StateIndex");
    if (nextStateIndex == lastStateUnlocked)
    {
      lastStateUnlocked++;
      PlayerPrefs.SetInt("LastStateUnlocked", lastStateUnlocked);
      PlayerPrefs.Save();
    }

    PlayerPrefs.SetInt("TOTAL_COIN_KEY", PlayerPrefs.GetInt("TOTAL_COIN_KEY") + PlayerPrefs.GetInt("CURRENT_COINS_KEY"));
    PlayerPrefs.SetInt("TOTAL_SCORE_KEY", PlayerPrefs.GetInt("TOTAL_SCORE_KEY") + PlayerPrefs.GetInt("CURRENT_SCORE_KEY"));
    PlayerPrefs.SetInt("CURRENT_COINS_KEY", 0);
    PlayerPrefs.SetInt("CURRENT_SCORE_KEY", 0);
    
    // The next state is always the newest unlocked one. Winning state 2 while 5 is unlocked moves
    // to state 5; winning state 5 moves to state 6.
    nextStateIndex = lastStateUnlocked;
    PlayerPrefs.SetInt("StateIndex", nextStateIndex);

    // Old ducks and groups are cleared before the next state is placed and its counters are reset.
    ResetInfinity(); 
    StartInfinity(); 
    print("State Completed Successfully!");
  }

  public void ResetInfinity()
  {
    // Destroy takes effect at the end of the frame, so the found objects still exist for the rest
    // of it. DuckManager.Reset runs after both sweeps.
    GameObject[] groups = GameObject.FindGameObjectsWithTag("Group");
    if(groups.Length > 0)
    {
      for(int i = 0; i< groups.Length; i++)
      {
        Destroy(groups[i]);
      }
    }
    
    GameObject[] ducks = GameObject.FindGameObjectsWithTag("Duck");
    if(ducks.Length > 0)
    {
      for(int i = 0; i < ducks.Length; i++)
      {
        Destroy(ducks[i]);
      }
    }
    GameObject.Find("DuckManager").GetComponent<DuckManager>().Reset();
  }

  /// <summary>
  /// Restarts the endless mode from the state saved in StateIndex, on the object tagged Player. It
  /// then shows HudPanel and switches the screen manager to gameplay.
  /// </summary>
  public void ProcessStates()
  {
    ResetInfinity();
    GameObject.FindWithTag("Player").GetComponent<Player>().StartInfinity();
    ScreenManager.SetActive("Canvas", "HudPanel");
    ScreenManager.Instance.CurrentScreen = "GamePlay";
    ScreenManager.GamePlay();
  }

  private void UpgradesAvailablePopup()
  {
    GameObject upgradePopup = ScreenManager.GetChild("Canvas", "UpgradesAvailablePopup");
    upgradePopup.SetActive(true);
  }
  
  private void Gun2AvailablePopup()
  {
    GameObject gun2Popup = ScreenManager.GetChild("Canvas", "Gun2AvailablePopup");
    gun2Popup.SetActive(true);
  }

  /// <summary>
  /// Opens the wave at lvlId, turning values below 0 into 0. The kill target equals the wave
  /// object's direct child count, and the timer comes from CalculateLevelTime.
  /// </summary>
  public void FncSelectLevel(int lvlId)
  {
    // Check lvl id
    if(lvlId <= 0)
    {
      lvlId = 0; 
    }

    //Deactivate All hunting Levels
    DeactivateAllWaves();

    //Activate Hunting Level
    waves[lvlId].SetActive(true);
    waves[lvlId].GetComponent<Wave>().Reset();
    SetPlayerPosition(lvlId);

    //Enemy Count
    Variable.Reset();
    Variable.Target = waves[lvlId].transform.childCount;

    //Level Time
    timeLeft = CalculateLevelTime(lvlId);

    ScreenManager.GetChild("Canvas", "SeasonCompletedMessage").GetComponent<Deactivator>().enabled = false;
  }

  //Level Time
  private float CalculateLevelTime(int lvlId)
  {
    // Gives 60 seconds plus TimePerEnemy for each direct child, so 8 children with a TimePerEnemy
    // of 10 give 140 seconds. A wave with no children gets 0.
    int enemies = waves[lvlId].transform.childCount;
    if(enemies  > 0)
    {
      return enemies * ScManager.Instance.TimePerEnemy + 60f;
    }
    return 0f;
  }
}
