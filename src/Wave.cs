using UnityEngine;

/// <summary>
/// One wave of ducks: each child is a duck.
/// </summary>
public class Wave : MonoBehaviour
{
	public void Reset ()
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			transform.GetChild(i).gameObject.SetActive(true);
		}
	}
}
