// The start: the host's part that the Unity editor and player would play, and no more. It builds each
// scene's objects in code and wires their fields as the scene would, reads typed commands for the
// keyboard and the buttons, and prints what the screen shows as text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Prints the Login screen, then answers each input line with the screen after it. The loop
    /// stops when a command has called Application.Quit or when input ends. The quit flag is tested
    /// before the next read, so the screen from the quitting command is still printed.
    /// </summary>
    public static void Main()
    {
        Console.WriteLine(Boot());
        string line;
        while (!Application.quit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Command(line));
        }
    }

    // Registers the scenes and shows the first one, Login.
    public static string Boot()
    {
        // Login builds a PlayFabManager with its Version label, plus an InputField that goes into
        // the manager's nameInput.
        SceneManager.scenes["Login"] = () => Manager().nameInput = new GameObject("NameInput").AddComponent<InputField>();
        SceneManager.scenes["Choosing"] = Choosing;
        foreach (var game in new[] { "SampleScene", "Submarine", "FastMode" })
        {
            // Each foreach pass has its own game variable, so each lambda builds its own scene
            // name, for example Game("Submarine").
            SceneManager.scenes[game] = () => Game(game);
        }
        SceneManager.scenes["Game Over"] = GameOver;
        foreach (var board in new[] { "Leaderboard", "SubmarineLeaderboard", "FMLeaderboard" })
        {
            // All three board scenes build the same objects. Only SceneManager.activeScene tells
            // them apart.
            SceneManager.scenes[board] = Leaderboard;
        }
        // Boot can run more than once in a process. Clearing the quit flag and the objects of an
        // earlier run makes each boot start from an empty scene.
        Application.quit = false;
        Engine.objects.Clear();
        // LoadScene only records the request. Step's frame builds Login at its end and then runs
        // one more frame, so the returned screen is Login after its scripts' Start.
        SceneManager.LoadScene("Login");
        Step(null);
        return Screen();
    }

    // Runs one command line and returns the screen after it.
    public static string Command(string line)
    {
        // The split is limited to two parts, so arguments keep their spaces: "type Ann Lee" gives
        // arg "Ann Lee". An empty line gives words[0] "", which falls to default.
        var words = line.Trim().Split(' ', 2);
        var arg = words.Length > 1 ? words[1] : "";
        string said = null;
        switch (words[0])
        {
            case "w":
            case "a":
            case "s":
            case "d":
            case "space":
                Step(words[0]);
                break;
            // "wait" with no number, or one that doesn't parse, falls through to the
            // unknown-command message. For example, "wait 0.1" runs Frames(0.1) = 5 frames, each
            // with no key down.
            case "wait" when float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds):
                for (var frames = Engine.Frames(seconds); frames > 0; frames--)
                {
                    Step(null);
                }
                break;
            case "click":
                // A button is any public, parameterless void method declared on the script's own
                // class. The first script in scene order that has one with that exact,
                // case-sensitive name gets the call.
                var script = Engine.scripts.Find(s => Buttons(s).Any(m => m.Name == arg));
                if (script == null)
                {
                    said = "There is no button " + arg + " in " + SceneManager.activeScene + ".";
                    break;
                }
                // The method runs outside a frame. The Step after it lets a scene it requested
                // load and start, and lets the rest of the frame react.
                Engine.Send(script, arg);
                Step(null);
                break;
            case "type":
            case "pick":
                // Each is the first such component in scene order, or null when the scene has
                // none.
                var input = Find<InputField>();
                var dropdown = Find<Dropdown>();
                if (words[0] == "type" && input != null)
                {
                    // Only the text changes, with no event. The scripts read it when a button is
                    // clicked.
                    input.text = arg;
                }
                else if (words[0] == "pick" && dropdown != null && int.TryParse(arg, out var option))
                {
                    // The Dropdown setter clamps the index into the option range and calls its
                    // onValueChanged listeners.
                    dropdown.value = option;
                }
                else
                {
                    // For example, "pick x", or "type" in a scene with no InputField. The line is
                    // rejected without running a frame.
                    said = "Nothing here takes " + line + ".";
                    break;
                }
                Step(null);
                break;
            default:
                said = "Unknown command: " + line + ". Commands: w a s d space, wait SECONDS, click BUTTON, type TEXT, pick N.";
                break;
        }
        // A message comes first on its own line, then the screen.
        return (said == null ? "" : said + "\n") + Screen();
    }

    // One frame with the key down; a scene built at its end gets one more frame, so that its scripts start.
    static void Step(string key)
    {
        // The key is set only for this one frame, so GetKeyDown and GetAxisRaw see it once. The
        // extra frame after a scene load runs with no key.
        Input.key = key;
        var loaded = Engine.Frame();
        Input.key = null;
        if (loaded)
        {
            Engine.Frame();
        }
    }

    static T Find<T>()
    {
        return Engine.objects.Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
    }

    static IEnumerable<MethodInfo> Buttons(MonoBehaviour script)
    {
        // DeclaredOnly leaves out members inherited from MonoBehaviour, such as StartCoroutine.
        // Only the script's own methods can be buttons.
        return script.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly)
            .Where(m => m.ReturnType == typeof(void) && m.GetParameters().Length == 0);
    }

    public static string Screen()
    {
        var lines = new List<string> { "== " + SceneManager.activeScene };
        foreach (var o in Engine.objects)
        {
            var text = o.GetComponent<Text>();
            if (text != null)
            {
                // An unset Color prints as "white" and is left off. Set colors show in brackets,
                // for example Name: "Ann" (cyan).
                lines.Add(o.name + ": \"" + text.text + "\"" + (text.color.ToString() == "white" ? "" : " (" + text.color + ")"));
            }
            var input = o.GetComponent<InputField>();
            if (input != null)
            {
                lines.Add(o.name + " (type): \"" + input.text + "\"");
            }
            var dropdown = o.GetComponent<Dropdown>();
            if (dropdown != null)
            {
                // The selected option is bracketed. With options default and silver at value 0,
                // this prints "[0 default] 1 silver".
                lines.Add(o.name + " (pick): " + string.Join(" ", dropdown.options.Select((x, i) => i == dropdown.value ? "[" + i + " " + x.text + "]" : i + " " + x.text)));
            }
            var renderer = o.GetComponent<SpriteRenderer>();
            if (renderer != null)
            {
                // Without a sprite, the null name adds nothing to the string. A disabled renderer
                // adds " hidden".
                lines.Add(o.name + " at " + o.transform.position + " rotation " + o.transform.eulerAngles + " sprite " + renderer.sprite?.name + (renderer.enabled ? "" : " hidden"));
            }
        }
        // Distinct keeps one entry when several scripts declare a method with the same name.
        lines.Add("buttons: " + string.Join(" ", Engine.scripts.SelectMany(Buttons).Select(m => m.Name).Distinct()));
        return string.Join("\n", lines);
    }

    // Prefabs are not live: they leave the scene with their children.
    static GameObject Prefab(GameObject prefab)
    {
        // The GameObject constructor put the prefab and its children in Engine.objects. Removed,
        // their scripts never Start or Update. Instantiate's copy joins the scene through the
        // constructor again.
        Engine.Remove(prefab);
        return prefab;
    }

    static Text Label(string name)
    {
        return new GameObject(name).AddComponent<Text>();
    }

    static PlayFabManager Manager()
    {
        var manager = new GameObject("PlayFabManager").AddComponent<PlayFabManager>();
        manager.versionText = Label("Version");
        return manager;
    }

    static void Leaderboard()
    {
        var manager = Manager();
        var row = new GameObject("Row");
        foreach (var column in new[] { "Place", "Name", "Score" })
        {
            // The labels are children of the row, so each Instantiate of the row copies a Place,
            // Name and Score label in that order.
            Label(column).transform.parent = row.transform;
        }
        manager.rowPrefab = Prefab(row);
        manager.rowsParent = new GameObject("Rows").transform;
        new GameObject("Menu").AddComponent<MenuButton>();
    }

    static void Choosing()
    {
        var menu = new GameObject("Menu");
        menu.AddComponent<PlayButton>();
        menu.AddComponent<SubmarineButton>();
        menu.AddComponent<LeaderboardButton>();
        var skin = new GameObject("Skin");
        // The TailChanger and the Dropdown share the Skin object. The Dropdown starts with no
        // options.
        skin.AddComponent<TailChanger>().dropdown = skin.AddComponent<Dropdown>();
    }

    static void GameOver()
    {
        var score = Label("GameOverScore");
        score.gameObject.AddComponent<GameOverScore>().gameOverScore = score;
        var menu = new GameObject("Menu");
        menu.AddComponent<StartAgain>();
        menu.AddComponent<LeaderboardButton>();
    }

    static Sprite Art(string name)
    {
        return new Sprite { name = name };
    }

    static GameObject Apple(string name)
    {
        // Each apple has both collider kinds. The snake has a Collider too, so touching an apple
        // sends OnTriggerEnter as well as OnTriggerEnter2D.
        var apple = new GameObject(name) { tag = "Apple" };
        apple.AddComponent<Collider2D>();
        apple.AddComponent<Collider>();
        apple.AddComponent<SpriteRenderer>().sprite = Art(name);
        if (name == "InvisApple")
        {
            apple.AddComponent<InvisApple>();
        }
        // All three apple prefabs are built in every game scene. The spawner below gets only the
        // one that fits the scene.
        return Prefab(apple);
    }

    static void Game(string scene)
    {
        var snake = new GameObject("Snake");
        snake.transform.position = new Vector3(0, -5, 0);
        snake.AddComponent<Rigidbody2D>();
        snake.AddComponent<Collider2D>();
        snake.AddComponent<SpriteRenderer>().sprite = Art("default");
        var tails = snake.AddComponent<SnakeTails>();
        tails.appleprefab = Apple("Apple");
        tails.invisAppleprefab = Apple("InvisApple");
        tails.fastAppleprefab = Apple("FastApple");
        // Any scene name other than "FastMode" gets the normal Movement.
        if (scene == "FastMode")
        {
            snake.AddComponent<FastMovement>();
        }
        else
        {
            snake.AddComponent<Movement>();
        }
        var tailColor = snake.AddComponent<TailColor>();
        tailColor.defaultEmployee = Art("default");
        tailColor.goldenEmployee = Art("gold");
        tailColor.silverEmployee = Art("silver");
        snake.AddComponent<ApplePoint>().player = snake;
        // A Collider on the snake lets 3D OnTriggerEnter reach its scripts, but only from objects
        // that also have one: the apples, not the borders.
        snake.AddComponent<Collider>();

        var hud = Label("Score");
        var spawner = new GameObject("Spawner");
        if (scene == "SampleScene")
        {
            spawner.AddComponent<AppleSpawner>().prefab = tails.appleprefab;
            hud.gameObject.AddComponent<Score>().scoreText = hud;
        }
        else if (scene == "Submarine")
        {
            spawner.AddComponent<InvisAppleSpawner>().prefab = tails.invisAppleprefab;
            hud.gameObject.AddComponent<SubmarineScore>().submarineScoreText = hud;
        }
        else
        {
            // Every scene name except SampleScene and Submarine lands here, which in practice
            // means FastMode.
            spawner.AddComponent<FastAppleSpawner>().prefab = tails.fastAppleprefab;
            hud.gameObject.AddComponent<FastScore>().scoreText = hud;
        }
        // The walls frame a 34 by 24 box around the origin. The snake's 1×1 box overlaps the right
        // wall once x exceeds 16, and the top wall once y exceeds 11.
        Border(17, 0, 1, 24);
        Border(-17, 0, 1, 24);
        Border(0, 12, 34, 1);
        Border(0, -12, 34, 1);
    }

    static void Border(float x, float y, float width, float height)
    {
        var border = new GameObject("Border") { tag = "Border" };
        border.transform.position = new Vector3(x, y, 0);
        border.AddComponent<Collider2D>().size = new Vector2(width, height);
    }
}
