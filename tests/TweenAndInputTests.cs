/*
 * Checks two behaviours in a freshly reset engine host: a GUI fade that keeps advancing while the
 * time scale is zero, and the Rewired manager raising a controller-change event each time player
 * 0's input switches between keyboard and joystick. The constructor resets the host before each
 * test, which then builds its objects, steps the host and checks the results.
 */
using System.Collections.Generic;
using Rewired;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class TweenAndInputTests
{
    public TweenAndInputTests()
    {
        // Reset first so no objects or state from an earlier test remain in the host.
        EngineHost.Reset();
        EngineHost.ThrowErrors = true;
        EngineHost.Output = s => { };
    }

    [Fact]
    public void GuiFadeReachesItsEndWhileTheGameIsPaused()
    {
        GameObject go = new GameObject("GUI");
        go.AddComponent<EventSystem>();
        Image fade = new GameObject("Fade", typeof(RectTransform)).AddComponent<Image>();
        GUI_Manager_CS gui = go.AddComponent<GUI_Manager_CS>();
        // The private fields are set by reflection, so these strings must match the field names in
        // GUI_Manager_CS.
        typeof(GUI_Manager_CS).GetField("_eventSystem", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(gui, go.GetComponent<EventSystem>());
        typeof(GUI_Manager_CS).GetField("_fade", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(gui, fade);
        // With the time scale at zero, the fade can only progress if it runs on unscaled time.
        Time.timeScale = 0f;

        gui.FadeIn(Color.black, 1f, 0.5f);
        EngineHost.Run(0.25f);
        Assert.True(gui.IsFading);
        Assert.InRange(fade.color.a, 0.2f, 0.8f);
        // 0.25 + 0.3 = 0.55 s in all, past the 0.5 passed to FadeIn, so the fade has ended.
        EngineHost.Run(0.3f);

        Assert.False(gui.IsFading);
        Assert.Equal(1f, fade.color.a);
    }

    [Fact]
    public void RewiredManagerReportsTheSwitchBetweenKeyboardAndJoystick()
    {
        new GameObject("GameManager").AddComponent<GameManager_cs>();
        RewiredManager_CS rewired = new GameObject("Rewired").AddComponent<RewiredManager_CS>();
        rewired.SetPlayers();
        List<string> changes = new List<string>();
        rewired.OnPlayer_ControllerChange += (idx, type) => changes.Add(idx + " " + type);

        InputScript.Press(0, "Fire");
        EngineHost.Step();
        InputScript.Joystick(true);
        InputScript.Press(0, "Fire");
        EngineHost.Step();
        InputScript.Joystick(false);
        InputScript.Press(0, "Fire");
        EngineHost.Step();

        // The first keyboard press is reported too, so three switches give three entries.
        Assert.Equal(new[] { "0 Keyboard", "0 Joystick", "0 Keyboard" }, changes);
    }
}
