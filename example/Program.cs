// The console host, the engine's part: builds the scenes (Scenes.cs), reads the player's commands on
// standard input, feeds them as touches, steps frames and prints what a player would see.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// One frame at 30 frames a second; every command advances time only in steps of this length.
    /// </summary>
    public const float Frame = 1f / 30;
    const string Commands = "commands: left, right, up, down, tap, doubletap, wait SECONDS, click BUTTON, quit";
    /// <summary>
    /// Touches start at this pixel position. The 300-pixel moves used below are far past
    /// TutorialTouchController's 50-pixel swipe threshold, and a zero move is a tap.
    /// </summary>
    static readonly Vector3 ScreenCentre = new Vector3(540, 960);

    public static void Main(string[] args)
    {
        // Saved settings go to a file beside the program, so DataManager's progress carries over
        // from one run to the next.
        PlayerPrefs.path = Path.Combine(AppContext.BaseDirectory, "playerprefs.txt");
        // With no argument the host opens TutorialScene.
        Start(args.Length > 0 ? args[0] : "TutorialScene");
        Console.WriteLine(View());
        // The loop ends at end of input or on a line that reads quit once trimmed.
        for (string line = Console.ReadLine(); line != null && line.Trim() != "quit"; line = Console.ReadLine())
        {
            // An understood command prints the new view; anything else prints the list of commands
            // instead.
            Console.WriteLine(Do(line) ? View() : Commands);
        }
    }

    /// <summary>Loads the scene and steps its first frame.</summary>
    public static void Start(string scene)
    {
        // Scenes.Register binds each scene name to its builder, so it has to come before the name
        // is loaded.
        Scenes.Register();
        Engine.Load(scene);
        Engine.Step(Frame);
    }

    /// <summary>Carries out one command; false when it is not understood.</summary>
    public static bool Do(string command)
    {
        // The line is split into at most two words, the command and the rest. For example, "click
        // Retry Button" gives ["click", "Retry Button"]. A blank line gives no words, so
        // FirstOrDefault is null and falls to default.
        string[] words = command.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case "left": Touch(new Vector3(-300, 0)); return true;
            case "right": Touch(new Vector3(300, 0)); return true;
            case "up": Touch(new Vector3(0, 300)); return true;
            case "down": Touch(new Vector3(0, -300)); return true;
            case "tap": Touch(Vector3.zero); return true;
            // Two full taps, so the two releases are two stepped frames apart.
            case "doubletap": Touch(Vector3.zero); Touch(Vector3.zero); return true;
            // Invariant culture makes "0.5" parse the same under any locale.
            case "wait" when words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds):
                Wait(seconds);
                return true;
            case "click" when words.Length == 2:
                Button button = UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == words[1]);
                // A missing button, a click that Click reports as refused, and a successful click
                // each print their own message.
                Console.WriteLine(button == null ? "no " + words[1] + " is shown" : button.Click() ? "clicked " + button.name : button.name + " is not usable");
                Engine.Step(Frame);
                return true;
            default: return false;
        }
    }

    public static void Wait(float seconds)
    {
        // The half-frame margin rounds to the nearest whole number of frames. wait 1 stops below
        // 0.983 and steps 30 frames, while wait 0.01 has a negative limit and steps none.
        for (float waited = 0; waited < seconds - Frame / 2; waited += Frame) Engine.Step(Frame);
    }

    /// <summary>A press, and a frame later a release moved by the given distance: a swipe, or a tap.</summary>
    static void Touch(Vector3 move)
    {
        // Press and release land on separate frames so that GetMouseButtonDown and
        // GetMouseButtonUp are each seen once.
        Input.Press(ScreenCentre);
        Engine.Step(Frame);
        Input.Release(ScreenCentre + move);
        Engine.Step(Frame);
    }

    /// <summary>The scene's name, its maze as text, its texts, the hint shown and its buttons.</summary>
    public static string View()
    {
        StringBuilder view = new StringBuilder("== " + SceneManager.GetActiveScene().name + "\n");
        MazeController maze = UnityEngine.Object.FindObjectsOfType<MazeController>().FirstOrDefault();
        // The maze is printed only once a MazeController has built its matrix.
        if (maze != null && maze.getMazeMatrix() != null) view.Append(Maze(maze));
        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>()) view.AppendLine(text.name + ": " + text.text);
        // Only these three animations are listed. DoubleTapAnimation prints as a fixed hint line,
        // and the others print their lower-cased name and current animation.
        foreach (SkeletonAnimation shown in UnityEngine.Object.FindObjectsOfType<SkeletonAnimation>().Where(a => a.name == "Hint" || a.name == "Bubble" || a.name == "DoubleTapAnimation"))
            view.AppendLine(shown.name == "DoubleTapAnimation" ? "hint: double tap" : shown.name.ToLower() + ": " + shown.AnimationName);
        foreach (Button button in UnityEngine.Object.FindObjectsOfType<Button>())
            view.AppendLine("[" + button.name + "]" + (button.enabled && button.interactable ? "" : " (not usable)"));
        return view.ToString();
    }

    /// <summary>Top row first: # wall, @ pigeon, ~ hazard (, while its wave fills), * seed, M mailbox.</summary>
    public static string Maze(MazeController maze)
    {
        bool[,] matrix = maze.getMazeMatrix();
        char[,] slots = new char[matrix.GetLength(0), matrix.GetLength(1)];
        for (int row = 0; row < slots.GetLength(0); row++)
            for (int col = 0; col < slots.GetLength(1); col++) slots[row, col] = matrix[row, col] ? '#' : ' ';
        // Converts a world position to its slot and ignores positions that fall off the board.
        void Mark(Vector3 position, char mark)
        {
            maze.getPointOnBoard(position, out int row, out int col);
            if (row >= 0 && row < slots.GetLength(0) && col >= 0 && col < slots.GetLength(1)) slots[row, col] = mark;
        }
        foreach (Collider2D collider in UnityEngine.Object.FindObjectsOfType<Collider2D>())
        {
            int layer = collider.gameObject.layer;
            // A hazard whose collider is disabled prints as a comma; an enabled one prints as a
            // tilde.
            if (layer == Scenes.DangerLayer) Mark(collider.transform.position, collider.enabled ? '~' : ',');
            else if (layer == Scenes.ItemLayer) Mark(collider.transform.position, '*');
            else if (layer == Scenes.FinishLayer) Mark(collider.transform.position, 'M');
        }
        GameObject actor = GameObject.Find("Actor");
        // The actor is marked last, so @ overwrites a seed or hazard on the same slot.
        if (actor != null) Mark(actor.transform.position, '@');
        StringBuilder text = new StringBuilder();
        // Row 0 is the bottom row, so rows are printed from the highest index down to put the top
        // line first.
        for (int row = slots.GetLength(0) - 1; row >= 0; row--)
        {
            for (int col = 0; col < slots.GetLength(1); col++) text.Append(slots[row, col]);
            text.AppendLine();
        }
        return text.ToString();
    }
}
