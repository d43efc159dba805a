using UnityEngine;

// Game Center on iOS: shows the leaderboard, signing the local user in first when needed.
public class GameCenterIOS : MonoBehaviour {

	public static GameCenterIOS instance = null;

	void Awake() {
		if (instance)
			Destroy(gameObject);
		else
			instance = this;
		DontDestroyOnLoad(gameObject);
	}

	public void ShowLeaderboard() {
		if (Social.localUser.authenticated) {
			Social.ShowLeaderboardUI();
			return;
		}
		Social.localUser.Authenticate(success => {
			if (success) Social.ShowLeaderboardUI();
			else Debug.Log("GameCenter sign-in failed");
		});
	}
}
