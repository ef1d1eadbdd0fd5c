using UnityEngine;

/// <summary>
/// Shows a message or notice and, while enabled, hides it again after delay game seconds.
/// </summary>
public class Deactivator : MonoBehaviour
{
	public float delay = 2f;
	float timer;

	public void Activate ()
	{
		timer = 0f;
		gameObject.SetActive(true);
	}

	void Update ()
	{
		timer += Time.deltaTime;
		if (timer >= delay)
		{
			timer = 0f;
			gameObject.SetActive(false);
		}
	}
}
