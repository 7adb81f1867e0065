/*
 * Drives the program through Program.Begin and Program.Do as a user would, capturing everything
 * written to the console and checking the printed screens, sounds and cell texts. Start restarts
 * at the main menu with a fresh capture buffer, and Type returns only what the later commands
 * printed, measured from the buffer's length before them. Begin does not reset the engine's static
 * state, and objects kept across loads survive from one start to the next, which is why the first
 * start is recorded once in the static constructor.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

//The tests share the engine's state, so they run one at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// The nine cells as "x y" command words, where x is the remainder and y the quotient; for
    /// example, i 5 gives "2 1".
    /// </summary>
    static readonly string[] cells = Enumerable.Range(0, 9).Select(i => $"{i % 3} {i / 3}").ToArray();
    /// <summary>
    /// Kept because later starts no longer print the music line that the music test checks.
    /// </summary>
    static readonly string firstStart; //What the program printed the first time it started
    static StringWriter output;

    /// <summary>
    /// Runs once before any test, so the first start is captured whichever test goes first.
    /// </summary>
    static GameTests()
    {
        firstStart = Start();
    }

    //Starts at the main menu as Main does and types the commands; returns all that was printed
    static string Start(params string[] commands)
    {
        // A new writer for each start, so text from earlier tests cannot satisfy an assertion.
        Console.SetOut(output = new StringWriter());
        Program.Begin();
        Type(commands);
        return output.ToString();
    }

    //Types the commands as Main hands them in; returns what they printed
    static string Type(params string[] commands)
    {
        // The offset into the capture; the text after it is exactly what these commands printed,
        // each command's lines followed by its screen.
        int before = output.ToString().Length;
        foreach (string command in commands)
            Program.Do(command);
        return output.ToString().Substring(before);
    }

    //Each plate claimed by one player and locked by the other wins the line for the second mover
    static string[] Clicks(params string[] line) => line.Concat(line).Select(cell => "click " + cell).ToArray();

    /// <summary>
    /// Reads the digits at positions 0 and 2, so "2 1" is x 2, y 1; only single-digit cells work.
    /// </summary>
    static string Cell(string cell) => Program.Cell(cell[0] - '0', cell[2] - '0');

    /// <summary>
    /// The Player's sprite shows whose turn it is.
    /// </summary>
    static string Mover() => Program.Screen().Contains("player: RedPlayer") ? "Red" : "Blue";

    static string Other(string colour) => colour == "Red" ? "Blue" : "Red";

    /// <summary>
    /// Each main menu button plays its click, and the click is printed before the screen of the
    /// scene it loads.
    /// </summary>
    [Fact]
    public void MainMenuOpensTheGameAndTheTutorial()
    {
        Assert.Contains("sound: ButtonClick\nscene 1", Start("button StartGame")); //Not cut off by the load
        Assert.Contains("sound: ButtonClick\nscene 2", Start("button GetHelp"));
    }

    [Fact]
    public void TutorialGoesBackToTheMainMenuOrOnToTheGame()
    {
        Start("button GetHelp");
        Assert.Contains("sound: ButtonClick\nscene 0", Type("button BackToMain"));
        Start("button GetHelp");
        Assert.Contains("sound: ButtonClick\nscene 1", Type("button StartGame"));
        Start("button GetHelp");
        Assert.Contains("sound: ButtonClick\nscene 2", Type("button GetHelp"));
        // Pressing GetHelp in the tutorial reloads it, and the click's clip must not be reported
        // as cut.
        Assert.DoesNotContain("sound cut", Type("button GetHelp"));
        Assert.Single(UnityEngine.Object.FindObjectsOfType<UnityEngine.AudioSource>(), s => s.gameObject.name == "Button click"); //The played ones are gone
    }

    [Fact]
    public void TheGameBeginsWithABlankBoardAndARandomStarter()
    {
        Assert.Matches("player: (Red|Blue)Player, game over sign: hidden", Start("button StartGame"));
        Assert.All(cells, cell => Assert.Equal("Plate/white", Cell(cell)));
    }

    [Fact]
    public void ClaimingAnEmptyPlateGivesItTheMoversColourAndPassesTheTurn()
    {
        Start("button StartGame");
        string first = Mover(), second = Other(first);
        Assert.StartsWith("sound: PlateClick\n", Type("click 0 0"));
        Assert.Equal(first + "Plate/gray", Cell("0 0")); //Just claimed
        Assert.Equal(second, Mover());
        Assert.DoesNotContain("sound", Type("click 0 0"));
        Type("click 1 1");
        Assert.Equal(first + "Plate/gray", Cell("0 0")); //The mover's own
        Assert.Equal(second + "Plate/gray", Cell("1 1"));
        Assert.Equal("Plate/white", Cell("2 2"));
        Assert.Equal(first, Mover());
    }

    [Fact]
    public void ClickingAPlateOfTheOtherColourLocksItForGood()
    {
        // The first mover claims 0 0 and 2 0 and the second claims 1 0, then the second clicks the
        // other colour's 0 0.
        Start("button StartGame", "click 0 0", "click 1 0", "click 2 0", "click 0 0");
        Assert.Equal("FullPlate/gray", Cell("0 0"));
        Type("click 1 0"); //Now the plate just clicked is another one
        Assert.DoesNotContain("sound", Type("click 0 0"));
        Assert.Equal("FullPlate/gray", Cell("0 0"));
    }

    [Theory]
    [InlineData("1 0", "1 1", "1 2")] //A row of the Controller's: one x
    [InlineData("0 1", "1 1", "2 1")] //A column: one y
    [InlineData("0 0", "1 1", "2 2")]
    [InlineData("0 2", "1 1", "2 0")]
    public void ThreeFullPlatesInALineWin(params string[] line)
    {
        Start("button StartGame");
        // The winner is the player who did not start, as Clicks arranges.
        string winner = Other(Mover());
        Assert.Contains("sound: Win", Type(Clicks(line)));
        foreach (string cell in cells)
            Assert.Equal(line.Contains(cell) ? "FullPlate/" + winner.ToLower() : "Plate/gray", Cell(cell));
        Assert.Contains("game over sign: shown", Program.Screen());
        // After a win, clicking a free plate makes no sound.
        Assert.DoesNotContain("sound", Type("click " + cells.Except(line).First()));
    }

    [Fact]
    public void HoveringLightsOnlyClickablePlatesWhileTheGameIsOn()
    {
        Start("button StartGame");
        // Hovering a free plate plays Hover and turns its border yellow; leaving it restores
        // white.
        Assert.Contains("sound: Hover", Type("enter 1 1"));
        Assert.Equal("Plate/yellow", Cell("1 1"));
        Type("exit 1 1", "click 0 0");
        Assert.Equal("Plate/white", Cell("1 1"));
        // A claimed plate and, after a win, a free one give no hover sound or colour.
        Assert.DoesNotContain("sound", Type("enter 0 0"));
        Assert.EndsWith("Plate/gray", Cell("0 0"));
        Type(Clicks("1 0", "1 1", "1 2"));
        Assert.DoesNotContain("sound", Type("enter 2 2"));
        Assert.Equal("Plate/gray", Cell("2 2"));
    }

    [Fact]
    public void SpaceDealsANewBoardAndMGoesToTheMenuOnlyOnceTheGameIsOver()
    {
        Start("button StartGame", "click 0 0");
        // Mid-game, space and m do nothing: no sound, the same scene and the claimed plate kept.
        Assert.DoesNotContain("sound", Type("key space", "key m"));
        Assert.StartsWith("scene 1", Program.Screen());
        Assert.Matches("(Red|Blue)Plate/gray", Cell("0 0"));
        Type(Clicks("1 0", "1 1", "1 2"));
        Type("key space");
        Assert.All(cells, cell => Assert.Equal("Plate/white", Cell(cell)));
        Assert.Contains("game over sign: hidden", Program.Screen());
        // A second win is needed before m plays BackToMenu and loads the main menu.
        Type(Clicks("0 0", "0 1", "0 2"));
        Assert.Contains("sound: BackToMenu\n", Type("key m"));
        Assert.StartsWith("scene 0", Program.Screen());
    }

    [Fact]
    public void MusicStartsOnceAndPlaysOnThroughTheScenesUntilMuted()
    {
        // The music clip plays during the first start, before the menu's screen.
        Assert.Contains("sound: Music\nscene 0", firstStart);
        // Later starts and scene changes never replay it, and "key t" mutes it; a second "key t"
        // restores volume 1.
        Assert.DoesNotContain("sound: Music", Start("button GetHelp", "button BackToMain", "button StartGame", "key t"));
        Assert.EndsWith("music volume: 0", Program.Screen());
        Type("key t");
        Assert.EndsWith("music volume: 1", Program.Screen());
    }
}
