// The game's scenes, built in code as their scene files would be: each object carries the name of the
// script field that holds it, has every child a script Finds and every component a script gets.
// The art is blank placeholders. Templates and pooled prefabs are inactive objects.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

/// <summary>
/// Holds one builder per scene, plus helpers that create objects, place them, hide them and fill
/// serialized fields.
/// </summary>
public static class Scenes
{
    // The build order: the scripts load scenes by these names and indices.
    public static void Register()
    {
        // The call order fixes the build indices: Splash is 0, GameUI 1, and GamePlay1 to
        // GamePlay4 are 2 to 5. Program's LoadScene(0) therefore starts with Splash.
        StandIn.AddScene("Splash", Splash);
        StandIn.AddScene("GameUI", GameUI);
        StandIn.AddScene("GamePlay1", GamePlay1);
        StandIn.AddScene("GamePlay2", GamePlay2);
        StandIn.AddScene("GamePlay3", GamePlay3);
        StandIn.AddScene("GamePlay4", GamePlay4);
    }

    // ---- helpers ----

    static GameObject Go(string name, Transform parent, params Type[] types)
    {
        // The GameObject constructor adds the listed components. SetParent with worldPositionStays
        // false keeps the local values, so At positions children relative to their parent. A null
        // parent leaves a root object.
        var go = new GameObject(name, types);
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>
    /// Sets localPosition and returns the same object for chaining; for a root object this is the
    /// world position.
    /// </summary>
    static GameObject At(GameObject go, float x, float y, float z = 0)
    {
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    /// <summary>
    /// Deactivates and returns the object. Inactive objects are skipped by GameObject.Find and by
    /// Program's listing, which is how templates and pooled prefabs stay out of view.
    /// </summary>
    static GameObject Off(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    static GameObject Tagged(string name, Transform parent, string tag, params Type[] types)
    {
        var go = Go(name, parent, types);
        go.tag = tag;
        return go;
    }

    // UI objects have a RectTransform.
    static GameObject Ui(string name, Transform parent, params Type[] types) =>
        Go(name, parent, types.Prepend(typeof(RectTransform)).ToArray());

    // Panels and buttons have an Animator, as playAnimByElmevo shows and hides them with one.
    static GameObject Panel(string name, Transform parent, bool on = true)
    {
        // Panels start active unless on is false, as for the in-game menu and the selection
        // panels.
        var go = Ui(name, parent, typeof(Image), typeof(Animator));
        go.SetActive(on);
        return go;
    }

    static Button Btn(string name, Transform parent, string label = null)
    {
        // The label goes on a child named "Text", which Program.Texts shows beside the button's
        // name. A null label adds no child, so the button lists by name only.
        var go = Ui(name, parent, typeof(Image), typeof(Button), typeof(Animator));
        if (label != null) Txt("Text", go.transform, label);
        return go.GetComponent<Button>();
    }

    static Text Txt(string name, Transform parent, string text = "")
    {
        // The default empty text is left out of Program's listing by its IsNullOrEmpty test.
        var t = Ui(name, parent, typeof(Text)).GetComponent<Text>();
        t.text = text;
        return t;
    }

    static Image Img(string name, Transform parent) => Ui(name, parent, typeof(Image)).GetComponent<Image>();
    static ParticleSystem Ps(string name, Transform parent) => Go(name, parent, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
    static Material Mat(string name) => new Material { name = name };
    static Sprite Spr(string name) => new Sprite { name = name };
    /// <summary>
    /// Names run from 0 to n-1, so Sprites("score", 13) gives score0 to score12.
    /// </summary>
    static Sprite[] Sprites(string name, int n) => Enumerable.Range(0, n).Select(i => Spr(name + i)).ToArray();

    static Renderer Rend(string name, Transform parent, bool on = true)
    {
        // Each renderer gets a fresh material named like its object; on false only deactivates the
        // object.
        var go = Go(name, parent, typeof(Renderer));
        go.SetActive(on);
        var r = go.GetComponent<Renderer>();
        r.material = Mat(name);
        return r;
    }

    // A private [SerializeField] field, as the inspector would set it.
    static void SetField(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);

    static Camera Cam(string name, Transform parent, Vector3 at, bool main, bool ortho, Color background)
    {
        // At also sets z from the vector. orthographicSize 5 is set even on perspective cameras,
        // where it is not used. The "MainCamera" tag is what Camera.main looks for.
        var go = At(Go(name, parent, typeof(Camera)), at.x, at.y, at.z);
        if (main) go.tag = "MainCamera";
        var cam = go.GetComponent<Camera>();
        cam.orthographic = ortho;
        cam.orthographicSize = 5;
        cam.backgroundColor = background;
        return cam;
    }

    /// <summary>
    /// A root camera tagged as main, with a dark blue background, used by every gameplay scene.
    /// </summary>
    static Camera MainCam(Vector3 at, bool ortho) => Cam("Main Camera", null, at, true, ortho, new Color(0.11f, 0.16f, 0.29f, 1));

    /// <summary>
    /// Pairs a count with its prefab and deactivates the prefab through Off.
    /// </summary>
    static ObjectPooler.ObjectPoolItem Pool(int amount, GameObject prefab) =>
        new ObjectPooler.ObjectPoolItem { amountToPool = amount, objectToPool = Off(prefab) };

    // ---- 0: Splash ----

    static void Splash()
    {
        Cam("Main Camera", null, new Vector3(0, 0, -10), true, true, Color.black);
        var canvas = Ui("panelSplash", null).transform;
        var splash = Go("SplashScreen", null).AddComponent<SplashScreen>();
        // The splash text sits under panelSplash, whose name makes Program list it with "0%".
        splash.splashText = Txt("splashText", canvas, "0%");
        // The two position markers are root objects 4 units apart, at x -2 and x 2.
        splash.PosObj1 = At(Go("PosObj1", null), -2, 0);
        splash.PosObj2 = At(Go("PosObj2", null), 2, 0);
        splash.beamMaterial = Mat("beamMaterial");
        Go("ElmevoFade", null, typeof(ElmevoFade));
    }

    // ---- 1: GameUI ----

    static void GameUI()
    {
        // One root object carries every UI manager, so a component found through
        // ManagerUI.instance, such as the ManagerUISettings that Program's drag uses, is on this
        // same object.
        var ui = Ui("UI", null);
        Transform c = ui.transform;
        var mui = ui.AddComponent<ManagerUI>();
        var set = ui.AddComponent<ManagerUISettings>();
        var crtr = ui.AddComponent<ManagerCrtrSelection>();
        var gift = ui.AddComponent<ManagerUIGift>();
        var share = ui.AddComponent<NativeShare>();
        var score = ui.AddComponent<ManagerUIScore>();
        var tut = ui.AddComponent<ManagerTutorial>();
        // Not tagged as main, with a fully transparent background.
        mui.uiCamera = Cam("uiCamera", c, new Vector3(0, 0, -10), false, true, new Color(0, 0, 0, 0));
        mui.parentShakey = Go("ParentShakey", null, typeof(PerlinShakeAny)).transform;

        // home
        mui.bgShade = Ui("bgShade", c, typeof(Image), typeof(CanvasGroup));
        mui.gameNamePanel = Panel("gameNamePanel", c);
        Txt("Text", mui.gameNamePanel.transform, "TITLE");
        mui.btnPlay = Btn("btnPlay", c, "PLAY");
        mui.btnHome_Settings = Btn("btnHome_Settings", c, "SETTINGS");
        mui.btnHome_CharacterSelection = Btn("btnHome_CharacterSelection", c, "KNIVES");
        mui.btnHome_LeaderBoard = Btn("btnHome_LeaderBoard", c, "LEADERBOARD");
        mui.btnHome_Share = Btn("btnHome_Share", c, "SHARE");
        // The share button carries both platform images; the iOS one starts off and the Android
        // one on.
        Off(Img("img_ios", mui.btnHome_Share.transform).gameObject);
        Img("img_android", mui.btnHome_Share.transform);

        // in game
        mui.btnOpenMenu = Btn("btnOpenMenu", c, "MENU");
        // The menu button and the in-game panels below start hidden.
        Off(mui.btnOpenMenu.gameObject);
        var menu = Panel("containerInGameButton", c, false);
        mui.containerInGameButton = menu;
        mui.btnBackHome = Btn("btnBackHome", menu.transform, "HOME");
        mui.btnGame_CharacterSelection = Btn("btnGame_CharacterSelection", menu.transform, "KNIVES");
        mui.btnGameMode = Btn("btnGameMode", menu.transform, "MODE");
        mui.btnInGame_Reload = Btn("btnInGame_Reload", menu.transform, "RELOAD");
        mui.panelEnergyBar = Panel("panelEnergyBar", c, false);
        mui.fillEnergyBar = Img("fillEnergyBar", mui.panelEnergyBar.transform);
        mui.EnergyBarMsg = Txt("EnergyBarMsg", mui.panelEnergyBar.transform, "TIME OUT!");
        // "TIME OUT!" starts hidden inside the already hidden energy bar.
        Off(mui.EnergyBarMsg.gameObject);
        // These score holders are not listed by Program, because of their names, so their texts
        // are not printed; Show prints the score values on a line of its own.
        score.normalCurrentScore = Ui("normalCurrentScore", c, typeof(Animator));
        Txt("text_current_score", score.normalCurrentScore.transform, "0").gameObject.AddComponent<FineTween>();
        score.normalBestScore = Ui("normalBestScore", c, typeof(Animator));
        Txt("text_best_score", score.normalBestScore.transform, "0");
        // At sets the coin icon's local position to (2.2, 4.5) before its Image is taken back out.
        score.imgTotalCoin = At(Img("imgTotalCoin", c).gameObject, 2.2f, 4.5f).GetComponent<Image>();
        score.textTotalCoin = Txt("textTotalCoin", c, "0");
        score.textTotalCoin.gameObject.AddComponent<FineTween>();
        score.remLifeParent = Ui("remLifeParent", c);
        score.textLife = Txt("textLife", score.remLifeParent.transform, "0");
        score.scoreCombo = Img("scoreCombo", c);
        score.scoreSpriteArray = Sprites("score", 13);

        // game over
        var over = Panel("panelGameOver", c);
        mui.panelGameOver = over;
        var holder = Ui("PanelHolder", over.transform).transform;
        var fill = Img("img_fill", Ui("img_mask", holder, typeof(Image)).transform);
        Txt("text_percent", fill.transform);
        mui.GameOverText = Txt("GameOverText", holder, "FAILED");
        score.GOverCurrentScore = Ui("GOverCurrentScore", holder);
        Txt("text_over_current_score", score.GOverCurrentScore.transform, "0");
        score.GOverBestScore = Ui("GOverBestScore", holder);
        Txt("text_over_best_score", score.GOverBestScore.transform, "0");
        mui.btnGOverGiftBox = Btn("btnGOverGiftBox", holder, "GIFT");
        // The share button has no label; its own children are an image and an empty text.
        mui.btnGOverShare = Btn("btnGOverShare", holder);
        Ui("RawImage_f", mui.btnGOverShare.transform, typeof(RawImage));
        Txt("highest_score_f", mui.btnGOverShare.transform);
        mui.btnGOverReplay = Btn("btnGOverReplay", holder, "REPLAY");
        mui.btnGOverCrtrSelection = Btn("btnGOverCrtrSelection", holder, "KNIVES");
        mui.btnGOverHome = Btn("btnGOverHome", holder, "HOME");

        // revive, rate us, loading, any message, exit
        mui.panelReviveBy = Panel("panelReviveBy", c);
        mui.btnRevive = Btn("btnRevive", mui.panelReviveBy.transform, "REVIVE");
        var love = Ui("bg_love", mui.btnRevive.transform).transform;
        Img("option_video", love);
        Img("option_coin", love);
        Img("img_fill", mui.btnRevive.transform);
        mui.panelRateUs = Panel("panelRateUs", c, false);
        Txt("Text", mui.panelRateUs.transform, "Rate us?");
        mui.btnRateNo = Btn("btnRateNo", mui.panelRateUs.transform, "LATER");
        mui.btnRateYes = Btn("btnRateYes", mui.panelRateUs.transform, "RATE");
        mui.panelLoading = Panel("panelLoading", c);
        Txt("Text_status_f", mui.panelLoading.transform, "Loading...");
        mui.panelAnyMsg = Panel("panelAnyMsg", c);
        mui.textInfoTitle = Txt("textInfoTitle", mui.panelAnyMsg.transform);
        mui.textInfoMsg = Txt("textInfoMsg", mui.panelAnyMsg.transform);
        mui.btnAnyOK = Btn("btnAnyOK", mui.panelAnyMsg.transform, "OK");
        mui.btnAnyClose = Btn("btnAnyClose", mui.panelAnyMsg.transform, "X");
        mui.panelExitMenu = Panel("panelExitMenu", c);
        Txt("Text", mui.panelExitMenu.transform, "Quit the game?");
        mui.btnQuitGame = Btn("btnQuitGame", mui.panelExitMenu.transform, "QUIT");
        mui.btnStay = Btn("btnStay", mui.panelExitMenu.transform, "STAY");

        // settings: the sliding panel and its menu
        var slide = Ui("panelScrollRect", c, typeof(ScrollRect));
        // The cast works because Ui always adds a RectTransform first.
        set.panelScrollRect = (RectTransform)slide.transform;
        set.panelSettingsMenu = Panel("panelSettingsMenu", slide.transform);
        Transform sm = set.panelSettingsMenu.transform;
        set.btnFacebook = Btn("btnFacebook", sm, "FACEBOOK");
        set.btnTwitter = Btn("btnTwitter", sm, "TWITTER");
        set.btnBgMusic = Btn("btnBgMusic", sm, "MUSIC");
        Img("img_inner", set.btnBgMusic.transform);
        set.btnSFX = Btn("btnSFX", sm, "SOUND");
        Img("img_inner", set.btnSFX.transform);
        set.btnMoreGames = Btn("btnMoreGames", sm, "MORE GAMES");
        set.btnSettingsExit = Btn("btnSettingsExit", sm, "BACK");
        // No label, so the listing shows only its name.
        set.btnHiddenDebug = Btn("btnHiddenDebug", sm);

        // knife selection: a button per knife, made from the template, in a 3-column grid
        var pcs = Panel("panelCharacterSelection", c, false);
        Transform p = pcs.transform;
        crtr.panelCharacterSelection = pcs;
        crtr.btnContainerScrollP = (RectTransform)Ui("btnContainerScrollP", p, typeof(ScrollRect)).transform;
        // The grid holds three 280 by 280 cells per row with 20 of spacing, in a container 960
        // wide.
        var grid = Ui("btnContainerPanel", crtr.btnContainerScrollP, typeof(GridLayoutGroup));
        crtr.btnContainerPanel = (RectTransform)grid.transform;
        crtr.btnContainerPanel.sizeDelta = new Vector2(960, 0);
        var layout = grid.GetComponent<GridLayoutGroup>();
        layout.constraintCount = 3;
        layout.cellSize = new Vector2(280, 280);
        layout.spacing = new Vector2(20, 20);
        crtr.crtrAvaterMeshOrImage = Ui("crtrAvaterMeshOrImage", p, typeof(Image));
        crtr.knifeWeight = Txt("knifeWeight", p);
        crtr.knifeRotationSpeed = Txt("knifeRotationSpeed", p);
        crtr.btnPlayMultiTask = Btn("btnPlayMultiTask", p);
        crtr.text_MultiTask = Txt("text_MultiTask", crtr.btnPlayMultiTask.transform, "PLAY");
        // The knife button template is built under the selection panel with an ItemButtonCrtr
        // wired to its child texts and images. It is then deactivated through Off at the
        // assignment below.
        var kb = Btn("BtnCharacter", p).gameObject;
        var item = kb.AddComponent<ItemButtonCrtr>();
        item.crtrIdNumber = Txt("crtrIdNumber", kb.transform);
        item.crtrPrice = Txt("crtrPrice", kb.transform);
        item.imgCrtr = Img("imgCrtr", kb.transform);
        item.imgSocialLike = Img("imgSocialLike", kb.transform);
        item.imgSelectedMark = Img("img_selection", kb.transform);
        item.imgLock = Img("imgLock", kb.transform);
        crtr.knifeSelectionButton = Off(kb);
        crtr.matUnlockedShade = Mat("matUnlockedShade");
        crtr.spriteFB = Spr("spriteFB");
        crtr.spriteTwitter = Spr("spriteTwitter");
        // Ten knife sprites, knife0 to knife9.
        crtr.crtrImages = Sprites("knife", 10);
        crtr.panelSocialLike = Panel("panelSocialLike", c, false);
        crtr.textSocialMsg = Txt("textSocialMsg", crtr.panelSocialLike.transform);
        crtr.btnSocialLIkeGo = Btn("btnSocialLIkeGo", crtr.panelSocialLike.transform, "GO");
        crtr.btnSocialClose = Btn("btnSocialClose", crtr.panelSocialLike.transform, "X");
        crtr.spriteSociFB = Spr("spriteSociFB");
        crtr.spriteSociTwitter = Spr("spriteSociTwitter");

        // gifts: the home button, the hourly chest, the daily gift and its list of days
        gift.btnHome_gift = Btn("btnHome_gift", c, "GIFT");
        Img("img_bg", gift.btnHome_gift.transform);
        gift.nextGiftTime = Txt("nextGiftTime", gift.btnHome_gift.transform);
        // The white splash starts hidden.
        gift.splash_white = Off(Ui("splash_white", c, typeof(Image)));
        gift.panelGiftHourly = Panel("panelGiftHourly", c, false);
        Transform gh = gift.panelGiftHourly.transform;
        gift.textHourlyGift = Txt("textHourlyGift", gh, "10");
        gift.textHourlyGift.gameObject.AddComponent<FineTween>();
        gift.btnGiftGetHourly = Btn("btnGiftGetHourly", gh, "TAP");
        gift.hourlyChestBox = Ui("hourlyChestBox", gh, typeof(Image));
        gift.coinBlastParticle = Ps("coinBlastParticle", gh).gameObject;
        gift.panelGiftDaily = Panel("panelGiftDaily", c, false);
        gift.textDailyGift = Txt("textDailyGift", gift.panelGiftDaily.transform);
        gift.btnGiftGetDaily = Btn("btnGiftGetDaily", gift.panelGiftDaily.transform, "COLLECT");
        gift.panelGiftList = Panel("panelGiftList", c, false);
        Transform gl = gift.panelGiftList.transform;
        gift.panelBtnHolder = (RectTransform)Ui("panelBtnHolder", gl).transform;
        // The gift-day template, built like the knife one and deactivated when assigned to
        // giftSelectionButton.
        var gb = Btn("BtnGift", gl).gameObject;
        var day = gb.AddComponent<ItemButtonGift>();
        day.giftDayNumber = Txt("giftDayNumber", gb.transform);
        day.giftValue = Txt("giftValue", gb.transform);
        day.imgGift = Img("imgGift", gb.transform);
        day.imgSelectedMark = Img("imgSelectedMark", gb.transform);
        day.imgBgAnimation = Img("imgBgAnimation", gb.transform);
        day.imgCollectedTick = Img("imgCollectedTick", gb.transform);
        day.imgCollectedShade = Img("imgCollectedShade", gb.transform);
        gift.giftSelectionButton = Off(gb);
        gift.btnCollectGift = Btn("btnCollectGift", gl, "COLLECT");
        gift.matUnlockedShade = Mat("matGiftShade");
        gift.bgCommon = Spr("bgCommon");
        gift.bgSpecial = Spr("bgSpecial");
        gift.selectedMark = Spr("selectedMark");
        // allGifts is private and is set by reflection through SetField. It holds seven days with
        // values (i + 1) * 10, from 10 to 70, and the third and seventh days have the special
        // background. For example, i = 4 gives value 50, image gift4 and the common background.
        SetField(gift, "allGifts", Enumerable.Range(0, 7).Select(i => new ManagerUIGift.GiftInfo
        {
            giftValue = (i + 1) * 10, giftImage = Spr("gift" + i), isSpecialBG = i == 2 || i == 6,
        }).ToArray());

        // sharing: its camera, the two pictures it takes, and the invite-friends panel
        share.CameraSShot = Cam("CameraSShot", c, new Vector3(0, 0, -10), false, true, new Color(0.1f, 0.1f, 0.2f, 1));
        share.panelSHomeShot = Panel("panelSHomeShot", c, false);
        Txt("best_score_f", share.panelSHomeShot.transform);
        score.screenShareBestScore = Txt("screenShareBestScore", share.panelSHomeShot.transform);
        share.panelSMargeText = Panel("panelSMargeText", c, false);
        Txt("best_score_f", share.panelSMargeText.transform);
        // A 64 by 64 ARGB32 texture without mipmaps.
        share.shareLocalImage = new Texture2D(64, 64, TextureFormat.ARGB32, false) { name = "shareLocalImage" };
        share.panelInviteFriends = Panel("panelInviteFriends", c, false);
        var invite = Ui("PanelHolder", share.panelInviteFriends.transform).transform;
        // Each label is the name without its "Btn" prefix, in capitals, so "BtnFB_Messenger" shows
        // "FB_MESSENGER".
        foreach (var b in new[] { "BtnEmail", "BtnMessage", "BtnFB_Messenger", "BtnWhatsApp", "BtnViber", "BtnClose" })
            Btn(b, invite, b.Substring(3).ToUpperInvariant());

        // The tutorial panel starts active with its OK button.
        tut.panelDoTap = Panel("panelDoTap", c);
        Txt("Text", tut.panelDoTap.transform, "Tap to jump");
        tut.btnDoTapOK = Btn("btnDoTapOK", tut.panelDoTap.transform, "OK");

        // sound: one source per name that the scripts play
        var snd = Go("ManagerSound", null).AddComponent<ManagerSound>();
        snd.audioMixter = new AudioMixer { name = "MasterMixer" };
        snd.startSnapshot = new AudioMixerSnapshot { name = "Start" };
        snd.playerDieSnapshot = new AudioMixerSnapshot { name = "PlayerDie" };
        var group = new AudioMixerGroup { name = "SFX" };
        // sounds is private and is set by reflection. There is one Sound per clip name, all in the
        // SFX group at volume and pitch 1, and bg_music_1 is the only one that loops.
        SetField(snd, "sounds", new[] { "button_click", "game_win", "game_lose", "firework_gift", "camera_click",
            "collect_item", "player_step", "player_success", "bg_music_1" }.Select(n => new Sound
        {
            clipName = n, audioClip = new AudioClip { name = n }, volume = 1, pitch = 1, loop = n == "bg_music_1",
            audioMixerGroup = group,
        }).ToArray());

        // One object carries both the AdsAdMob and Ads0Manager components.
        Go("Ads0Manager", null, typeof(AdsAdMob), typeof(Ads0Manager));
        Go("GameCenterAndroid", null, typeof(GameCenterAndroid));
        Go("GameCenterIOS", null, typeof(GameCenterIOS));
        Go("ManagerUserInput", null, typeof(ManagerUserInput));

        // the pool, with the prefabs that the levels ask for
        var pooler = Go("ObjectPooler", null).AddComponent<ObjectPooler>();
        // Every pooled prefab is made a child of the pooler, then deactivated through Pool.
        Transform pt = pooler.transform;
        var coinTween = Tagged("CoinTween", pt, "tag_coin_tween", typeof(SpriteRenderer), typeof(FineTween), typeof(FineTween));
        var ring = Tagged("Ring", pt, "tag_ring_h1", typeof(Collider), typeof(FineTween));
        Rend("mesh", ring.transform);
        var groundL1 = Tagged("GroundL1", pt, "tag_ground_L1", typeof(Renderer));
        // The two ground prefabs differ in scale: (4, 2, 2) for GroundL1 and (14, 1, 1) for
        // Ground.
        groundL1.transform.localScale = new Vector3(4, 2, 2);
        var ground = Tagged("Ground", pt, "tag_ground", typeof(Renderer));
        ground.transform.localScale = new Vector3(14, 1, 1);
        // Builds a tagged sprite with a 2D collider and a child TextMesh named textNum; Tool and
        // Mora share it.
        GameObject Stamp(string name, string tag)
        {
            var s = Tagged(name, pt, tag, typeof(SpriteRenderer), typeof(Collider2D));
            Go("textNum", s.transform, typeof(TextMesh));
            return s;
        }
        // itemsToPool, L1 and L4 stay empty lists. Common items are 20 coin tweens, 3 rising
        // points and 3 coins. L2 has 60 ground pieces and 3 rings, and L3 has 3 grounds, 6 tools
        // and 6 moras.
        pooler.itemsToPool = new List<ObjectPooler.ObjectPoolItem>();
        pooler.itemsCommon = new List<ObjectPooler.ObjectPoolItem>
        {
            Pool(20, coinTween), Pool(3, Tagged("RisingPoint", pt, "tag_rising_point", typeof(TextMesh), typeof(RisingText))),
            Pool(3, Tagged("Coin", pt, "tag_coin", typeof(SpriteRenderer), typeof(Collider))),
        };
        pooler.itemsForL1 = new List<ObjectPooler.ObjectPoolItem>();
        pooler.itemsForL2 = new List<ObjectPooler.ObjectPoolItem> { Pool(60, groundL1), Pool(3, ring) };
        pooler.itemsForL3 = new List<ObjectPooler.ObjectPoolItem> { Pool(3, ground), Pool(6, Stamp("Tool", "tag_tool")), Pool(6, Stamp("Mora", "tag_mora")) };
        pooler.itemsForL4 = new List<ObjectPooler.ObjectPoolItem>();

        // debug overlays, shown by the hidden debug button
        Off(Go("FPSChecker", null, typeof(FPSChecker)));
        Off(Go("PerfChecker", null, typeof(PerfChecker)));
        Off(Go("AdsChecker", null, typeof(AdsChecker)));
        Go("UIExistance", null, typeof(UIExistance));
    }

    // ---- 2: GamePlay1, the basket level ----

    static void GamePlay1()
    {
        // The backdrop layers are children of the shaking camera, with GlowFog_2 hidden.
        var cam = MainCam(new Vector3(0, 0, -10), true);
        cam.gameObject.AddComponent<PerlinShakeCam>();
        foreach (var n in new[] { "Background", "Foreground", "GlowFog_1" }) Rend(n, cam.transform);
        Rend("GlowFog_2", cam.transform, false);
        // This object holds the camera reference and the spawner, and the ball's gameManger field
        // points back to it.
        var gm = Go("gameManger", null);
        gm.AddComponent<ManagerGameCam>().gameCamera = cam;
        var spawn = gm.AddComponent<SpawnObjectL1>();

        // the hoop, built facing left; SpawnObjectL1 places it
        var hoop = Go("Hoop", null, typeof(SpriteRenderer));
        Transform h = hoop.transform;
        // Four 2D colliders sit at fixed offsets: Success at the centre, Fault 0.5 below it,
        // GuardBack up and right at (0.6, 0.6), and GuardRing at (-0.5, 0). Program's "trigger
        // Player Success" hands Success's collider to the ball.
        At(Tagged("Success", h, "tag_success", typeof(Collider2D)), 0, 0);
        At(Tagged("Fault", h, "tag_fault", typeof(Collider2D)), 0, -0.5f);
        At(Tagged("GuardBack", h, "tag_guard_back", typeof(Collider2D)), 0.6f, 0.6f);
        At(Tagged("GuardRing", h, "tag_guard_ring", typeof(Collider2D)), -0.5f, 0);
        var net = At(Go("Net", h, typeof(Cloth), typeof(Collider2D)), 0, -0.3f);
        spawn.hoop = hoop;
        spawn.hoopCloth = net.GetComponent<Cloth>();
        spawn.topBlackHoop = At(Go("TopBlackHoop", null, typeof(SpriteRenderer)), 0, 4.6f);
        // The floor is placed by world position, 4.8 below the centre.
        Tagged("Floor", null, "tag_boundary", typeof(Collider2D)).transform.position = new Vector3(0, -4.8f, 0);
        // A scene coin, not pooled, at (-1.5, 2).
        At(Tagged("Coin", null, "tag_coin", typeof(SpriteRenderer), typeof(Collider2D), typeof(FineTween)), -1.5f, 2);

        // the ball
        var ball = At(Tagged("Player", null, "Player", typeof(Rigidbody2D), typeof(Collider2D)), 0, -3.5f);
        ball.GetComponent<Rigidbody2D>().gravityScale = 3;
        Go("PlayerSprite", ball.transform, typeof(SpriteRenderer));
        var pb = ball.AddComponent<ManagerPlayerBusket>();
        pb.gameManger = gm;
        pb.hitParticle = Ps("hitParticle", ball.transform);
        pb.trailParticle0 = Ps("trailParticle0", ball.transform);
        pb.trailParticle1 = Ps("trailParticle1", ball.transform);
        pb.trailParticle2 = Ps("trailParticle2", ball.transform);
        // The third trail and the rain, a child of the camera, start hidden.
        Off(pb.trailParticle2.gameObject);
        pb.rainParticle = Off(Ps("rainParticle", cam.transform).gameObject);
        pb.magicPortal = Go("magicPortal", ball.transform, typeof(ParticleSystem));
        pb.emptyRisingPoint = At(Go("emptyRisingPoint", ball.transform), 0, 0.6f);
        // The net object serves as both the cloth and the net collider.
        pb.hopNetCollider = net;
        // Every gameplay scene gets its own UISceneLoader.
        Go("UISceneLoader", null, typeof(UISceneLoader));
    }

    // ---- 3: GamePlay2, the jet level ----

    static void GamePlay2()
    {
        // A perspective camera at (0, 3, -7), tilted 15 degrees down about x.
        var cam = MainCam(new Vector3(0, 3, -7), false);
        cam.transform.rotation = Quaternion.Euler(15, 0, 0);
        var spawn = Go("SpawnObjectL2", null).AddComponent<SpawnObjectL2>();
        spawn.ground1 = Mat("ground1");
        spawn.ground2 = Mat("ground2");
        spawn.custom_green = Mat("custom_green");
        spawn.custome_purple = Mat("custome_purple");
        spawn.custome_yellow = Mat("custome_yellow");
        // The jet ball has only a 3D Collider, so only Program's trigger, through its fallback,
        // can use it as B.
        var ball = At(Tagged("JetBall", null, "Player", typeof(Collider)), 0, 0.5f);
        var jet = ball.AddComponent<ManagerPlayerJet>();
        jet.innerBall = Go("innerBall", ball.transform, typeof(Renderer));
        jet.trailParticle = Ps("trailParticle", ball.transform);
        Go("UISceneLoader", null, typeof(UISceneLoader));
    }

    // ---- 4 and 5: the knife levels ----

    // The knife rests until a swipe throws it; its tip and body report their contacts.
    static void Knife(float x, float y, float angle)
    {
        var knife = At(Tagged("Knife", null, "Player", typeof(Rigidbody2D), typeof(SpriteRenderer)), x, y);
        knife.transform.eulerAngles = new Vector3(0, 0, angle);
        knife.GetComponent<Rigidbody2D>().gravityScale = 0;
        // The hit particle is a root object, not a child of the knife.
        knife.AddComponent<ManagerPlayer>().knifeHitParticle = Go("knifeHitParticle", null, typeof(ParticleSystem));
        foreach (var point in new[] { true, false })
        {
            // The local offsets turn with the knife: at angle -90, as in GamePlay4, the point's
            // (0, -0.45) becomes (-0.45, 0), so the point sits at world (-2.55, 0). KnifePoint
            // gets isPoint true and KnifeBody false.
            var part = At(Go(point ? "KnifePoint" : "KnifeBody", knife.transform, typeof(Collider2D)), 0, point ? -0.45f : 0.15f);
            part.AddComponent<KnifeContact>().isPoint = point;
        }
    }

    static void GamePlay3()
    {
        // The camera is offset to (3, 1), and the spawner has its own shaking parent; the knife
        // stands upright at (0, 1).
        MainCam(new Vector3(3, 1, -10), true);
        var spawn = Go("SpawnObject", null).AddComponent<SpawnObject>();
        spawn.ParentShakey = Go("ParentShakey", null, typeof(PerlinShakeAny)).transform;
        Knife(0, 1, 0);
        Go("UISceneLoader", null, typeof(UISceneLoader));
    }

    static void GamePlay4()
    {
        MainCam(new Vector3(0, 0, -10), true);
        Knife(-2.1f, 0, -90);
        // The bench is one unit under the knife's start, and the stump is at (2, -1) on the other
        // side.
        At(Tagged("Bench", null, "tag_bench", typeof(SpriteRenderer), typeof(Collider2D)), -2.1f, -1);
        At(Tagged("Stump", null, "tag_tree_stamp", typeof(SpriteRenderer), typeof(Collider2D)), 2, -1);
        Go("UISceneLoader", null, typeof(UISceneLoader));
    }
}
