/*
 * Drives the movement scripts frame by frame and checks their positions, rotations, scales and
 * scene switches. Each test builds a one-object scene through Add, or its own scene through Load,
 * then advances time with Run or single Engine.Frame calls and reads the transform. For the
 * sticker, touches are set through Input.SetTouches before each frame, so each frame sees exactly
 * the fingers given. The expected numbers follow from the speeds, durations and deltas set in each
 * test's setup.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MotionTests : GameTest
{
    /// <summary>
    /// Loads a scene named "Scene" holding one object with component T. The setup runs inside the
    /// builder together with Make, so the fields are set while the scene is built rather than after
    /// Load returns.
    /// </summary>
    static T Add<T>(string name, Action<T> setup = null) where T : Component
    {
        // Captured by the builder closure and assigned only when the scene is built, so it stays
        // null until Load runs the builder.
        T component = null;
        Load("Scene", () =>
        {
            component = Make(name, null, typeof(T)).GetComponent<T>();
            setup?.Invoke(component);
        });
        return component;
    }

    // A sine float reaches +delta at half its period and is back at the centre at the end of it.
    [Fact]
    public void FloatObjectFollowsASine()
    {
        var floater = Add<FloatObject>("Cloud", f => { f.duration = 2; f.delta = new Vector2(0, 100); f.useSine = true; f.startOnAwake = true; });
        floater.transform.localPosition = new Vector3(10, 20, 0);
        // About 52 frames of 0.02 s reach half of the 2 s period, so y should be near 20 + 100 =
        // 120. The range allows a little under that for the sine's rounding near its peak.
        Run(1.04f);
        Assert.InRange(floater.transform.localPosition.y, 119f, 120.01f);
        Assert.Equal(10, floater.transform.localPosition.x, 3);
        Run(1f);
        Assert.InRange(floater.transform.localPosition.y, 15f, 25f);
    }

    // A bouncing float turns back at the centre plus or minus delta, half of it when bidirectional.
    [Theory]
    [InlineData(false, 25f, 50f, 75f, 100f, 75f, 50f, 25f, 0f)]
    [InlineData(true, 25f, 50f, 25f, 0f, -25f, -50f, -25f, 0f)]
    public void FloatObjectBouncesBetweenItsBounds(bool bidirectional, params float[] expected)
    {
        var floater = Add<FloatObject>("Cloud", f => { f.duration = 1; f.delta = new Vector2(0, 100); f.bidirectional = bidirectional; f.startOnAwake = true; });
        Run(0.04f);
        float[] ys = new float[8];
        // Each 0.5 s frame moves the cloud 25 units. The plain row climbs to 100 and comes back to
        // 0, while the bidirectional row turns at +50 and -50, half of delta on each side.
        for (int i = 0; i < 8; i++) { Engine.Frame(0.5f); ys[i] = floater.transform.localPosition.y; }
        Assert.Equal(expected, ys);
    }

    // The rays spin at 100 degrees a second.
    [Fact]
    public void RayRotatorSpins()
    {
        var rays = Add<RayRotator>("Rays");
        // 0.9 s at 100 degrees a second gives 90 degrees around z, checked to one decimal place.
        Run(0.9f);
        Assert.Equal(90, rays.transform.rotation.eulerAngles.z, 1);
    }

    // An animal wanders and stays inside its borders (±600, ±300), turning back when past one.
    [Fact]
    public void AnimalWandersInsideItsBorders()
    {
        var animal = Add<AnimalController>("Animal", a => { a.moveSpeed = 300; a.turnSpeed = 5; });
        Vector3 start = animal.transform.position;
        float maxX = 0, maxY = 0;
        // 3000 frames of 0.02 s is 60 s of wandering, long enough to reach and turn at the borders
        // many times.
        for (int i = 0; i < 3000; i++)
        {
            Engine.Frame(0.02f);
            maxX = Math.Max(maxX, Math.Abs(animal.transform.localPosition.x));
            maxY = Math.Max(maxY, Math.Abs(animal.transform.localPosition.y));
        }
        Assert.NotEqual(start, animal.transform.position);
        // At 300 units a second one frame moves 6 units, so the 10 units of slack above 600 and
        // 300 allow the frame in which the animal crosses a border before turning back.
        Assert.InRange(maxX, 0, 610);
        Assert.InRange(maxY, 0, 310);
    }

    // The strip slides to its end after half a second, then opens its scene; with none it stays.
    [Theory]
    [InlineData("Map", "Map")]
    [InlineData("", "Scene")]
    public void StripMoverSlidesThenOpensItsScene(string sceneToOpenAtEnd, string sceneAfter)
    {
        var strip = Add<StripMover>("Strip", s => { s.finalXPos = -1000; s.animTime = 1; s.sceneToOpenAtEnd = sceneToOpenAtEnd; });
        strip.transform.localPosition = new Vector3(0, 50, 0);
        // At 1.02 s the strip is near -500, about halfway to its finalXPos of -1000. The y of 50
        // set before the run must not change.
        Run(1.02f);
        Assert.InRange(strip.transform.localPosition.x, -560f, -440f);
        Assert.Equal(50, strip.transform.localPosition.y);
        Run(0.6f);
        // Add loaded a scene named "Scene", so with an empty sceneToOpenAtEnd the active scene is
        // still "Scene" after the slide.
        Assert.Equal(sceneAfter, ActiveScene);
    }

    // The background scrolls left and, once a tile is past, comes back with its tiles swapped.
    [Fact]
    public void ScrollingBackgroundLoops()
    {
        Load("RunnerGame", () =>
        {
            var bg = Make("Background", null, typeof(ScrollingBackground));
            Make("A", bg.transform, typeof(Image));
            Make("B", bg.transform, typeof(Image)).transform.localPosition = new Vector3(1280, 0, 0);
        });
        var background = GameObject.Find("Background").transform;
        // After 1 s at the scroll speed the background stands at -700, checked to whole units.
        Run(1f);
        Assert.Equal(-700, background.localPosition.x, 0);
        // By about 1.9 s the background would be near -1330, past the 1280-wide tile. Moving it
        // back by one tile gives about -50, and the children swap, so child 0 now sits at 1280 and
        // child 1 at 0.
        Run(0.9f);
        Assert.InRange(background.localPosition.x, -100, 0);
        Assert.Equal(1280, background.GetChild(0).localPosition.x);
        Assert.Equal(0, background.GetChild(1).localPosition.x);
    }

    /// <summary>
    /// Builds a touch from its position, its movement since the last frame and its phase. The
    /// previous position is position minus delta.
    /// </summary>
    static Touch Finger(float x, float y, float dx, float dy, TouchPhase phase) =>
        new Touch { position = new Vector2(x, y), deltaPosition = new Vector2(dx, dy), phase = phase };

    // One finger drags; two fingers scale within limits and rotate; lifting them gives dragging back.
    [Fact]
    public void DragPinchAndRotate()
    {
        GameObject sticker = null;
        Load("Camera", () => sticker = Make("Sticker", null, typeof(BEA_Drag), typeof(BEA_PinchZoomRotate)));
        var pinch = sticker.GetComponent<BEA_PinchZoomRotate>();
        Engine.Frame(0.02f);

        // One moving finger with delta (10, 5) drags the sticker from the origin by exactly that
        // delta.
        Input.SetTouches(Finger(110, 105, 10, 5, TouchPhase.Moved));
        Engine.Frame(0.02f);
        Assert.Equal(new Vector3(10, 5, 0), sticker.transform.position);

        // Two fingers 200 apart, each moved 10 away from the other, start the pinch. BEA_Drag is
        // switched off, and the scale grows to 1.2.
        Input.SetTouches(Finger(300, 100, 10, 0, TouchPhase.Moved), Finger(100, 100, -10, 0, TouchPhase.Moved));
        Engine.Frame(0.02f);
        Assert.True(pinch.isActive);
        Assert.False(sticker.GetComponent<BEA_Drag>().enabled);
        Assert.Equal(1.2f, sticker.transform.localScale.x, 3);

        float a = 10 * Mathf.Deg2Rad;
        Vector2 turned = new Vector2(100 + 200 * (float)Math.Cos(a), 100 + 200 * (float)Math.Sin(a));
        // The first finger moves from (300, 100) along a circle of radius 200 around the still
        // finger at (100, 100). The angle turns by 10 degrees while the distance stays 200, so the
        // rotation changes and the scale does not.
        Input.SetTouches(Finger(turned.x, turned.y, turned.x - 300, turned.y - 100, TouchPhase.Moved), Finger(100, 100, 0, 0, TouchPhase.Stationary));
        Engine.Frame(0.02f);
        Assert.Equal(10, sticker.transform.rotation.eulerAngles.z, 1);
        Assert.Equal(1.2f, sticker.transform.localScale.x, 3);

        // The spread jumps from 200 to 800, four times wider, yet the scale stops at 1.5, the
        // upper limit the pinch keeps.
        Input.SetTouches(Finger(900, 100, 600, 0, TouchPhase.Moved), Finger(100, 100, 0, 0, TouchPhase.Stationary));
        Engine.Frame(0.02f);
        Assert.Equal(1.5f, sticker.transform.localScale.x, 3);

        Input.SetTouches();
        Engine.Frame(0.02f);
        Assert.False(pinch.isActive);
        // With no fingers the pinch ends. A single finger moving -10 then brings x from 10 back to
        // 0, which shows that dragging works again.
        Input.SetTouches(Finger(0, 0, -10, 0, TouchPhase.Moved));
        Engine.Frame(0.02f);
        Assert.Equal(0, sticker.transform.position.x, 3);
    }
}
