/*
 * Runs the camera-follow and timed-destroy components through the stub engine's frame loop and
 * checks where the camera settles. Each test first calls Scene or Engine.Reset to clear the shared
 * static engine state, then feeds mouse or touch input one frame at a time through Mouse and
 * Finger. AssertOrbit then lets ten simulated seconds pass and compares the camera against a point
 * 10 units from the truck.
 */
using System;
using UnityEngine;
using Xunit;

public class Tests
{
    GameObject truck;
    SmoothFollowOld follow;

    void Scene(int platform, int width, int height, bool target = true)
    {
        Engine.Reset();
        Application.platform = platform;
        Screen.width = width;
        Screen.height = height;
        truck = new GameObject("truck") { tag = "Truck" };
        truck.transform.position = new Vector3(3, 1, 4);
        truck.transform.eulerAngles = new Vector3(0, 90, 0);
        follow = new GameObject("camera").AddComponent<SmoothFollowOld>();
        if (target)
            follow.SetTarget(truck.transform);
    }

    static void Frames(int count)
    {
        for (var i = 0; i < count; i++)
            Engine.Frame(1 / 60f);
    }

    void Mouse(float x, float y, bool held)
    {
        Input.mousePosition = new Vector3(x, y, 0);
        Input.mouseHeld = held;
        Frames(1);
    }

    void Finger(float x, float y, TouchPhase phase, int fingers = 1)
    {
        Input.touches = new Touch[fingers];
        for (var i = 0; i < fingers; i++)
            Input.touches[i] = new Touch { position = new Vector2(x, y), phase = phase };
        Frames(1);
        // Touches are cleared after the one frame, so each finger event counts for a single frame
        // only.
        Input.touches = new Touch[0];
    }

    // Lets the camera settle, then checks it stands behind the truck at yaw 90 + angle, height 1 + offset.
    void AssertOrbit(float angle, float offset)
    {
        // 600 frames of 1/60 s each give the camera ten seconds to settle.
        Frames(600);
        var c = follow.transform;
        // With angle 0, yaw is 90°, so the expected camera sits at x = 3 − 10 = −7, z = 4, y = 1 +
        // offset.
        var yaw = (90 + angle) * Mathf.Deg2Rad;
        Assert.Equal(3 - 10 * MathF.Sin(yaw), c.position.x, 2);
        Assert.Equal(4 - 10 * MathF.Cos(yaw), c.position.z, 2);
        Assert.Equal(1 + offset, c.position.y, 2);
        Assert.Equal(90 + angle, c.eulerAngles.y, 1);
    }

    [Fact]
    public void CameraFollowsTheTruckOnlyWithATarget()
    {
        Scene(0, 800, 480);
        AssertOrbit(0, 5);
        // Without SetTarget the camera is expected to stay at the origin.
        Scene(0, 800, 480, false);
        Frames(60);
        Assert.Equal(0, follow.transform.position.x);
        Assert.Equal(0, follow.transform.position.y);
    }

    [Fact]
    public void MouseDragOrbitsByHalfItsPixelsAndATwentiethOfItsHeight()
    {
        Scene(7, 800, 480);
        Mouse(400, 100, true);
        Mouse(405, 100, true);
        AssertOrbit(2, 4.5f);
        // Dragging 40 px lowers the offset from 4.5 to 2.5, a twentieth of the movement; the 100
        // px drag below would give −2.5, but the test expects it to stop at 0.
        Mouse(405, 140, true);
        Mouse(405, 140, false);
        AssertOrbit(2, 2.5f);
        Mouse(405, 100, true);
        Mouse(405, 200, true);
        AssertOrbit(2, 0);
    }

    [Fact]
    public void SetTargetPutsTheOrbitBackOnTheHeading()
    {
        Scene(0, 800, 480);
        Mouse(400, 100, true);
        Mouse(440, 100, true);
        Mouse(440, 100, false);
        follow.SetTarget(truck.transform);
        AssertOrbit(0, 6);
    }

    [Theory]
    [InlineData(1600, 960, 0, 5)]
    [InlineData(800, 480, 5, 4.5f)]
    public void GuiZonesAreScaledFrom800x480(int width, int height, float angle, float offset)
    {
        Scene(0, width, height);
        // The same 10 px drag at x = 500 orbits by 5° at 800x480 but leaves the default orbit at
        // 1600x960.
        Mouse(500, 100, true);
        Mouse(510, 100, true);
        Mouse(510, 100, false);
        AssertOrbit(angle, offset);
    }

    [Fact]
    public void OneFingerDragOrbitsAndTwoFingersDoNot()
    {
        // Platform 8 counts as mobile, so input comes from touches.
        Scene(8, 800, 480);
        Input.mousePosition = new Vector3(50, 50, 0);
        Finger(400, 100, TouchPhase.Began);
        Finger(405, 140, TouchPhase.Moved);
        AssertOrbit(2, 3);
        Finger(405, 40, TouchPhase.Moved);
        AssertOrbit(2, 4.5f);
        Finger(405, 200, TouchPhase.Moved);
        AssertOrbit(2, 0);
        // Two fingers moving 60 px are expected to leave the orbit unchanged.
        Finger(465, 100, TouchPhase.Moved, 2);
        AssertOrbit(2, 0);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void TimedObjectDestructorDestroysAfterTimeOut(bool detach)
    {
        Engine.Reset();
        var smoke = new GameObject("smoke");
        var child = new GameObject("child");
        child.transform.parent = smoke.transform;
        var destructor = smoke.AddComponent<TimedObjectDestructor>();
        destructor.timeOut = 0.5f;
        destructor.detachChildren = detach;
        // 24 frames are 0.4 s, short of the 0.5 s timeout; 12 more reach 0.6 s.
        Frames(24);
        Assert.True(smoke && child);
        Frames(12);
        Assert.False(smoke);
        // The child survives only when children are detached first.
        Assert.Equal(detach, (bool)child);
    }
}
