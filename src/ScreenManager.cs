using UnityEngine;

/// <summary>
/// One per scene. Panels and popups are the direct children of the Canvas; Started is set while a
/// hunt is being played.
/// </summary>
public class ScreenManager : MonoBehaviour
{
	public static ScreenManager Instance;
	public static bool Started;
	public string CurrentScreen;

	void Awake ()
	{
		Instance = this;
	}

	public static void GamePlay ()
	{
		Started = true;
	}

	public static void Menu ()
	{
		Started = false;
	}

	/// <summary>
	/// parent is "Canvas" or a panel directly under it; inactive children are found too.
	/// </summary>
	public static GameObject GetChild (string parent, string child)
	{
		Transform canvas = GameObject.Find("Canvas").transform;
		Transform panel = parent == "Canvas" ? canvas : canvas.Find(parent);
		return panel.Find(child).gameObject;
	}

	/// <summary>
	/// Shows child, hides its siblings and records child as the current screen.
	/// </summary>
	public static GameObject SetActive (string parent, string child)
	{
		GameObject shown = GetChild(parent, child);
		Transform panel = shown.transform.parent;
		for (int i = 0; i < panel.childCount; i++)
		{
			panel.GetChild(i).gameObject.SetActive(panel.GetChild(i) == shown.transform);
		}
		Instance.CurrentScreen = child;
		return shown;
	}
}
