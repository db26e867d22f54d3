/*
 * Plays the colony. A left click selects mares and a right click sends them to trees for wood;
 * houses are bought, and the ground layout is checked. Resources start at 20 of sprite 0 and 10 of
 * sprite 1, and building both houses loads the win ending, scene 3.
 */
using System.Linq;
using JalroNex.Game.Resources;
using JalroNex.Game.Units;
using UnityEngine;
using UnityEngine.Tilemaps;
using Xunit;

public class ColonyTests : Play
{
    [Fact]
    public void AMareSentToATreeMinesItWithHerToolAndItRegrows()
    {
        ToGame();
        Assert.Equal("Resources:\n<sprite=0> - 20\n<sprite=1> - 10\n", Text("ResourcesText"));
        Do("click -1 0", "click -4 2.5 right", "wait 1.5");
        Assert.Equal("Axe", Get<SpriteRenderer>("Tool").sprite.name);
        // The mare works standing one unit below the clicked tree point.
        Assert.Equal(new Vector2(-4, 1.5f), (Vector2)Find("Mare A").transform.position);
        Do("wait 5");
        Assert.Equal("Stump", Get<SpriteRenderer>("Tree").sprite.name);
        // One felled tree gives 50 wood, taking it from 20 to 70.
        Assert.Equal("Resources:\n<sprite=0> - 70\n<sprite=1> - 10\n", Text("ResourcesText"));
        Assert.Contains("Sound: Hit", Log.ToString());
        Assert.Contains("Sound: Break", Log.ToString());
        Assert.Null(Find("Tool"));
        Do("wait 5");
        Assert.Equal("Tree", Get<SpriteRenderer>("Tree").sprite.name);
    }

    [Fact]
    public void AMinedResourceGivesNothingMoreUntilItRegrows()
    {
        ToGame();
        Do("click -1 0", "click -4 2.5 right", "wait 7", "click -4 2.5 right", "wait 1");
        var tree = Get<ResourceBase>("Tree");
        // A mare sent to the stump gets no tool, and damaging the stump yields no wood.
        tree.Health -= 10;
        Assert.Equal(70, Count(Assets.Wood));
        Assert.Null(Find("Tool"));
        Do("wait 3", "click -4 2.5 right", "wait 6");
        // Once the tree has regrown, a new order yields another 50, from 70 to 120.
        Assert.Equal(120, Count(Assets.Wood));
    }

    [Fact]
    public void AClickSelectsAMareAndARightClickSendsTheSelected()
    {
        ToGame();
        var (a, b) = (Get<Unit>("Mare A"), Get<Unit>("Mare B"));
        // Mare B, clicked twice, ends unselected, while Mare A keeps her selection.
        Do("click -1 0", "click 1 0", "click 1 0");
        Assert.True(a.Selected);
        Assert.False(b.Selected);
        Do("click 0 -2 right", "wait 1");
        Assert.InRange(Vector2.Distance(new Vector2(0, -2), a.transform.position), 0, 0.01f);
        // Only the selected mare moves.
        Assert.Equal(new Vector2(1, 0), (Vector2)b.transform.position);
    }

    [Fact]
    public void MaresTakeNoOrdersInBuildingModeOrAtNight()
    {
        ToGame();
        var mare = Get<Unit>("Mare B");
        Do("press Build", "click 1 0", "press Build");
        Assert.False(mare.Selected);
        // After 60 seconds it is night, and a click selects nobody.
        Do("wait 60", "click 1 0");
        Assert.False(mare.Selected);
    }

    [Fact]
    public void HousesShowTheirRecipeBuildWhenPaidAndAllOfThemWin()
    {
        ToGame();
        Do("move -4 -3");
        // The recipe is red because the house needs 30 wood and the colony holds 20; the unpaid
        // press leaves the button and the wood as they were.
        Assert.Equal("Ingredients:\n<color=#FF0000><sprite=0> - 30</color>\n", Text("West house recipe"));
        Do("press Build West house");
        Assert.NotNull(Find("Build West house"));
        Assert.Equal(20, Count(Assets.Wood));

        Do("click -1 0", "click -4 2.5 right", "wait 7", "press Build West house");
        Assert.Equal(Color.white, Get<SpriteRenderer>("West house").color);
        // The paid house costs 30 wood, from 70 to 40, and its button and info disappear.
        Assert.Equal(40, Count(Assets.Wood));
        Assert.Null(Find("Build West house"));
        Assert.Null(Find("West house info"));

        Do("click 4 2.5 right", "wait 9", "press Build East house", "wait 0.1");
        Assert.Equal(3, Scene);
    }

    [Fact]
    public void TheGroundIsASquareOfMeadowInGrassToTheScreenEdges()
    {
        ToGame();
        var ground = Get<Tilemap>("Ground");
        // A 4 by 4 meadow from (-2, -2) to (1, 1) sits inside grass from (-9, -5) to (8, 5): 18 by
        // 11 cells, 198 in all.
        Assert.Equal(16, ground.cells.Values.Count(tile => tile == Assets.Meadow));
        Assert.Same(Assets.Meadow, ground.GetTile(new Vector3Int(-2, -2)));
        Assert.Same(Assets.Meadow, ground.GetTile(new Vector3Int(1, 1)));
        Assert.Same(Assets.Grass, ground.GetTile(new Vector3Int(2, 1)));
        Assert.Same(Assets.Grass, ground.GetTile(new Vector3Int(-9, -5)));
        Assert.Same(Assets.Grass, ground.GetTile(new Vector3Int(8, 5)));
        Assert.Equal(18 * 11, ground.cells.Count);
    }
}
