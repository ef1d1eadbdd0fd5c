using UnityEngine;

/// <summary>
/// A crow that must not be shot: each bullet that hits it counts one warning.
/// </summary>
public class ActivityCrow : MonoBehaviour
{
	public static int WarningCounter;

	void OnCollisionEnter (Collision surface)
	{
		if (surface.collider.tag == "Bullet")
		{
			WarningCounter += 1;
		}
	}
}
