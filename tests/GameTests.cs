/*
 * End-to-end tests drive the game through Program.Boot and Program.Command, as a user would, and
 * check the printed screen text, the captured console log and the store file. Before each boot, a
 * test writes a store file with title data and players, points PLAYFAB_STORE and DEVICE_ID at its
 * own file and id, and resets the static fields that outlive scenes and boots. Helpers retry a
 * game until its random apple layout fits, steer the snake into the centre apple, run it into the
 * top wall, and read positions back from the screen. Tests run one at a time because they share
 * static state, environment variables and the console.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test drives the game through the start, as a user does, on a store file and a device id of its own.
public class GameTests
{
    /// <summary>
    /// The pattern matches any apple clone, for example "InvisApple(Clone)" or "Apple(Clone)".
    /// </summary>
    const string Apples = @"\w*Apple\(Clone\)";
    readonly string store = Path.GetTempFileName();
    /// <summary>
    /// The device id becomes the player's CustomId at login. The Boards helper uses it to match Ann
    /// to this device.
    /// </summary>
    readonly string device = Guid.NewGuid().ToString();
    readonly StringWriter log = new StringWriter();
    static readonly string[] buttons = { "playButton", "submarineButton", "fastModeButton" };
    /// <summary>
    /// Counts Play attempts over the whole test, so every retry loop shares one limit.
    /// </summary>
    int plays;

    string Boot(string titleData = "{\"Version\":\"2.1\"}", string players = "")
    {
        // With the defaults, this writes {"TitleData":{"Version":"2.1"},"Players":[]}.
        File.WriteAllText(store, "{\"TitleData\":" + titleData + ",\"Players\":[" + players + "]}");
        Environment.SetEnvironmentVariable("PLAYFAB_STORE", store);
        Environment.SetEnvironmentVariable("DEVICE_ID", device);
        // The log collects everything written to the console, such as Debug.Log messages. Command
        // returns its screen instead of printing it.
        Console.SetOut(log);
        // These static fields survive scene loads and earlier tests, so each boot starts from the
        // values a fresh game has.
        SnakeTails.activeMode = SnakeTails.score = SnakeTails.submarineScore = SnakeTails.fastScore = 0;
        Movement.moveSpeed = 10;
        FastMovement.fastMoveSpeed = 90;
        PlayFabManager.goldUnlocked = PlayFabManager.silverUnlocked = PlayFabManager.bronzeUnlocked = false;
        TailChanger.employee = null;
        return Program.Boot();
    }

    static string Do(params string[] commands)
    {
        // Only the last command's screen is returned. The earlier ones are dropped, and with no
        // commands the result is "".
        return commands.Aggregate("", (screen, command) => Program.Command(command));
    }

    static List<(float x, float y)> At(string screen, string name)
    {
        // The name is a regex, which lets Apples match every kind of apple. For example, "Snake at
        // (0.40, -5.00, 0.00)" gives (0.4, -5).
        return Regex.Matches(screen, name + @" at \(([-\d.]+), ([-\d.]+)")
            .Select(m => (float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture), float.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture))).ToList();
    }

    // Starts a game from the menu; again while its random apple lies on the snake or near its way up to the centre.
    string Play(string button)
    {
        string screen;
        do
        {
            // With the pre-increment, at most 49 games start before the test fails.
            Assert.True(++plays < 50, "no game started with a fitting layout");
            Boot();
            screen = Do("type Ann", "click SubmitNameButton", "click " + button);
        }
        while (!screen.Contains("Banned: 0\"") || At(screen, Apples).Count(a => Math.Abs(a.x) < 3) > 1);
        return screen;
    }

    // Steers up into the apple at the centre; returns the screen of the frame the score changes in.
    static string Eat()
    {
        // "w" turns the snake up, then one frame at a time is waited, up to 40 frames (0.8 s),
        // until the score leaves Banned: 0. At speed 10 the snake rises 0.2 a frame from y -5, so
        // the boxes meet after about 20 frames.
        var screen = Do("w");
        for (var frames = 0; frames < 40 && screen.Contains("Banned: 0"); frames++)
        {
            screen = Do("wait 0.02");
        }
        return screen;
    }

    // Runs on up into the border; null where an apple lies in the way.
    static string Crash(string screen)
    {
        var snake = At(screen, "Snake")[0];
        // An apple within 1.5 units sideways and above the snake would be eaten on the way up.
        // Otherwise, 2 s (100 frames) is enough to reach the wall, which the boxes overlap once y
        // exceeds 11.
        return At(screen, Apples).Any(a => Math.Abs(a.x - snake.x) < 1.5 && a.y > snake.y - 1.5) ? null : Do("wait 2");
    }

    [Fact]
    public void LoginShowsTheNewestVersion()
    {
        Assert.Contains("Version: \"Newest version v 2.1\"", Boot());
        // Login with an unknown device id creates the player and saves it with that id.
        Assert.Contains(device, File.ReadAllText(store));
        // Title data without Version leaves the label empty and logs the error.
        Assert.Contains("Version: \"\"", Boot("{}"));
        Assert.Contains("Version error", log.ToString());
    }

    [Fact]
    public void RegisteringANameOpensTheMenu()
    {
        Boot();
        // A bare "type" sets the name to "". The store refuses names shorter than 3 characters, so
        // the scene stays Login.
        var screen = Do("type", "click SubmitNameButton");
        Assert.StartsWith("== Login\n", screen);
        Assert.Contains("Error\nInvalidParams", log.ToString());
        Assert.StartsWith("== Choosing\n", Do("type Ann", "click SubmitNameButton"));
        Assert.Contains("Name registered!", log.ToString());
        Assert.Contains("\"DisplayName\": \"Ann\"", File.ReadAllText(store));
    }

    [Fact]
    public void MenuButtonsLoadTheirScenes()
    {
        foreach (var (button, scene) in buttons.Zip(new[] { "SampleScene", "Submarine", "FastMode" }))
        {
            Assert.StartsWith("== " + scene + "\n", Play(button));
        }
        Boot();
        Do("type Ann", "click SubmitNameButton");
        // Calls the button method directly instead of clicking it. The wait then runs the frame
        // that loads the requested scene.
        Engine.objects.Select(o => o.GetComponent<SubmarineButton>()).First(b => b != null).submarineButton();
        Assert.StartsWith("== Submarine\n", Do("wait 0.02"));
        Assert.Equal(2, SnakeTails.activeMode);
        Boot();
        Assert.StartsWith("== Leaderboard\n", Do("type Ann", "click SubmitNameButton", "click leaderboardButton"));
        // The menu button on a leaderboard opens the Game Over scene.
        Assert.StartsWith("== Game Over\n", Do("click menuButton"));
        Assert.StartsWith("== SubmarineLeaderboard\n", Do("click submarineLeaderboardButton"));
        Assert.StartsWith("== FMLeaderboard\n", Do("click menuButton", "click fastModeLeaderboardButton"));
    }

    [Fact]
    public void GameOverChoosesTheModeAndPlaysAgain()
    {
        Boot();
        Do("type Ann", "click SubmitNameButton", "click leaderboardButton", "click menuButton");
        foreach (var (button, scene) in new[] { ("submarineModeChange", "Submarine"), ("normalModeChange", "SampleScene"), ("fastModeChange", "FastMode") })
        {
            // Scores of 70 and speeds of 200 are planted, so the asserts below show that each mode
            // change resets them to Banned: 0 and the start speeds 10 or 90.
            SnakeTails.score = SnakeTails.submarineScore = SnakeTails.fastScore = 70;
            Movement.moveSpeed = FastMovement.fastMoveSpeed = 200;
            var screen = Do("click " + button);
            Assert.StartsWith("== " + scene + "\n", screen);
            Assert.DoesNotContain("Banned: 7", screen);
            Assert.Equal(scene == "FastMode" ? 90 : 10, scene == "FastMode" ? FastMovement.fastMoveSpeed : Movement.moveSpeed);
            // Heading right for 2 s hits the right wall: at speed 10 that takes about 80 frames,
            // and fast mode takes far fewer.
            Assert.StartsWith("== Game Over\n", Do("d", "wait 2"));
        }
        SnakeTails.fastScore = 70;
        // Space on Game Over restarts the mode just played, here FastMode, again with its score
        // reset.
        var again = Do("space");
        Assert.StartsWith("== FastMode\n", again);
        Assert.DoesNotContain("Banned: 7", again);
        Do("d", "wait 1", "click Quit");
        Assert.True(Application.quit);
    }

    [Fact]
    public void ArrowKeysSteerTheSnake()
    {
        Play("playButton");
        // At speed 10 each frame moves the snake 0.2 units (10 × 0.02 s). The position after "d"
        // is still the start, so a turn shows in position only from a later frame.
        Assert.Contains("Snake at (0.00, -5.00, 0.00) rotation (0.00, 180.00, 0.00)", Do("d"));
        Assert.Contains("Snake at (0.40, -5.00, 0.00) rotation (0.00, 180.00, 0.00)", Do("wait 0.02", "a"));
        Assert.Contains("Snake at (0.60, -4.80, 0.00) rotation (0.00, 0.00, 270.00)", Do("w", "s"));
        Assert.Contains("Snake at (0.60, -4.60, 0.00) rotation (0.00, 0.00, 0.00)", Do("a"));
        Assert.Contains("Snake at (0.40, -4.60, 0.00) rotation (0.00, 180.00, 90.00)", Do("s"));
        Play("fastModeButton");
        // At fast speed, one frame moves 90 × 0.02 = 1.8 units, so -5 becomes -6.8.
        Assert.Contains("Snake at (0.00, -6.80, 0.00) rotation (0.00, 0.00, 90.00)", Do("s", "wait 0.02"));
    }

    [Fact]
    public void ApplesAppearWhenAGameStarts()
    {
        foreach (var (button, apple) in buttons.Zip(new[] { "Apple", "InvisApple", "FastApple" }))
        {
            var apples = At(Play(button), apple + @"\(Clone\)");
            // Each game starts with the centre apple at (0, 0) and one more inside the bounds
            // asserted below.
            Assert.Equal(2, apples.Count);
            Assert.Contains((0f, 0f), apples);
            Assert.All(apples, a => Assert.True(a.x >= -16 && a.x <= 15 && a.y >= -11 && a.y <= 10));
        }
    }

    [Fact]
    public void EatingAnAppleBansAndSpeedsUp()
    {
        foreach (var (button, banned) in buttons.Zip(new[] { "Banned: 1\"", "Banned: 1\"", "Banned: 10\"" }))
        {
            Play(button);
            var screen = Eat();
            Assert.Contains(banned, screen);
            // The eaten apple is replaced, so two apples remain.
            Assert.Equal(2, At(screen, Apples).Count);
            // Eating in any mode raises both speeds: 10 to 11 and 90 to 92.
            Assert.Equal((11f, 92f), (Movement.moveSpeed, FastMovement.fastMoveSpeed));
        }
    }

    [Fact]
    public void SubmarineApplesBlinkOnce()
    {
        Play("submarineButton");
        // 0.28 s is 14 frames. Both apples are hidden then, visible on frame 15, still visible 7
        // frames later, and hidden again on the next frame.
        Assert.Equal(2, Regex.Matches(Do("wait 0.28"), "hidden").Count);
        Assert.DoesNotContain("hidden", Do("wait 0.02"));
        Assert.DoesNotContain("hidden", Do("wait 0.14"));
        Assert.Equal(2, Regex.Matches(Do("wait 0.02"), "hidden").Count);
    }

    [Fact]
    public void CrashSendsTheScoreToTheModesBoard()
    {
        foreach (var (button, board, text) in new[] { ("playButton", "AppleScore\": 1", "1 toxic players."), ("submarineButton", "Submarine\": 1", "1 scripters."), ("fastModeButton", "FastMode\": 10", "10 toxic players.") })
        {
            string screen;
            do
            {
                Play(button);
            }
            while ((screen = Crash(Eat())) == null);
            // Each Play writes a fresh store, so afterwards only the played mode's statistic
            // exists.
            Assert.Contains("GameOverScore: \"You banned " + text + "\"", screen);
            Assert.Single(Regex.Matches(File.ReadAllText(store), "(AppleScore|Submarine|FastMode)\": "));
            Assert.Contains(board, File.ReadAllText(store));
        }
    }

    // The player (Ann) is second on AppleScore and Submarine, first on FastMode; Low has no FastMode score.
    string Boards()
    {
        return Boot(players: "{\"CustomId\":\"" + device + "\",\"PlayFabId\":\"A\",\"DisplayName\":\"Ann\",\"Statistics\":{\"AppleScore\":5,\"Submarine\":5,\"FastMode\":99}},"
            + "{\"PlayFabId\":\"T\",\"DisplayName\":\"Top\",\"Statistics\":{\"AppleScore\":9,\"Submarine\":8,\"FastMode\":50}},"
            + "{\"PlayFabId\":\"L\",\"DisplayName\":\"Low\",\"Statistics\":{\"AppleScore\":1,\"Submarine\":1}}");
    }

    [Fact]
    public void LeaderboardsShowTheTopRows()
    {
        Boards();
        Do("type Ann", "click SubmitNameButton", "click leaderboardButton");
        // {0} is Top's score. The first name is yellow and Ann's whole row is cyan.
        var second = "v 2.1\"\nPlace: \"1.\"\nName: \"Top\" (yellow)\nScore: \"{0}\"\nPlace: \"2.\" (cyan)\nName: \"Ann\" (cyan)\nScore: \"5\" (cyan)\nPlace: \"3.\"\nName: \"Low\"\nScore: \"1\"\nbuttons";
        Assert.Contains(string.Format(second, 9), Do("click GetLeaderboard"));
        Assert.Contains(string.Format(second, 8), Do("click GetSubmarineLeaderboard"));
        Assert.Contains("v 2.1\"\nPlace: \"1.\"\nName: \"Ann\" (yellow)\nScore: \"99\"\nPlace: \"2.\"\nName: \"Top\"\nScore: \"50\"\nbuttons", Do("click GetFMLeaderboard"));
        // Showing a board again gives the same three rows, so earlier rows are replaced rather
        // than added to.
        Assert.Contains(string.Format(second, 9), Do("click GetLeaderboard"));
    }

    [Fact]
    public void TopPlacesUnlockSkins()
    {
        Boards();
        Do("click GetPerms");
        // Second place on AppleScore gives silver and bronze but not gold.
        Assert.Equal((false, true, true), (PlayFabManager.goldUnlocked, PlayFabManager.silverUnlocked, PlayFabManager.bronzeUnlocked));
        Do("click GetFMPerms");
        // First place on FastMode gives gold.
        Assert.True(PlayFabManager.goldUnlocked);
        // In a fresh store the only player has no statistics, so no permission is granted.
        Boot();
        Do("click GetPerms", "click GetSubmarinePerm", "click GetFMPerms");
        Assert.False(PlayFabManager.goldUnlocked || PlayFabManager.silverUnlocked || PlayFabManager.bronzeUnlocked);
        // Third on every board: bronze alone.
        var third = "{\"CustomId\":\"" + device + "\",\"PlayFabId\":\"A\",\"Statistics\":{\"AppleScore\":1,\"Submarine\":1,\"FastMode\":1}},"
            + "{\"PlayFabId\":\"T\",\"Statistics\":{\"AppleScore\":9,\"Submarine\":9,\"FastMode\":9}},"
            + "{\"PlayFabId\":\"S\",\"Statistics\":{\"AppleScore\":9,\"Submarine\":9,\"FastMode\":9}}";
        foreach (var perm in new[] { "GetPerms", "GetSubmarinePerm", "GetFMPerms" })
        {
            Boot(players: third);
            Do("click " + perm);
            // Each board is checked alone, on a freshly booted store.
            Assert.Equal((false, true), (PlayFabManager.silverUnlocked, PlayFabManager.bronzeUnlocked));
        }
    }

    [Fact]
    public void TheChosenSkinDressesTheSnake()
    {
        Boot();
        // Unlocked before login, so the Choosing scene offers silver as option 1.
        PlayFabManager.silverUnlocked = true;
        Assert.Contains("Skin (pick): [0 default] 1 silver\n", Do("type Ann", "click SubmitNameButton"));
        Assert.Equal("default", TailChanger.employee);
        // The pick runs the dropdown's listeners, which change the chosen skin before the game
        // scene is built.
        Do("pick 1");
        Assert.Contains(" sprite silver\n", Do("click playButton"));
    }

    [Fact]
    public void AnAppleEnteringApplePointLosesItsCollider()
    {
        Play("playButton");
        // The centre apple is captured before eating, because the eaten object leaves
        // Engine.objects.
        var apple = Engine.objects.Find(o => o.name == "Apple(Clone)" && o.transform.position.x == 0);
        Eat();
        Assert.DoesNotContain(apple, Engine.objects);
        // Eating takes the apple out of the scene and strips its Collider but keeps its
        // Collider2D.
        Assert.Null(apple.GetComponent<Collider>());
        Assert.NotNull(apple.GetComponent<Collider2D>());
    }
}
