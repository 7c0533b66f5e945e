using System;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: sets the data folders, registers the scenes, loads scene 0 and runs frames on the
/// simulated clock as the commands typed on standard input ask. Input ending stops the run.
/// Commands, one a line: wait SECONDS, press NAME, key KEYCODE, hold KEYCODE SECONDS, tap X Y,
/// drag X1 Y1 X2 Y2, pinch X Y FACTOR, point X Y, show, quit. The data folder is GAME_DATA_DIR when
/// set, else "game-data" in the working folder. GAME_REFUSE_STORAGE=1 makes the player refuse the
/// storage permission that Logo asks for.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        string data = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
        if (string.IsNullOrEmpty(data))
        {
            data = Path.Combine(Directory.GetCurrentDirectory(), "game-data");
        }
        Start(data, Environment.GetEnvironmentVariable("GAME_REFUSE_STORAGE") == "1");
        string line;
        while (!Simulation.QuitRequested && (line = Console.ReadLine()) != null)
        {
            Console.Out.Write(Run(line));
        }
        return 0;
    }

    /// <summary>
    /// The gap between a pinch's two fingers before it, in screen pixels.
    /// </summary>
    public const float PinchGap = 200f;

    /// <summary>
    /// A fresh world with the scenes registered and scene 0 loaded; the player grants the storage
    /// permission unless told to refuse it.
    /// </summary>
    public static void Start(string dataFolder, bool refuseStorage = false)
    {
        PermissionsManager.PermissionsGranted = !refuseStorage;
        Directory.CreateDirectory(Path.Combine(dataFolder, "persistent"));
        Directory.CreateDirectory(Path.Combine(dataFolder, "streaming"));
        Simulation.Reset();
        Simulation.SetDataPaths(Path.Combine(dataFolder, "persistent"), Path.Combine(dataFolder, "streaming"));
        Simulation.SetScreen(1280, 720, 96);
        EntryData.Device();
        LocationAtlases.Install(Path.Combine(dataFolder, "streaming"));
        Scenes.RegisterAll();
        Simulation.LoadScene(0);
    }

    /// <summary>
    /// Runs one typed command and returns what it prints.
    /// </summary>
    public static string Run(string line)
    {
        string[] words = line.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return "";
        }
        switch (words[0])
        {
            case "wait":
                Simulation.RunSeconds(Number(words, 1));
                return "";
            case "press":
                return Press(words.Length > 1 ? words[1] : "");
            case "key":
                Simulation.QueueKey(Key(words[1]));
                Simulation.Frame();
                return "";
            case "hold":
                Input.Hold(Key(words[1]), true);
                Simulation.RunSeconds(Number(words, 2));
                Input.Hold(Key(words[1]), false);
                return "";
            case "tap":
                GUI.QueueClick(new Vector2(Number(words, 1), Number(words, 2)));
                FingerGestures.Tap(new Vector2(Number(words, 1), Number(words, 2)));
                return "";
            case "drag":
                FingerGestures.Drag(new Vector2(Number(words, 1), Number(words, 2)), new Vector2(Number(words, 3), Number(words, 4)));
                return "";
            case "pinch":
                FingerGestures.Pinch(new Vector2(Number(words, 1), Number(words, 2)), PinchGap * (Number(words, 3) - 1f) / 10f, 10);
                return "";
            case "point":
                Simulation.SetMousePosition(new Vector3(Number(words, 1), Number(words, 2), 0f));
                Simulation.Frame();
                return "";
            case "show":
                return Show();
            case "quit":
                Application.Quit();
                return "";
            default:
                return "unknown command: " + words[0] + "\n";
        }
    }

    private static KeyCode Key(string name)
    {
        return (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
    }

    private static float Number(string[] words, int index)
    {
        return float.Parse(words[index], System.Globalization.CultureInfo.InvariantCulture);
    }

    private static string Press(string name)
    {
        foreach (GameObject go in Simulation.AllObjects())
        {
            Button button = go.GetComponent<Button>();
            if (go.name == name && go.activeInHierarchy && button != null)
            {
                bool pressed = button.Press();
                Simulation.Frame();
                return pressed ? "" : name + " is not interactable\n";
            }
        }
        foreach (AndroidPopUpBase popup in AndroidPopUpBase.OpenPopups)
        {
            string[] buttons = Buttons(popup);
            for (int i = 0; i < buttons.Length; i++)
            {
                if (buttons[i] == name)
                {
                    popup.Complete(i == 0 ? AndroidDialogResult.YES : AndroidDialogResult.NO);
                    Simulation.Frame();
                    return "";
                }
            }
        }
        return "no active button " + name + "\n";
    }

    /// <summary>
    /// An Android popup's button texts: a dialog's yes and no, a message's one button.
    /// </summary>
    private static string[] Buttons(AndroidPopUpBase popup)
    {
        AndroidDialog dialog = popup as AndroidDialog;
        if (dialog != null)
        {
            return new[] { dialog.YesText, dialog.NoText };
        }
        return new[] { ((AndroidMessage)popup).OkText ?? "OK" };
    }

    /// <summary>
    /// The scene's active objects as a tree, with their texts, which are buttons, where Pip and the
    /// camera are (and the camera's zoom), and the open Android popups with their buttons.
    /// </summary>
    public static string Show()
    {
        var text = new StringBuilder();
        text.Append("scene ").Append(Application.loadedLevelName).Append(" at ").Append(Time.time.ToString("0.00")).Append(" s\n");
        foreach (GameObject go in Simulation.AllObjects())
        {
            if (go.transform.parent == null && go.activeInHierarchy)
            {
                ShowObject(go.transform, 1, text);
            }
        }
        foreach (AndroidPopUpBase popup in AndroidPopUpBase.OpenPopups)
        {
            text.Append("  ").Append(popup.GetType().Name).Append(" \"").Append(popup.Title).Append("\" \"").Append(popup.Message).Append('"');
            foreach (string button in Buttons(popup))
            {
                text.Append(" [").Append(button).Append(']');
            }
            text.Append('\n');
        }
        return text.ToString();
    }

    private static void ShowObject(Transform transform, int depth, StringBuilder text)
    {
        text.Append(' ', depth * 2).Append(transform.name);
        if (transform.GetComponent<Button>() != null)
        {
            text.Append(" [button]");
        }
        tk2dCamera camera = transform.GetComponent<tk2dCamera>();
        if (camera != null)
        {
            text.Append(" at (").Append(transform.position.x.ToString("0.00")).Append(", ").Append(transform.position.y.ToString("0.00")).Append(") zoom ").Append(camera.ZoomFactor.ToString("0.00"));
        }
        if (transform.GetComponent<Pip>() != null)
        {
            text.Append(" at (").Append(transform.position.x.ToString("0.00")).Append(", ").Append(transform.position.y.ToString("0.00")).Append(')');
        }
        Text label = transform.GetComponent<Text>();
        if (label != null && !string.IsNullOrEmpty(label.text))
        {
            text.Append(" \"").Append(label.text).Append('"');
        }
        text.Append('\n');
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if (child.gameObject.activeSelf)
            {
                ShowObject(child, depth + 1, text);
            }
        }
    }
}
