using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Does the engine host's part: lays the menu scene and a level from the command line, then plays
/// the level from standard input, a line at a time, printing the level's state after each.
/// </summary>
public static class Program {

    private const float FrameTime = 0.02f;

    /// <summary>
    /// Arguments: the dots as "x,y x,y …", the lines as "a-b a-b …" between dot numbers, and
    /// optionally the seconds of timed mode.
    /// </summary>
    public static void Main(string[] args) {

        Launch();
        LayLevel(args[0], args[1], args.Length > 2 ? int.Parse(args[2]) : 0);

        string command;
        while ((command = Console.ReadLine()) != null) {

            Console.WriteLine(Play(command));
        }
    }

    /// <summary>
    /// Scene 0, as at launch: the GameManager with its music child, audio source, one clip, and the
    /// line, hover line and particle objects it is handed. One frame runs.
    /// </summary>
    public static GameController Launch() {

        var manager = new GameObject("GameManager");
        new GameObject("Music").transform.SetParent(manager.transform);
        manager.AddComponent<AudioSource>();

        var controller = manager.AddComponent<GameController>();
        controller.audioClips.Add(new AudioClip { name = "dot" });
        controller.newLine = new GameObject("Line");
        controller.newLine.AddComponent<LineRenderer>();
        controller.hoverLine = new GameObject("HoverLine");
        controller.hoverLine.AddComponent<LineRenderer>();
        controller.starParticle = new GameObject("StarParticle");
        controller.levelPageParticle = new GameObject("LevelPageParticle");

        Engine.Frame(0f);
        return controller;
    }

    /// <summary>
    /// Scene 1, the level: seconds above zero choose timed mode first, as the mode menu would. The
    /// dots are named by their number, and each line ends exactly on its two dots. One frame runs.
    /// </summary>
    public static LevelManager LayLevel(string dots, string lines, int seconds) {

        GameController.GameManagerInstance.timerModeActivated = seconds > 0;
        SceneManager.LoadScene(1);

        var nodes = new GameObject("Nodes");
        var positions = dots.Split(' ').Select(dot => dot.Split(',')).Select(xy => new Vector3(float.Parse(xy[0]), float.Parse(xy[1]), 0)).ToArray();

        for (int i = 0; i < positions.Length; i++) {

            var dot = Child(nodes, i.ToString());
            dot.transform.position = positions[i];
            dot.AddComponent<SpriteRenderer>();
            dot.AddComponent<CircleCollider2D>().radius = 30;
        }

        var figure = new GameObject("Lines");

        foreach (var pair in lines.Split(' ').Select(line => line.Split('-').Select(int.Parse).ToArray())) {

            var line = Child(figure, "Line").AddComponent<LineRenderer>();
            line.SetPosition(0, positions[pair[0]]);
            line.SetPosition(1, positions[pair[1]]);
        }

        new GameObject("NewLine");

        var panel = new GameObject("LevelPanel");

        foreach (var name in new[] { "Title", "Timer", "Pause", "Hint", "TouchMarker" }) {

            Child(panel, name);
        }

        panel.transform.GetChild(1).gameObject.AddComponent<Text>().text = seconds > 0 ? "00:" + seconds.ToString("00") : "";
        Child(panel.transform.GetChild(2).gameObject, "PausePanel").SetActive(false);

        var canvas = new GameObject("Canvas");
        var ui = canvas.AddComponent<UIManager>();
        ui.panelLevel = panel;
        ui.newDotSprite = new Sprite { name = "ReachedDot" };
        canvas.AddComponent<ShareAndRate>();

        var level = new GameObject("LevelManager").AddComponent<LevelManager>();
        Engine.Frame(0f);
        return level;
    }

    /// <summary>
    /// One line of input: "X Y" holds the finger at that screen point for a frame, "wait S" lets S
    /// seconds pass with the finger lifted, "share" and "rate" press those buttons. Gives the
    /// level's state.
    /// </summary>
    public static string Play(string command) {

        var words = command.Split(' ');
        var canvas = GameObject.Find("Canvas");

        if (command == "share") {

            canvas.GetComponent<ShareAndRate>().OnAndroidTextSharingClick();
        }
        else if (command == "rate") {

            canvas.GetComponent<ShareAndRate>().RateUs();
        }
        else if (words[0] == "wait") {

            Input.mouseButtonHeld = false;
            Engine.Frame(float.Parse(words[1]));
        }
        else {

            Input.mouseButtonHeld = true;
            Input.mousePosition = new Vector3(float.Parse(words[0]), float.Parse(words[1]), 0);
            Engine.Frame(FrameTime);
        }

        var level = GameObject.Find("LevelManager").GetComponent<LevelManager>();
        var timer = canvas.GetComponent<UIManager>().panelLevel.transform.GetChild(1).GetComponent<Text>().text;
        return "lines " + level.countLines + " of " + level.noOfLines + ", level complete " + level.levelComplete + ", game over " + level.gameOver + ", timer " + timer;
    }

    private static GameObject Child(GameObject parent, string name) {

        var child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        return child;
    }
}
