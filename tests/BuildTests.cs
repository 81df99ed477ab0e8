/*
 * Checks MathVector's nearest-point helpers on the segment (0,0) to (4,0): a point above it drops
 * straight down, and points past either end clamp to that end.
 */
using MiniatureTools;
using UnityEngine;
using Xunit;

public class BuildTests
{
    [Fact]
    public void ClosestPointOnSegmentIsClampedAtItsEnds()
    {
        Vector2 a = new Vector2(0, 0), b = new Vector2(4, 0);
        // Assert.Equal compares with Vector2's exact Equals, not the 1e-5 tolerance of ==, so each
        // projection must come out exactly.
        Assert.Equal(new Vector2(1, 0), MathVector.ClosestPointOnLineSegment(a, b, new Vector2(1, 3)));
        Assert.Equal(a, MathVector.ClosestPointOnLineSegment(a, b, new Vector2(-2, 1)));
        Assert.Equal(b, MathVector.ClosestPointOnLineSegment(a, b, new Vector2(9, -1)));
        // the endless line is not clamped
        Assert.Equal(new Vector2(9, 0), MathVector.ClosestPointOnLine(a, b, new Vector2(9, -1)));
    }
}
