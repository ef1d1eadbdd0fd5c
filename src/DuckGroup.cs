using UnityEngine;

public class DuckGroup : MonoBehaviour
{
	/// <summary>
	/// Sends the waiting ducks of this group flying.
	/// </summary>
	public void Whistle ()
	{
		Duck[] ducks = GetComponentsInChildren<Duck>();
		for (int i = 0; i < ducks.Length; i++)
		{
			ducks[i].UnFreeze();
		}
	}
}
