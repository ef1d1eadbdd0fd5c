using UnityEngine;

/// <summary>
/// Back target of a panel or popup. The Escape key (the device's Back) goes back while this
/// component is enabled and its panel is active.
/// </summary>
public class Escape : MonoBehaviour
{
	public string goBackPanel;

	void Update ()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			GoBack();
		}
	}

	public void GoBack ()
	{
		ScreenManager.SetActive("Canvas", goBackPanel);
	}
}
