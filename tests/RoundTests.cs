// The basket round as the player meets it: splash, home, taps and baskets, game over, tutorial, revive, camera.
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using State = DataPreferance.GameState;

public class RoundTests
{
    static string Text(string name) => Play.Get<Text>(name).text;

    static void StartRound()
    {
        Play.Click("btnPlay");
        // The 1.5 s wait lets the round reach Running before any input or assertion.
        StandIn.Run(1.5f);
    }

    // A basket: the ball enters the hoop's success trigger.
    static void Basket()
    {
        StandIn.Trigger(Play.Find("Player"), Play.Get<Collider2D>("Success"));
        // Waiting 1.5 s after the trigger lets the score update and the hoop's move to the other
        // side finish.
        StandIn.Run(1.5f);
    }

    // A basket, then the energy runs out.
    static void LoseRound()
    {
        Basket();
        // Ten seconds without a further basket runs past the energy's span, as the 9 s wait in
        // BasketRoundJumpsScoresCollectsAndTimesOut also shows.
        StandIn.Run(10);
    }

    [Fact]
    public void SplashCountsThenHomeShowsPlay()
    {
        Play.Fresh();
        SceneManager.LoadScene(0);
        // The first frame loads the scene, so the splash text can only be looked up after it.
        StandIn.Frame();
        Text splash = Play.Get<Text>("splashText");
        StandIn.Frame();
        // Two frames after loading, the splash reads 4%. By five seconds it reads 100% and has
        // swapped the Splash scene for GameUI and GamePlay1.
        Assert.Equal("4%", splash.text);
        StandIn.Run(5);
        Assert.Equal("100%", splash.text);
        Assert.False(SceneManager.GetSceneByName("Splash").isLoaded);
        Assert.True(SceneManager.GetSceneByName("GameUI").isLoaded);
        Assert.True(SceneManager.GetSceneByName("GamePlay1").isLoaded);
        Assert.True(Play.Active("btnPlay"));
        // Home shows the play button but not the menu opener.
        Assert.False(Play.Active("btnOpenMenu"));
        // The whole load and scene swap must log no errors.
        Assert.Empty(StandIn.Errors);
    }

    [Fact]
    public void HomeBackKeyAsksToExitAndPlayStartsARound()
    {
        Play.Boot();
        // On the home screen, Escape opens the exit panel. Choosing to stay closes it and leaves
        // the play button in place.
        StandIn.Key(KeyCode.Escape);
        StandIn.Run(0.5f);
        Assert.True(Play.Active("panelExitMenu"));
        Play.Click("btnStay");
        StandIn.Run(0.5f);
        Assert.False(Play.Active("panelExitMenu"));
        Assert.True(Play.Active("btnPlay"));

        StartRound();
        Assert.Equal(State.Running, DataPreferance.currentGameState);
        // Starting a round hides every home control and fills the energy bar, checked to two
        // decimals.
        Assert.False(Play.Active("btnPlay") || Play.Active("gameNamePanel") || Play.Active("btnHome_Settings"));
        Assert.Equal(1, Play.Get<Image>("fillEnergyBar").fillAmount, 2);
    }

    [Fact]
    public void BasketRoundJumpsScoresCollectsAndTimesOut()
    {
        Play.Boot();
        StartRound();
        // The hoop's side is recorded before the tap, because each basket moves the hoop across.
        int side = System.Math.Sign(SpawnObjectL1.currentHopPosition.x);
        Play.Tap(540, 400);
        Vector2 v = Play.Get<Rigidbody2D>("Player").velocity;
        Assert.Equal(side, System.Math.Sign(v.x));
        // A tap sends the ball upward and toward the hoop's side, and the ball is already on that
        // side.
        Assert.True(v.y > 0 && System.Math.Sign(Play.Find("Player").transform.position.x) == side);

        Basket();
        Assert.Equal("1", Text("text_current_score"));
        // After a basket, the score reads 1 and the hoop stands on the mirrored side.
        Assert.Equal(-side, System.Math.Sign(SpawnObjectL1.currentHopPosition.x));
        StandIn.Run(3);
        // Three seconds without scoring drain the bar below 0.6, and the next basket lifts it
        // above 0.75.
        Assert.True(Play.Get<Image>("fillEnergyBar").fillAmount < 0.6f);
        Basket();
        Assert.True(Play.Get<Image>("fillEnergyBar").fillAmount > 0.75f);

        int coins = DataPreferance.getAvailableTotalCoin();
        // Touching a coin adds exactly one coin to the saved total within two seconds.
        StandIn.Trigger(Play.Find("Player"), Play.Get<Collider2D>("Coin"));
        StandIn.Run(2);
        Assert.Equal(coins + 1, DataPreferance.getAvailableTotalCoin());

        // Nine more seconds without a basket end the round and show the game-over panel.
        StandIn.Run(9);
        Assert.Equal(State.GameOver, DataPreferance.currentGameState);
        Assert.True(Play.Active("panelGameOver"));
    }

