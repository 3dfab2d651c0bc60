/*
 * Covers three small scripts: calling a named method with arguments on the current Android
 * activity, setting the event system's drag threshold from screen density, and the on-screen frame
 * counter's text and colour. Tests that change a shared static, such as the activity or
 * Screen.dpi, restore it in a finally block.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class SmallTests
{
    /// <summary>
    /// Records which method was called and with what arguments, so the test can check that the call
    /// reached it.
    /// </summary>
    public class Activity
    {
        public string called;
        public void Vibrate() { called = "Vibrate"; }
        public void Share(string text) { called = "Share " + text; }
        public void SetLevel(int level) { called = "SetLevel " + level; }
    }

    [Fact]
    public void AndroidCallMethod()
    {
        Play.Launch();
        // With no current activity the call fails and returns false.
        Assert.False(AndroidExtension.CallMethod("Vibrate"));
        Activity activity = new Activity();
        AndroidJavaClass.currentActivity = activity;
        try
        {
            Assert.True(AndroidExtension.CallMethod("Vibrate"));
            Assert.True(AndroidExtension.CallMethod("Share", "hi"));
            Assert.Equal("Share hi", activity.called);
            Assert.True(AndroidExtension.CallMethod("SetLevel", 3));
            Assert.Equal("SetLevel 3", activity.called);
            Assert.True(AndroidExtension.CallMethod("Share", (object)"all"));
            Assert.Equal("Share all", activity.called);
            // An unknown method name, and an argument that Vibrate does not take, both return
            // false.
            Assert.False(AndroidExtension.CallMethod("Rate"));
            Assert.False(AndroidExtension.CallMethod("Vibrate", 1));
        }
        finally
        {
            AndroidJavaClass.currentActivity = null;
        }
    }

    [Fact]
    public void EventTestDragThreshold()
    {
        Screen.dpi = 320;
        try
        {
            Play.Launch();
            Assert.Equal(62, Play.Get<EventSystem>("EventSystem").pixelDragThreshold);
        }
        finally
        {
            Screen.dpi = 0;
        }
    }

    [Fact]
    public void HUDFPS()
    {
        Play.Launch();
        Text fps = Play.Get<Text>("Canvas/FPS");
        Play.Frames(20);
        // Twenty frames of the default length read 30.00 FPS in green; frames of 1/20 s read 20.00
        // in yellow, and frames of 1/10 s read 10.00 in red.
        Assert.Equal("30.00 FPS", fps.text);
        Assert.Equal(Color.green, fps.color);
        Play.Frames(30, 1f / 20f);
        Assert.Equal("20.00 FPS", fps.text);
        Assert.Equal(Color.yellow, fps.color);
        Play.Frames(15, 1f / 10f);
        Assert.Equal("10.00 FPS", fps.text);
        Assert.Equal(Color.red, fps.color);
    }
}
