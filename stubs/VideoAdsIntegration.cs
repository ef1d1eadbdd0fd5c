// Stand-in for the rewarded video ad plug-in: no ad network here. A video is always ready and is
// played to its end at once; a rewarded one adds its amount to the saved coins.
using UnityEngine;

public class VideoAdsIntegration : MonoBehaviour
{
	public static VideoAdsIntegration Instance;

	public bool IsReady
	{
		get { return true; }
	}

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

	public void ShowRewardedVideo(int amount)
	{
		PlayerPrefs.SetInt("TOTAL_COIN_KEY", PlayerPrefs.GetInt("TOTAL_COIN_KEY") + amount);
		PlayerPrefs.Save();
		Debug.Log("Video ads stand-in: rewarded video watched, " + amount + " coins");
	}

	public void ShowVideo()
	{
		Debug.Log("Video ads stand-in: video watched");
	}
}
