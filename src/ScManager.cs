using UnityEngine;

/// <summary>
/// One per hunting scene; a wave gets TimePerEnemy seconds for each duck.
/// </summary>
public class ScManager : MonoBehaviour
{
	public static ScManager Instance;
	public float TimePerEnemy = 20f;

	void Awake ()
	{
		Instance = this;
	}
}
