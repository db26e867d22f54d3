/*
 * Plays building mode through typed commands: placing and breaking walls in the Blocks tilemap,
 * then checking resources, buttons, cursor, the info panel and block health. A click point floors
 * to its cell, so 2.5 2.5 is cell (2, 2). ToGame starts each test in the game scene with 20 wood.
 */
using JalroNex.Game.Building;
using JalroNex.Game.Mouse;
using JalroNex.Game.World;
using UnityEngine;
using UnityEngine.Tilemaps;
using UnityEngine.UI;
using Xunit;

public class BuildingTests : Play
{
    private static TileBase Tile(int x, int y) => Get<Tilemap>("Blocks").GetTile(new Vector3Int(x, y));
    private static bool Enabled(string button) => Get<Button>(button).interactable;

    [Fact]
    public void ThePaletteBuildsPaysBreaksRefundsAndFollowsTheResources()
    {
        ToGame();
        var palette = Find("Palette").transform;
        Assert.Equal(3, palette.childCount);
        Assert.Equal("Scrollbar", palette.GetChild(2).name);

        // The first palette button places a wood wall; wood falls from 20 to 15, so the wall costs
        // 5.
        Do("press BlockButton(Clone)", "click 2.5 2.5");
        Assert.Equal(MouseState.Building, MouseManager.MouseState);
        Assert.Equal("BuildCursor", Engine.CursorTexture.name);
        Assert.Same(Assets.WoodWall.Tile, Tile(2, 2));
        Assert.Equal(15, Count(Assets.Wood));

        Do("press Break", "click 2.5 2.5");
        Assert.Equal("DestroyCursor", Engine.CursorTexture.name);
        Assert.Null(Tile(2, 2));
        // Breaking the wall gives back 2 of the 5 wood.
        Assert.Equal(17, Count(Assets.Wood));

        Do("press BlockButton(Clone)#2");
        Assert.False(BuildManager.Instance.IsDestroyMode);
        Do("click 5.5 2.5", "click 6.5 2.5");
        Assert.Same(Assets.StoneWall.Tile, Tile(6, 2));
        // Two stone walls spend all 10 of the resource shown as sprite 1, 5 each, so a third can't
        // be paid, while 13 wood still pays for a wood wall.
        Assert.False(Enabled("BlockButton(Clone)#2"));
        Assert.True(Enabled("BlockButton(Clone)"));

        Do("press Build");
        Assert.Equal(MouseState.None, MouseManager.MouseState);
        Assert.Equal("NormalCursor", Engine.CursorTexture.name);
    }

    [Fact]
    public void NoBlockGoesOnATakenCellAColliderTheUiOrAtNightOrUnpaid()
    {
        ToGame();
        Do("press BlockButton(Clone)");
        Engine.PointAt(Find("Break"));
        Engine.PressMouse(0);
        Engine.Frame();
        // A press over the Break button lands on the UI, so no wall is built and wood stays at 20.
        Assert.Equal(20, Count(Assets.Wood));

        // Only the first click builds: the repeat finds cell (2, 2) taken, and the last two points
        // lie on colliders.
        Do("click 2.5 2.5", "click 2.5 2.5", "click -1 0", "click 4 2.5");
        Assert.Null(Tile(-1, 0));
        Assert.Null(Tile(4, 2));
        Assert.Equal(15, Count(Assets.Wood));

        Do("click 0.5 3.5", "click 1.5 3.5", "click 3.5 3.5", "click 4.5 3.5");
        // 15 wood pays for three more walls; the fourth, at (4, 3), is unpaid.
        Assert.Equal(0, Count(Assets.Wood));
        Assert.Null(Tile(4, 3));
        Assert.False(Enabled("BlockButton(Clone)"));

        // In a fresh session, after 60 seconds it is night and the click builds nothing.
        Game = new Session(Log, Prefs);
        ToGame();
        Do("wait 60", "press BlockButton(Clone)", "click 2.5 2.5");
        Assert.Null(Tile(2, 2));
    }

    [Fact]
    public void BlocksInfoShowsOnHoverAndKeepsItsRecipeColoursCurrent()
    {
        ToGame();
        Do("point BlockButton(Clone)#2");
        Assert.Equal(1, Get<CanvasGroup>("BlockInfoPanel").alpha);
        Assert.Equal("Stone wall", Text("BlockName"));
        Assert.Equal("Durability: 200%", Text("Durability"));
        Assert.Equal("A strong wall.", Text("Description"));
        Assert.Equal("Ingredients:\n<color=#00FF00><sprite=1> - 5</color>\n<color=#00FF00><sprite=0> - 2</color>\n", Text("Craft"));

        Do("press BlockButton(Clone)#2", "click 5.5 2.5", "click 6.5 2.5");
        Assert.Equal(0, Get<CanvasGroup>("BlockInfoPanel").alpha);
        // With nothing left of sprite 1, that recipe line turns red.
        Assert.Contains("<color=#FF0000><sprite=1> - 5</color>", Text("Craft"));

        Do("point Break");
        Assert.Equal("Break mode: remove walls for half their cost.", Text("Description"));
        Assert.Equal("", Text("BlockName"));
    }

    [Fact]
    public void ABlockStartsAtItsDurabilityIsRepairedUpToItAndFallsToRaiders()
    {
        ToGame();
        Do("press BlockButton(Clone)", "click 4.5 0.5", "click 4.5 -0.5");
        var block = WorldBlocks.GetBlock(new Vector3Int(4, 0));
        Assert.Equal(100, block.Health);
        // The wall is now at 80 of 100. Each click repairs 15, so 80 becomes 95, and the next
        // click stops at the durability of 100.
        block.Health -= 20;
        Do("click 4.5 0.5");
        Assert.Equal(95, block.Health);
        Do("click 4.5 0.5");
        Assert.Equal(100, block.Health);

        Do("press Build", "wait 62.5");
        var lower = WorldBlocks.GetBlock(new Vector3Int(4, -1));
        // The first night's raiders have worn the two walls, 200 health in all, down to between
        // 125 and 175.
        Assert.InRange(block.Health + lower.Health, 125, 175);
        Assert.True(Get<SpriteRenderer>("Hammer").enabled);
        Do("wait 4");
        Assert.True(Tile(4, 0) == null || Tile(4, -1) == null);
    }
}
