using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Endless mode: while a hunt is played and no group is in the scene, puts a new group of ducks at
/// one of the two routes, waiting for the whistle.
/// </summary>
public class DuckManager : MonoBehaviour
{
	public GameObject[] routes;
	public GameObject lake;
	public GameObject groupPrefab;
	GameObject current;

	void Update ()
	{
		// A shot duck leaves its group, so a group without children has no ducks left.
		if (current && current.transform.childCount == 0)
		{
			Destroy(current);
		}
		else if (ScreenManager.Started && !GameObject.FindWithTag("Group"))
		{
			GameObject start = routes[Random.Range(0, routes.Length)];
			current = Instantiate(groupPrefab, start.transform.position, start.transform.rotation);
			Duck[] ducks = current.GetComponentsInChildren<Duck>();
			for (int i = 0; i < ducks.Length; i++)
			{
				ducks[i].routes = new GameObject[] { start, lake };
				ducks[i].Freeze();
			}
			ScreenManager.GetChild("HudPanel", "WhistleButton").GetComponent<Button>().interactable = true;
		}
	}

	public void Reset ()
	{
		if (current)
		{
			Destroy(current);
		}
		current = null;
	}
}
