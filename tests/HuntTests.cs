using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Xunit;

public class HuntTests
{
	[Fact]
	public void AWaveIsWonLostOrLeftWithoutCartridges()
	{
		Player player = Play.Hunt("WaveMode", 0);
		// Wave 0 holds one child per duck, and that count must equal the target.
		Assert.Equal(player.waves[0].transform.childCount, Variable.Target);
		// 3 ducks at 20 seconds each plus 60, a second of it gone
		Assert.Equal("01 : 58", player.timeText.text);
		// The chamber starts with 2 rounds and the bag with 998.
		Assert.Equal("2 / 998", player.bulletText.text);
		KillAll();
		// Three ducks at 10 coins each (one kill pays 10, as the shot test shows) give 30.
		Assert.Equal(30, Play.Coins);
		Assert.Equal(1, PlayerPrefs.GetInt("LastLevelUnlocked"));
		Assert.Equal("30", player.seasonCompletedMessage.transform.GetChild(1).GetChild(2).GetChild(1).GetComponent<Text>().text);
		Assert.False(player.waves[0].activeSelf);
		Assert.True(player.waves[1].activeSelf);
		// The next wave raises the target to 5.
		Assert.Equal(5, Variable.Target);
		// A pause and resume in the middle of a wave must not stop its win from counting.
		Play.Click("PauseButton");
		Play.Click("ResumeButton");
		KillAll();
		Assert.Equal(2, PlayerPrefs.GetInt("LastLevelUnlocked"));
		Assert.True(player.waves[2].activeSelf);

		// Stage 11 is the last wave, so winning it shows the all-seasons panel instead of the next
		// wave; the run's coin count is then back at 0.
		player = Play.Hunt("WaveMode", 11);
		KillAll();
		Assert.True(player.allSeasonsCompletedMessage.activeSelf);
		Assert.Equal(250, Play.Coins);
		Assert.Equal(0, PlayerPrefs.GetInt("CURRENT_COINS_KEY"));

		player = Play.Hunt("WaveMode", 0);
		// Taking 118 seconds off the 01 : 58 clock leaves it at zero, and the 1.5 second wait lets
		// it tick down and the failure panel appear.
		player.AddTime(-118f);
		Host.Wait(1.5f);
		Assert.Equal("00 : 00", player.timeText.text);
		Assert.True(player.seasonFailedMessage.activeSelf);

		player = Play.Hunt("WaveMode", 0);
		// With the warning counter at 3, shooting the crow fails the season and resets the counter
		// to 0.
		ActivityCrow.WarningCounter = 3;
		Shoot(Play.Find("Crow").transform.position);
		Assert.Equal(0, ActivityCrow.WarningCounter);
		Assert.True(player.seasonFailedMessage.activeSelf);
		Assert.False(ScreenManager.Started);

		Play.Hunt("WaveMode", 0);
		ActivityCrow.WarningCounter = 3;
		// One point of energy lets the restart go ahead, and the restart also resets the crow
		// counter.
		PlayerPrefs.SetInt("Energy", 1);
		Play.Click("PauseButton");
		Play.Click("RestartButton");
		Host.Wait(1f);
		Assert.Equal(0, ActivityCrow.WarningCounter);

		Play.Hunt("WaveMode", 0);
		// With the bag empty, two shots use up both chambered rounds and nothing is left to
		// reload, so the no-cartridge popup shows.
		Play.Gun.bag = 0;
		Fire(2);
		Host.Wait(1f);
		Assert.True(Shown("NoCartridgePopup"));
	}

