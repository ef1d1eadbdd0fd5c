// Stand-in for the banner and interstitial ad plug-in: no ad network here, nothing is shown; each
// call says in the log what it did.
using UnityEngine;

public class AdsIntegration : MonoBehaviour
{
	public static AdsIntegration Instance;
	bool interstitialLoaded;

	void Awake()
	{
		if (Instance)
		{
			Destroy(gameObject);
			return;
		}
		Instance = this;
		DontDestroyOnLoad(gameObject);
	}

	public void ShowBanner()
	{
		Debug.Log("Ads stand-in: banner shown");
	}

	public void HideBanner()
	{
		Debug.Log("Ads stand-in: banner hidden");
	}

	public void LoadInterstitial()
	{
		interstitialLoaded = true;
		Debug.Log("Ads stand-in: interstitial loaded");
	}

	public bool IsInterstitialLoaded()
	{
		return interstitialLoaded;
	}

	public void ShowInterstitial()
	{
		interstitialLoaded = false;
		Debug.Log("Ads stand-in: interstitial shown");
	}
}
