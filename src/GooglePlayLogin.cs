using UnityEngine;

/// <summary>
/// Signs in to the Google Play Games service and reports the best score to its leaderboard.
/// </summary>
public class GooglePlayLogin : MonoBehaviour {

	public static string LEADERBOARD_ID = "YOUR_LEADERBOARD_ID";

	void Start () {
		Social.localUser.Authenticate((bool success) => {
			Debug.Log("Login : " + success);
		});
	}

	public void ReportScore(int score) {
		Social.ReportScore(score, LEADERBOARD_ID, (bool success) => {
			Debug.Log("ReportScore : " + success);
		});
	}

	public void ShowLeaderboardUI() {
		Social.ShowLeaderboardUI();
	}
}
