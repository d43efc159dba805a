// Jobs 5-7: the jet level, the knife levels and the level switch, reached through the in-game menu.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test starts from Play.Boot and reaches its level by pressing the in-game menu's mode
/// button, so the number of presses chooses the level.
/// </summary>
public class LevelTests
{
    // Play, then the in-game menu's mode button, pressed `times` times while the menu is open (2 s).
    static void ModeButton(int times)
    {
        // The 0.5 s run lets the game start before the menu button is pressed.
        Play.Click("btnPlay");
        StandIn.Run(0.5f);
        Play.Click("btnOpenMenu");
        StandIn.Frame();
        // Each press moves one level on: one press gives GamePlay2, two give GamePlay3 and three
        // give GamePlay4, as the tests assert.
        for (int i = 0; i < times; i++)
        {
            Play.Click("btnGameMode");
            StandIn.Frame();
        }
        // The extra 1.1 s lets the newly loaded level run before the caller inspects it.
        StandIn.Run(1.1f);
    }

    /// <summary>
    /// Names come back in load order (index 0 up to sceneCount - 1), so the tests compare them
    /// against ordered arrays such as GameUI followed by the level.
    /// </summary>
    static string[] Scenes() =>
        Enumerable.Range(0, SceneManager.sceneCount).Select(i => SceneManager.GetSceneAt(i).name).ToArray();

    /// <summary>
    /// Only direct children of parent are enumerated, and only those that are themselves active
    /// (activeSelf), so deactivated pooled pieces are not counted.
    /// </summary>
    static GameObject[] On(Transform parent, string tag) =>
        parent.Cast<Transform>().Select(t => t.gameObject).Where(g => g.activeSelf && g.CompareTag(tag)).ToArray();

    /// <summary>
    /// Reads the label on screen, so score checks test what the player sees.
    /// </summary>
    static string Score => Play.Get<Text>("text_current_score").text;

    [Fact]
    public void JetBallRollsPastRecycledTrackTakesCoinsAndCrashesOnARing()
    {
        Play.Boot();
        ModeButton(1);
        Assert.Equal(new[] { "GameUI", "GamePlay2" }, Scenes());
        GameObject ball = Play.Find("JetBall");
        Transform track = ManagerUI.instance.parentShakey;
        var colours = new HashSet<string>();
        // 150 steps of 0.2 s make 30 s of play; each step adds the material names of the rings
        // active at that moment, so colours seen on recycled rings are collected too.
        for (int i = 0; i < 150; i++)
        {
            StandIn.Run(0.2f, 0.05f);
            colours.UnionWith(On(track, "tag_ring_h1").Select(r => r.transform.Find("mesh").GetComponent<Renderer>().material.name));
        }
        // After 30 s the ball must be past z 300.
        float z = ball.transform.position.z;
        Assert.True(z > 300, "ball at z " + z);
        // The counts of active pieces are exact, and every piece must lie no more than 8 units
        // behind the ball with at least one ahead, so pieces left behind must have been moved
        // forward.
        foreach ((string tag, int count) in new[] { ("tag_ground_L1", 60), ("tag_ring_h1", 3), ("tag_coin", 3) })
        {
            float[] at = On(track, tag).Select(g => g.transform.position.z).ToArray();
            Assert.Equal(count, at.Length);
            Assert.True(at.Min() > z - 8 && at.Max() > z, tag + " from " + at.Min() + " to " + at.Max());
        }
        // Across all samples exactly these three material names must have appeared, compared after
        // sorting.
        Assert.Equal(new[] { "custom_green", "custome_purple", "custome_yellow" }, colours.OrderBy(c => c));

        // Taking a coin hides it, adds 1 to both the saved and the shown total, and does not stop
        // the run; the ball keeps moving at least 4 units further.
        GameObject coin = On(track, "tag_coin")[0];
        StandIn.Trigger(ball, coin.GetComponent<Collider>());
        StandIn.Run(0.5f);
        Assert.False(coin.activeSelf);
        Assert.Equal(1, DataPreferance.getAvailableTotalCoin());
        Assert.Equal("1", Play.Get<Text>("textTotalCoin").text);
        Assert.Equal(DataPreferance.GameState.Running, DataPreferance.currentGameState);
        Assert.True(ball.transform.position.z > z + 4);

        // Touching a ring ends the run: the state becomes GameOver, the ball is no longer active
        // and the game-over panel is shown.
        StandIn.Trigger(ball, On(track, "tag_ring_h1")[0].GetComponent<Collider>());
        StandIn.Run(1);
        Assert.Equal(DataPreferance.GameState.GameOver, DataPreferance.currentGameState);
        Assert.False(Play.Active("JetBall"));
        Assert.True(Play.Active("panelGameOver"));
        Assert.Empty(StandIn.Errors);
    }

    // A stamp of the tag in the level, else one from the pool.
    static Collider2D Stamp(string tag) =>
        (On(SpawnObject.instance.ParentShakey, tag).FirstOrDefault() ?? ObjectPooler.instance.GetPooledObjectSimple(tag)).GetComponent<Collider2D>();

