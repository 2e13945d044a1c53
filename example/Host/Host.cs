// The host example's commands: it plays Unity's part, running the player loop of the engine stand-in
// on the scenes of Scenes.cs, and prints what the screen shows.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// Each command runs some Player frames and then renders a text screen. Scene state lives in
/// Player's static members; the only state kept here is how far the log has been printed.
/// </summary>
public class Host
{
    private const string Usage = "Commands: click LABEL [N], frame [N], wait SECONDS, key NAME, enter|stay|exit A B, speed OBJECT KMH, objects, load SCENE, quit\n";

    /// <summary>
    /// The count of Player.log entries already shown. Screen prints from here and then moves it to
    /// the log's end, so each log line appears on exactly one screen.
    /// </summary>
    private int printed;

    public Host()
    {
        Player.Reset();
        Scenes.Register();
    }

    public string Start(string scene)
    {
        if (!Player.scenes.ContainsKey(scene))
            return "No scene " + scene + "; the scenes are: " + string.Join(", ", Player.buildOrder) + "\n";
        Player.LoadScene(scene);
        // One frame runs before the first screen so that it shows the controls of a GUI pass.
        Player.Frame();
        return Screen();
    }

    /// <summary>Carries out one typed command and returns the screen that follows it.</summary>
    public string Do(string command)
    {
        try
        {
            return Run(command);
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
        {
            return Usage;
        }
    }

    private string Run(string command)
    {
        var words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return "";
        string rest = string.Join(" ", words.Skip(1));
        switch (words[0])
        {
            case "click":
                int index = 1;
                // A trailing number selects which occurrence of the label to click, but only when
                // at least two words follow "click". So "click Race 2" clicks the second control
                // labelled "Race 2" only if that label fails to parse, otherwise the second
                // "Race". "click 2" clicks the first control labelled "2". TryParse sets index to
                // 0 on failure, so it is reset to 1.
                if (words.Length > 2 && int.TryParse(words[^1], out index))
                    rest = string.Join(" ", words.Skip(1).SkipLast(1));
                else
                    index = 1;
                // Counts the buttons and grid cells in the last GUI pass whose text matches
                // exactly. A label drawn twice accepts an index of 1 or 2.
                if (Player.lastPass.Count(c => (c.kind == "button" || c.kind.StartsWith("grid")) && c.text == rest) < index)
                    return "No control '" + rest + "' (" + index + ") on the screen\n";
                Player.Click(rest, index);
                Frames(2);
                break;
            case "frame":
                Frames(words.Length > 1 ? int.Parse(words[1]) : 1);
                break;
            case "wait":
                // Converts seconds to a rounded number of frames, parsed with a "." decimal point.
                // With a FrameTime of 0.02, "wait 1.5" runs 75 frames.
                Frames((int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / Player.FrameTime));
                break;
            case "key":
                if (!Enum.TryParse(words[1], out KeyCode key))
                    return "No key " + words[1] + "\n";
                Player.keysPressed.Add(key);
                Frames(1);
                break;
            case "enter":
            case "stay":
            case "exit":
                GameObject a = Find(words[1]), b = Find(words[2]);
                if (a == null || b == null)
                    return "No object " + (a == null ? words[1] : words[2]) + "\n";
                // "enter", "stay" and "exit" become "Enter", "Stay" and "Exit" for Player.Contact.
                Player.Contact(char.ToUpper(words[0][0]) + words[0].Substring(1), a, b);
                Frames(1);
                break;
            case "speed":
                var body = Find(words[1])?.GetComponent<Rigidbody>();
                if (body == null)
                    return "No Rigidbody on " + words[1] + "\n";
                // Converts km/h to m/s along z. "speed PlayerCar 90" sets 25 m/s, which NewDriving
                // multiplies back to 90 km/h.
                body.velocity = new Vector3(0, 0, float.Parse(words[2], CultureInfo.InvariantCulture) / 3.6f);
                Frames(1);
                break;
            case "objects":
                var tree = new StringBuilder();
                foreach (var root in Player.objects.Where(o => o.transform.parent == null))
                    Tree(tree, root.transform, "");
                return tree + "RenderSettings: skybox " + (RenderSettings.skybox?.name ?? "none") + ", fog " + RenderSettings.fogColor + "\n";
            case "load":
                Application.LoadLevel(rest);
                Frames(2);
                break;
            case "quit":
                Player.quit = true;
                return "";
            default:
                return Usage;
        }
        return Screen();
    }

    /// <summary>A live object by name, active or not.</summary>
    public static GameObject Find(string name) => Player.objects.FirstOrDefault(o => o.name == name);

    private static void Frames(int count)
    {
        // Stops early once a frame sets Player.quit.
        for (int i = 0; i < count && !Player.quit; i++)
            Player.Frame();
    }

    private static void Tree(StringBuilder text, Transform transform, string indent)
    {
        var go = transform.gameObject;
        // Each object's line names its components, marking disabled Behaviours and, failing that,
        // kinematic Rigidbodies.
        text.Append(indent + go.name + (go.active ? "" : " (inactive)") + ": " + string.Join(", ",
            go.GetComponents<Component>().Select(c => c.GetType().Name + (c is Behaviour { enabled: false } ? " (disabled)" : c is Rigidbody { isKinematic: true } ? " (kinematic)" : ""))) + "\n");
        // Children are found by scanning every object for this parent, so the order follows
        // Player.objects.
        foreach (var child in Player.objects.Select(o => o.transform).Where(t => t.parent == transform))
            Tree(text, child, indent + "  ");
    }

    /// <summary>The scene, the controls of the last GUI pass, the GUI texts, the new log lines and a status line.</summary>
    private string Screen()
    {
        var text = new StringBuilder("== " + Player.scene + " ==\n");
        foreach (var control in Player.lastPass)
            text.Append(control + "\n");
        foreach (var guiText in UnityEngine.Object.FindObjectsOfType<GUIText>())
            text.Append("[text] " + guiText.name + ": " + guiText.text + "\n");
        // A run of log lines that repeats (the same one to four lines each frame) is printed once with its count.
        var lines = Player.log.Skip(printed).ToList();
        // Runs are detected by trying block sizes 1 to 4 and stopping at the first size that
        // repeats. For the lines A,B,A,B,A,B,C: size 1 fails (B≠A); size 2 matches twice more,
        // giving "A\nB (x3)" and moving i ahead by 6; then C prints alone.
        for (int i = 0; i < lines.Count;)
        {
            int size = 1, times = 1;
            for (int k = 1; k <= 4 && times == 1; k++)
            {
                size = k;
                while (i + (times + 1) * k <= lines.Count && lines.Skip(i + times * k).Take(k).SequenceEqual(lines.Skip(i).Take(k)))
                    times++;
            }
            // A block that never repeats prints one line, not four.
            if (times == 1)
                size = 1;
            text.Append(string.Join("\n", lines.Skip(i).Take(size)) + (times > 1 ? " (x" + times + ")" : "") + "\n");
            i += size * times;
        }
        printed = Player.log.Count;
        // Each playing source is shown as object name/clip.
        var playing = UnityEngine.Object.FindObjectsOfType<AudioSource>().Where(s => s.isPlaying).Select(s => s.name + "/" + s.clip);
        return text.Append(string.Format(CultureInfo.InvariantCulture, "time {0:0.00}  timeScale {1}  AudioListener.pause {2}  playing: {3}\n",
            Time.time, Time.timeScale, AudioListener.pause, string.Join(", ", playing))).ToString();
    }
}
