/*
 * Signs the player into Google Play Games and shows leaderboards through Unity's Social API, kept
 * alive across scenes as a single instance. Start activates the Play Games platform and signs in
 * automatically only on the first play or after an earlier successful sign-in, and only when the
 * Play Games app is installed and the device is online. A successful sign-in is saved in
 * PlayerPrefs and reports a score of 1.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;


public class GameCenterAndroid : MonoBehaviour
{
    public static GameCenterAndroid instance = null;

    void Awake()
    {
        if (instance)
            Destroy(gameObject);
        else
            instance = this;
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.
            Builder().Build();
        PlayGamesPlatform.InitializeInstance(config);

        PlayGamesPlatform.DebugLogEnabled = true;

        // Activate makes Play Games the Social platform, so Social.localUser and
        // Social.ReportScore go to it.
        PlayGamesPlatform.Activate();

        if (DataConstants.checkPackageAppIsPresent("com.google.android.play.games") == true
            && DataConstants.hasInternet() == true)
        {
            // sign for auto login to the game
            if (DataPreferance.getNumOfTimesGamePlayed() == 0 || hasLoggedSuccessEarlier() == true)
                SignIn();
        }
    }

    void SignIn()
    {
        //login to google play
        Social.localUser.Authenticate(success =>
        {
            if (success)
            {
                hasLoggedSuccessEarlier(true);

                AddScoreToLeaderBoard(1, "YOUR_LEADERBOARD_ID");
            }
        });
    }


    public void AddScoreToLeaderBoard(int score, string ledboardId)
    {
        Social.ReportScore(score, ledboardId, success =>
        {
            Debug.Log(success ? "Dev01---GameCenter authantication Success!" : "Dev01---GameCenter authantication Failed!");
        });
    }

    static string tempLBoardID = null;
    public void ShowLeaderboard(string ledBoardId)
    {
        // Stored so the callback can reopen the same leaderboard after signing in.
        tempLBoardID = ledBoardId;
        PlayGamesPlatform.Instance.ShowLeaderboardUI(ledBoardId, callBackOfShowLedboard);
    }

    void callBackOfShowLedboard(UIStatus status)
    {
        if (status == UIStatus.NotAuthorized)
        {
            Social.localUser.Authenticate(success =>
            {
                if (success && tempLBoardID != null)
                {
                    ManagerUIScore.instance.sendScoreToCloud(DataPreferance.getBestScore(DataPreferance.getGameModeID()));
                    PlayGamesPlatform.Instance.ShowLeaderboardUI(tempLBoardID);
                }
            });
        }
    }

    private void hasLoggedSuccessEarlier(bool theValue)
    {
        PlayerPrefs.SetInt("gpgs_success", theValue ? 1 : 0);
    }

    private bool hasLoggedSuccessEarlier()
    {
        // A missing key reads as 0, so a player who never signed in gets false.
        return PlayerPrefs.GetInt("gpgs_success") == 1;
    }
}
