// Stand-in for the leaderboard sign-in service: no player can sign in here.
using UnityEngine;

public class LeaderboardIntegration : MonoBehaviour
{
	public static LeaderboardIntegration Instance;

	void Awake()
	{
		Instance = this;
	}

	public void ShowLeaderboard()
	{
		Debug.Log("Leaderboard stand-in: no player is signed in");
	}
}
