// Jobs 8-12: the knife shop, settings, gifts, sharing and the leaderboard, played from the home screen.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test boots afresh and checks both saved values and the labels on screen.
/// </summary>
public class MenuTests
{
    static int Coins => DataPreferance.getAvailableTotalCoin();
    static string Said => Play.Get<Text>("textInfoMsg").text;
    /// <summary>
    /// transform.Find also finds inactive children, so hidden parts such as a lock or a price can
    /// be checked, unlike with Play.Find.
    /// </summary>
    static GameObject Part(string button, string part) => Play.Find(button).transform.Find(part).gameObject;
    /// <summary>
    /// The price label that the shop button shows for a given knife.
    /// </summary>
    static string Price(int knife) => Part("BtnCharacter_" + knife, "crtrPrice").GetComponent<Text>().text;

    [Fact]
    public void KnifeShopSellsUnlocksAndPlaysTheChosenKnife()
    {
        Play.Boot();
        Play.Click("btnHome_CharacterSelection");
        StandIn.Frame();
        // The shop has 10 knife buttons, and knife 9 costs 2000.
        Assert.Equal(10, Play.Find("btnContainerPanel").transform.childCount);
        Assert.Equal("2000", Price(9));

        // Knife 3 starts locked at 300, and its action button offers BUY.
        Play.Click("BtnCharacter_3");
        Assert.Equal("300", Price(3));
        Assert.True(Part("BtnCharacter_3", "crtrPrice").activeSelf && Part("BtnCharacter_3", "imgLock").activeSelf);
        Assert.Equal("BUY", Play.Get<Text>("text_MultiTask").text);
        // With no coins, buying shows Low Coin and leaves the knife locked.
        Play.Click("btnPlayMultiTask");
        StandIn.Frame();
        Assert.Equal("Low Coin", Play.Get<Text>("textInfoTitle").text);
        Assert.False(DataPreferance.getIsCrtrUnlocked(3));

        // 350 coins minus the 300 price leaves 50, both saved and shown; the knife is unlocked, so
        // its price and lock are hidden and the button reads PLAY.
        DataPreferance.addToAvailableCoin(350);
        Play.Click("btnPlayMultiTask");
        Assert.True(DataPreferance.getIsCrtrUnlocked(3));
        Assert.Equal(50, Coins);
        Assert.Equal("50", Play.Get<Text>("textTotalCoin").text);
        Assert.Equal("PLAY", Play.Get<Text>("text_MultiTask").text);
        Assert.False(Part("BtnCharacter_3", "crtrPrice").activeSelf || Part("BtnCharacter_3", "imgLock").activeSelf);

        // Knives 1 and 2 are unlocked by a social action instead of coins: the message names the
        // action, and the go button opens the page and unlocks the knife at once.
        foreach ((int knife, string ask, string url) in new[] { (1, "Like", "https://facebook.com/drararex/"), (2, "Follow", "https://twitter.com/drararex") })
        {
            Play.Click("BtnCharacter_" + knife);
            StandIn.Frame();
            Assert.Equal(ask + " JetBox to Unlock", Play.Get<Text>("textSocialMsg").text);
            Play.Click("btnSocialLIkeGo");
            Assert.Equal("url: " + url, StandIn.Log.Last());
            Assert.True(DataPreferance.getIsCrtrUnlocked(knife));
        }

        // A knife past the last sprite still gets its mark and label.
        var shop = ManagerCrtrSelection.instance;
        // Keeping 9 sprites (indices 0 to 8) leaves knife 9, the tenth button, without an image.
        shop.crtrImages = shop.crtrImages.Take(9).ToArray();
        Play.Click("BtnCharacter_9");
        Assert.True(Part("BtnCharacter_9", "img_selection").activeSelf);
        Assert.Equal("BUY", Play.Get<Text>("text_MultiTask").text);

        // Knife 3 is now unlocked, so the action button plays: the choice is saved as 3, the shop
        // closes and the game is running 0.5 s later.
        Play.Click("BtnCharacter_3");
        Play.Click("btnPlayMultiTask");
        StandIn.Run(0.5f);
        Assert.Equal(3, DataPreferance.getSelectedCrtrId());
        Assert.False(Play.Active("panelCharacterSelection"));
        Assert.Equal(DataPreferance.GameState.Running, DataPreferance.currentGameState);
        Assert.Empty(StandIn.Errors);
    }

