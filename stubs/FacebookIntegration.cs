// Stand-in for the Facebook plug-in: it only opens the game's page address.
using UnityEngine;

public class FacebookIntegration : MonoBehaviour
{
	public static FacebookIntegration Instance;
	public string pageUrl = "https://www.facebook.com/";

	void Awake()
	{
		Instance = this;
	}

	public void OpenFacebook()
	{
		Application.OpenURL(pageUrl);
	}
}
