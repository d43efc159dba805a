// The services the jobs rest on: ads, debug overlays, the pool, shakes, the frustum gizmo, the
// projector camera, the knife data and the sound.
using System.Collections.Generic;
using System.Linq;
using FastShadowProjector;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ServiceTests
{
    // A root object of the GameUI scene, active or not.
    static GameObject Root(string name)
    {
        var roots = new List<GameObject>();
        // GetRootGameObjects also returns inactive roots, so the disabled checkers can be found
        // and switched on.
        SceneManager.GetSceneByName("GameUI").GetRootGameObjects(roots);
        return roots.First(g => g.name == name);
    }

    static void Gui(params string[] labels)
    {
        foreach (string l in labels) StandIn.ClickGui(l);
        // One frame after the clicks lets the GUI act on them.
        StandIn.Frame();
    }

    [Fact]
    public void AdsWaitForPermissionRewardAndBanner()
    {
        Play.Boot();
        Root("AdsChecker").SetActive(true);
        var ads = Ads0Manager.instance;
        ads.ResetIntslPermission();
        // 180 s after the reset, the interstitial is still not permitted. Six more seconds permit
        // it, and showing it uses the permission up.
        StandIn.Run(180, 0.5f);
        Gui("Show Interstitial");
        Assert.False(Ads0Manager.isInterstitialPermited);
        Assert.False(Play.Logged("ads: interstitial shown"));
        StandIn.Run(6, 0.5f);
        Gui("Show Interstitial");
        Assert.True(Play.Logged("ads: interstitial shown"));
        Assert.False(Ads0Manager.isInterstitialPermited);

        bool rewarded = false;
        ads.ShowRewardedVideo(ok => rewarded = ok);
        StandIn.Frame();
        Assert.True(rewarded);
        // After a rewarded video, the callback gets true and the next interstitial is 90 away.
        Assert.Equal(90, ads.IntstlWillPermittedAfter());

        Gui("Show Banner");
        Gui("Show Banner");
        Gui("Hide Banner");
        ads.DestroyBanner();
        Assert.Equal(new[] { "loaded", "shown", "hidden", "destroyed" },
            StandIn.Log.Where(l => l.StartsWith("ads: banner")).Select(l => l.Split(' ')[2]));
        Assert.False(ads.isBannerReady());
        Gui("Disable Ads");
        // Disable Ads switches off the checker itself.
        Assert.False(Play.Active("AdsChecker"));
    }

    [Fact]
    public void OverlaysShowFiguresUntilDisabled()
    {
        Play.Boot();
        Root("FPSChecker").SetActive(true);
        Root("PerfChecker").SetActive(true);
        // 1.5 s gives the FPS counter time to settle on 60.
        StandIn.Run(1.5f);
        Assert.Contains("60 fps", StandIn.GuiLabels);
        // 14 and 13 are the lengths of the "UsedHeapsize: " and "AndroidHeap: " prefixes, so the
        // parse reads only the figure.
        Assert.Contains(StandIn.GuiLabels, l => l.StartsWith("UsedHeapsize: ") && int.Parse(l.Substring(14)) > 0);
        Assert.Contains(StandIn.GuiLabels, l => l.StartsWith("AndroidHeap: ") && int.Parse(l.Substring(13)) > 0);
        Gui("Disable FPS", "Disable Perf");
        StandIn.Frame();
        // Once disabled, neither overlay draws its labels.
        Assert.DoesNotContain(StandIn.GuiLabels, l => l.EndsWith(" fps") || l.StartsWith("UsedHeapsize"));
    }

    [Fact]
    public void PoolReusesIdleObjectsThenGrows()
    {
        Play.Boot();
        var pool = ObjectPooler.instance;
        var at = new Vector3(1, 2, 3);
        // The modified get activates the object and places it at the given position.
        GameObject ring = pool.GetPooledObjectModified("tag_ring_h1", at, Vector3.zero);
        Assert.True(ring.activeSelf);
        Assert.Equal(at, ring.transform.position);
        ring.SetActive(false);
        Assert.Same(ring, pool.GetPooledObjectModified("tag_ring_h1", at, Vector3.zero));
        // Two further gets plus the first ring are three distinct objects, so the pool holds at
        // least three.
        var busy = Enumerable.Range(0, 2).Select(_ => pool.GetPooledObjectModified("tag_ring_h1", at, Vector3.zero)).Append(ring).ToList();
        Assert.Equal(3, busy.Distinct().Count());
        // With all three busy, the simple get still returns a new object carrying the tag.
        GameObject extra = pool.GetPooledObjectSimple("tag_ring_h1");
        Assert.DoesNotContain(extra, busy);
        Assert.Equal("tag_ring_h1", extra.tag);
        // An unknown tag returns null.
        Assert.Null(pool.GetPooledObjectSimple("tag_none"));
    }

    [Fact]
    public void ShakesMoveThenPutBack()
    {
        Play.Boot();
        Transform cam = PerlinShakeCam.instance.transform, any = Play.Find("ParentShakey").transform;
        Vector3 camAt = cam.position, anyAt = any.position;
        PerlinShakeCam.instance.PlayShake(1, 20, 0.5f);
        any.GetComponent<PerlinShakeAny>().PlayShake(1, 20, 0.5f);
        // Noise can sit near its middle for a frame, so the move is looked for over the shake's first half.
        float camMoved = 0, anyMoved = 0;
        for (int i = 0; i < 30; i++)
        {
            StandIn.Frame();
            camMoved = Mathf.Max(camMoved, (cam.position - camAt).magnitude);
            anyMoved = Mathf.Max(anyMoved, (any.position - anyAt).magnitude);
        }
        Assert.True(camMoved > 0.01f && anyMoved > 0.01f);
        // After 0.7 s more, both transforms are back exactly where they started.
        StandIn.Run(0.7f);
        Assert.Equal(camAt, cam.position);
        Assert.Equal(anyAt, any.position);
    }

    [Fact]
    public void FrustumDrawsTheTwelveEdgesOfItsCorners()
    {
        Play.Fresh();
        var cam = new GameObject("cam", typeof(Camera)).GetComponent<Camera>();
        cam.transform.position = new Vector3(1, 2, 3);
        FSPDebugUtils.DrawCameraFrustumPlanes(cam);
        // This assumes a Unity camera's defaults: 60° vertical field of view, near 0.3 and far
        // 1000, so the half-height at distance d is d·tan 30°.
        float t = Mathf.Tan(30 * Mathf.Deg2Rad);
        // corner i: bit 2 far, bit 1 top, bit 0 right
        var corners = (from d in new[] { 0.3f, 1000f } from y in new[] { -1, 1 } from x in new[] { -1, 1 }
                       select new Vector3(1 + x * d * t * cam.aspect, 2 + y * d * t, 3 + d)).ToList();
        // The tolerance grows with the corner's distance, so corners about 1000 away still match.
        // An unmatched point gives -1, which fails the bit check.
        int Id(Vector3 p) => corners.FindIndex(c => (p - c).magnitude < 0.001f * (1 + c.magnitude));
        var edges = StandIn.Lines.Select(l => (a: Id(l.from), b: Id(l.to))).ToList();
        Assert.Equal(12, edges.Count);
        // Corners joined by a frustum edge differ in exactly one bit, like a cube's edges.
        Assert.All(edges, e => Assert.Equal(1, System.Numerics.BitOperations.PopCount((uint)(e.a ^ e.b))));
        // Twelve distinct one-bit pairs are all twelve edges of the corner cube, each drawn once.
        Assert.Equal(12, edges.Select(e => (System.Math.Min(e.a, e.b), System.Math.Max(e.a, e.b))).Distinct().Count());
    }

    [Fact]
    public void ProjectorCameraForwardsSetCallbacksOnly()
    {
        Play.Fresh();
        var go = new GameObject("light", typeof(Camera), typeof(GlobalProjectorLightCamera));
        var light = go.GetComponent<GlobalProjectorLightCamera>();
        var calls = new List<string>();
        StandIn.Frame();
        // The first frame runs with no callback set and adds nothing. The second adds "cull" once
        // PreCullCallback is set.
        light.PreCullCallback = () => calls.Add("cull");
        StandIn.Frame();
        light.PostRenderCallback = () => calls.Add("render");
        go.GetComponent<Camera>().Render();
        // The manual Render calls both callbacks, giving a second "cull" and then "render".
        Assert.Equal(new[] { "cull", "cull", "render" }, calls);
        Assert.Empty(StandIn.Errors);
    }

    [Fact]
    public void KnifeDataAndChallengeWordsLoad()
    {
        var data = new ReadKnives();
        List<ItemCharacter> knives = data.LoadAllKnivesData();
        Assert.Equal(new[] { 0, 100, 200, 300, 400, 500, 750, 1000, 1500, 2000 }, knives.Select(k => k.price));
        // Weights run 10, 12, up to 28, and rotation speeds 20, 22, up to 38, one per knife in
        // price order.
        Assert.Equal(Enumerable.Range(0, 10).Select(i => 10 + 2 * i), knives.Select(k => k.weigth));
        Assert.Equal(Enumerable.Range(0, 10).Select(i => 20 + 2 * i), knives.Select(k => k.rotationSpeed));
        Assert.Equal(new[] { "JET", "BOX", "FLY", "COIN", "RING", "STAR", "KNIFE" }, data.LoadAllChallengesWord());
    }

    [Fact]
    public void SoundsFollowNamesSettingsAndMixer()
    {
        Play.Fresh();
        // SFX is turned off before the scenes load, so the first playSound stays silent.
        DataPreferance.isSFXEnable(false);
        SceneManager.LoadScene(0);
        StandIn.Run(5);
        var sound = ManagerSound.instance;
        AudioSource win = Play.Get<AudioSource>("sound_1_game_win"), music = Play.Get<AudioSource>("sound_8_bg_music_1");
        Assert.True(music.isPlaying);
        sound.playSound("game_win");
        Assert.False(win.isPlaying);
        // Setting the static flag turns effects back on without touching the saved setting.
        ManagerSound.isGameSFXEnable = true;
        sound.playSound("game_win");
        Assert.True(win.isPlaying);
        sound.stopSound("game_win");
        Assert.False(win.isPlaying);
        DataPreferance.isBGMusicEnable(false);
        // With background music off in the saved settings, a play request still leaves the music
        // stopped.
        sound.playStopBgMusic(true);
        Assert.False(music.isPlaying);

        sound.setMasterVol(-10);
        sound.setBgMusicVol(-20);
        sound.setSFXVol(-30);
        Assert.Equal(new[] { -10f, -20f, -30f }, new[] { "MasterVolume", "BGMusicVolume", "SFXVolume" }
            .Select(n => sound.audioMixter.GetFloat(n, out float v) ? v : 0));
        sound.SnapshotGameStart(0.3f);
        sound.SnapshotGameOver(2.5f);
        // Each snapshot change logs its name and transition time.
        Assert.Equal(new[] { "audio: snapshot Start in 0.3s", "audio: snapshot PlayerDie in 2.5s" }, StandIn.Log.TakeLast(2));
    }
}
