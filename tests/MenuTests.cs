/*
 * Plays the main menu: the settings and credits panels, volume sliders kept in the prefs file,
 * skipping scenes with Right Ctrl, and the single shared audio manager.
 */
using JalroNex.Game.Audio;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play
{
    [Fact]
    public void PanelButtonsToggleAndReplacePanelsPlayLoadsTheIntroExitQuits()
    {
        Do("press Settings");
        Assert.NotNull(Find("MasterSlider"));
        Do("press Settings");
        Assert.Null(Find("MasterSlider"));
        // Opening the credits closes the open settings panel.
        Do("press Settings", "press CreditsButton");
        Assert.Null(Find("MasterSlider"));
        Assert.Equal("Made by the colony", Text("Credits"));
        Do("press Play");
        Assert.Equal(1, Scene);

        // On a fresh session, Exit quits and Execute returns false.
        Assert.False(new Session(Log, Prefs).Execute("press Exit"));
        Assert.True(Engine.HasQuit);
    }

    [Fact]
    public void SlidersSetTheMixerInDecibelsAndAreRestoredOnTheNextRun()
    {
        Do("press Settings", "slide MasterSlider 0.5", "slide SfxSlider 0");
        Assets.Mixer.GetFloat("MasterVolume", out var master);
        Assets.Mixer.GetFloat("SfxVolume", out var sfx);
        // The mixer value is 20·log10 of the slider value, so 0.5 gives -6.02 dB.
        Assert.Equal(-6.02f, master, 2);
        Assert.Equal(-80f, sfx, 3);

        Game = new Session(Log, Prefs);
        Do("press Settings");
        Assert.Equal(0.5f, Get<Slider>("MasterSlider").value);
        Assert.Equal(1f, Get<Slider>("MusicSlider").value);
        // A slider at 0 is stored as 0.0001, which gives -80 dB; the shared prefs file restores
        // the values in the new session.
        Assert.Equal(0.0001f, Get<Slider>("SfxSlider").value);
    }

    [Fact]
    public void RightControlLoadsTheNextSceneAndTheFirstSkipperStays()
    {
        var skipper = Find("TestScriptWeb");
        Do("key RightControl");
        Assert.Equal(1, Scene);
        // The same skipper object survives the scene change.
        Assert.Same(skipper, Find("TestScriptWeb"));
        Do("key RightControl");
        Assert.Equal(2, Scene);
    }

    [Fact]
    public void OneAudioManagerLivesOnAndPlaysTheTyping()
    {
        Do("wait 0.1");
        var menuManager = AudioManager.Instance;
        Do("key RightControl", "wait 0.2");
        Assert.Same(menuManager, AudioManager.Instance);
        Assert.Single(Object.FindObjectsByType<AudioManager>(FindObjectsInactive.Include, FindObjectsSortMode.None));
        Assert.Contains("Sound: Type", Log.ToString());
    }
}
