/*
 * Plays the intro (scene 1) and the two endings (scenes 3 and 4) with Return. A press while a line
 * is typing shows it whole, and a press on a finished line moves to the next; each ending then
 * returns to the menu, scene 0.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DialogueTests : Play
{
    private static string Sprite(string image) => Get<Image>(image).sprite.name;

    [Fact]
    public void IntroTypesEachPartAndReturnFinishesThenMovesOnThenStartsTheGame()
    {
        Do("key RightControl", "wait 0.1");
        Assert.Equal("Elder", Text("Name"));
        Assert.Equal("ElderPortrait", Sprite("Portrait"));
        // After 0.1 s only the first letters are typed.
        Assert.Equal("Ni", Text("Text"));
        Assert.Equal("ElderMouthOpen", Sprite("Mouth"));
        Assert.Contains("Sound: Type", Log.ToString());

        Do("key Return");
        Assert.Equal("Night comes soon.", Text("Text"));
        Assert.Equal("Elder", Text("Name"));
        Do("wait 3");
        Assert.Equal("ElderEyesClosed", Sprite("Eyes"));
        Assert.Equal("ElderMouthClosed", Sprite("Mouth"));

        Do("key Return");
        Assert.Equal("Scout", Text("Name"));
        Assert.Equal("ScoutPortrait", Sprite("Portrait"));
        // Four more presses end the intro and load the game, scene 2.
        Do("key Return", "key Return", "key Return", "key Return");
        Assert.Equal(2, Scene);
    }

    [Fact]
    public void EndingsShowTheirCharactersThenReturnToTheMenu()
    {
        Engine.LoadScene(3);
        Do("wait 0.1", "key Return", "key Return");
        Assert.True(Get<Animator>("Guest").parameters.ContainsKey("Appear"));
        // The dialogue panel is hidden while the guest appears.
        Assert.Equal(0, Get<CanvasGroup>("DialoguePanel").alpha);
        Do("key Return", "key Return");
        Assert.Equal(1, Get<CanvasGroup>("DialoguePanel").alpha);
        Do("key Return", "key Return", "wait 3");
        Assert.True(Get<Animator>("BlackScreen").parameters.ContainsKey("Appear"));
        Assert.Equal(3, Scene);
        Do("wait 0.2");
        Assert.Equal(0, Scene);

        Engine.LoadScene(4);
        Do("wait 0.1", "key Return", "key Return");
        Assert.True(Get<Animator>("RaiderChief").parameters.ContainsKey("Appear"));
        // Scene 4 lasts longer before returning: 7.8 s, then 0.3 s more.
        Do("key Return", "key Return", "wait 7.8");
        Assert.Equal("Elder", Text("Name"));
        Assert.Equal(4, Scene);
        Do("wait 0.3");
        Assert.Equal(0, Scene);
    }
}
