/*
 * Plays the game from text commands. The constructor resets Engine, registers the assets and
 * scenes and loads scene 0, and Run passes input lines to Execute until input ends or the game
 * quits. Execute parses one command, looks up any named target with Find, acts through Engine's
 * input calls and then advances time with Frame. Frame prints the scene whenever its build index
 * changes from _shownScene, which starts at 0 to match the menu line the constructor prints. Look
 * lists the screen through Hidden and Describe.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Tilemaps;
using UnityEngine.UI;

/// <summary>
/// One run of the game: loads the menu, then plays the player's commands, one a line. Frames are
/// Engine.FrameTime of game time.
/// </summary>
public class Session
{
    private readonly TextWriter _output;
    private int _shownScene;

    public Session(TextWriter output, string prefsFile = "PlayerPrefs.txt")
    {
        _output = output;
        Engine.Reset();
        Engine.Output = output.WriteLine;
        Engine.PrefsFile = prefsFile;
        // A new run starts with the game's statics as a fresh player has them.
        TestScriptWeb.InstanceKept = false;
        // Both registrations must run before LoadScene(0). Touching Assets here also runs its
        // static constructor, which builds every prefab.
        Assets.Register();
        Scenes.Register();
        Engine.LoadScene(0);
        _output.WriteLine("Scene: Menu (0)");
    }

    public void Run(TextReader input)
    {
        string line;
        while (!Engine.HasQuit && (line = input.ReadLine()) != null) Execute(line);
    }

    /// <summary>Plays one command; false once the game has quit.</summary>
    public bool Execute(string command)
    {
        // Blank lines and lines starting with # change nothing and keep the session running.
        var words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#")) return true;
        // Invariant culture makes 0.5 parse the same under any locale. A word that is not a number
        // makes float.Parse throw.
        float Number(int index) => float.Parse(words[index], CultureInfo.InvariantCulture);
        GameObject target = null;
        // A name runs to the end of the line, but for the value that slide takes after it.
        var named = words.Length > 1 && (words[0] == "point" || words[0] == "press" || words[0] == "slide");
        // For slide the last word is the value, so slide MusicSlider 0.5 gives the name
        // MusicSlider, while point Mare A gives Mare A.
        var name = string.Join(" ", words.Skip(1).Take(words.Length - (words[0] == "slide" ? 2 : 1)));
        // An unknown name prints a note and runs no frame.
        if (named && (target = Find(name)) == null)
        {
            _output.WriteLine($"Nothing named {name} is on the screen.");
            return true;
        }
        switch (words[0])
        {
            case "wait" when words.Length == 2:
                // Runs Number(1) / FrameTime frames, rounded, and stops early if the game quits. A
                // wait that rounds to zero runs no frame.
                for (var frames = (int)Math.Round(Number(1) / Engine.FrameTime); frames > 0 && !Engine.HasQuit; frames--) Frame();
                break;
            // The name must parse as a KeyCode member, so anything else falls through to the help
            // text.
            case "key" when words.Length == 2 && Enum.TryParse(words[1], out KeyCode key):
                Engine.PressKey(key);
                Frame();
                break;
            // click shares move's code. A fourth word of right uses mouse button 1, and otherwise
            // button 0 is used.
            case "click" when words.Length >= 3:
            case "move" when words.Length == 3:
                Engine.PointAt(new Vector2(Number(1), Number(2)));
                if (words[0] == "click") Engine.PressMouse(words.Length > 3 && words[3] == "right" ? 1 : 0);
                Frame();
                break;
            case "point" when named:
                Engine.PointAt(target);
                Frame();
                break;
            case "press" when named:
                var button = target.GetComponent<Button>();
                // A missing, disabled or non-interactable button is refused before any input is
                // sent.
                if (button == null || !button.enabled || !button.interactable)
                {
                    _output.WriteLine($"{name} can't be pressed.");
                    break;
                }
                // Moves the pointer onto the button and presses the mouse, then calls onClick
                // itself before the frame runs.
                Engine.PointAt(target);
                Engine.PressMouse(0);
                button.onClick.Invoke();
                Frame();
                break;
            // A target without a Slider falls through to the help text.
            case "slide" when words.Length > 2 && target.GetComponent<Slider>() != null:
                target.GetComponent<Slider>().value = Number(words.Length - 1);
                Frame();
                break;
            case "look":
                Look();
                break;
            default:
                _output.WriteLine("Commands: wait S | key NAME | click X Y [right] | move X Y | point NAME | press NAME | slide NAME V | look");
                break;
        }
        if (Engine.HasQuit) _output.WriteLine("The game quit.");
        return !Engine.HasQuit;
    }

    /// <summary>An active object by name; NAME#2 is the second of that name.</summary>
    public static GameObject Find(string name)
    {
        // Mare A#2 finds the second active object named Mare A in Engine.Objects order. A missing
        // or non-numeric suffix means the first one.
        var parts = name.Split('#');
        var nth = parts.Length > 1 && int.TryParse(parts[1], out var n) ? n : 1;
        return Engine.Objects.Where(go => go.name == parts[0] && go.activeInHierarchy).Skip(nth - 1).FirstOrDefault();
    }

    private void Frame()
    {
        Engine.Frame();
        var scene = Engine.ActiveScene;
        // Only a change of build index prints, so reloading the same scene prints nothing.
        if (scene.buildIndex == _shownScene) return;
        _shownScene = scene.buildIndex;
        _output.WriteLine($"Scene: {scene.name} ({scene.buildIndex})");
    }

    /// <summary>Prints the screen: the scene, the cursor, then each active object that shows
    /// something, with its position.</summary>
    private void Look()
    {
        var scene = Engine.ActiveScene;
        _output.WriteLine($"Scene: {scene.name} ({scene.buildIndex}), time {Time.time:0.##} s, cursor: {(Engine.CursorTexture == null ? "default" : Engine.CursorTexture.name)}");
        var seen = new System.Collections.Generic.Dictionary<string, int>();
        // Skips objects that sit under a canvas group at alpha 0. The object that holds the group
        // is still listed, with its alpha.
        foreach (var go in Engine.Objects.Where(go => go.activeInHierarchy && !Hidden(go.transform.parent)))
        {
            // Counts repeats of a name, including objects that print nothing, so the second Mare A
            // shows as Mare A#2.
            seen[go.name] = seen.TryGetValue(go.name, out var count) ? count + 1 : 1;
            var shows = string.Join("; ", go.GetComponents<Component>().Select(Describe).Where(text => text != null));
            if (shows.Length == 0) continue;
            var position = go.transform.position;
            var name = seen[go.name] > 1 ? $"{go.name}#{seen[go.name]}" : go.name;
            _output.WriteLine($"  {name} ({position.x:0.##}, {position.y:0.##}): {shows}");
        }
    }

    /// <summary>Whether a canvas group at alpha 0 holds the object.</summary>
    private static bool Hidden(Transform parent) =>
        parent != null && (parent.GetComponent<CanvasGroup>()?.alpha == 0 || Hidden(parent.parent));

    /// <summary>
    /// Returns null for components with nothing visible to report, and Look drops those entries.
    /// </summary>
    private static string Describe(Component component)
    {
        switch (component)
        {
            case SpriteRenderer renderer when renderer.enabled:
                return $"sprite {renderer.sprite?.name ?? "none"}{(renderer.color.Equals(Color.white) ? "" : " " + renderer.color)}";
            case Image image when image.enabled:
                return $"image {image.sprite?.name ?? "none"}" + (image.fillAmount != 1 ? $" fill {image.fillAmount:0.##}" : "") +
                    (image.color.a != 1 ? $" alpha {image.color.a:0.##}" : "") +
                    (image.transform.rotation.eulerAngles.z != 0 ? $" rotation {image.transform.rotation.eulerAngles.z:0.#}" : "");
            case TMP_Text text when text.enabled && text.text.Length > 0:
                return $"text \"{text.text.TrimEnd().Replace("\n", " / ")}\"";
            case CanvasGroup group:
                return $"alpha {group.alpha:0.##}";
            case Button button:
                return button.interactable ? "button" : "button (not interactable)";
            case Slider slider:
                return $"slider {slider.value:0.##}";
            case Tilemap tilemap when tilemap.cells.Count > 0:
                // Groups cells by tile name and lists coordinates only for groups of eight or
                // fewer, giving output such as Meadow x25 or Grass x2 at (0,0) (1,0).
                return "tiles " + string.Join(", ", tilemap.cells.GroupBy(cell => cell.Value.name).Select(group =>
                    $"{group.Key} x{group.Count()}" + (group.Count() <= 8 ? " at " + string.Join(" ", group.Select(cell => $"({cell.Key.x},{cell.Key.y})")) : "")));
            case Animator animator when animator.parameters.Count > 0:
                // A parameter holding a string prints as its name followed by !, and any other
                // prints as name=value.
                return "animator " + string.Join(" ", animator.parameters.Select(p => p.Value is string ? p.Key + "!" : $"{p.Key}={p.Value}"));
            default:
                return null;
        }
    }
}
