/*
 * Builds every placeholder asset and prefab once, in static field initialisers and then the static
 * constructor, so the first use of any member builds them all. Sprites come from a cache keyed by
 * name, so a prefab, a tile and a registered sprite that ask for the same name share one Sprite
 * object. Register passes the data assets and the numbered mare-part sprites to Engine under
 * folder names. The prefab builders set each component's private fields through Scenes.Set.
 */
using System.Collections.Generic;
using JalroNex.Game.Enemies;
using JalroNex.Game.Resources;
using JalroNex.Game.Units;
using JalroNex.Intro;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Tilemaps;
using UnityEngine.UI;

/// <summary>
/// The game's assets and prefabs, made once per process as the editor would hold them. The art is
/// placeholder: blank sprites, textures and clips named for what they show.
/// </summary>
public static class Assets
{
    /// <summary>
    /// Declared first because static initialisers run in text order. Tile and Resource below call
    /// Sprite, which would find this dictionary still null if it were declared after them.
    /// </summary>
    private static readonly Dictionary<string, Sprite> _sprites = new Dictionary<string, Sprite>();

    public static readonly AudioMixer Mixer = new AudioMixer { name = "Mixer" };
    public static readonly AudioClip TypeSound = Clip("Type"), HitSound = Clip("Hit"), BreakSound = Clip("Break");
    public static readonly Texture2D NormalCursor = Cursor("NormalCursor"), BuildCursor = Cursor("BuildCursor"), DestroyCursor = Cursor("DestroyCursor");
    public static readonly Tile Grass = Tile("Grass"), Meadow = Tile("Meadow");

    /// <summary>
    /// Must stay above WoodWall and StoneWall, whose recipes read these fields while the class
    /// initialises. If moved below them, the recipes would capture null resources.
    /// </summary>
    public static readonly ResourceData Wood = Resource("Wood", 20), Stone = Resource("Stone", 10);
    public static readonly TMP_SpriteAsset ResourceIcons = ScriptableObject.CreateInstance<TMP_SpriteAsset>();
    public static readonly BlockData WoodWall = Block("WoodWall", "Wood wall", "A cheap wall.", 100, (Wood, 5));
    /// <summary>
    /// Recipes list (resource, count) pairs in order, so StoneWall costs 5 Stone and then 2 Wood.
    /// </summary>
    public static readonly BlockData StoneWall = Block("StoneWall", "Stone wall", "A strong wall.", 200, (Stone, 5), (Wood, 2));
    public static readonly EnemyData Raider = ScriptableObject.CreateInstance<EnemyData>();

    public static readonly DialogueCharacterData Elder = Character("Elder"), Scout = Character("Scout");

    public static GameObject UnitPrefab, RaiderPrefab, BlockButtonPrefab;

    static Assets()
    {
        // These are the cached WoodIcon and StoneIcon sprites that Resource stored, so the text
        // sprite asset and the resource data hold the same objects.
        ResourceIcons.sprites.AddRange(new[] { Wood.Icon, Stone.Icon });
        Raider.name = "Raider";
        Raider.Difficulty = 1;
        Raider.MaxCountInGen = 1;
        Engine.CreateAssets(() =>
        {
            UnitPrefab = MakeUnit();
            RaiderPrefab = MakeRaider();
            // The button prefab has no parent. Its Icon child's Image goes into BlockButton's
            // private _icon field.
            BlockButtonPrefab = Scenes.Ui("BlockButton", 0, 0, null, typeof(Image), typeof(BlockButton));
            BlockButtonPrefab.GetComponent<Image>().sprite = Sprite("Button");
            var icon = Scenes.Ui("Icon", 0, 0, BlockButtonPrefab.transform, typeof(Image));
            Scenes.Set(BlockButtonPrefab.GetComponent<BlockButton>(), "_icon", icon.GetComponent<Image>());
        });
        // Reads RaiderPrefab after the CreateAssets call returns, so it takes whatever that call
        // has assigned by then.
        Raider.Prefab = RaiderPrefab;
    }

    /// <summary>Registers what the game loads from Resources folders.</summary>
    public static void Register()
    {
        Engine.AddResource("World_Resources", Wood);
        Engine.AddResource("World_Resources", Stone);
        Engine.AddResource("Blocks", WoodWall);
        Engine.AddResource("Blocks", StoneWall);
        Engine.AddResource("Enemies", Raider);
        // Adds two sprites per folder, such as Bangs 1 and Bangs 2, which makes eight in all.
        // MakeUnit shows the first of each, and the cache hands it the same objects.
        foreach (var folder in new[] { "Bangs", "Mane_Backs", "Tails", "Cutiemarks" })
            for (var i = 1; i <= 2; i++) Engine.AddResource(folder, Sprite(folder + " " + i));
    }

