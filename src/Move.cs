using UnityEngine;

/// <summary>
/// Starts the hunt: shows this object, then after delay runs the TransitionManager method named in
/// method ("Loading" in the menu, "QuickLoading" in play).
/// </summary>
public class Move : MonoBehaviour
{
	public TransitionManager transitionManager;
	public string method = "Loading";
	public float delay = 1f;

	public void Activate ()
	{
		gameObject.SetActive(true);
		transitionManager.Invoke(method, delay);
	}
}