    // A horizontal drag on the home screen, as the settings panel's drag events report it.
    static void Drag(float dx)
    {
        // Moves the pointer by dx and runs a frame before the panel's drag handlers are called
        // directly, start before end; the 0.5 s run lets the slide finish.
        StandIn.Move(new Vector2(Input.mousePosition.x + dx, Input.mousePosition.y));
        StandIn.Frame();
        var settings = ManagerUI.instance.GetComponent<ManagerUISettings>();
        settings.StartDrag();
        settings.EndDrag();
        StandIn.Run(0.5f);
    }

    /// <summary>
    /// True when the button's inner image is enabled, which the settings test ties to the setting
    /// being off.
    /// </summary>
    static bool Off(string button) => Play.Find(button).transform.Find("img_inner").GetComponent<Image>().enabled;

    [Fact]
    public void SettingsSlideOpenSaveTheSoundOpenTheLinksAndSwapTheOverlays()
    {
        Play.Boot();
        var panel = (RectTransform)Play.Find("panelScrollRect").transform;
        // A 100 px drag to the right slides the panel to x 1280 and shows the settings menu.
        Drag(100);
        Assert.Equal(1280, panel.anchoredPosition.x);
        Assert.True(Play.Active("panelSettingsMenu"));

        var music = Play.Get<AudioSource>("sound_8_bg_music_1");
        Assert.True(music.isPlaying && !Off("btnBgMusic") && !Off("btnSFX"));
        // One press on each button turns off the music and effects everywhere they are read, in
        // the playing source, the saved settings and ManagerSound's flag; a second press restores
        // them all.
        Play.Click("btnBgMusic");
        Play.Click("btnSFX");
        Assert.False(music.isPlaying || DataPreferance.isBGMusicEnable() || DataPreferance.isSFXEnable() || ManagerSound.isGameSFXEnable);
        Assert.True(Off("btnBgMusic") && Off("btnSFX"));
        Play.Click("btnBgMusic");
        Play.Click("btnSFX");
        Assert.True(music.isPlaying && DataPreferance.isBGMusicEnable() && DataPreferance.isSFXEnable() && ManagerSound.isGameSFXEnable);
        Assert.False(Off("btnBgMusic") || Off("btnSFX"));

        Play.Click("btnFacebook");
        Play.Click("btnTwitter");
        Play.Click("btnMoreGames");
        // Before these packages are added, the buttons open the web pages; afterwards the same
        // buttons open the apps' own link schemes, and the log must hold all five links in this
        // order.
        StandIn.InstalledPackages.AddRange(new[] { "com.facebook.katana", "com.twitter.android" });
        Play.Click("btnFacebook");
        Play.Click("btnTwitter");
        Assert.Equal(new[]
        {
            "url: https://facebook.com/drararex/", "url: https://twitter.com/drararex",
            "url: https://play.google.com/store/apps/developer?id=YOUR_DEVELOPER_NAME",
            "url: fb://page/000000000000000", "url: twitter://user?user_id=000000000000000000",
        }, StandIn.Log.Where(l => l.StartsWith("url: ")));

        // Each press toggles the debug overlays: the first shows the FPS and performance checkers
        // and hides the ads checker, and the second reverses this.
        foreach (bool debug in new[] { true, false })
        {
            Play.Click("btnHiddenDebug");
            Assert.Equal(debug, Play.Active("FPSChecker"));
            Assert.Equal(debug, Play.Active("PerfChecker"));
            Assert.Equal(!debug, Play.Active("AdsChecker"));
        }

        // Dragging back 100 px returns the panel to 0 and hides the settings.
        Drag(-100);
        Assert.Equal(0, panel.anchoredPosition.x);
        Assert.False(Play.Active("panelSettingsMenu"));
        Assert.Empty(StandIn.Errors);
    }

    /// <summary>
    /// Saves now plus the given minutes as a DateTime.ToBinary string; Due(key, -1) makes a gift
    /// one minute overdue, and Due(key, 1) makes it due in one minute.
    /// </summary>
    static void Due(string key, double minutes) => PlayerPrefs.SetString(key, DateTime.Now.AddMinutes(minutes).ToBinary().ToString());