	[Fact]
	public void EndlessGroupsWaitForTheWhistleAndAWonStageLeadsToTheNext()
	{
		// Stage 1 of the endless mode places the player at "PlayerPosition 1" and hands the
		// manager the same route points as "Routes (1)".
		Player player = Play.Hunt("InfinityMode", 1);
		DuckManager manager = Play.Find("DuckManager").GetComponent<DuckManager>();
		Route route = Play.Find("Routes (1)").GetComponent<Route>();
		Assert.Equal(Play.Find("PlayerPosition 1").transform.position, player.transform.position);
		Assert.Same(route.positions[1], manager.routes[1]);
		Assert.Same(route.positions[2], manager.lake);
		GameObject group = GameObject.FindWithTag("Group");
		Duck[] ducks = group.GetComponentsInChildren<Duck>();
		Vector3 start = ducks[0].transform.position;
		// The group stays put until the whistle; a second of waiting must not move it.
		Host.Wait(1f);
		Assert.Equal(start, ducks[0].transform.position);

		Button whistle = Play.Find("WhistleButton").GetComponent<Button>();
		// The whistle sends the group off at once and stays disabled while that group lives.
		Play.Click("WhistleButton");
		Assert.False(whistle.interactable);
		Assert.NotEqual(start, ducks[0].transform.position);
		ducks[0].Die();
		Host.Wait(0.1f);
		// 04 : 57 left, plus 75 seconds
		Assert.Equal("06 : 12", player.timeText.text);
		// Once the whole group is dead, a new group takes its place and the whistle can be used
		// again.
		ducks[1].Die();
		ducks[2].Die();
		Host.Wait(0.1f);
		Assert.NotSame(group, GameObject.FindWithTag("Group"));
		Assert.True(whistle.interactable);

		// Three ducks are already down, so one more kill reaches the target of 4 and wins the
		// stage after the 5 second delay: 4 kills at 10 coins give 40, and stage 2 is unlocked and
		// chosen.
		Variable.Target = 4;
		Living()[0].Die();
		Host.Wait(5.2f);
		Assert.Equal(2, PlayerPrefs.GetInt("LastStateUnlocked"));
		Assert.Equal(2, PlayerPrefs.GetInt("StateIndex"));
		Assert.Equal(40, Play.Coins);
		Assert.Equal(Play.Find("PlayerPosition 2").transform.position, player.transform.position);
		Assert.True(player.stateCompletedMessage.activeSelf);
		// The next-stage button restarts play, and a new group appears within a tenth of a second.
		Play.Click("NextStageButton");
		Assert.True(ScreenManager.Started);
		Assert.Equal("GamePlay", Play.Screen);
		Host.Wait(0.1f);
		Assert.NotNull(GameObject.FindWithTag("Group"));
	}

	[Fact]
	public void ShotsKillDucksSpendRoundsAndReload()
	{
		Player player = Play.Hunt("WaveMode", 0);
		Gun gun = Play.Gun;
		Duck duck = Nearest();
		// One hit costs a round (2 to 1) and pays 10 coins and 5 points.
		Shoot(duck.transform.position);
		Assert.False(duck.IsAlive);
		Assert.Equal(1, gun.ammo);
		Assert.Equal(1, Variable.Killed);
		Assert.Equal(10, PlayerPrefs.GetInt("CURRENT_COINS_KEY"));
		Assert.Equal(5, PlayerPrefs.GetInt("CURRENT_SCORE_KEY"));
		Assert.Equal("10", player.coinText.text);

		duck = Nearest();
		Aim(duck.transform.position);
		// Firing the last round through the button leaves the chamber empty, and the button cannot
		// be found until the reload; the kill itself lands within the next half second.
		Play.Click("FireButton");
		Assert.Equal(0, gun.ammo);
		Assert.Null(Play.Find("FireButton"));
		Host.Wait(0.5f);
		Assert.False(duck.IsAlive);
		Host.Wait(2f);
		// The reload moves two rounds from the bag, 998 down to 996.
		Assert.Equal(2, gun.ammo);
		Assert.Equal(996, PlayerPrefs.GetInt("Bag"));
		Assert.NotNull(Play.Find("FireButton"));

		// Weapon 1 is loaded with an empty chamber saved, yet it starts with 3 rounds.
		PlayerPrefs.SetInt("WeaponIndex", 1);
		PlayerPrefs.SetInt("Ammo", 0);
		Play.Load("WaveMode");
		Host.Wait(1f);
		gun = Play.Gun;
		Assert.Equal(3, gun.ammo);
		Fire(3);
		// the reload starts 1.3 seconds after the last shot, then loads a round every 0.4 after 0.5
		Host.Wait(1.9f);
		Assert.Equal(1, gun.ammo);
		Host.Wait(0.7f);
		Assert.Equal(3, gun.ammo);
		// The bag is six rounds below the 996 above: three for the starting chamber and three for
		// the reload.
		Assert.Equal(990, PlayerPrefs.GetInt("Bag"));
		Assert.NotNull(Play.Find("FireButton"));
	}

