using UnityEngine;

/// <summary>
/// Shows each map button's lock overlay while that map is locked.
/// </summary>
public class ModeUnlocking : MonoBehaviour
{
	public GameObject lakeLock;
	public GameObject jungleLock;

	public void Reset ()
	{
		lakeLock.SetActive(PlayerPrefs.GetInt("Map1Unlocked") != 1);
		jungleLock.SetActive(PlayerPrefs.GetInt("Map2Unlocked") != 1);
	}
}