    [Fact]
    public void HourlyChestGrowsAndPaysAndTheDailyCalendarPaysItsDay()
    {
        Play.Boot();
        Play.Click("btnHome_gift");
        StandIn.Frame();
        // Right after boot the hourly gift is not due, so a message is shown instead of the panel.
        Assert.Equal("Not Ready, please try after a while", Said);
        Assert.False(Play.Active("panelGiftHourly"));

        Due("hourly_gift_time", -1);
        Play.Click("btnHome_gift");
        // The chest starts at 10 and each of the first three taps adds 5: 15, 20 and 25.
        Assert.Equal("10", Play.Get<Text>("textHourlyGift").text);
        for (int tap = 1; tap <= 3; tap++)
        {
            Play.Click("btnGiftGetHourly");
            StandIn.Run(0.3f);
            Assert.Equal((10 + 5 * tap).ToString(), Play.Get<Text>("textHourlyGift").text);
        }
        // No coins are credited 0.3 s after the fourth tap; once the fifth tap has had 3 s, the
        // grown 25 has been paid and the panel is closed.
        Play.Click("btnGiftGetHourly");
        StandIn.Run(0.3f);
        Assert.Equal(0, Coins);
        Play.Click("btnGiftGetHourly");
        StandIn.Run(3);
        Assert.Equal(25, Coins);
        Assert.False(Play.Active("panelGiftHourly"));
        // Collecting the hourly gift leaves the daily counter at 0 and sets no daily time.
        Assert.Equal(0, PlayerPrefs.GetInt("daily_gift_collected"));
        Assert.False(PlayerPrefs.HasKey("daily_gift_time"));

        // Two days collected; the app comes back to the front, and day 3 is due.
        PlayerPrefs.SetInt("daily_gift_collected", 2);
        // Resuming the app shows the gift list; with 2 days collected, BtnGift_1 shows its tick
        // and BtnGift_2 does not.
        StandIn.Pause(false);
        Assert.True(Play.Active("panelGiftList"));
        Assert.True(Part("BtnGift_1", "imgCollectedTick").activeSelf);
        Assert.False(Part("BtnGift_2", "imgCollectedTick").activeSelf);
        Play.Click("btnCollectGift");
        StandIn.Run(0.3f);
        // The third day pays 30, so the total becomes 25 + 30 = 55, the counter becomes 3 and no
        // daily gift is due afterwards.
        Assert.Equal("30", Play.Get<Text>("textDailyGift").text);
        Play.Click("btnGiftGetDaily");
        StandIn.Run(3);
        Assert.Equal(55, Coins);
        Assert.Equal(3, PlayerPrefs.GetInt("daily_gift_collected"));
        Assert.False(ManagerUI.instance.GetComponent<ManagerUIGift>().isEligibleForDailyGift());
        Assert.Empty(StandIn.Errors);
    }

    [Fact]
    public void GiftsAreDueOnlyOnceTheirSavedTimeHasPassed()
    {
        Play.Boot();
        var gift = ManagerUI.instance.GetComponent<ManagerUIGift>();
        Assert.False(Play.Active("panelGiftList"));
        // With no daily time saved, the daily gift is due; after that only a past time makes it
        // due.
        Assert.True(gift.isEligibleForDailyGift());
        Due("daily_gift_time", 1);
        Assert.False(gift.isEligibleForDailyGift());
        Due("daily_gift_time", -1);
        Assert.True(gift.isEligibleForDailyGift());

        // Unlike the daily gift, the hourly gift is not due right after boot.
        Assert.False(gift.isEligibleForHourlyGift());
        Due("hourly_gift_time", -1);
        Assert.True(gift.isEligibleForHourlyGift());
        Due("hourly_gift_time", 1);
        Assert.False(gift.isEligibleForHourlyGift());
    }

    // Shares so far, each checked for a fresh PNG screenshot.
    static void Shared(int times, string png)
    {
        // Counts the logged SEND intents whose stream is this file.
        Assert.Equal(times, StandIn.Log.Count(l => l.StartsWith("activity: android.intent.action.SEND type=image/* extras={android.intent.extra.STREAM=file://" + png)));
        // The first 8 bytes must be the standard PNG signature.
        Assert.Equal(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, File.ReadAllBytes(png).Take(8));
        // Deleting the file makes the next check need a newly written screenshot.
        File.Delete(png);
    }

