using UnityEngine;

// The game's state for this session, and its saved progress: each saved value under its own PlayerPrefs key.
public static class DataPreferance {

	public enum GameState { None, Running, Pause, GameOver }
	public static GameState currentGameState = GameState.None;
	public static bool isLoadingAnything = false;
	// True until the first run's leniency ends (ManagerPlayerBusket)
	public static bool eachFirstRun = true;

	// Game mode 1 to 4 (GamePlay1 to GamePlay4); not saved, as the game always opens on GamePlay1
	static int gameModeID = 1;
	public static int getGameModeID() { return gameModeID; }
	public static void setGameModeIDDirect(int id) { gameModeID = id; }
	public static void setGameModeIDToNext() { gameModeID = gameModeID % 4 + 1; }

	// Best score of each mode; only a higher score replaces it
	public static int getBestScore(int gameModeId) { return PlayerPrefs.GetInt("best_score_" + gameModeId, 0); }
	public static void setBestScore(int gameModeId, int score) {
		if (score > getBestScore(gameModeId)) PlayerPrefs.SetInt("best_score_" + gameModeId, score);
	}

	// Coins
	public static int getAvailableTotalCoin() { return PlayerPrefs.GetInt("total_coin", 0); }
	public static void addToAvailableCoin(int amount) { PlayerPrefs.SetInt("total_coin", getAvailableTotalCoin() + amount); }
	public static void subtractFromAvailableCoin(int amount) { addToAvailableCoin(-amount); }

	// Knives: unlocked ones and the selected one
	public static bool getIsCrtrUnlocked(int id) { return PlayerPrefs.GetInt("crtr_unlocked_" + id, 0) == 1; }
	public static void setIsCrtrUnlocked(int id, bool value) { PlayerPrefs.SetInt("crtr_unlocked_" + id, value ? 1 : 0); }
	public static int getSelectedCrtrId() { return PlayerPrefs.GetInt("crtr_selected", 0); }
	public static void setSelectedCrtrId(int id) { PlayerPrefs.SetInt("crtr_selected", id); }

	// Sound settings, both on by default
	public static bool isSFXEnable() { return PlayerPrefs.GetInt("sfx_enable", 1) == 1; }
	public static void isSFXEnable(bool value) { PlayerPrefs.SetInt("sfx_enable", value ? 1 : 0); }
	public static bool isBGMusicEnable() { return PlayerPrefs.GetInt("bg_music_enable", 1) == 1; }
	public static void isBGMusicEnable(bool value) { PlayerPrefs.SetInt("bg_music_enable", value ? 1 : 0); }

	// Counts
	public static int getNumOfTimesGamePlayed() { return PlayerPrefs.GetInt("num_game_played", 0); }
	public static void addToNumOfTimesGamePlayed(int n) { PlayerPrefs.SetInt("num_game_played", getNumOfTimesGamePlayed() + n); }
	public static int NumOfTimesRateUsDialogShown() { return PlayerPrefs.GetInt("num_rate_us_shown", 0); }
	public static void AddNumOfTimesRateUsDialogShown(int n) { PlayerPrefs.SetInt("num_rate_us_shown", NumOfTimesRateUsDialogShown() + n); }

	// The last run's score
	public static void setToLastScoreDNA(int score) { PlayerPrefs.SetInt("last_score", score); }

	// Seconds between letter pickups in the runner
	public static int getNextAlphabetSpwanTime() { return PlayerPrefs.GetInt("next_alphabet_spawn_time", 10); }
}
