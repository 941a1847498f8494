/*
 * Sends game statistics to Google Play Games leaderboards through the SimpleGooglePlayGames
 * singleton, one method per board, and opens the default leaderboard screen.
 */
using UnityEngine;
using SimpleGPGS;

public class LeaderBoard : MonoBehaviour {

	/// <summary>
	/// The object persists across scene loads.
	/// </summary>
	private void Awake() 
	{
		DontDestroyOnLoad(gameObject);
		Initialize ();
	}

	private void Initialize()
	{

	}
	
	/// <summary>
	/// Each report rounds its float to the nearest integer before submitting, e.g. 1234.6 becomes
	/// 1235.
	/// </summary>
	public void reportScore (float pScore)
	{
		SimpleGooglePlayGames.instance.SubmitLeaderboardScore("LEADERBOARD_TOTAL_SCORE_ID", Mathf.RoundToInt(pScore));
	}
	
	public void reportMaxHighSpeedTime (float pScore)
	{
		SimpleGooglePlayGames.instance.SubmitLeaderboardScore("LEADERBOARD_HIGH_SPEED_ID", Mathf.RoundToInt(pScore));
	}
	
	public void reportDistance (float pScore)
	{
		SimpleGooglePlayGames.instance.SubmitLeaderboardScore("LEADERBOARD_DISTANCE_ID", Mathf.RoundToInt(pScore));
	}

	public void reportOppositeDistance (float pScore)
	{
		SimpleGooglePlayGames.instance.SubmitLeaderboardScore("LEADERBOARD_ONCOMING_DISTANCE_ID", Mathf.RoundToInt(pScore));
	}
	
	public void showLeaderBoard()
	{
		SimpleGooglePlayGames.instance.ShowLeaderboardDefaultUI();
	}
}
