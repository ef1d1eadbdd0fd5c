// Stand-in for the Vungle video ad SDK: no ad network here. After init an ad is always available,
// and playing one raises the started event, then the finished event as for a video watched to its end.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AdFinishedEventArgs : EventArgs
{
}

public static class Vungle
{
	public static event Action onAdStartedEvent;
	public static event Action<AdFinishedEventArgs> onAdFinishedEvent;
	public static event Action<bool> adPlayableEvent;
	public static event Action<string> onLogEvent;

	static bool available;

	public static void init(string appId, string iosAppId, string windowsAppId)
	{
		available = true;
		if (onLogEvent != null)
			onLogEvent("Vungle stand-in: init " + appId);
		if (adPlayableEvent != null)
			adPlayableEvent(true);
	}

	public static bool isAdvertAvailable()
	{
		return available;
	}

	public static void playAdWithOptions(Dictionary<string, object> options)
	{
		Debug.Log("Vungle stand-in: video ad played to its end");
		if (onAdStartedEvent != null)
			onAdStartedEvent();
		if (onAdFinishedEvent != null)
			onAdFinishedEvent(new AdFinishedEventArgs());
	}
}
