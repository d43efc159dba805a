// The rules a round rests on: saved best scores, the assist threshold and the hoop's side.
using UnityEngine;
using Xunit;

public class RoundRuleTests
{
    [Fact]
    public void BestScoreKeepsTheHigherPerMode()
    {
        Play.Fresh();
        // A lower score for the same mode leaves the stored 7 in place, and mode 2 is saved apart
        // from mode 1, so each mode keeps its own best.
        DataPreferance.setBestScore(1, 7);
        DataPreferance.setBestScore(1, 3);
        DataPreferance.setBestScore(2, 5);
        Assert.Equal(7, DataPreferance.getBestScore(1));
        Assert.Equal(5, DataPreferance.getBestScore(2));
        // A higher score replaces the stored best.
        DataPreferance.setBestScore(1, 8);
        Assert.Equal(8, DataPreferance.getBestScore(1));
    }

    // Normal play below 75% of the expected baskets; up to 99% only after five losses in a row.
    [Theory]
    [InlineData(2, 4, 0, true)]
    [InlineData(3, 4, 0, false)]
    [InlineData(3, 4, 5, true)]
    [InlineData(3, 4, 4, false)]
    [InlineData(99, 100, 5, false)]
    public void NormalBehaveAtItsThresholds(int success, int expected, int failedInARow, bool normal)
    {
        Play.Fresh();
        // isNormalBehave is called on an instance, while the counters it reads are static fields,
        // so a component is created only to make the call.
        var score = new GameObject("UI").AddComponent<ManagerUIScore>();
        // Traced cases: 2 of 4 is 50%, so play is normal. 3 of 4 is exactly 75%, which already
        // counts as not normal. Five failures in a row bring it back to normal, but four do not.
        // 99 of 100 stays outside even after five failures.
        ManagerUIScore.currentSuccess = success;
        ManagerUIScore.estimateSuccess = expected;
        ManagerUIScore.continousFailed = failedInARow;
        Assert.Equal(normal, score.isNormalBehave());
    }

    [Fact]
    public void HoopMovesToTheMirroredOtherSideWithinTheStage()
    {
        Play.Boot();
        var spawn = Play.Get<SpawnObjectL1>("gameManger");
        Transform hoop = Play.Find("Hoop").transform;
        Vector3 stage = ManagerGameCam.stageDimension;
        // Each changeBusketHopPosition call flips the hoop, so the sides checked run 1, -1, 1.
        foreach (int side in new[] { 1, -1, 1 })
        {
            // With stage.x at 5, the hoop sits at x 3.5 on the right or -3.5 on the left.
            Assert.Equal(side * stage.x * 0.7f, hoop.position.x, 3);
            // The sign of the hoop's x scale matches the side it stands on.
            Assert.Equal(side, System.Math.Sign(hoop.localScale.x));
            Assert.InRange(hoop.position.y, -0.1f * stage.y, 0.4f * stage.y);
            Assert.Equal(hoop.position, SpawnObjectL1.currentHopPosition);
            spawn.changeBusketHopPosition(1);
            // Half a second after the call, the hoop has not yet crossed to the new side.
            StandIn.Run(0.5f);
            Assert.Equal(side, System.Math.Sign(hoop.position.x));
            // The extra 0.6 s lets the move finish before the next pass checks the new side.
            StandIn.Run(0.6f);
        }
    }
}
