// Drives the example's scenes through the host's own commands, as a player would type them.
using System.Reflection;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Game
{
    /// <summary>
    /// Log holds every line the host reports. Do fails the test when any line starts with
    /// Exception, so each Do also catches errors raised since the last Menu.
    /// </summary>
    public static readonly List<string> Log = new List<string>();

    /// <summary>
    /// Clearing the log and seeding Random before Host.Start makes each run repeat for a given
    /// seed. Tests must not run in parallel because they share this static state and the host.
    /// </summary>
    public static void Menu(int seed = 1)
    {
        Log.Clear();
        Random.InitState(seed);
        Host.Start(Log.Add);
    }

    // Scene 1 at its start, in the Intro cutscene
    public static void Stage(int seed = 1)
    {
        Menu(seed);
        // Waiting 1.1 s covers the menu's load delay, which leaves scene 1 at the start of its
        // intro.
        Do("send Transition LoadLevel", "wait 1.1");
    }

    // Scene 1 with the intro read through and the player free
    public static Player Free(int seed = 1)
    {
        Stage(seed);
        // 1.6 s opens the intro dialogue, the two Spaces page through its two sentences and close
        // it, and 2.2 s lets the intro clip finish.
        Do("wait 1.6", "tap Space", "tap Space", "wait 2.2");
        return Player;
    }

    public static void Do(params string[] lines)
    {
        foreach (string line in lines) Host.Exec(line);
        Assert.DoesNotContain(Log, l => l.StartsWith("Exception"));
    }

    public static Player Player => Object.FindObjectOfType<Player>();
    public static GameObject Named(string name) => GameObject.Find(name);
    public static T Of<T>(string name) => GameObject.Find(name).GetComponent<T>();
    public static Enemy[] Vikings => Object.FindObjectsOfType<Enemy>();
    public static bool DialogueOpen => Object.FindObjectOfType<DialogueManager>().animator.GetBool("IsOpen");
    public static string DialogueText => Object.FindObjectOfType<DialogueManager>().dialogueText.text;

    public static object Field(object target, string name) =>
        target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);

    public static object Call(object target, string name, params object[] args) =>
        target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(target, args);

    public static Enemy Spawn(string name, float x, float y = 0)
    {
        Player.enemy.SpawnEnemy(name, x, y);
        Do("wait 0.04");
        // The last Enemy found 0.04 s after spawning is the one the tests treat as just spawned.
        return Vikings.Last();
    }
}
