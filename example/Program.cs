/*
 * Drives the game from typed lines. Main first loads the "MainMenu" scene through Start, which
 * gives Scenes.Build to the engine as its scene builder. It then reads console lines until input
 * ends or a quit is requested. Play parses every word of a line before anything is applied, then
 * sets the mouse position, calls button handlers and sets the horizontal axis, and runs the frames
 * with the presses on the first one, so a line that cannot be read changes nothing. Describe turns
 * the current scene's objects into one summary line and clears the list of played sounds, so each
 * report lists only the sounds played since the previous one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part: loads the scenes that Scenes builds, turns typed lines into input, runs the
/// frames and prints one line of what the screen shows after each input line.
/// Input lines: [N] then any of wait, left, right, jump, g, fire X Y (screen pixels, 800x600),
/// hover/unhover/click BUTTON. N frames are run (1 if not given); presses count on the first.
/// </summary>
public static class Program {

    /// <summary>
    /// Maps a button object's name to the public handler method that "click" calls on it by
    /// reflection. A name missing here cannot be clicked, and a method name that no script has
    /// makes the click do nothing.
    /// </summary>
    static readonly Dictionary<string, string> Handlers = new Dictionary<string, string> {
        ["Start"] = "pressStartButton", ["Settings"] = "toggleSettingsButton", ["Credits"] = "toggleCreditsButton",
        ["Quit"] = "leaaveGame", ["Continue"] = "Continue1",
    };

    public static void Main() {
        // The lights' sine and cosine tables are filled once as the game loads.
        TablaSenoCoseno.initSenCos();
        Console.WriteLine($"sine table: sin 90 = {TablaSenoCoseno.SenArray[90]:0.00}, cos 180 = {TablaSenoCoseno.CosArray[180]:0.00}");
        Start("MainMenu");
        Console.WriteLine(Describe());
        string line;
        // Application.quitRequested is checked before each read, so once a script quits, no
        // further line is read; the end of input also stops the loop.
        while (!Application.quitRequested && (line = Console.ReadLine()) != null) {
            Console.WriteLine(Play(line) ? Describe() : $"cannot read \"{line}\", skipped");
        }
    }

    /// <summary>
    /// The builder must be set first because Engine.LoadScene calls it, and later scene changes
    /// made by the scripts go through the same builder.
    /// </summary>
    public static void Start(string scene) {
        Engine.sceneBuilder = Scenes.Build;
        Engine.LoadScene(scene);
    }

    /// <summary>Runs one input line; false, with nothing run, when it cannot be read.</summary>
    public static bool Play(string line) {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        int frames, i = 0;
        // A leading number is the frame count: "30 right jump" gives 30 frames with i at 1. A lone
        // "5", or a count below 1, leaves nothing to run and the line is refused.
        if (words.Length > 0 && int.TryParse(words[0], out frames)) i = 1; else frames = 1;
        if (i == words.Length || frames < 1) return false;
        // Horizontal stays 0 unless left or right appears, and the last of them wins; it is set on
        // every line read, so it holds only for this line's frames.
        float horizontal = 0;
        var presses = new List<string>();
        var actions = new List<Action>();
        for (; i < words.Length; i++) {
            switch (words[i]) {
                case "wait": break;
                case "left": horizontal = -1; break;
                case "right": horizontal = 1; break;
                case "jump": presses.Add("Jump"); break;
                case "g": presses.Add("G"); break;
                case "fire":
                    // "fire X Y" needs two numbers after it: "fire 400 300" puts the mouse at
                    // (400, 300, 0) and presses Fire1, and i += 2 then skips the two numbers.
                    if (i + 2 >= words.Length || !float.TryParse(words[i + 1], out float x) || !float.TryParse(words[i + 2], out float y)) return false;
                    Vector3 mouse = new Vector3(x, y, 0);
                    // Actions are only queued here, so an unreadable word later in the line leaves
                    // the mouse and the buttons untouched.
                    actions.Add(() => Input.mousePosition = mouse);
                    presses.Add("Fire1");
                    i += 2;
                    break;
                case "hover": case "unhover": case "click":
                    // GameObject.Find sees only active objects, and names are single words, so a
                    // hidden object or a name with a space cannot be used.
                    GameObject button = i + 1 < words.Length ? GameObject.Find(words[i + 1]) : null;
                    // Hover and unhover accept any object that is found; click also needs the
                    // object's name in Handlers, since && binds before ||.
                    if (button == null || words[i] == "click" && !Handlers.ContainsKey(button.name)) return false;
                    string method = words[i] == "hover" ? "HoverOverButton" : words[i] == "unhover" ? "UnHoverButton" : Handlers[button.name];
                    actions.Add(() => Press(method, button));
                    i++;
                    break;
                default: return false;
            }
        }
        actions.ForEach(action => action());
        Input.SetAxis("Horizontal", horizontal);
        // Stops early once a script requests quitting during this line.
        for (int frame = 0; frame < frames && !Application.quitRequested; frame++) {
            // Presses are added before the first frame only, and the engine clears them at the end
            // of each frame, so a press counts once however many frames run.
            if (frame == 0) presses.ForEach(Input.Press);
            Engine.Frame();
        }
        return true;
    }

    /// <summary>Calls a button's handler as the scene's UI wiring would.</summary>
    static void Press(string method, GameObject button) {
        // Tries the method on the menu script and on the intro script. A missing object, component
        // or method is skipped without error, so the call reaches whichever script has the method.
        foreach (MonoBehaviour script in new MonoBehaviour[] { GameObject.Find("Menu")?.GetComponent<MainMenuScript>(), GameObject.Find("GameManager")?.GetComponent<GameManagerScript>() }) {
            var handler = script?.GetType().GetMethod(method);
            // A handler that takes a parameter is given the button object; one with no parameters
            // is called with no arguments.
            handler?.Invoke(script, handler.GetParameters().Length == 0 ? null : new object[] { button });
        }
    }

    public static string Describe() {
        var parts = new List<string> { Engine.sceneName };
        if (Engine.sceneName == "MainMenu") {
            // Shows which sprite each menu button's Image holds: normal, hover or click.
            parts.Add(string.Join(", ", new[] { "Start", "Settings", "Credits", "Quit" }.Select(b => $"{b} {GameObject.Find(b).GetComponent<Image>().sprite.name}")));
            // Find returns only active objects, so "shown" means the panel is active.
            parts.Add(string.Join(", ", new[] { "Settings panel", "Credits panel" }.Select(p => p + (GameObject.Find(p) ? " shown" : " hidden"))));
        } else {
            PlayerController player = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
            parts.Add($"player {(Vector2)player.transform.position} {(player.isKatie ? "Katie" : "Andrew")} facing {(player.facingRight ? "right" : "left")}, electrons {player._electronCounter}, stack {player.electronStack.Count}");
            UIController hud = GameObject.Find("HUD").GetComponent<UIController>();
            // While the animated four is active, it is reported instead of the count sprite, whose
            // name is its index in electronsArray.
            parts.Add("HUD " + (hud.animatedFour.activeSelf ? "animated four" : hud.currentElectrons.sprite?.name));
            // Engine.objects also holds the scene's inactive objects, so every enemy is listed,
            // active or not.
            foreach (GameObject enemy in Engine.objects.Where(o => o.tag == "Enemy")) {
                parts.Add($"{enemy.name} {enemy.GetComponent<EnemyScript>().enemyState} {(Vector2)enemy.transform.position}");
            }
            parts.Add($"camera {(Vector2)GameObject.Find("Main Camera").transform.position}");
            parts.Add($"backgrounds x {GameObject.Find("Near background").transform.position.x:0.00} {GameObject.Find("Far background").transform.position.x:0.00}");
            parts.Add($"proton {GameObject.Find("Proton").transform.eulerAngles.z:0} deg, spinner {GameObject.Find("Spinner").transform.eulerAngles.z:0} deg, light {(Vector2)GameObject.Find("Light").transform.position}");
            GameObject intro = GameObject.Find("GameManager");
            // Only Level_1 builds a GameManager, so other levels report no intro.
            if (intro) parts.Add(intro.GetComponent<GameManagerScript>().button.activeSelf ? "intro shown" : "intro hidden");
        }
        if (AudioSource.played.Count > 0) parts.Add("sounds: " + string.Join(", ", AudioSource.played.Select(c => c.name)));
        // Clearing here makes each report list only the sounds played since the previous one.
        AudioSource.played.Clear();
        return string.Join(" | ", parts);
    }
}
