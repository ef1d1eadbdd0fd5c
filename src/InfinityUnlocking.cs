using UnityEngine;

public class InfinityUnlocking : MonoBehaviour
{
	public GameObject[] buttons;

	/// <summary>
	/// Switches off the Animator of the child Name of every state button.
	/// </summary>
	public void DisableAllAnimators ()
	{
		for (int i = 0; i < buttons.Length; i++)
		{
			buttons[i].transform.Find("Name").GetComponent<Animator>().enabled = false;
		}
	}
}