	[Fact]
	public void TheMouseTurnsTheViewAndTheScopeZooms()
	{
		Player player = Play.Hunt("WaveMode", 0);
		FPSController view = player.GetComponent<FPSController>();
		Gun gun = Play.Gun;
		Vector3 ahead = player.transform.forward;
		// A "look 2 0" turns the view about 11 degrees to the right without the scope.
		Host.Run("look 2 0");
		Assert.Equal(11f, Angle(ahead, player.transform.forward), 1);
		Assert.True(Vector3.Dot(player.transform.forward, Vector3.right) > 0f);

		Play.Click("ZoomButton");
		Assert.NotNull(Play.Find("Scope"));
		// The scope lowers the horizontal sensitivity to 1.5, so the same look turns only about 3
		// degrees.
		Assert.Equal(1.5f, view.sensitivityX);
		Assert.Equal(1, gun.ZoomIndex);
		ahead = player.transform.forward;
		Host.Run("look 2 0");
		Assert.Equal(3f, Angle(ahead, player.transform.forward), 1);
		Host.Wait(1f);
		// A second after zooming, the field of view has eased into the 40 to 50 degree band.
		Assert.InRange(Camera.main.fieldOfView, 40f, 50f);

		Play.Click("ZoomInButton");
		Assert.Equal(2, gun.ZoomIndex);
		Play.Click("ZoomOutButton");
		Assert.Equal(1, gun.ZoomIndex);
		// A slider value of 3.7 ends at index 3, the scope's top step.
		Host.Run("slide ZoomSlider 3.7");
		Assert.Equal(3, gun.ZoomIndex);
		Host.Wait(3f);
		Assert.InRange(Camera.main.fieldOfView, 15f, 18f);

		// Leaving the scope restores the vertical sensitivity of 5.5 and index 0.
		Play.Click("ZoomButton");
		Assert.Null(Play.Find("Scope"));
		Assert.Equal(5.5f, view.sensitivityY);
		Assert.Equal(0, gun.ZoomIndex);
	}

