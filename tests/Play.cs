using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts each test as a fresh run of the game: cleared prefs, the game's statics as at start, the
/// example's scenes, and what the game writes to the log.
/// </summary>
public static class Play
{
	public static StringWriter Log;

	static Play()
	{
		PlayerPrefs.Path = Path.Combine(AppContext.BaseDirectory, "tests.prefs");
		Scenes.Register();
	}

	/// <summary>Clears prefs and the game's statics; the test then sets what it needs and loads a scene.</summary>
	public static void Fresh()
	{
		PlayerPrefs.DeleteAll();
		ScreenManager.Menu();
		Variable.Reset();
		ActivityCrow.WarningCounter = 0;
		TransitionManager.ButtonPressed = false;
		Time.timeScale = 1f;
		AudioListener.volume = 1f;
		Application.HasQuit = false;
		Log = new StringWriter();
		Console.SetOut(Log);
	}

	public static void Load(string scene)
	{
		SceneManager.LoadScene(scene);
		Engine.RunFrame(Host.Frame);
	}

	public static void Menu()
	{
		Fresh();
		Load("MainMenu");
	}

	public static void Click(string name)
	{
		Assert.Null(Host.Click(name));
	}

	public static void Key(KeyCode key)
	{
		Assert.Null(Host.Run("key " + key));
	}

	public static GameObject Find(string name)
	{
		return GameObject.Find(name);
	}

	public static string Screen
	{
		get { return ScreenManager.Instance.CurrentScreen; }
	}

	public static int Coins
	{
		get { return PlayerPrefs.GetInt("TOTAL_COIN_KEY"); }
	}

	/// <summary>A wave hunt with the first weapon, a full bag and the given wave.</summary>
	public static Player Hunt(string scene, int index)
	{
		Fresh();
		PlayerPrefs.SetString("SceneName", scene);
		PlayerPrefs.SetInt(scene == "WaveMode" ? "WaveIndex" : "StateIndex", index);
		PlayerPrefs.SetInt("BagCapacity", 1000);
		PlayerPrefs.SetInt("Bag", 1000);
		Load(scene);
		Host.Wait(1f);
		return GameObject.FindWithTag("Player").GetComponent<Player>();
	}

	public static Gun Gun
	{
		get { return GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun; }
	}
}
