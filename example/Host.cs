// Plays Unity's part around the game's scripts: loads scene 0, then runs the typed commands (wait,
// press, release, tap, touch, stay, leave, collide, send, show, list) and prints what the screen shows.
using System.Globalization;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// Every line that Exec, Named and Show print goes through this delegate. It is
    /// Console.WriteLine only until Start replaces it with the writer it is given.
    /// </summary>
    public static Action<string> Print = Console.WriteLine;

    /// <summary>
    /// Call this before any Exec. The writer reaches the engine before Reset and before the scene
    /// load, and the builder is in place before LoadScene(0) is called.
    /// </summary>
    public static void Start(Action<string> print)
    {
        Print = print;
        Engine.print = print;
        Engine.Reset();
        Engine.buildScene = Scenes.Build;
        Engine.LoadScene(0);
    }

    public static void Exec(string line)
    {
        // Repeated spaces do no harm because empty entries are dropped. A blank line, or one whose
        // first word starts with #, does nothing and prints nothing.
        string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (word.Length == 0 || word[0].StartsWith("#")) return;
        switch (word[0])
        {
            // The number is read with the invariant culture, so 0.5 means half a second on any
            // machine. A missing or unreadable number fails the guard, and the line ends as an
            // unknown command.
            case "wait" when word.Length == 2 && float.TryParse(word[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds):
                Engine.Run(seconds);
                return;
            case "press" when Key(word, out KeyCode down):
                Engine.Press(down);
                return;
            case "release" when Key(word, out KeyCode up):
                Engine.Release(up);
                return;
            // Each half is followed by its own frame, so the key is held for a whole frame before
            // it goes up.
            case "tap" when Key(word, out KeyCode tapped):
                Engine.Press(tapped);
                Engine.Frame();
                Engine.Release(tapped);
                Engine.Frame();
                return;
            // If either name is not found, Named prints its own message and the command ends
            // without the unknown-command line.
            case "touch" or "stay" or "leave" or "collide" when word.Length == 3:
                GameObject a = Named(word[1]), b = Named(word[2]);
                if (a == null || b == null) return;
                // touch, stay and leave send OnTriggerEnter, OnTriggerStay and OnTriggerExit. Only
                // collide goes through Engine.Collide.
                if (word[0] == "collide") Engine.Collide(a, b);
                else Engine.Touch(a, b, word[0] == "touch" ? "OnTriggerEnter" : word[0] == "stay" ? "OnTriggerStay" : "OnTriggerExit");
                return;
            case "send" when word.Length >= 3:
                GameObject target = Named(word[1]);
                if (target == null) return;
                // A fourth word becomes the one argument: an int when it parses (send X M 3 passes
                // 3), otherwise the word itself. Any further words are ignored.
                if (word.Length == 3) target.SendMessage(word[2]);
                else target.SendMessage(word[2], int.TryParse(word[3], out int number) ? number : word[3]);
                return;
            case "show":
                Show();
                return;
            case "list":
                foreach (GameObject o in Engine.SceneObjects())
                {
                    // Each object prints its name and position, then only the parts that exist:
                    // the animator state; the Text's text, or else the TextMeshPro's, flattened by
                    // Plain; and the clip names of sources that are playing and not muted.
                    string state = o.GetComponent<Animator>()?.currentState;
                    string text = o.GetComponent<Text>()?.text ?? o.GetComponent<TextMeshPro>()?.text;
                    var sounds = o.GetComponents<AudioSource>().Where(s => s.isPlaying && !s.mute).Select(s => s.clip?.name);
                    Print($"{o.name} {o.transform.position}" + (string.IsNullOrEmpty(state) ? "" : " anim " + state)
                        + (string.IsNullOrEmpty(text) ? "" : " text \"" + Plain(text) + "\"") + (sounds.Any() ? " sounds " + string.Join(",", sounds) : ""));
                }
                return;
        }
        Print("unknown command: " + line);
    }

    private static bool Key(string[] word, out KeyCode key)
    {
        key = KeyCode.None;
        // This Enum.TryParse overload is case-sensitive and also accepts numbers, so press 3
        // presses D. None is refused in either form.
        return word.Length == 2 && Enum.TryParse(word[1], out key) && key != KeyCode.None;
    }

    private static GameObject Named(string name)
    {
        GameObject found = GameObject.Find(name);
        if (found == null) Print("no such object: " + name);
        return found;
    }

    // Rich-text tags dropped, lines joined
    private static string Plain(string text) => Regex.Replace(text, "<[^>]*>", "").Replace("\n", " / ").Trim();

    private static void Show()
    {
        Print($"scene {Engine.sceneIndex}");
        if (Engine.sceneIndex != 1) return;
        var cutscene = Object.FindObjectOfType<CutScenes>();
        // The first active cutscene camera is shown, or the main camera when none is active.
        GameObject camera = cutscene.cameras.FirstOrDefault(c => c != null && c.activeInHierarchy) ?? cutscene.mainCamera;
        var stage = Object.FindObjectOfType<Stage_One>();
        Print($"camera {camera.name} {camera.transform.position} | world {(stage.overworld.activeSelf ? "overworld" : "underworld")}");
        var player = Object.FindObjectOfType<Player>();
        if (player != null)
        {
            // The fill prints to two decimals, for example 0.70, and "hidden" is added while the
            // Image is disabled.
            Image bar = Object.FindObjectOfType<HealthBarHandler>().GetComponent<Image>();
            Print($"player {player.transform.position} facing {player.facing} {player.state} clip {player.GetComponent<Animator>().currentState} weapon {player.weapon}"
                + $" health {player.health} bar {bar.fillAmount:0.00}{(bar.enabled ? "" : " hidden")}{(player.inCutscene ? " in cutscene" : "")}{(player.dead ? " dead" : "")}");
        }
        var dialogue = Object.FindObjectOfType<DialogueManager>();
        if (dialogue.animator.GetBool("IsOpen")) Print($"dialogue {dialogue.nameText.text}: \"{dialogue.dialogueText.text}\"");
        var decision = Object.FindObjectOfType<DecisionManager>();
        // The decision line appears only while the text box is active. The bracketed choices come
        // from active choice buttons only and are left off when none is active.
        if (decision.textBox.activeSelf)
        {
            string choices = string.Join(" | ", new[] { decision.choiceOne, decision.choiceTwo, decision.choiceThree }
                .Where(c => c.activeSelf).Select(c => c.GetComponentInChildren<Text>().text));
            Print($"decision \"{decision.textBox.GetComponentInChildren<Text>().text}\"" + (choices.Length > 0 ? " [" + choices + "]" : ""));
        }
        foreach (var label in Object.FindObjectsOfType<TextMeshPro>())
            Print($"label {label.transform.position}: {Plain(label.text)}");
        foreach (var enemy in Object.FindObjectsOfType<Enemy>())
            Print($"enemy {enemy.name} {enemy.transform.position} health {enemy.health} {enemy.state} clip {enemy.GetComponent<Animator>().currentState}");
    }
}