    [Fact]
    public void SharesSendAScreenshotAndInvitesOpenTheirApps()
    {
        string png = Path.Combine(Application.persistentDataPath, "screenshot.png");
        // Deleted before boot, so the file can only come from the share.
        File.Delete(png);
        Play.Boot();
        Play.Click("btnHome_Share");
        StandIn.Run(0.1f);
        Shared(1, png);

        // One mode press loads the jet level, and touching a ring ends the run so the game-over
        // share button can be used.
        Play.Click("btnPlay");
        StandIn.Run(0.5f);
        Play.Click("btnOpenMenu");
        StandIn.Frame();
        Play.Click("btnGameMode");
        StandIn.Run(0.5f);
        Collider ring = ManagerUI.instance.parentShakey.Cast<Transform>().First(t => t.gameObject.activeSelf && t.CompareTag("tag_ring_h1")).GetComponent<Collider>();
        StandIn.Trigger(Play.Find("JetBall"), ring);
        StandIn.Run(1);
        Play.Click("btnGOverShare");
        StandIn.Run(1);
        Shared(2, png);
        // The screenshot texture is kept after the share and cleared by Replay.
        Texture2D shot = NativeShare.screenshotTex2D;
        Assert.True(shot != null);
        Play.Click("btnGOverReplay");
        StandIn.Run(0.1f);
        Assert.True(shot == null);

        // The score overlay goes over the screenshot by its alpha: half black over white is mid grey.
        var white = new Texture2D(1, 1, TextureFormat.ARGB32, false);
        white.SetPixels(new[] { Color.white });
        var halfBlack = new Texture2D(1, 1, TextureFormat.ARGB32, false);
        halfBlack.SetPixels(new[] { new Color(0, 0, 0, 0.5f) });
        // The expected 0.5 equals 1 × (1 − 0.5) + 0 × 0.5, the white base weighted by what the
        // overlay's alpha leaves plus the black overlay weighted by its alpha, with the result
        // fully opaque.
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 1), ManagerUI.instance.GetComponent<NativeShare>().CombineTextures(white, halfBlack).GetPixel(0, 0));

        ManagerUI.instance.GetComponent<NativeShare>().panelInviteFriends.SetActive(true);
        Play.Click("BtnEmail");
        // Email and SMS are checked only by the start of their URLs.
        Assert.StartsWith("url: mailto:?subject=Game%20from%20Blue%20Pine%20Studio&body=Check%20out%20the%20game", StandIn.Log.Last());
        Play.Click("BtnMessage");
        Assert.StartsWith("url: sms:?body=Check%20out%20the%20game", StandIn.Log.Last());
        // For each messenger, the first press without the package shows a message, and after the
        // package is added the press opens the app's link.
        foreach ((string button, string app, string missing, string url) in new[]
        {
            ("BtnFB_Messenger", "com.facebook.orca", "You do not use FB Messenger!", "url: fb-messenger://invite"),
            ("BtnWhatsApp", "com.whatsapp", "You do not use WhatsApp!", "url: whatsapp://send?text=Check%20out%20the%20game"),
            ("BtnViber", "com.viber.voip", "You do not use Viber!", "url: viber://forward?text=Check%20out%20the%20game"),
        })
        {
            Play.Click(button);
            StandIn.Frame();
            Assert.Equal(missing, Said);
            StandIn.InstalledPackages.Add(app);
            Play.Click(button);
            Assert.StartsWith(url, StandIn.Log.Last());
        }
        Play.Click("BtnClose");
        Assert.False(Play.Active("panelInviteFriends"));
        Assert.Empty(StandIn.Errors);
    }

    [Fact]
    public void LeaderboardNeedsTheInternetAndSignsInBeforeShowing()
    {
        Play.Boot();
        // With no internet the press shows a message, and nothing is attempted.
        StandIn.InternetReachable = false;
        Play.Click("btnHome_LeaderBoard");
        StandIn.Frame();
        Assert.Equal("Viewing friends score require internet connection", Said);

        StandIn.InternetReachable = true;
        Play.Click("btnHome_LeaderBoard");
        Play.Click("btnHome_LeaderBoard");
        // Only leaderboard and sign-in lines are kept: the first press fails unsigned, signs in,
        // then shows the board; the second press shows it without signing in again.
        Assert.Equal(new[]
        {
            "playgames: leaderboard YOUR_LEADERBOARD_ID not shown: not signed in", "playgames: signed in",
            "playgames: leaderboard YOUR_LEADERBOARD_ID shown (no score)", "playgames: leaderboard YOUR_LEADERBOARD_ID shown (no score)",
        }, StandIn.Log.Where(l => l.StartsWith("playgames: leaderboard") || l == "playgames: signed in"));
    }
}