    /// <summary>
    /// Returns the sprite cached under a name, creating a blank one on the first request. Equal
    /// names always give the same instance.
    /// </summary>
    public static Sprite Sprite(string name)
    {
        if (!_sprites.TryGetValue(name, out var sprite)) _sprites[name] = sprite = new Sprite { name = name };
        return sprite;
    }

    private static AudioClip Clip(string name) => AudioClip.Create(name, 1, 1, 44100, false);

    private static Texture2D Cursor(string name) => new Texture2D(32, 32) { name = name };

    private static Tile Tile(string name)
    {
        var tile = ScriptableObject.CreateInstance<Tile>();
        tile.name = name;
        tile.sprite = Sprite(name);
        return tile;
    }

    /// <summary>
    /// Uses one name for the Unity object name, Name and DisplayName. The icon sprite adds an Icon
    /// suffix, so Wood gets WoodIcon.
    /// </summary>
    private static ResourceData Resource(string name, int startCount)
    {
        var resource = ScriptableObject.CreateInstance<ResourceData>();
        resource.name = resource.Name = resource.DisplayName = name;
        resource.Icon = Sprite(name + "Icon");
        resource.StartCount = startCount;
        return resource;
    }

    /// <summary>
    /// Each block gets its own tile whose sprite has the block's name, so WoodWall paints with the
    /// WoodWall sprite. The recipe pairs become a BlockCraft through Scenes.Craft.
    /// </summary>
    private static BlockData Block(string name, string displayName, string description, int durability, params (ResourceData resource, int count)[] recipe)
    {
        var block = ScriptableObject.CreateInstance<BlockData>();
        block.name = name;
        block.Tile = Tile(name);
        block.DisplayName = displayName;
        block.Description = description;
        block.Durability = durability;
        block.Craft = Scenes.Craft(recipe);
        return block;
    }

    /// <summary>
    /// Each of the five face sprites is the name plus a fixed suffix, such as ElderPortrait or
    /// ElderEyesClosed.
    /// </summary>
    private static DialogueCharacterData Character(string name)
    {
        var character = ScriptableObject.CreateInstance<DialogueCharacterData>();
        character.name = character.Name = name;
        character.MainSprite = Sprite(name + "Portrait");
        character.EyeOpen = Sprite(name + "EyesOpen");
        character.EyeClose = Sprite(name + "EyesClosed");
        character.MouthOpen = Sprite(name + "MouthOpen");
        character.MouthClose = Sprite(name + "MouthClosed");
        return character;
    }

    /// <summary>A mare: body, mane, tail, mark, horn aura and her tool.</summary>
    private static GameObject MakeUnit()
    {
        var mare = Scenes.Make("Mare", 0, 0, null, typeof(CircleCollider2D), typeof(Unit));
        Scenes.Show(mare, "Mare");
        // Keeps each child's renderer by part name, so the horn aura can go to the Tool and the
        // other parts to the Unit.
        var parts = new Dictionary<string, SpriteRenderer>();
        foreach (var (part, sprite) in new[] { ("ManeBack", "Mane_Backs 1"), ("Tail", "Tails 1"), ("Bangs", "Bangs 1"), ("Cutiemark", "Cutiemarks 1"), ("HornAura", "HornAura") })
            parts[part] = Scenes.Show(Scenes.Make(part, 0, 0, mare.transform), sprite);
        // The tool sits at local offset (0.3, 0.5) from the mare. Its aura is a child of the tool
        // rather than of the mare.
        var tool = Scenes.Make("Tool", 0.3f, 0.5f, mare.transform, typeof(SpriteRenderer), typeof(Tool));
        var toolAura = Scenes.Show(Scenes.Make("ToolAura", 0, 0, tool.transform), "ToolAura");
        Scenes.Set(tool.GetComponent<Tool>(), "_hornAura", parts["HornAura"], "_toolAura", toolAura);
        Scenes.Set(mare.GetComponent<Unit>(), "_tool", tool.GetComponent<Tool>(), "_bangs", parts["Bangs"],
            "_maneBack", parts["ManeBack"], "_tail", parts["Tail"], "_cutiemark", parts["Cutiemark"]);
        return mare;
    }

    /// <summary>A raider with the hands that carry a mare and a hammer shown while hitting.</summary>
    private static GameObject MakeRaider()
    {
        var raider = Scenes.Make("Raider", 0, 0, null, typeof(Enemy));
        Scenes.Show(raider, "Raider");
        var hands = Scenes.Make("MarePos", 0, 0.8f, raider.transform);
        var hammer = Scenes.Show(Scenes.Make("Hammer", -0.4f, 0.2f, raider.transform), "Hammer");
        hammer.enabled = false;
        Scenes.Set(raider.GetComponent<Enemy>(), "_enemyData", Raider, "_marePos", hands.transform, "_hammer", hammer);
        return raider;
    }
}