    [Fact]
    public void GameOverWinsGiftReportsBestThenFailsReplaysAndGoesHome()
    {
        Play.Fresh();
        // Listing the Play Games package as installed makes the round's score reports show up in
        // the log.
        StandIn.InstalledPackages.Add("com.google.android.play.games");
        SceneManager.LoadScene(0);
        StandIn.Run(5);
        StartRound();
        // Basket plus the basket inside LoseRound make a score of 2. With fresh saved data, that
        // result reads WIN.
        Basket();
        LoseRound();
        Assert.Equal("WIN", Text("GameOverText"));
        Assert.True(Play.Logged("playgames: score 2 reported to YOUR_LEADERBOARD_ID"));
        // No interstitial appears at the first game over until the test grants permission at 175.
        Assert.False(Play.Logged("ads: interstitial shown"));
        int coins = DataPreferance.getAvailableTotalCoin();
        Play.Click("btnGOverGiftBox");
        StandIn.Run(5);
        // The gift box pays 50 coins within five seconds.
        Assert.Equal(coins + 50, DataPreferance.getAvailableTotalCoin());

        Ads0Manager.isInterstitialPermited = true;
        // This round scores 1, below the saved best of 2, so it reads FAILED, and the permission
        // granted above lets the interstitial show.
        LoseRound();
        Assert.Equal("FAILED", Text("GameOverText"));
        Assert.False(Play.Logged("playgames: score 1 reported to YOUR_LEADERBOARD_ID (best 2)"));
        Assert.True(Play.Logged("ads: interstitial shown"));
        GameObject ball = Play.Find("Player");
        Play.Click("btnGOverReplay");
        StandIn.Run(1);
        // Replay builds a new Player object rather than reusing the old ball.
        Assert.NotSame(ball, Play.Find("Player"));
        Assert.False(Play.Active("panelGameOver"));
        Assert.Equal(State.Running, DataPreferance.currentGameState);

        LoseRound();
        Play.Click("btnGOverHome");
        StandIn.Run(1);
        // Going home from game over hides the panel and sets the state back to None.
        Assert.True(Play.Active("btnPlay") && !Play.Active("panelGameOver"));
        Assert.Equal(State.None, DataPreferance.currentGameState);
    }

    [Fact]
    public void LongSwipePausesForTheTapTutorialAndOkResumes()
    {
        Play.Boot();
        StartRound();
        // A swipe from y 300 to 900 pauses the round and opens the tap tutorial. OK closes it and
        // resumes Running.
        Play.Swipe(540, 300, 540, 900);
        StandIn.Run(0.5f);
        Assert.True(Play.Active("panelDoTap"));
        Assert.Equal(State.Pause, DataPreferance.currentGameState);
        Play.Click("btnDoTapOK");
        StandIn.Run(0.5f);
        Assert.False(Play.Active("panelDoTap"));
        Assert.Equal(State.Running, DataPreferance.currentGameState);
    }

    [Fact]
    public void ReviveClearsCollidersAheadAndGoesHomeKeepingTheScore()
    {
        Play.Boot();
        StartRound();
        Basket();
        // Builds a flat collider at height y and depth z. Only the Player tag is ever passed in.
        GameObject Block(float y, float z, string tag = "Untagged")
        {
            var go = new GameObject("Block", typeof(Collider)) { tag = tag };
            go.transform.position = new Vector3(0, y, z);
            go.transform.localScale = new Vector3(1, 0.1f, 1);
            return go;
        }
        // After the revive, only low (y 0.4, z 5) and high (y 0.7, z 19) are gone. Still active
        // are gap at y 0.55, behind at z -3, far at z 21, and ball, which carries the Player tag.
        GameObject low = Block(0.4f, 5), high = Block(0.7f, 19), gap = Block(0.55f, 5), behind = Block(0.4f, -3),
            far = Block(0.4f, 21), ball = Block(0.4f, 2, "Player");

        // The rewarded revive returns to home with state None while the score text still reads 1.
        ManagerUI.instance.rewardedRevive();
        StandIn.Run(0.5f);
        Assert.False(low.activeSelf || high.activeSelf);
        Assert.True(gap.activeSelf && behind.activeSelf && far.activeSelf && ball.activeSelf);
        Assert.True(Play.Active("btnPlay"));
        Assert.Equal(State.None, DataPreferance.currentGameState);
        Assert.Equal("1", Text("text_current_score"));
    }

    [Fact]
    public void CameraFollowsOnXAndColoursReachTheirTargets()
    {
        Play.Boot();
        var cam = Play.Get<ManagerGameCam>("gameManger");
        Transform view = Camera.main.transform;
        cam.moveCameraToHere(new Vector3(2, 3, 4), 0.5f);
        StandIn.Run(1);
        // After the move, the camera has followed only x. It keeps y at 0 and z at -10 instead of
        // taking 3 and 4.
        Assert.Equal(new Vector3(2, 0, -10), view.position);

        Color blue = new Color(0, 0, 1, 1), green = new Color(0, 1, 0, 1), grey = new Color(0.5f, 0.5f, 0.5f, 1);
        cam.changeColorsOfBackground(Color.red, blue, 2);
        cam.changeColorOfForeground(green, 2);
        cam.changeGlowFog_1_color(grey, 2);
        cam.changeGlowFog_2_power(0.15f, 2);
        // After 0.15 s, the GlowFog_2 power has already risen to at least 0.15 and its object is
        // active.
        StandIn.Run(0.15f);
        Material Mat(string child) => view.Find(child).GetComponent<Renderer>().material;
        Assert.True(Mat("GlowFog_2").GetFloat("_Power") >= 0.15f && Play.Active("GlowFog_2"));
        // At 1.15 s the colours sit exactly at their targets, and the GlowFog_2 power has fallen
        // back to 0 with its object hidden.
        StandIn.Run(1);
        Assert.Equal(Color.red, Mat("Background").GetColor("_TopColor"));
        Assert.Equal(blue, Mat("Background").GetColor("_BottomColor"));
        Assert.Equal(green, Mat("Foreground").GetColor("_Color"));
        Assert.Equal(grey, Mat("GlowFog_1").GetColor("_Color"));
        Assert.Equal(0, Mat("GlowFog_2").GetFloat("_Power"));
        Assert.False(Play.Active("GlowFog_2"));
    }
}
