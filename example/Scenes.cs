/*
 * Builds the five scenes from code and registers each builder with Engine under the scene's name.
 * Every builder starts with Common, which places the camera, event system and audio manager.
 * Objects are then created through Make at world positions or through Ui at screen pixels. Set
 * gives each game component its references by writing fields through reflection, private ones
 * included. Prefabs and data come from Assets, and the listeners for buttons and sliders are
 * attached here.
 */
using System;
using System.Linq;
using System.Reflection;
using JalroNex.Game.Audio;
using JalroNex.Game.Building;
using JalroNex.Game.Building.UI;
using JalroNex.Game.Enemies;
using JalroNex.Game.Mouse;
using JalroNex.Game.Resources;
using JalroNex.Game.Units;
using JalroNex.Game.World;
using JalroNex.Intro;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.Tilemaps;
using UnityEngine.UI;

/// <summary>
/// The five scenes in build order, made of the game's own components with their serialized fields
/// and their button and slider wiring set as a Unity scene sets them. World objects stand in world
/// units (the camera shows x -8.9..8.9, y -5..5); UI objects in screen pixels (1920 by 1080).
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Scenes are added in build order: Menu 0, Intro 1, Game 2, Win 3 and GameOver 4. The
    /// _gameSceneIndex and _menuSceneIndex values below use these indices.
    /// </summary>
    public static void Register()
    {
        Engine.AddScene("Menu", Menu);
        Engine.AddScene("Intro", Intro);
        Engine.AddScene("Game", Game);
        Engine.AddScene("Win", Win);
        Engine.AddScene("GameOver", GameOver);
    }

    private static void Menu()
    {
        Common();
        Make("TestScriptWeb", 0, 0, null, typeof(TestScriptWeb));
        var menu = Make("Menu", 0, 0, null, typeof(MainButtons)).GetComponent<MainButtons>();
        // Index 1 is Intro in the order Register adds the scenes.
        Set(menu, "_gameSceneIndex", 1);
        Button("Play", 960, 600, null, menu.Play);
        Button("Exit", 960, 300, null, menu.Exit).AddComponent<ExitButtonRemover>();

        var settings = Ui("SettingsPanel", 1400, 540, null, typeof(SettingsPanel), typeof(SettingLoader));
        var loader = settings.GetComponent<SettingLoader>();
        // Each slider becomes a child of the settings panel at x 1400, with the loader's matching
        // handler added as its value listener.
        Slider slider(string name, float y, UnityAction<float> changed)
        {
            var made = Ui(name, 1400, y, settings.transform, typeof(Slider)).GetComponent<Slider>();
            made.onValueChanged.AddListener(changed);
            return made;
        }
        // The loader gets the same Assets.Mixer that Common hands to each scene's AudioManager.
        Set(loader, "_audioMixer", Assets.Mixer,
            "_masterSlider", slider("MasterSlider", 640, loader.OnMasterSliderChanged),
            "_musicSlider", slider("MusicSlider", 540, loader.OnMusicSliderChanged),
            "_sfxSlider", slider("SfxSlider", 440, loader.OnSfxSliderChanged));
        // The panel is deactivated only after its children and loader fields are set. The Settings
        // button reopens it through MainButtons.OpenPanel.
        settings.SetActive(false);
        Button("Settings", 960, 500, null, () => menu.OpenPanel(settings));

        // A bare panel with only a RectTransform and one text child, hidden until its button opens
        // it.
        var credits = Ui("CreditsPanel", 1400, 540, null);
        Text("Credits", 1400, 540, credits.transform, "Made by the colony");
        credits.SetActive(false);
        Button("CreditsButton", 960, 400, null, () => menu.OpenPanel(credits));
    }

    private static void Intro()
    {
        Common();
        // Three lines with alternating speakers. GoToGame sits on the same panel and is given the
        // Game scene by name rather than by index.
        var panel = Dialogue(typeof(GoToGame), (Assets.Elder, "Night comes soon."), (Assets.Scout, "Raiders are near!"), (Assets.Elder, "Build walls."));
        Set(panel.GetComponent<GoToGame>(), "_loadSceneName", "Game");
    }

    private static void Game()
    {
        // The camera from Common is kept because GrassGeneration takes it as its target camera.
        var camera = Common();
        Set(Make("ResourceManager", 0, 0, null, typeof(ResourceManager)).GetComponent<ResourceManager>(), "ResourcesTmpSprites", Assets.ResourceIcons);
        Make("BlockDatabase", 0, 0, null, typeof(BlockDatabase));
        Make("MareSpritesDatabase", 0, 0, null, typeof(MareSpritesDatabase));
        Make("UnitManager", 0, 0, null, typeof(UnitManager));
        Set(Make("MouseManager", 0, 0, null, typeof(MouseManager)).GetComponent<MouseManager>(), "_normalCursor", Assets.NormalCursor);
        Set(Make("BuildManager", 0, 0, null, typeof(BuildManager)).GetComponent<BuildManager>(),
            "_buildCursor", Assets.BuildCursor, "_destroyCursor", Assets.DestroyCursor);
        var winOver = Make("GameWinOverController", 0, 0, null, typeof(GameWinOverController)).GetComponent<GameWinOverController>();
        Set(winOver, "_winSceneName", "Win", "_overSceneName", "GameOver");

        var ground = Make("Ground", 0, 0, null, typeof(Tilemap), typeof(FillGrass), typeof(GrassGeneration));
        // FillGrass and GrassGeneration share the one Tilemap on Ground. FillGrass gets Meadow
        // with size 2, and GrassGeneration gets Grass.
        Set(ground.GetComponent<FillGrass>(), "_tilemap", ground.GetComponent<Tilemap>(), "_fillTile", Assets.Meadow, "_fillSize", 2);
        Set(ground.GetComponent<GrassGeneration>(), "tilemap", ground.GetComponent<Tilemap>(), "targetCamera", camera, "tileToPlace", Assets.Grass);
        Make("Blocks", 0, 0, null, typeof(TilemapCollider2D), typeof(WorldBlocks));

        // The tree at (-4, 2.5) gives Wood, hands miners the Axe sprite and shows Stump once
        // mined. The rock mirrors it at x 4 with Stone, Pickaxe and Rubble.
        Resource("Tree", -4, 2.5f, Assets.Wood, "Axe", "Stump");
        Resource("Rock", 4, 2.5f, Assets.Stone, "Pickaxe", "Rubble");
        // Two mares from the prefab, renamed Mare A and Mare B so that text commands can find them
        // by name.
        UnityEngine.Object.Instantiate(Assets.UnitPrefab, new Vector3(-1, 0), Quaternion.identity).name = "Mare A";
        UnityEngine.Object.Instantiate(Assets.UnitPrefab, new Vector3(1, 0), Quaternion.identity).name = "Mare B";
        var spawner = Make("EnemySpawner", 0, 0, null, typeof(EnemySpawner)).GetComponent<EnemySpawner>();
        // Three raider spawn points near the right edge, all inside the camera's x range of -8.9
        // to 8.9.
        spawner.SpawnPoints = new[] { Make("RaiderSpawn 0", 7, 4).transform, Make("RaiderSpawn 1", 8, 0).transform, Make("RaiderSpawn 2", 7, -4).transform };

        // Four text rows, at y 330, 290, 250 and 190, assigned to the panel's public fields.
        var info = Ui("BlockInfoPanel", 960, 250, null, typeof(BlockInfoPanel)).GetComponent<BlockInfoPanel>();
        info.NameText = Text("BlockName", 960, 330, info.transform);
        info.DurabilityText = Text("Durability", 960, 290, info.transform);
        info.DescriptionText = Text("Description", 960, 250, info.transform);
        info.CraftText = Text("Craft", 960, 190, info.transform);
        info.EnoughResourcesColor = Color.green;
        info.NotEnoughResourcesColor = Color.red;
        // The screen x puts each house's panel over the house. World x -4 maps to (-4 + 8.9) /
        // 17.8 × 1920 ≈ 528, and x 4 maps to about 1392.
        House("West house", -4, -3, 528, (Assets.Wood, 30));
        House("East house", 4, -3, 1392, (Assets.Stone, 20), (Assets.Wood, 10));

        // Top-left text, handed to ResourcesUI as its _infoText.
        var resourcesText = Text("ResourcesText", 150, 1000, null);
        Set(resourcesText.gameObject.AddComponent<ResourcesUI>(), "_infoText", resourcesText);
        var palette = Ui("Palette", 960, 60, null);
        Ui("Scrollbar", 960, 20, palette.transform);
        // BlockPanel gets the button prefab, the info panel object and the palette's transform as
        // the root for its buttons.
        Set(Make("BlockPanel", 0, 0, null, typeof(BlockPanel)).GetComponent<BlockPanel>(),
            "_blockButtonPrefab", Assets.BlockButtonPrefab, "_blockInfoPanel", info.gameObject, "_panelRoot", palette.transform);
        // Build, Break and Back get no click listener here. Each only has a component added, with
        // the mode hint placed in _info.
        Set(Button("Build", 1500, 60, null).AddComponent<BuildButton>(), "_info", "Build mode: place and repair walls.");
        Set(Button("Break", 1650, 60, null).AddComponent<BreakButton>(), "_info", "Break mode: remove walls for half their cost.");
        Set(Button("Back", 1800, 60, null).AddComponent<BackMenuButton>(), "_menuSceneIndex", 0);

        // The clock hand, night dial and day text are made children of the clock object, which
        // holds the Animator passed to the cycle.
        var clock = Ui("Clock", 1800, 980, null, typeof(Animator));
        var cycle = Make("DayNightCycle", 0, 0, null, typeof(DayNightCycle)).GetComponent<DayNightCycle>();
        var blackScreen = Ui("BlackScreen", 960, 540, null, typeof(Image)).GetComponent<Image>();
        // Starts at alpha 0, so the black screen covers nothing at first.
        blackScreen.color = new Color(0, 0, 0, 0);
        // Passes the day and night times, the unit prefab and a spawn point at (-7, 0) near the
        // left edge.
        Set(cycle, "_dayTime", 1f, "_nightTime", 0.5f, "_blackScreen", blackScreen,
            "_unitPrefab", Assets.UnitPrefab, "_unitSpawnPoint", Make("UnitSpawn", -7, 0).transform,
            "_clockHand", Image("ClockHand", 1800, 980, clock.transform, "ClockHand"),
            "_nightImage", Image("NightDial", 1800, 980, clock.transform, "NightDial"),
            "_totalDaysText", Text("Days", 1800, 900, clock.transform, "Day: 1"),
            "_animator", clock.GetComponent<Animator>());
    }

    private static void Win()
    {
        Common();
        // Four lines, so the indices 1, 2 and 3 below all fall inside the sequence.
        var panel = Dialogue(typeof(AppearAnimationController), (Assets.Elder, "The houses stand."), (Assets.Scout, "Look who came!"),
            (Assets.Elder, "Welcome home."), (Assets.Scout, "The end."));
        Set(panel.GetComponent<AppearAnimationController>(), "_appearIndex", 1, "_dissapearIndex", 2, "_blackScreenIndex", 3,
            "_dialoguePanel", panel.GetComponent<CanvasGroup>(),
            "_animator", Ui("Guest", 1400, 700, null, typeof(Animator)).GetComponent<Animator>(),
            "_animatorBlackScreen", Ui("BlackScreen", 960, 540, null, typeof(Animator)).GetComponent<Animator>());
    }

    private static void GameOver()
    {
        Common();
        var panel = Dialogue(typeof(GameOverAnimationController), (Assets.Scout, "They took everyone."), (Assets.Elder, "It is over."), (Assets.Scout, "..."));
        Set(panel.GetComponent<GameOverAnimationController>(), "_appearIndex", 1,
            "_animator", Ui("RaiderChief", 1400, 700, null, typeof(Animator)).GetComponent<Animator>());
    }

    /// <summary>The camera, the event system and the audio manager that every scene holds.</summary>
    private static Camera Common()
    {
        // Placed at z -10, so the world objects, all made at z 0, lie in front of it.
        var camera = Make("Main Camera", 0, 0, null, typeof(Camera));
        camera.transform.position = new Vector3(0, 0, -10);
        Make("EventSystem", 0, 0, null, typeof(EventSystem));
        Set(Make("AudioManager", 0, 0, null, typeof(AudioManager)).GetComponent<AudioManager>(), "_audioMixer", Assets.Mixer);
        return camera.GetComponent<Camera>();
    }

    /// <summary>A dialogue panel with portrait, eyes, mouth, name and text, and its controller.</summary>
    private static GameObject Dialogue(Type controller, params (DialogueCharacterData speaker, string text)[] parts)
    {
        // Besides the DialogueController, the panel carries the given controller type and a
        // CanvasGroup. Session.Look reads that group's alpha to skip the panel's children when it
        // is hidden.
        var panel = Ui("DialoguePanel", 960, 200, null, typeof(CanvasGroup), typeof(DialogueController), controller);
        // Each (speaker, text) pair becomes one DialogueData in order. The three face images start
        // with no sprite, and _emptySprite is the shared blank named Empty.
        Set(panel.GetComponent<DialogueController>(),
            "_sequence", parts.Select(part => new DialogueData { CharacterData = part.speaker, Text = part.text }).ToArray(),
            "_image", Image("Portrait", 300, 250, panel.transform, null),
            "_eyes", Image("Eyes", 300, 280, panel.transform, null),
            "_mouth", Image("Mouth", 300, 220, panel.transform, null),
            "_emptySprite", Assets.Sprite("Empty"),
            "_nameText", Text("Name", 600, 300, panel.transform),
            "_text", Text("Text", 960, 200, panel.transform),
            "_typeSound", Assets.TypeSound,
            "_typeCooldown", 0.04f);
        return panel;
    }

    private static void Resource(string name, float x, float y, ResourceData data, string tool, string mined)
    {
        // MoveOffset (0, -1) is where Unit walks to and must stand within 0.1 of to mine. For the
        // tree at (-4, 2.5) that point is (-4, 1.5).
        var resource = Make(name, x, y, null, typeof(CircleCollider2D), typeof(ResourceBase));
        var renderer = Show(resource, name);
        var component = resource.GetComponent<ResourceBase>();
        component.ToolSprite = Assets.Sprite(tool);
        component.MoveOffset = new Vector2(0, -1);
        Set(component, "_resourceData", data, "_resourceSpriteRenderer", renderer, "_minedSprite", Assets.Sprite(mined),
            "_refillTime", 5f, "_hitSound", Assets.HitSound, "_breakedSound", Assets.BreakSound);
    }

    /// <summary>A house with its build button and its recipe panel above it.</summary>
    private static void House(string name, float x, float y, float screenX, params (ResourceData, int)[] recipe)
    {
        var house = Make(name, x, y, null, typeof(SpriteRenderer), typeof(CircleCollider2D), typeof(Home));
        Show(house, "House");
        // Radius 1, twice Unity's default circle collider radius of 0.5.
        house.GetComponent<CircleCollider2D>().radius = 1;
        var home = house.GetComponent<Home>();
        // The info panel sits at y 330 above the build button at y 150, with the name at 380 and
        // the recipe at 320. The button calls Home.Build directly.
        var panel = Image(name + " info", screenX, 330, null, "Panel").gameObject;
        Set(home, "_craft", Craft(recipe), "_name", name, "_buildButton", Button("Build " + name, screenX, 150, null, home.Build),
            "_infoPanel", panel, "_nameText", Text(name + " name", screenX, 380, panel.transform), "_infoText", Text(name + " recipe", screenX, 320, panel.transform));
    }

    /// <summary>
    /// Keeps the recipe's order. An empty recipe gives an empty ingredient array.
    /// </summary>
    public static BlockCraft Craft(params (ResourceData resource, int count)[] recipe) =>
        new BlockCraft { Ingredients = recipe.Select(item => new BlockCraftIngredient { Resource = item.resource, Count = item.count }).ToArray() };

    /// <summary>
    /// Parents the object before setting localPosition, so x and y are relative to the parent when
    /// one is given and world coordinates when not.
    /// </summary>
    public static GameObject Make(string name, float x, float y, Transform parent = null, params Type[] components)
    {
        var go = new GameObject(name, components);
        if (parent != null) go.transform.SetParent(parent);
        go.transform.localPosition = new Vector3(x, y);
        return go;
    }

    /// <summary>A UI object, on the UI layer, at a screen position.</summary>
    public static GameObject Ui(string name, float x, float y, Transform parent, params Type[] components)
    {
        var go = Make(name, 0, 0, parent, new[] { typeof(RectTransform) }.Concat(components).ToArray());
        go.transform.position = new Vector3(x, y);
        go.layer = LayerMask.NameToLayer("UI");
        return go;
    }

    /// <summary>
    /// Reuses a SpriteRenderer already on the object, as on the tool, instead of adding a second
    /// one.
    /// </summary>
    public static SpriteRenderer Show(GameObject go, string sprite)
    {
        var renderer = go.GetComponent<SpriteRenderer>() ?? go.AddComponent<SpriteRenderer>();
        renderer.sprite = Assets.Sprite(sprite);
        return renderer;
    }

    private static TMP_Text Text(string name, float x, float y, Transform parent, string text = "")
    {
        // Adds the concrete TextMeshProUGUI but returns it as TMP_Text, the type assigned to the
        // fields above.
        var made = Ui(name, x, y, parent, typeof(TextMeshProUGUI)).GetComponent<TMP_Text>();
        made.text = text;
        return made;
    }

    private static Image Image(string name, float x, float y, Transform parent, string sprite)
    {
        var image = Ui(name, x, y, parent, typeof(Image)).GetComponent<Image>();
        // A null name leaves the image with no sprite instead of the cached blank.
        image.sprite = sprite == null ? null : Assets.Sprite(sprite);
        return image;
    }

    private static GameObject Button(string name, float x, float y, Transform parent, UnityAction onClick = null)
    {
        var button = Ui(name, x, y, parent, typeof(Image), typeof(Button));
        button.GetComponent<Image>().sprite = Assets.Sprite("Button");
        // onClick is optional, and Build, Break and Back are made without one.
        if (onClick != null) button.GetComponent<Button>().onClick.AddListener(onClick);
        return button;
    }

    /// <summary>Sets serialized fields, private ones too, as the scene file does: name, value, ...</summary>
    public static void Set(object target, params object[] fields)
    {
        for (var i = 0; i < fields.Length; i += 2)
        {
            var type = target.GetType();
            FieldInfo field = null;
            // Starts at the runtime type and walks up BaseType until some class declares the
            // field. GetField on a derived type does not return private fields declared on its
            // base classes.
            for (; field == null; type = type.BaseType)
                field = type.GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            field.SetValue(target, fields[i + 1]);
        }
    }
}