    [Fact]
    public void ThrownKnifeScoresOnAStampRecyclesTheStampsAndAMissResets()
    {
        Play.Boot();
        ModeButton(2);
        // Two presses load the knife level GamePlay3.
        Assert.Equal(new[] { "GameUI", "GamePlay3" }, Scenes());
        GameObject knife = Play.Find("Knife"), point = Play.Find("KnifePoint");
        // X positions of both stamp kinds that are active in the level.
        float[] Stamps() => On(SpawnObject.instance.ParentShakey, "tag_mora").Concat(On(SpawnObject.instance.ParentShakey, "tag_tool"))
            .Select(s => s.transform.position.x).ToArray();
        // The farthest stamp before the throw, used later to show that stamps were moved ahead.
        float ahead = Stamps().Max();
        // A long rightward drag (2000 px across, 100 px up) throws the knife, which must be past x
        // 6 after 1 s.
        Play.Swipe(300, 300, 2300, 400);
        StandIn.Run(1);
        Assert.True(knife.transform.position.x > 6, "knife at " + knife.transform.position);

        // The knife point hits a mora stamp: the score becomes 1 and the best score saved for
        // level 3 becomes 1.
        StandIn.Collide(point, Stamp("tag_mora"), knife.transform.position);
        Assert.Equal("1", Score);
        Assert.Equal(1, DataPreferance.getBestScore(3));
        StandIn.Run(1.5f);
        // 1.5 s later six stamps are active, none more than 2 units behind the knife, and one lies
        // past the old farthest.
        float[] xs = Stamps();
        Assert.Equal(6, xs.Length);
        Assert.True(xs.Min() >= knife.transform.position.x - 2 && xs.Max() > ahead, "stamps from x " + xs.Min() + " to " + xs.Max());

        Play.Swipe(300, 300, 2300, 400);
        StandIn.Run(0.5f);
        // Hitting a tool stamp leaves the score at 1 for 0.9 s, and it reads 0 by 1.1 s, so the
        // reset comes between those two times.
        StandIn.Collide(point, Stamp("tag_tool"), knife.transform.position);
        StandIn.Run(0.9f);
        Assert.Equal("1", Score);
        StandIn.Run(0.2f);
        Assert.Equal("0", Score);

        // The next stick scores 1 again, and the best stays 1.
        StandIn.Run(1);
        Play.Swipe(300, 300, 2300, 400);
        StandIn.Run(1);
        StandIn.Collide(point, Stamp("tag_mora"), knife.transform.position);
        Assert.Equal("1", Score);
        Assert.Equal(1, DataPreferance.getBestScore(3));
        Assert.Empty(StandIn.Errors);
    }

    // Degrees between the knife's z rotation and its start, -90.
    static float Turn(GameObject knife)
    {
        // Adding 90 measures from the start angle of -90 and adding 360 keeps the value
        // non-negative before the modulo; the Min folds the result into 0 to 180. For example z
        // 300 gives (300 + 450) % 360 = 30, and z 240 gives 330, which folds to 30.
        float d = (knife.transform.eulerAngles.z + 90 + 360) % 360;
        return Mathf.Min(d, 360 - d);
    }

    [Fact]
    public void ModeFourPutsTheKnifeBackAtItsStart()
    {
        Play.Boot();
        ModeButton(3);
        // Three presses load GamePlay4.
        Assert.Equal(new[] { "GameUI", "GamePlay4" }, Scenes());
        GameObject knife = Play.Find("Knife");
        Collider2D bench = Play.Get<Collider2D>("Bench");
        // A short drag (400 px right, 200 px down) while the point leaves the bench must move the
        // knife more than 1 unit from its start at (-2.1, 0, 0) and turn it more than 10 degrees.
        Play.Swipe(300, 300, 700, 100);
        StandIn.Separate(Play.Find("KnifePoint"), bench);
        StandIn.Run(0.5f);
        Assert.True(Vector3.Distance(knife.transform.position, new Vector3(-2.1f, 0, 0)) > 1, "knife at " + knife.transform.position);
        Assert.True(Turn(knife) > 10, "knife turned " + knife.transform.eulerAngles.z);

        // A body hit resets after 0.7 s: the knife lands at its start, at rest, and stays there.
        StandIn.Collide(Play.Find("KnifeBody"), bench, bench.transform.position);
        // 0.6 s is just short of the 0.7 s reset, so the loop then allows up to 12 frames for the
        // knife to reach its start position and angle.
        StandIn.Run(0.6f);
        bool AtStart() => Vector3.Distance(knife.transform.position, new Vector3(-2.1f, 0, 0)) < 1e-4f && Turn(knife) < 1e-3f;
        bool back = false;
        for (int i = 0; i < 12 && !back; i++)
        {
            StandIn.Frame();
            back = AtStart();
        }
        Assert.True(back, "knife at " + knife.transform.position + ", turned " + knife.transform.eulerAngles.z);
        // Half a second later it must still be at its start, so it is not left moving.
        StandIn.Run(0.5f);
        Assert.True(AtStart(), "knife at " + knife.transform.position + ", turned " + knife.transform.eulerAngles.z);
    }

    [Fact]
    public void ModeButtonCyclesTheLevelsAndReplayReloadsTheCurrentOne()
    {
        Play.Boot();
        Play.Click("btnPlay");
        StandIn.Run(0.5f);
        Play.Click("btnOpenMenu");
        StandIn.Frame();
        // The presses give 2, 3, 4, 1 and 2, so the level wraps from 4 back to 1; each swap
        // happens within one frame, and GameUI stays loaded.
        foreach (int next in new[] { 2, 3, 4, 1, 2 })
        {
            Play.Click("btnGameMode");
            StandIn.Frame();
            Assert.Equal(new[] { "GameUI", "GamePlay" + next }, Scenes());
        }
        // Keeps the current ball so its fate can be checked after the reload.
        GameObject ball = Play.Find("JetBall");
        Play.Click("btnInGame_Reload");
        StandIn.Run(0.1f);
        Assert.Equal(new[] { "GameUI", "GamePlay2" }, Scenes());
        // The old ball compares equal to null, so it went with the old scene, and a new JetBall is
        // active in its place.
        Assert.True(ball == null);
        Assert.True(Play.Active("JetBall"));
        Assert.Empty(StandIn.Errors);
    }
}
