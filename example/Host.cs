using System;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// The engine's part for a session: runs frames, feeds typed commands as input and tells what the
/// screen would show.
/// </summary>
public static class Host
{
	public const float Frame = 1f / 30f;

	public static void Start ()
	{
		Scenes.Register();
		SceneManager.LoadScene("MainMenu");
		Engine.RunFrame(Frame);
	}

	public static void Wait (float seconds)
	{
		for (float t = 0f; t < seconds - Frame / 2; t += Frame)
		{
			Engine.RunFrame(Frame);
		}
	}

	/// <summary>Clicks the active button of that name, then runs frames until its press transition has ended.</summary>
	public static string Click (string name)
	{
		GameObject go = GameObject.Find(name);
		Button button = go ? go.GetComponent<Button>() : null;
		if (!button)
		{
			return "no active button " + name;
		}
		if (!button.interactable)
		{
			return name + " is not interactable";
		}
		button.onClick.Invoke();
		for (int i = 0; TransitionManager.ButtonPressed && i < 300; i++)
		{
			Engine.RunFrame(Frame);
		}
		Engine.RunFrame(Frame);
		return null;
	}

	/// <summary>Carries out one command line; returns why it could not, or null.</summary>
	public static string Run (string line)
	{
		string[] words = line.Trim().Split(' ');
		string rest = line.Trim().Substring(words[0].Length).Trim();
		float x, y;
		switch (words[0])
		{
			case "click":
				return Click(rest);
			case "key":
				KeyCode key;
				if (!Enum.TryParse(rest, out key))
				{
					return "unknown key " + rest;
				}
				Input.PressKey(key);
				Engine.RunFrame(Frame);
				return null;
			case "look":
				if (words.Length != 3 || !Number(words[1], out x) || !Number(words[2], out y))
				{
					return "look takes X and Y";
				}
				Input.SetAxis("Mouse X", x);
				Input.SetAxis("Mouse Y", y);
				Engine.RunFrame(Frame);
				return null;
			case "slide":
				GameObject go = GameObject.Find(rest.Substring(0, Math.Max(0, rest.LastIndexOf(' '))));
				Slider slider = go ? go.GetComponent<Slider>() : null;
				if (!slider || !Number(words[words.Length - 1], out x))
				{
					return "no active slider in " + rest;
				}
				slider.value = x;
				Engine.RunFrame(Frame);
				return null;
			case "wait":
				if (words.Length != 2 || !Number(words[1], out x))
				{
					return "wait takes seconds";
				}
				Wait(x);
				return null;
		}
		return "unknown command " + words[0];
	}

	static bool Number (string text, out float value)
	{
		return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
	}

	/// <summary>One line: scene, screen, saved coins and energy; in a hunt the HUD, the kills and
	/// each living duck's bearing from the crosshair in degrees (right, up).</summary>
	public static string Status ()
	{
		StringBuilder line = new StringBuilder();
		line.Append(SceneManager.GetActiveScene().name);
		line.Append(" | screen ").Append(ScreenManager.Instance ? ScreenManager.Instance.CurrentScreen : "-");
		line.Append(" | coins ").Append(PlayerPrefs.GetInt("TOTAL_COIN_KEY"));
		line.Append(" | energy ").Append(PlayerPrefs.GetInt("Energy"));
		GameObject playerObject = GameObject.FindWithTag("Player");
		if (playerObject)
		{
			Player player = playerObject.GetComponent<Player>();
			line.Append(" | ammo ").Append(player.bulletText.text);
			line.Append(" | time ").Append(player.timeText.text);
			line.Append(" | run coins ").Append(player.coinText.text);
			line.Append(" | score ").Append(player.scoreText.text);
			line.Append(" | killed ").Append(Variable.Killed).Append("/").Append(Variable.Target);
			line.Append(" | ducks");
			Transform eye = Camera.main.transform;
			foreach (GameObject duck in GameObject.FindGameObjectsWithTag("Duck"))
			{
				if (duck.GetComponent<Duck>().IsAlive)
				{
					Vector3 d = Quaternion.Inverse(eye.rotation) * (duck.transform.position - eye.position);
					double right = Math.Atan2(d.x, d.z) * 180 / Math.PI;
					double up = Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z)) * 180 / Math.PI;
					line.Append(string.Format(CultureInfo.InvariantCulture, " ({0:0.0}, {1:0.0})", right, up));
				}
			}
		}
		return line.ToString();
	}
}
