/*
 * Plays the day-night cycle: the clock and the darkening, a new mare each morning, and raiders
 * that come at night, carry a mare off and end the game when none is left.
 */
using JalroNex.Game.Enemies;
using JalroNex.Game.Units;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class NightTests : Play
{
    private static int Raiders => Object.FindObjectsByType<Enemy>(FindObjectsInactive.Include, FindObjectsSortMode.None).Length;

    [Fact]
    public void TheClockTurnsTheNightDarkensAndEachDayBringsAMare()
    {
        ToGame();
        var mare = Get<Unit>("Mare A");
        Do("click -1 0", "wait 30");
        Assert.False(Get<Animator>("Clock").GetBool("LowTime"));
        Assert.Equal(0.33f, Get<Image>("NightDial").fillAmount, 2);
        // At 30 s the night dial is a third filled and the hand is at 240 degrees.
        Assert.Equal(240f, Find("ClockHand").transform.rotation.eulerAngles.z, 0);
        Do("wait 15");
        Assert.True(Get<Animator>("Clock").GetBool("LowTime"));

        Do("wait 20");
        Assert.False(mare.Selected);
        // At 65 s it is night: selection is cleared and the screen is two thirds dark.
        Assert.Equal(0.67f, Get<Image>("BlackScreen").color.a, 2);
        Do("wait 26");
        Assert.Equal("Day: 2", Text("Days"));
        var newcomer = Find("Mare(Clone)");
        // The second day's mare appears between x -6 and -1.
        Assert.InRange(newcomer.transform.position.x, -6f, -1f);
        Assert.Contains(Get<SpriteRenderer>("Bangs#2").sprite, MareSpritesDatabase.Bangs);
        Do("wait 2.5");
        Assert.Equal(0f, Get<Image>("BlackScreen").color.a, 2);
    }

    [Fact]
    public void ARaiderCarriesTheNearestMareToItsSpawnAndBothVanish()
    {
        ToGame();
        Do("wait 61");
        Assert.Equal(1, Raiders);
        Do("wait 6");
        Assert.Equal(0, Raiders);
        Assert.Null(Find("Mare B"));
        // The raider took Mare B, the mare nearest its spawn, and both left the scene.
        Assert.NotNull(Find("Mare A"));
    }

    [Fact]
    public void AtDaybreakARaiderDropsItsCaptiveWhoCanBeCaughtAgain()
    {
        ToGame();
        // The private field set to 0.04 makes the night short enough that dawn comes while the
        // mare is being carried.
        Scenes.Set(Object.FindObjectsByType<DayNightCycle>(FindObjectsInactive.Include, FindObjectsSortMode.None)[0], "_nightTime", 0.04f);
        var mare = Get<Unit>("Mare B");
        Do("wait 62.06");
        Assert.True(mare.IsCaught);
        Do("wait 3");
        Assert.Equal(0, Raiders);
        Assert.False(mare.IsCaught);
        Assert.Null(mare.transform.parent);
        Assert.Equal(Vector2.zero, (Vector2)mare.transform.position);
    }

    [Fact]
    public void AnEnemyTypeWaitsForTheNightOfItsDifficulty()
    {
        // Assets is shared between sessions, so the change is undone in finally for later tests.
        Assets.Raider.Difficulty = 2;
        try
        {
            ToGame();
            Do("wait 62");
            Assert.Equal(0, Raiders);
            Do("wait 90");
            // At difficulty 2 the first night brings no raider; later, two are present.
            Assert.Equal(2, Raiders);
        }
        finally
        {
            Assets.Raider.Difficulty = 1;
        }
    }

    [Fact]
    public void LosingTheLastMareEndsTheGameButGoingBackDoesNot()
    {
        ToGame();
        Do("wait 165");
        Assert.Equal(0, UnitManager.UnitCount);
        Assert.Equal(4, Scene);

        Game = new Session(Log, Prefs);
        ToGame();
        // Back from the game returns to the menu, scene 0, not to the loss ending.
        Do("press Back", "wait 0.1");
        Assert.Equal(0, Scene);
    }
}
