using System;
using System.Reflection;
using DG.Tweening;
using UnityEngine;
using Xunit;

public class TweenTests : GameTest
{
    int done;

    // An animation component as a scene holds it: started on awake, counting its complete events.
    AnimateObject Animated(Type type, Vector3 at, float duration, float delay = 0, Ease easing = Ease.Linear)
    {
        var a = Make(type.Name, null, type).GetComponent<AnimateObject>();
        a.transform.localPosition = at;
        a.startOnAwake = true; a.duration = duration; a.delay = delay; a.easing = easing;
        a.OnAnimationCompleteEvent = new AnimationCompleteEvent();
        a.OnAnimationCompleteEvent.AddListener(() => done++);
        return a;
    }

    static void Near(float expected, float actual, float within = 0.1f) =>
        Assert.True(Math.Abs(expected - actual) <= within, $"expected {expected}, got {actual}");

    // The scale animations start on enable, wait their delay (PopIn and PopOut have none),
    // scale over the duration with the easing (on the sequence, over the tween's own OutQuad) to
    // their end (PopIn from zero back to its scale, PopOut to zero, ScaleTo* to targetScale) and
    // fire the complete event once; a looping one plays again and never completes.
    [Theory]
    [InlineData(typeof(PopInObject), 0, false, Ease.Linear, 2, 1.5f)]
    [InlineData(typeof(PopOutObject), 0, true, Ease.InSine, 0, 1)]
    [InlineData(typeof(ScaleToObject), 0.5f, false, Ease.Linear, 3, 2.75f)]
    [InlineData(typeof(ScaleToAnimation), 0.5f, false, Ease.InSine, 1, 1.5f)]
    [InlineData(typeof(ScaleToAnimation2), 0, false, Ease.OutQuad, 4, 3.875f)]
    public void ScaleAnimationsScaleToTheirEndAndComplete(Type type, float delay, bool loop, Ease easing, float end, float half)
    {
        var a = Animated(type, Vector3.zero, 1, delay, easing);
        a.loop = loop;
        a.transform.localScale = new Vector3(2, 2, 2);
        type.GetField("targetScale", BindingFlags.NonPublic | BindingFlags.Instance)?.SetValue(a, new Vector3(end, end, end));

        Run(delay + 0.5f);
        Near(half, a.transform.localScale.x);
        Run(0.5f + 0.1f);
        Assert.Equal(loop ? 0 : 1, done);
        if (loop) Near(type == typeof(PopOutObject) ? 2 : 0, a.transform.localScale.x, 0.3f);
        else Assert.Equal(new Vector3(end, end, end), a.transform.localScale);
        Run(0.4f);
        Assert.Equal(loop ? 0 : 1, done);
        if (loop) Near(half, a.transform.localScale.x, 0.3f);
    }

    // MoveObject and MoveObject2 start in Start and move by deltaX/deltaY scaled to the screen
    // height (1024 of 2048: half): From jumps at once to the offset (added to the place when relative)
    // and comes back; otherwise, after the delay, the object travels there. Then they complete.
    [Theory]
    [InlineData(typeof(MoveObject), true, true, 0, 300, -50, 100, 50)]
    [InlineData(typeof(MoveObject2), true, false, 0, 200, -100, 100, 50)]
    [InlineData(typeof(MoveObject), false, true, 0.5f, 100, 50, 300, -50)]
    [InlineData(typeof(MoveObject2), false, false, 0, 100, 50, 200, -100)]
    public void MoveObjectsMoveByTheirScreenScaledOffset(Type type, bool isFrom, bool relative, float delay, float x0, float y0, float x1, float y1)
    {
        Screen.SetResolution(768, 1024, false);
        var a = Animated(type, new Vector3(100, 50), 1, delay);
        Set(a, "isFrom", isFrom);
        Set(a, "relative", relative);
        Set(a, "deltaX", 400f);
        Set(a, "deltaY", -200f);

        Engine.Frame(0.02f);
        Run(delay / 2);
        Assert.Equal(new Vector3(x0, y0), a.transform.position);
        Run(delay / 2 + 0.5f);
        Near((x0 + x1) / 2, a.transform.position.x, 10);
        Run(0.6f);
        Assert.Equal(new Vector3(x1, y1), a.transform.position);
        Assert.Equal(1, done);
    }

    // A pulse grows by pulseScale on each axis and shrinks back (one duration each) and completes,
    // or loops; a call while it runs, in either half, is ignored.
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void PulseObjectGrowsAndShrinksBackOnce(bool loop)
    {
        var a = (PulseObject)Animated(typeof(PulseObject), Vector3.zero, 0.5f);
        a.pulseScale = 1.5f;
        a.loop = loop;
        a.transform.localScale = new Vector3(2, 3, 1);

        Run(0.3f);
        a.Animate();
        Run(0.22f);
        Near(3, a.transform.localScale.x);
        Near(4.5f, a.transform.localScale.y);
        Near(1.5f, a.transform.localScale.z);
        Run(0.2f);
        a.Animate();
        Run(loop ? 1.3f : 0.4f);
        Assert.Equal(new Vector3(2, 3, 1), a.transform.localScale);
        Assert.Equal(loop ? 0 : 1, done);
    }

    // A vibration dips deltaX to the left and back, touching only x, then completes.
    [Fact]
    public void VibrateObjectDipsLeftAndBack()
    {
        var a = (VibrateObject)Animated(typeof(VibrateObject), new Vector3(100, 30), 0.4f);
        float least = 100;
        for (int i = 0; i < 30; i++)
        {
            Engine.Frame(0.02f);
            least = Math.Min(least, a.transform.localPosition.x);
        }
        Near(85, least, 0.5f);
        Assert.Equal(new Vector3(100, 30), a.transform.localPosition);
        Assert.Equal(1, done);
    }

    // A button press swells to its scale and is back at 1 after 0.1 s.
    [Fact]
    public void ButtonPressingSwellsAndSettlesAtOne()
    {
        var button = Make("Button", null, typeof(ButtonPressing)).GetComponent<ButtonPressing>();
        button.scale = 1.2f;
        Engine.Frame(0.02f);
        button.Pulse();
        float most = 0;
        for (int i = 0; i < 10; i++)
        {
            Engine.Frame(0.02f);
            most = Math.Max(most, button.transform.localScale.x);
        }
        Near(1.2f, most, 0.02f);
        Assert.Equal(Vector3.one, button.transform.localScale);
    }

    // The loading wheel turns clockwise, one turn per timeLoop, forever.
    [Fact]
    public void SpinningLoadingTurnsClockwiseForever()
    {
        var wheel = Make("Loading", null, typeof(SpinningLoading)).GetComponent<SpinningLoading>();
        wheel.timeLoop = 2;
        Engine.Frame(0.02f);
        foreach (float t in new[] { 0.5f, 2, 2 })
        {
            Run(t);
            Near(270, wheel.transform.rotation.eulerAngles.z, 3);
        }
    }
}
