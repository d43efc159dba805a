// The rules the jobs rest on: eases, noise, texture crops and colours, plane meets, and tweens.
using System;
using System.Collections.Generic;
using System.Linq;
using FastShadowProjector;
using UnityEngine;
using Xunit;
using Ease = Util_Easing.Ease;

public class RuleTests
{
    [Fact]
    public void EveryEaseRunsFromStartToEnd()
    {
        foreach (Ease ease in Enum.GetValues<Ease>())
        {
            // Each ease gives start 2 at t 0 and end 5 at t 1, to four decimals.
            Assert.Equal(2, Util_Easing.Evaluate(ease, 2, 5, 0), 4);
            Assert.Equal(5, Util_Easing.Evaluate(ease, 2, 5, 1), 4);
        }
        // These two eases are also called directly, so they are checked the same way.
        foreach (Func<float, float, float, float> ease in new Func<float, float, float, float>[] { Util_Easing.EaseOutSine, Util_Easing.EaseInOutSine })
        {
            Assert.Equal(2, ease(2, 5, 0), 4);
            Assert.Equal(5, ease(2, 5, 1), 4);
        }
    }

    [Fact]
    public void NoiseSpansZeroToOne()
    {
        // This samples 20 by 20 by 20, or 8000, points at non-integer steps, with x and y running
        // from -10 to 9.
        var n = (from x in Enumerable.Range(-10, 20) from y in Enumerable.Range(-10, 20) from z in Enumerable.Range(0, 20)
                 select Util.Noise.GetNoise(x * 0.37f, y * 0.41f, z * 0.29f)).ToList();
        Assert.All(n, v => Assert.InRange(v, 0f, 1f));
        // Values must reach below 0.25 and above 0.75, so the output spans most of the range
        // instead of clustering.
        Assert.True(n.Min() < 0.25f && n.Max() > 0.75f);
    }

    [Fact]
    public void CropKeepsTheMiddleRowsAndHexBecomesColour()
    {
        var source = new Texture2D(4, 10, TextureFormat.ARGB32, false);
        // Since the texture is 4 wide, i / 4 is the row index, so each row's red is row / 10, from
        // 0 for row 0 to 0.9 for row 9.
        source.SetPixels(Enumerable.Range(0, 40).Select(i => new Color(i / 4 / 10f, 0, 0, 1)).ToArray());
        Texture2D crop = DataConstants.cropTexture(source, 20, 30);
        // The crop keeps all 4 columns and rows 3 to 7: red runs from 0.3 in the bottom-left pixel
        // to 0.7 in the top-right one.
        Assert.Equal((4, 5), (crop.width, crop.height));
        Assert.Equal(0.3f, crop.GetPixel(0, 0).r);
        Assert.Equal(0.7f, crop.GetPixel(3, 4).r);

        // The leading # is optional. FF becomes 1, 80 becomes 128/255 and 00 becomes 0, and alpha
        // is always 1.
        Assert.Equal(new Color(1, 128 / 255f, 0, 1), DataConstants.convertToColor("#FF8000"));
        Assert.Equal(new Color(0, 0, 1, 1), DataConstants.convertToColor("0000FF"));
    }

    [Fact]
    public void ThreePlanesMeetAtTheirCommonPoint()
    {
        var p = new Vector3(1, -2, 3);
        // The three normals are independent, so the planes through p meet only at p.
        Vector3 meet = FSPUtils.Get3PlaneConcurrencePoint(new Plane(new Vector3(1, 0, 0), p),
            new Plane(new Vector3(1, 1, 0), p), new Plane(new Vector3(1, 2, 3), p));
        Assert.True((meet - p).magnitude < 1e-4f, meet.ToString());
    }

    static FineTween Tween() => new GameObject("tween", typeof(FineTween)).GetComponent<FineTween>();

    // x each frame for the given seconds
    static List<float> Xs(FineTween tween, float seconds) =>
        Enumerable.Range(0, (int)(seconds * 60)).Select(_ => { StandIn.Frame(); return tween.transform.position.x; }).ToList();

    [Fact]
    public void TweenWaitsItsDelayThenArrives()
    {
        Play.Fresh();
        FineTween tween = Tween();
        // The move goes from x 1 to x 3 over 1 s after a 0.5 s delay.
        tween.doMove(new Vector3(1, 0, 0), new Vector3(3, 0, 0), 1, 0.5f, Ease.EaseOutSine);
        // During the delay, x stays at 0 rather than jumping to the start at 1.
        Assert.All(Xs(tween, 0.45f), x => Assert.Equal(0, x));
        Assert.True(tween.isMoveEnable);
        // By the end, x lands exactly on 3 and the move flag is cleared.
        Assert.Equal(3, Xs(tween, 1.2f).Last());
        Assert.False(tween.isMoveEnable);
    }

    [Fact]
    public void LoopGoesToAndBackUntilMoveDisabled()
    {
        Play.Fresh();
        FineTween tween = Tween();
        // A looping linear move of 0.5 s reaches 3 and comes back to 1 within 1.2 s.
        tween.doMove(new Vector3(1, 0, 0), new Vector3(3, 0, 0), 0.5f, 0, Ease.Linear, true);
        List<float> xs = Xs(tween, 1.2f);
        int top = xs.IndexOf(3f);
        Assert.True(top >= 0);
        Assert.Contains(1f, xs.Skip(top));
        Assert.True(tween.isMoveEnable);
        // Clearing the flag stops the motion within six frames. After that x no longer changes,
        // and the flag stays false.
        tween.isMoveEnable = false;
        float stop = Xs(tween, 0.1f).Last();
        Assert.All(Xs(tween, 0.5f), x => Assert.Equal(stop, x));
        Assert.False(tween.isMoveEnable);
    }
}
