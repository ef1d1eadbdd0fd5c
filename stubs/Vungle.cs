// Stand-in for the Vungle video ad SDK: no ad network here. After init an ad is always available,
// and playing one raises the started event, then the finished event as for a video watched to its end,
// or closed before it when a test has set closeNext.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AdFinishedEventArgs : EventArgs
{
	public bool IsCompletedView;
}

public static class Vungle
{
	public static event Action onAdStartedEvent;
	public static event Action<AdFinishedEventArgs> onAdFinishedEvent;
	public static event Action<bool> adPlayableEvent;
	public static event Action<string> onLogEvent;

	static bool available;
	public static bool closeNext;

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
		bool completed = !closeNext;
		closeNext = false;
		Debug.Log(completed ? "Vungle stand-in: video ad played to its end" : "Vungle stand-in: video ad closed before its end");
		if (onAdStartedEvent != null)
			onAdStartedEvent();
		if (onAdFinishedEvent != null)
			onAdFinishedEvent(new AdFinishedEventArgs { IsCompletedView = completed });
	}
}
