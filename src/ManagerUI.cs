/*
 * Drives the game's whole UI flow on one scene object: the home menu, the in-game buttons, the
 * game-over panel with its win/lose progress bar, gift box, share, revive and rate-us dialogs, and
 * the Escape-key exit menu. Awake publishes the static instance and fetches the sibling settings,
 * character-selection, gift and share components that the button listeners in Start depend on. A
 * run goes from onGameStart (or onPlayerRestart) to onPlayerDie. The screenshot callback then
 * leads to calculateWhatToShowNext, which shows ads and then the game-over panel. From there the
 * player reloads the GamePlay scene of the current mode or goes home. Panels appear and disappear
 * through playAnimByElmevo, which drives each object's Animator "AnimState" integer. Shared state
 * lives in DataPreferance.currentGameState and a few private flags.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ManagerUI : MonoBehaviour {
    /// <summary>
    /// Set in Awake with no guard, so if several ManagerUI objects exist, the last one to wake is
    /// the one other classes reach.
    /// </summary>
    public static ManagerUI instance;
    public Camera uiCamera;
    public Transform parentShakey;

    [Header("At GameMenu")]
    public GameObject containerInGameButton;
    public Button btnOpenMenu;
    public Button btnBackHome;
    public Button btnGame_CharacterSelection;
    public Button btnGameMode;
    public Button btnInGame_Reload;

    [Header("At HomeMenu")]
    public GameObject bgShade;
    public GameObject gameNamePanel;
    public Button btnPlay;
    public Button btnHome_Settings;
    public Button btnHome_CharacterSelection;
    public Button btnHome_LeaderBoard;
    public Button btnHome_Share;

    [Header("At GameOver")]
    public GameObject panelGameOver;
    public Text GameOverText;
    public Button btnGOverGiftBox;
    public Button btnGOverShare;
    public Button btnGOverReplay;
    public Button btnGOverCrtrSelection;
    public Button btnGOverHome;

    [Header("Game EnergyBar")]
    public GameObject panelEnergyBar;
    public Image fillEnergyBar;
    public Text EnergyBarMsg;

    [Header("Revive By Video/Coin")]
    public GameObject panelReviveBy;
    public Button btnRevive;

    [Header("Rate Us")]
    public GameObject panelRateUs;
    public Button btnRateNo;
    public Button btnRateYes;

    [Header("Panel Loading")]
    public GameObject panelLoading;

    [Header("Any Dialog")]
    public GameObject panelAnyMsg;
    public Text textInfoTitle;
    public Text textInfoMsg;
    public Button btnAnyOK;
    public Button btnAnyClose;

    [Header("Exit Menu")]
    public GameObject panelExitMenu;
    public Button btnQuitGame;
    public Button btnStay;

    ManagerCrtrSelection componantCrtrSelection;
    ManagerUISettings componantSettings;
    ManagerUIGift componantGift;
    NativeShare componantNativeShare;

    /// <summary>
    /// True while a revive is in progress; it stops animateReviveDialogAndClose from reopening the
    /// game-over panel, and goToHomeAndReset clears it.
    /// </summary>
    bool isReviveByAnything;
    /// <summary>
    /// Set by gameOverPercentCompleting when the run reached the target, and cleared on the first
    /// gift-box click, so each win pays out once.
    /// </summary>
    bool hasGameWinGift;
    /// <summary>
    /// Set when the player picks the video revive; calculateWhatToShowNext reads it once and clears
    /// it, choosing a rewarded video over an interstitial.
    /// </summary>
    bool isUserAgreeRVideo;
    /// <summary>
    /// Game-over screenshot, also stored in NativeShare.screenshotTex2D; the share thumbnail and
    /// the combined share image are both built from it.
    /// </summary>
    Texture2D gOverScreenshot;


    public void disableAllParentShakeyObjects() {
        // Only direct children of parentShakey are deactivated; this runs before every GamePlay
        // scene swap.
        foreach (Transform child in parentShakey) {
            child.gameObject.SetActive(false);
        }
    }

    public void updateEnergyBar(float HowMuch) {
        // Passed straight to Image.fillAmount, which Unity clamps to 0..1, so callers should give
        // a fraction such as 0.5 for half.
        fillEnergyBar.fillAmount = HowMuch;
    }

    IEnumerator ShowTimeOutMsg() {
        // Shows the energy-bar message for two seconds of scaled game time and then hides it
        // again.
        EnergyBarMsg.gameObject.SetActive(true);
        yield return new WaitForSeconds(2);
        EnergyBarMsg.gameObject.SetActive(false);
    }

    public Camera getUICamera() {
        return uiCamera;
    }

    void Awake() {
        instance = this;
        // All four components are looked up on this same GameObject, and the listeners wired in
        // Start call into them.
        componantSettings = GetComponent<ManagerUISettings>();
        componantCrtrSelection = GetComponent<ManagerCrtrSelection>();
        componantGift = GetComponent<ManagerUIGift>();
        componantNativeShare = GetComponent<NativeShare>();
    }

    // Use this for initialization
    void Start() {
        // Every dialog starts hidden; the share button appears only later, through
        // showSharePicWithAnim on Android or iOS.
        panelGameOver.SetActive(false);
        panelReviveBy.SetActive(false);
        panelLoading.SetActive(false);
        panelAnyMsg.SetActive(false);
        panelExitMenu.SetActive(false);
        btnGOverShare.gameObject.SetActive(false);

        //event listener ==========
        btnPlay.onClick.AddListener(() => {
            ManagerSound.instance.playSound(ManagerSound.button_click);
            onGameStart();
        });

        btnGOverReplay.onClick.AddListener(() => {
            StartCoroutine(ReloadGameScene(0));
        });

        btnHome_Settings.onClick.AddListener(() => {
            ManagerSound.instance.playSound(ManagerSound.button_click);
            componantSettings.hideOrShowSettingsPanel(true);
        });

        btnHome_CharacterSelection.onClick.AddListener(() => {
            ManagerSound.instance.playSound(ManagerSound.button_click);
            hideOrShowHomeUIControlls(false);
            componantCrtrSelection.hideShowCharacterSelectionPanel(true);
        });

        // On Tizen the leaderboard and share buttons are hidden here, and
        // hideOrShowHomeUIControlls skips them, so they stay hidden.
        if (DataConstants.isTizen()) {
            btnHome_LeaderBoard.gameObject.SetActive(false);
        }
        btnHome_LeaderBoard.onClick.AddListener(() => {
            ManagerSound.instance.playSound(ManagerSound.button_click);

            // Without a connection a dialog is shown and no platform leaderboard is opened.
            if (!DataConstants.hasInternet()) {
                showAnyDialogMsg("Friends Score!", "Viewing friends score require internet connection", null);
                return;
            }

            if (DataConstants.isAndroid()) {
                GameCenterAndroid.instance.ShowLeaderboard("YOUR_LEADERBOARD_ID");
            }
            else if (DataConstants.isIOS()) {
                GameCenterIOS.instance.ShowLeaderboard();
            }
        });

        if (DataConstants.isTizen()) {
            btnHome_Share.gameObject.SetActive(false);
        }

        // On iOS the share button swaps its child icon from img_android to img_ios; both children
        // must exist under the button.
        if (DataConstants.isIOS()) {
            btnHome_Share.transform.Find("img_ios").gameObject.SetActive(true);
            btnHome_Share.transform.Find("img_android").gameObject.SetActive(false);
        }

        btnHome_Share.onClick.AddListener(() => {
            ManagerSound.instance.playSound(ManagerSound.camera_click);
            if (DataConstants.isAndroid()) {
                componantNativeShare.ShareForHome("Can you beat my score? #jetbox", DataConstants.app_android_url, DataPreferance.getBestScore(DataPreferance.getGameModeID()));
            }
            else if (DataConstants.isIOS()) {
                componantNativeShare.ShareForHome("Can you beat my score? #jetbox", DataConstants.app_ios_url, DataPreferance.getBestScore(DataPreferance.getGameModeID()));
            }
        });

        btnGOverShare.onClick.AddListener(() => {
            StartCoroutine(ShareAfterCombiningTexture());
        });

        btnGOverCrtrSelection.onClick.AddListener(() => {
            ManagerSound.instance.playSound(ManagerSound.button_click);
            componantCrtrSelection.hideShowCharacterSelectionPanel(true);
        });

        btnGOverGiftBox.onClick.AddListener(() => {
            ManagerSound.instance.playSound(ManagerSound.button_click);
            // The payout runs once per win: a coin animation, 50 coins added, and the gift
            // animator reset to state 0. After that comes either the rate-us dialog or a scene
            // reload 1.6 seconds later.
            if (hasGameWinGift) {
                hasGameWinGift = false;
                componantGift.showCoinCreateAndCollect(15);
                ManagerUIScore.instance.addToTotalCoinWithAnim(50, 2, true);
                btnGOverGiftBox.GetComponent<Animator>().SetInteger("AnimState", 0);


                if (isRateUsConditionMeet()) {
                    ShowOrHideGameOverDialog(false);
                    showRateUsDialog(2);
                }
                else {
                    StartCoroutine(ReloadGameScene(1.6f));
                }

            }
            else {
                showAnyDialogMsg("Gift Box", "Win the next game! BEST OF LUCK", null);
            }
        });

        btnGOverHome.onClick.AddListener(() => {
            ShowOrHideGameOverDialog(false);
            goToHomeAndReset();
        });

        btnBackHome.onClick.AddListener(() => {
            goToHomeAndReset();
        });

        btnGame_CharacterSelection.onClick.AddListener(() => {
            ManagerSound.instance.playSound(ManagerSound.button_click);
            componantCrtrSelection.hideShowCharacterSelectionPanel(true);
        });

        btnGameMode.onClick.AddListener(() => {
            // Order matters: the current mode's scene is unloaded by name before
            // setGameModeIDToNext changes the ID, and the new ID's scene is then loaded
            // additively.
            disableAllParentShakeyObjects();
            SceneManager.UnloadSceneAsync("GamePlay" + DataPreferance.getGameModeID());

            DataPreferance.setGameModeIDToNext();
            SceneManager.LoadScene("GamePlay" + DataPreferance.getGameModeID(), LoadSceneMode.Additive);
        });

        btnInGame_Reload.onClick.AddListener(() => {
            StartCoroutine(ReloadGameScene(0));
        });

        btnOpenMenu.onClick.AddListener(() => {
            // hideShowInGameButtons is only ever started with true in this class.
            StartCoroutine(hideShowInGameButtons(true));
        });


        StartCoroutine(startUIfirstTime());
    }

    IEnumerator startUIfirstTime() {
        // A zero-second wait still defers the home UI animation to a later frame than Start.
        yield return new WaitForSeconds(0);

        hideOrShowHomeUIControlls(true);
    }

    void Update() {
        // Escape closes the topmost open layer in this priority order and handles only one per
        // press. It is ignored while DataPreferance.isLoadingAnything is set. During a running
        // game with nothing open it does nothing; in every other state it opens the exit menu.
        if (Input.GetKeyDown(KeyCode.Escape) && !DataPreferance.isLoadingAnything) {
            if (panelAnyMsg.activeInHierarchy) {
                StartCoroutine(playAnimByElmevo(0, panelAnyMsg, false));
                return;
            }

            if (panelRateUs.activeInHierarchy) {
                StartCoroutine(playAnimByElmevo(0, panelRateUs, false));
                return;
            }

            if (panelExitMenu.activeInHierarchy) {
                StartCoroutine(playAnimByElmevo(0, panelExitMenu, false));
                return;
            }

            if (componantCrtrSelection.getPanelSocialLike().activeInHierarchy) {
                componantCrtrSelection.getPanelSocialLike().SetActive(false);
                return;
            }

            if (componantCrtrSelection.getPanelCrtrSelection().activeInHierarchy) {
                componantCrtrSelection.hideShowCharacterSelectionPanel(false);
                return;
            }

            // On the game-over panel, Escape acts like Replay and reloads the scene at once.
            if (panelGameOver.activeInHierarchy) {
                StartCoroutine(ReloadGameScene(0));
                return;
            }

            if (ManagerUISettings.isInSettingsPanel) {
                componantSettings.hideOrShowSettingsPanel(false);
                return;
            }

            if (DataPreferance.currentGameState != DataPreferance.GameState.Running) {
                showExitMenuDialog();
                return;
            }

        }
    }

    void OnDisable() {
        // Saves and resets scores whenever this component is disabled, including on scene
        // teardown.
        SaveAndRefreshScore();
    }

    void SaveAndRefreshScore() {
        // The best score is saved first, then the current score and success count are set to 0,
        // and the score UI is refreshed so it shows the zeroed values.
        ManagerUIScore.instance.saveBestScoreToPref();
        ManagerUIScore.currentScore = 0;
        ManagerUIScore.currentSuccess = 0;
        ManagerUIScore.instance.RefreshAllUIScore();
    }

    public static event Action afterGameStart;
    public static event Action afterPlayerRestart;

    /// <summary>
    /// afterGameStart is invoked only when a level has subscribed to it.
    /// </summary>
    public void onGameStart() {
        // timeScale is restored to 1 in case play was paused or slowed before the start.
        Time.timeScale = 1;
        SaveAndRefreshScore();
        hideOrShowHomeUIControlls(false);

        ManagerSound.instance.SnapshotGameStart(.3f);
        afterGameStart?.Invoke();

        DataPreferance.currentGameState = DataPreferance.GameState.Running;
        Debug.Log("state----33--: " + DataPreferance.currentGameState);

    }

    public void onPlayerRestart() {
        // Unlike onGameStart, a restart leaves the home controls as they are. It shows the ad
        // banner and brings the open-menu button back after one second.
        Time.timeScale = 1;

        SaveAndRefreshScore();
        Ads0Manager.instance.ShowBanner();
        afterPlayerRestart?.Invoke();

        DataPreferance.currentGameState = DataPreferance.GameState.Running;
        StartCoroutine(playAnimByElmevo(1, btnOpenMenu.gameObject, true));
    }

    /// <summary>
    /// Loads a fresh copy of the current mode's "GamePlay" scene additively before unloading the old
    /// one, so a scene is always loaded. The old scene is looked up first because after the load both
    /// share that name.
    /// </summary>
    IEnumerator ReloadGameScene(float delay) {
        // A delay of 0 still yields once before the reload runs.
        yield return new WaitForSeconds(delay);

        disableAllParentShakeyObjects();

        // The score of the finished run is recorded before the scene is replaced.
        DataPreferance.setToLastScoreDNA(ManagerUIScore.currentScore);

        Scene oldScene = SceneManager.GetSceneByName("GamePlay" + DataPreferance.getGameModeID());
        SceneManager.LoadScene("GamePlay" + DataPreferance.getGameModeID(), LoadSceneMode.Additive);
        SceneManager.UnloadSceneAsync(oldScene);
        ShowOrHideGameOverDialog(false);

        // The screenshot data held by NativeShare is released with the old run, and unused assets
        // and memory are then reclaimed.
        componantNativeShare.destroyScreenshotData();

        Resources.UnloadUnusedAssets();
        GC.Collect();

        DataPreferance.currentGameState = DataPreferance.GameState.Running;
    }

    public void goToHomeAndReset() {
        // A full return home drops any pending revive, records the run's score, and plays the home
        // UI animations.
        isReviveByAnything = false;
        DataPreferance.setToLastScoreDNA(ManagerUIScore.currentScore);
        DataPreferance.currentGameState = DataPreferance.GameState.None;
        hideOrShowHomeUIControlls(true);
    }

    /// <summary>
    /// A lighter return used after a revive: the score is not recorded and the flag stays set. Only
    /// the Play button and the hidden shade change, so the next Play continues from the cleared
    /// path.
    /// </summary>
    public void goToHomeButRevive() {
        isReviveByAnything = true;
        DataPreferance.currentGameState = DataPreferance.GameState.None;
        btnPlay.gameObject.SetActive(true);
        bgShade.gameObject.SetActive(false);
    }

   
    public void onPlayerDie() {
        // State becomes GameOver at once, but the rest of the game-over flow runs inside the
        // screenshot callback, so nothing is shown until the capture finishes.
        DataPreferance.currentGameState = DataPreferance.GameState.GameOver;
        componantNativeShare.takeScreenshotAny(Camera.main, -1, true, false, (theTexture) => {
            gOverScreenshot = NativeShare.screenshotTex2D = theTexture;

            StartCoroutine(ShowTimeOutMsg());

            ManagerUIScore.instance.sendScoreToCloud(ManagerUIScore.currentScore);
            // This refresh stays after sendScoreToCloud and before the game-over panel is built,
            // since the panel reads the scores it refreshes.
            ManagerUIScore.instance.RefreshAllUIScore();

            ManagerSound.instance.SnapshotGameOver(2.5f);
            // The play count is raised here, before calculateWhatToShowNext checks it for
            // multiples of 10.
            DataPreferance.addToNumOfTimesGamePlayed(1);

            StartCoroutine(calculateWhatToShowNext(0));
        });
    }

    IEnumerator calculateWhatToShowNext(float theDelay){
        yield return new WaitForSeconds(theDelay);

        Ads0Manager.instance.HideBanner();

        // On every tenth game (10, 20, 30 and so on) the banner is destroyed as well as hidden.
        if (DataPreferance.getNumOfTimesGamePlayed() % 10 == 0) {
            Ads0Manager.instance.DestroyBanner();
        }

        // A rewarded video is shown only if the player chose the video revive. In every other case
        // an interstitial is requested, and the game-over panel opens after either one.
        if (isUserAgreeRVideo) {
            isUserAgreeRVideo = false;
            Ads0Manager.instance.ShowRewardedVideo(null);
        }
        else{
            Ads0Manager.instance.ShowInterstitial();
        }
          ShowOrHideGameOverDialog(true);

    }

    public void ShowOrHideGameOverDialog(bool isShow) {
        // Hiding animates the panel and the share button out only if the panel is currently
        // active. Showing starts the progress animation and, on Android or iOS only, the share
        // preview.
        if (!isShow &&panelGameOver.activeInHierarchy) {
            StartCoroutine(playAnimByElmevo(0, panelGameOver, false));
            StartCoroutine(playAnimByElmevo(0, btnGOverShare.gameObject, false));
            
        } else if (isShow) {

        StartCoroutine(playAnimByElmevo(0, panelGameOver, true));
        StartCoroutine(gameOverPercentCompleting(0.5f));

        if (DataConstants.isAndroid() || DataConstants.isIOS()) {
            StartCoroutine(showSharePicWithAnim(true, 0));
        }
    }
    }

    IEnumerator showSharePicWithAnim(bool isShow, float delay) {

        yield return new WaitForSeconds(delay);

        // The share button's preview uses a cropped copy of the screenshot and shows biggestScore.
        // The children RawImage_f and highest_score_f must exist under the button.
        btnGOverShare.transform.Find("RawImage_f").GetComponent<RawImage>().texture = DataConstants.cropTexture(gOverScreenshot, 10, 30);
        btnGOverShare.transform.Find("highest_score_f").GetComponent<Text>().text = biggestScore().ToString();

        StartCoroutine(playAnimByElmevo(0, btnGOverShare.gameObject, true));
    }

    int biggestScore() {
        // Returns the higher of the stored best for the current mode and the current score; for
        // example, best 12 and current 15 gives 15.
        int best = DataPreferance.getBestScore(DataPreferance.getGameModeID());
        if (best < ManagerUIScore.currentScore) {
            best = ManagerUIScore.currentScore;
        }

        return best;
    }

    IEnumerator animateWinText() {
        Color32 dafultColor = GameOverText.color;
        // Ten blinks of 0.4 s on and 0.4 s off make the win text flash for about 8 seconds.
        for (int i = 0; i < 10; i++) {
            GameOverText.color = new Color32(209, 255, 0, 255);
            yield return new WaitForSeconds(0.4f);
            GameOverText.color = dafultColor;
            yield return new WaitForSeconds(0.4f);
        }
    }

    IEnumerator gameOverPercentCompleting(float howfast) {
        // Found by child path, so PanelHolder/img_mask/img_fill/text_percent must exist under the
        // game-over panel.
        Image imgFill = panelGameOver.transform.Find("PanelHolder/img_mask").transform.Find("img_fill").GetComponent<Image>();
        Text percentText = imgFill.transform.Find("text_percent").GetComponent<Text>();

        imgFill.fillAmount = 0;
        int bestScore = DataPreferance.getBestScore(DataPreferance.getGameModeID());
        // The target is one more than the stored best, so matching the best is not enough. With
        // best 10, a score of 11 gives 11/11 = 1 and a WIN, while a score of 10 gives 10/11 ≈ 0.91
        // and FAILED.
        percentText.text = string.Format("{0}/{1}", ManagerUIScore.currentScore, bestScore + 1);

        float finalPercent = (float)ManagerUIScore.currentScore / (bestScore + 1);
        if (finalPercent >= 1) {
            GameOverText.text = "WIN";
            hasGameWinGift = true;

            ManagerUIScore.continousFailed = 0;
            ManagerSound.instance.playSound(ManagerSound.game_win);
            StartCoroutine(animateWinText());
        }
        else {
            GameOverText.text = "FAILED";
            hasGameWinGift = false;
            // continousFailed counts losses in a row and is set to 0 on a win.
            ManagerUIScore.continousFailed++;
            ManagerSound.instance.playSound(ManagerSound.game_lose);
        }

        //------------animation--------
        float progress = 0.0f;
        while (progress < 1.0f) {
            // Progress grows by deltaTime × howfast each frame; with 0.5 the eased fill takes
            // about 2 seconds to reach finalPercent.
            progress += Time.deltaTime * howfast;
            imgFill.fillAmount = Util_Easing.EaseInOutSine(0, finalPercent, progress);
            yield return null;
        }

        if (finalPercent >= 1) {
            // The gift box starts its ready animation only after the fill finishes, and the gift
            // click sets it back to state 0.
            btnGOverGiftBox.GetComponent<Animator>().SetInteger("AnimState", 1);
        }
    }

    bool isRateUsConditionMeet() {
        // All three must hold: the dialog has been shown fewer than 2 times, there is internet,
        // and the current score is above 20.
        if (DataPreferance.NumOfTimesRateUsDialogShown() < 2 && DataConstants.hasInternet() && ManagerUIScore.currentScore > 20) {
            return true;
        }
        return false;
    }

    public void hideOrShowHomeUIControlls(bool isShow) {

        // The open-menu button and the energy bar take the opposite visibility of the home
        // controls, so each state shows exactly one of the two sets.
        StartCoroutine(playAnimByElmevo(0.1f, btnOpenMenu.gameObject, !isShow));

        panelEnergyBar.SetActive(!isShow);
        StartCoroutine(hideShowBgShade(isShow));

        StartCoroutine(playAnimByElmevo(0, btnPlay.gameObject, isShow));
        StartCoroutine(playAnimByElmevo(0, gameNamePanel, isShow));
        // The gift button is owned by the gift component; its timer display is toggled at the end
        // of this method.
        StartCoroutine(playAnimByElmevo(0, componantGift.btnHome_gift.gameObject, isShow));
        StartCoroutine(playAnimByElmevo(.1f, btnHome_Settings.gameObject, isShow));
        StartCoroutine(playAnimByElmevo(.1f, btnHome_CharacterSelection.gameObject, isShow));
        if (!DataConstants.isTizen()) {
            StartCoroutine(playAnimByElmevo(.1f, btnHome_LeaderBoard.gameObject, isShow));
            StartCoroutine(playAnimByElmevo(.1f, btnHome_Share.gameObject, isShow));
        }

        ManagerUIScore.instance.HideOrShowUIScoreStuff(.5f, isShow);
        componantGift.HideOrShowHomeGiftTimng(isShow);
    }

    IEnumerator hideShowInGameButtons(bool isShow) {
        StartCoroutine(playAnimByElmevo(0, btnOpenMenu.gameObject, !isShow));
        StartCoroutine(playAnimByElmevo(0, containerInGameButton, isShow));

        yield return new WaitForSeconds(2);

        StartCoroutine(playAnimByElmevo(0, containerInGameButton, !isShow));

        if (DataPreferance.currentGameState == DataPreferance.GameState.Running) {
            StartCoroutine(playAnimByElmevo(1, btnOpenMenu.gameObject, isShow));
        }
    }


    /// <summary>
    /// The object is activated first even when hiding, so its Animator can play the hide state.
    /// AnimState 1 means show and 2 means hide. An object without an Animator is only activated,
    /// whatever isShow is.
    /// </summary>
    public IEnumerator playAnimByElmevo(float theDelay, GameObject theObject, bool isShow) {
        yield return new WaitForSeconds(theDelay);

        theObject.SetActive(true);
        var animator = theObject.GetComponent<Animator>();
        if (animator) {
            if (isShow) {
                animator.SetInteger("AnimState", 1);
            }
            else {
                animator.SetInteger("AnimState", 2);
            }
            // Three end-of-frame waits let the Animator enter the new state before its length is
            // read; otherwise the length of the previous state would be used.
            yield return new WaitForEndOfFrame(); yield return new WaitForEndOfFrame(); yield return new WaitForEndOfFrame();

            yield return new WaitForSeconds(animator.GetCurrentAnimatorStateInfo(0).length);

            // Hidden objects are deactivated only after the hide clip's length has passed.
            if (!isShow) {
                theObject.SetActive(false);
            }
        }
    }

    IEnumerator hideShowBgShade(bool isShow) {
        bgShade.SetActive(true);
        var canvasGroup = bgShade.GetComponent<CanvasGroup>();
        if (isShow) {
            // Alpha rises by 0.2 per frame until it reaches about 0.8, which takes roughly four
            // frames from fully clear. Hiding steps it down to 0 and then deactivates the shade;
            // CanvasGroup clamps alpha to 0..1.
            while (canvasGroup.alpha < 0.8f) {
                canvasGroup.alpha += 0.2f;
                yield return null;
            }
        }
        else {
            while (canvasGroup.alpha > 0) {
                canvasGroup.alpha -= 0.2f;
                yield return null;
            }
            bgShade.SetActive(isShow);
        }
    }

    IEnumerator ShareAfterCombiningTexture() {
        // The loading dialog shows for 0.6 seconds before combining starts, and the callback hides
        // it again.
        showLoadingDialog(true, "Loading...");
        yield return new WaitForSeconds(.6f);
        componantNativeShare.GameOverShareWithCombine(gOverScreenshot, biggestScore(), (combineTex) => {
            showLoadingDialog(false, "DONE!");
            btnGOverShare.transform.Find("RawImage_f").GetComponent<RawImage>().texture = DataConstants.cropTexture(gOverScreenshot, 10, 30);
            if (DataConstants.isAndroid()) {
                componantNativeShare.ShareTextAndImageDirect("Can you beat my score? #jetbox", DataConstants.app_android_url, combineTex, 10, 30);
            }
            else if (DataConstants.isIOS()) {
                componantNativeShare.ShareTextAndImageDirect("Can you beat my score? #jetbox", DataConstants.app_ios_url, combineTex, 10, 30);
            }
            // The combined texture is destroyed right after the share call, so the share call must
            // have used it by then.
            Destroy(combineTex);
        });
    }

    void showReviveByDialog(bool isByVideo_or_Coin, int requiredCoin) {
        panelReviveBy.SetActive(true);

        // Only one of the two options under bg_love is visible, matching the chosen revive type.
        if (isByVideo_or_Coin) {
            btnRevive.transform.Find("bg_love/option_video").gameObject.SetActive(true);
            btnRevive.transform.Find("bg_love/option_coin").gameObject.SetActive(false);
        } else {
            btnRevive.transform.Find("bg_love/option_video").gameObject.SetActive(false);
            btnRevive.transform.Find("bg_love/option_coin").gameObject.SetActive(true);
        }

        // The countdown closes the dialog on its own and returns to game over unless a revive
        // started first.
        StartCoroutine(animateReviveDialogAndClose(0, 2));

        // Listeners are cleared first so repeated dialogs do not stack handlers holding old
        // requiredCoin values; the same pattern is used in the other dialogs.
        btnRevive.onClick.RemoveAllListeners();
        btnRevive.onClick.AddListener(() => {

            if (isByVideo_or_Coin) {
                isUserAgreeRVideo = true;
                rewardedRevive();
            }
            else {
                // A coin revive deducts requiredCoin and refreshes the score UI. A video revive
                // only sets the flag that calculateWhatToShowNext reads.
                DataPreferance.subtractFromAvailableCoin(requiredCoin);
                ManagerUIScore.instance.RefreshAllUIScore();
                rewardedRevive();

            }
            panelReviveBy.SetActive(false);
        });

    }

    public void rewardedRevive() {
         
        // Obstacles ahead are cleared before the home state is restored, so the revived player
        // does not hit them again.
        clearObstaclesByRay();
        goToHomeButRevive();
    }

    void clearObstaclesByRay() {
        // Two 20-unit forward rays start at the player's x and z, at heights 0.4 and 0.7. Every
        // collider they hit that is not tagged as the player is deactivated. An object hit by both
        // rays is simply deactivated twice.
        float rayDistance = 20f;
        Vector3 rayStart = ManagerPlayer.playerCurrenPosition;
        rayStart.y = 0.4f;
        Vector3 rayStart2 = ManagerPlayer.playerCurrenPosition;
        rayStart2.y = 0.7f;

        Debug.DrawRay(rayStart, Vector3.forward * rayDistance, Color.red);
        RaycastHit[] hits = Physics.RaycastAll(rayStart, Vector3.forward, rayDistance);
        RaycastHit[] hits1 = Physics.RaycastAll(rayStart2, Vector3.forward, rayDistance);
        IEnumerable<RaycastHit> union = hits.Concat(hits1);

        foreach (RaycastHit hit in union) {

            if (hit.collider.tag != DataConstants.PlayerTag) {
                hit.collider.gameObject.SetActive(false);
            }
        }
    }

    IEnumerator animateReviveDialogAndClose(float velocity, float totalTime) {
        Image imgFill = btnRevive.transform.Find("img_fill").GetComponent<Image>();

        float fillValue = 1;
        float endValue = 0;

        while (fillValue > 0.01f) {
            // SmoothDamp eases the fill from 1 toward 0 with a smooth time of 2 seconds, and the
            // loop ends once the fill drops below 0.01.
            fillValue = Mathf.SmoothDamp(fillValue, endValue, ref velocity, totalTime);
            imgFill.fillAmount = fillValue;
            yield return null;
        }

        if (!isReviveByAnything) {
            panelReviveBy.SetActive(false);
            ShowOrHideGameOverDialog(true);
        }
    }

    public void showAnyDialogMsg(string msg_title, string msg_info, Action<string> callback = null) {
        StartCoroutine(playAnimByElmevo(0, panelAnyMsg, true));
        textInfoTitle.text = msg_title;
        textInfoMsg.text = msg_info;

        // Close only hides the panel. OK also calls the optional callback with "clicked_yes".
        btnAnyClose.onClick.RemoveAllListeners();
        btnAnyClose.onClick.AddListener(() => {
            ManagerSound.instance.playSound(ManagerSound.button_click);
            StartCoroutine(playAnimByElmevo(0, panelAnyMsg, false));
        });

        btnAnyOK.onClick.RemoveAllListeners();
        btnAnyOK.onClick.AddListener(() => {
            ManagerSound.instance.playSound(ManagerSound.button_click);
            StartCoroutine(playAnimByElmevo(0, panelAnyMsg, false));
            if (callback != null) {
                callback.Invoke("clicked_yes");
            }
        });
    }

    public void showLoadingDialog(bool isShow, string status_text) {
        panelLoading.SetActive(isShow);
        // The status text is written even when hiding, and Text_status_f must exist under the
        // loading panel.
        panelLoading.transform.Find("Text_status_f").GetComponent<Text>().text = status_text;
    }

    public void showRateUsDialog(float delay) {
        StartCoroutine(playAnimByElmevo(delay, panelRateUs, true));

        btnRateYes.onClick.RemoveAllListeners();
        btnRateYes.onClick.AddListener(() => {
            ManagerSound.instance.playSound(ManagerSound.button_click);
            // Yes records 99 and No records 1, against the limit of 2 checked in
            // isRateUsConditionMeet. Yes also opens the store page, defaulting to the iOS URL
            // unless the platform is Android or Tizen, and goes home. No reloads the game scene.
            DataPreferance.AddNumOfTimesRateUsDialogShown(99);

            string theURL = DataConstants.app_ios_url;
            if (DataConstants.isAndroid()) theURL = DataConstants.app_android_url;
            if (DataConstants.isTizen()) theURL = DataConstants.app_tizen_url;
            Application.OpenURL(theURL);

            StartCoroutine(playAnimByElmevo(0, panelRateUs, false));
            goToHomeAndReset();
        });

        btnRateNo.onClick.RemoveAllListeners();
        btnRateNo.onClick.AddListener(() => {
            DataPreferance.AddNumOfTimesRateUsDialogShown(1);
            StartCoroutine(playAnimByElmevo(0, panelRateUs, false));
            StartCoroutine(ReloadGameScene(0));
        });
    }

    void showExitMenuDialog() {
        // Play is hidden while the exit menu is open, and Stay shows it again; Quit calls
        // Application.Quit.
        btnPlay.gameObject.SetActive(false);

        StartCoroutine(playAnimByElmevo(0, panelExitMenu, true));
        btnStay.onClick.RemoveAllListeners();
        btnStay.onClick.AddListener(() => {
            ManagerSound.instance.playSound(ManagerSound.button_click);
            btnPlay.gameObject.SetActive(true);
            StartCoroutine(playAnimByElmevo(0, panelExitMenu, false));
        });

        btnQuitGame.onClick.RemoveAllListeners();
        btnQuitGame.onClick.AddListener(() => {
            ManagerSound.instance.playSound(ManagerSound.button_click);
            Application.Quit();
        });

    }

}