	[Fact]
	public void AHeldDuckLocksAndTheSpecialShotFollowsTheBulletToIt()
	{
		Play.Hunt("WaveMode", 0);
		Gun gun = Play.Gun;
		Duck duck = Nearest();
		// 1.5 seconds of aim are not enough for a lock, but 2.1 seconds in all are.
		Track(duck, 1.5f);
		Assert.False(gun.IsLocked);
		Track(duck, 0.6f);
		Assert.True(gun.IsLocked);

		// The special shot slows time almost to a stop and switches to the special camera while
		// the bullet flies.
		Play.Click("SpecialFireButton");
		Host.Wait(0.6f);
		Assert.True(Time.timeScale < 0.01f);
		Assert.True(gun.specialCam.activeSelf);
		Host.Wait(5f);
		// When the bullet reaches the duck, it dies, normal speed returns and the special camera
		// turns off.
		Assert.False(duck.IsAlive);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(gun.specialCam.activeSelf);

		// Without a lock, the special button changes neither the time scale nor the camera.
		Play.Hunt("WaveMode", 0);
		Play.Click("SpecialFireButton");
		Host.Wait(1f);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Play.Gun.specialCam.activeSelf);
	}

	[Fact]
	public void AShotTiltsTheViewByTheGunsJerkPitch()
	{
		Player player = Play.Hunt("WaveMode", 0);
		Vector3 ahead = player.transform.forward;
		// One frame after the shot, the view has pitched up by exactly the gun's jerk pitch, and
		// two seconds later it is level again.
		Play.Key(KeyCode.F);
		Engine.RunFrame(Host.Frame);
		Assert.Equal(Play.Gun.jerkPitch, Angle(ahead, player.transform.forward), 1);
		Assert.True(player.transform.forward.y > ahead.y);
		Host.Wait(2f);
		Assert.Equal(0f, Angle(ahead, player.transform.forward), 1);
	}

	[Fact]
	public void PauseHoldsTheHuntAndRestartOrMenuBankTheRunCoins()
	{
		Player player = Play.Hunt("WaveMode", 0);
		Nearest().Die();
		Play.Click("PauseButton");
		Assert.Equal("PausedPanel", Play.Screen);
		// Pausing makes each living duck kinematic, so the physics step no longer moves it, and
		// the clock stops as well.
		Assert.All(Living(), duck => Assert.True(duck.GetComponent<Rigidbody>().isKinematic));
		string clock = player.timeText.text;
		Vector3 at = Living()[0].transform.position;
		Host.Wait(2f);
		Assert.Equal(clock, player.timeText.text);
		Assert.Equal(at, Living()[0].transform.position);
		Play.Click("ResumeButton");
		Assert.True(ScreenManager.Started);
		// Resuming makes the ducks dynamic again and restarts the clock.
		Assert.All(Living(), duck => Assert.False(duck.GetComponent<Rigidbody>().isKinematic));
		Host.Wait(1f);
		Assert.NotEqual(clock, player.timeText.text);

		Play.Click("PauseButton");
		Play.Click("RestartButton");
		// With no energy, the restart only shows a popup and the player survives.
		Assert.True(Shown("NoMoreEnergyPopup"));
		Assert.True(player != null);
		PlayerPrefs.SetInt("Energy", 1);
		Play.Click("RestartButton");
		// The comparison uses the engine's overloaded equality, so a destroyed player counts as
		// null; the restart banks the one kill's 10 coins.
		Assert.True(player == null);
		Assert.Equal(10, Play.Coins);

		Host.Wait(1f);
		Nearest().Die();
		Play.Click("PauseButton");
		Play.Click("MenuButton");
		Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
		// The menu button banks the second kill, making 20.
		Assert.Equal(20, Play.Coins);
	}

	[Fact]
	public void DucksLoopFallAndPassThroughEachOtherAndBulletsMarkTheGround()
	{
		Player player = Play.Hunt("WaveMode", 0);
		// A miss on the ground leaves a ground effect, and one on the water at height 0.5 leaves a
		// water effect.
		Shoot(new Vector3(0f, 0f, -24f));
		Assert.NotNull(Play.Find("GroundHitEffect(Clone)"));
		Shoot(new Vector3(0f, 0.5f, -8f));
		Assert.NotNull(Play.Find("WaterHitEffect(Clone)"));

		Duck[] ducks = Living();
		// Two ducks one unit apart both become triggers the next frame so they pass through each
		// other, and 0.7 seconds later they are solid again.
		ducks[1].transform.position = ducks[0].transform.position + Vector3.right;
		Engine.RunFrame(Host.Frame);
		Assert.True(ducks[0].GetComponent<SphereCollider>().isTrigger);
		Assert.True(ducks[1].GetComponent<SphereCollider>().isTrigger);
		Host.Wait(0.7f);
		Assert.False(ducks[0].GetComponent<SphereCollider>().isTrigger);

		// A dead duck falls into the water within 2 seconds and is switched off 3 seconds later.
		ducks[0].Die();
		Host.Wait(2f);
		Assert.NotNull(Play.Find("FallenWaterEffect(Clone)"));
		Host.Wait(3f);
		Assert.False(ducks[0].gameObject.activeSelf);

		// Moving the second duck onto this ground point makes it fall there at once and count as
		// the second kill; 5.1 seconds later it is active again.
		ducks[1].transform.position = new Vector3(25f, 0.5f, 0f);
		Engine.RunFrame(Host.Frame);
		Assert.NotNull(Play.Find("FallenGroundEffect(Clone)"));
		Assert.False(ducks[1].gameObject.activeSelf);
		Assert.Equal(2, Variable.Killed);
		Host.Wait(5.1f);
		Assert.True(ducks[1].gameObject.activeSelf);

		// a living duck flies on past the crow; a lap of the loop takes about 22 seconds
		Play.Find("Crow").transform.position = ducks[2].transform.position;
		int arrivals = 0;
		bool near = false;
		// An arrival is counted only when the duck first comes within 2 units of its first route
		// point, so hovering near it for several frames still counts once; two arrivals in 50
		// seconds show that it loops.
		for (float t = 0f; t < 50f; t += Host.Frame)
		{
			Engine.RunFrame(Host.Frame);
			bool now = Vector3.Distance(ducks[2].transform.position, ducks[2].routes[0].transform.position) < 2f;
			arrivals += now && !near ? 1 : 0;
			near = now;
		}
		Assert.True(arrivals >= 2);
	}

	[Fact]
	public void TheLastStageGoesOnWhenItsTargetIsReached()
	{
		// Stage 26 is the last one: reaching its target keeps StateIndex at 26, and play goes on.
		Play.Hunt("InfinityMode", 26);
		Variable.Target = 1;
		Living()[0].Die();
		Host.Wait(5.2f);
		Assert.Equal(26, PlayerPrefs.GetInt("StateIndex"));
		Assert.True(ScreenManager.Started);
	}

	[Fact]
	public void ADuckPaysOnceAndASmallBagFillsPartOfTheChamber()
	{
		Player player = Play.Hunt("WaveMode", 0);
		Duck duck = Nearest();
		Aim(duck.transform.position);
		Play.Key(KeyCode.F);
		// A shot, direct damage and a kill on the same duck still count and pay only once.
		duck.FncApplyDamage();
		Host.Wait(0.5f);
		duck.Die();
		Assert.Equal(1, Variable.Killed);
		Assert.Equal(10, PlayerPrefs.GetInt("CURRENT_COINS_KEY"));
		Assert.Equal(5, PlayerPrefs.GetInt("CURRENT_SCORE_KEY"));

		// After the first shot the chamber holds 1 round; firing it and reloading from a bag of 1
		// leaves 1 chambered and 0 in the bag.
		Play.Gun.bag = 1;
		Fire(1);
		Host.Wait(2f);
		Assert.Equal("1 / 0", player.bulletText.text);
		Assert.Equal(0, PlayerPrefs.GetInt("Bag"));
	}

	[Fact]
	public void ZoomInAndOutStopAtTheEndsOfTheScope()
	{
		Play.Hunt("WaveMode", 0);
		Play.Click("ZoomButton");
		// Three steps in from index 1 stop at 3, and four steps out stop at 0.
		for (int i = 0; i < 3; i++)
		{
			Play.Click("ZoomInButton");
		}
		Assert.Equal(3, Play.Gun.ZoomIndex);
		for (int i = 0; i < 4; i++)
		{
			Play.Click("ZoomOutButton");
		}
		Assert.Equal(0, Play.Gun.ZoomIndex);
		// Slider values outside the range clamp to the ends: 7 gives 3 and -1 gives 0.
		Host.Run("slide ZoomSlider 7");
		Assert.Equal(3, Play.Gun.ZoomIndex);
		Host.Run("slide ZoomSlider -1");
		Assert.Equal(0, Play.Gun.ZoomIndex);
	}

	/// <summary>Kills every living duck, then waits out the 5 seconds before the outcome.</summary>
	static void KillAll()
	{
		foreach (Duck duck in Living())
		{
			duck.Die();
		}
		Host.Wait(5.2f);
	}

	static Duck[] Living()
	{
		// Ducks are found by their tag, and dead ones are filtered out by IsAlive.
		return GameObject.FindGameObjectsWithTag("Duck").Select(d => d.GetComponent<Duck>()).Where(d => d.IsAlive).ToArray();
	}

	static Duck Nearest()
	{
		Vector3 eye = Camera.main.transform.position;
		// First throws when no duck is alive, so callers need at least one living duck.
		return Living().OrderBy(d => Vector3.Distance(d.transform.position, eye)).First();
	}

	/// <summary>Turns the view toward the point; the next frame shows it.</summary>
	static void Aim(Vector3 point)
	{
		FPSController view = GameObject.FindWithTag("Player").GetComponent<FPSController>();
		for (int i = 0; i < 2; i++)
		{
			// The FPSController's stored originalRotation is set along with the live rotation.
			view.originalRotation = Quaternion.LookRotation(point - Camera.main.transform.position);
			view.transform.rotation = view.originalRotation;
		}
	}

	/// <summary>Fires with F at the point and waits until the recoil has settled.</summary>
	static void Shoot(Vector3 point)
	{
		Aim(point);
		Play.Key(KeyCode.F);
		Host.Wait(1.5f);
	}

	/// <summary>Fires straight ahead, each time waiting until the gun can fire again.</summary>
	static void Fire(int shots)
	{
		for (int i = 0; i < shots; i++)
		{
			Play.Key(KeyCode.F);
			Host.Wait(0.5f);
		}
	}

	/// <summary>Keeps the crosshair on the duck for the given seconds.</summary>
	static void Track(Duck duck, float seconds)
	{
		for (float t = 0f; t < seconds; t += Host.Frame)
		{
			Aim(duck.transform.position);
			Engine.RunFrame(Host.Frame);
		}
	}

	static bool Shown(string name)
	{
		// Only the panel's own active flag is read, not whether its parents are active.
		return ScreenManager.GetChild("Canvas", name).activeSelf;
	}

	static float Angle(Vector3 a, Vector3 b)
	{
		// The clamp keeps Acos inside its domain when rounding pushes the dot product of two unit
		// vectors just past 1 or -1, which would otherwise give NaN; for example, two equal
		// vectors give 0 degrees.
		return (float)(Math.Acos(Math.Clamp(Vector3.Dot(a.normalized, b.normalized), -1f, 1f)) * 180 / Math.PI);
	}
}
