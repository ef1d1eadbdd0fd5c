using UnityEngine;

/// <summary>
/// Shows this object, then after delay runs the TransitionManager method named in method
/// ("Loading" in the menu, "QuickLoading" in play), which starts the hunt. A Move that names no
/// method only shows its object, as the current screen that goes back to the one it came from.
/// </summary>
public class Move : MonoBehaviour
{
	public TransitionManager transitionManager;
	public string method;
	public float delay = 1f;

	public void Activate ()
	{
		if (string.IsNullOrEmpty(method))
		{
			string previous = ScreenManager.Instance.CurrentScreen;
			ScreenManager.SetActive("Canvas", name).GetComponent<Escape>().goBackPanel = previous;
			return;
		}
		gameObject.SetActive(true);
		transitionManager.Invoke(method, delay);
	}
}
