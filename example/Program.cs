// The start: plays the host's part for the scripts in src/ on the engine stand-in in stubs/UnityEngine.
// It builds the game's three scenes (art and sounds are blank named placeholders), loads the main
// menu, hands in the typed commands, runs the frames and prints what would be on screen.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

/// <summary>
/// Plays the engine's host. Begin installs the three scene builders and runs the first second. Each
/// typed line then goes through Do, which sends a mouse message to a plate, presses a key or calls
/// a menu method, and then runs another second and prints the screen text.
/// </summary>
public static class Program
{
    /// <summary>
    /// Maps a command's first word to the message sent to the plate's GameObject, so "click 1 2"
    /// calls OnMouseUpAsButton on the behaviours of the plate at x 1, y 2.
    /// </summary>
    static readonly Dictionary<string, string> mouse = new Dictionary<string, string>
    {
        ["click"] = "OnMouseUpAsButton", ["enter"] = "OnMouseEnter", ["exit"] = "OnMouseExit"
    };

    static GameObject menu; //The open menu, whose buttons `button NAME` presses

    public static void Main()
    {
        Begin();
        // Console.ReadLine returns null at the end of input, which ends the loop and the program.
        for (string line; (line = Console.ReadLine()) != null;)
            Do(line);
    }

    public static void Begin()
    {
        // The array index is the build index: 0 is the main menu, 1 the game and 2 the tutorial,
        // which Screen and the tests rely on.
        SceneManager.scenes = new Func<GameObject[]>[] { MainMenu, Game, Tutorial };
        // This only records the request; the menu's objects are built at the end of the first
        // frame, so Frames must follow.
        SceneManager.LoadScene(0);
        Frames();
    }

    public static void Do(string line)
    {
        // Runs of spaces are dropped, so "click  1   2" still gives three words.
        string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // A mouse command needs exactly its word and two integers; any other input falls to the
        // later cases and, failing those, is rejected.
        if (word.Length == 3 && mouse.ContainsKey(word[0]) && int.TryParse(word[1], out int x) && int.TryParse(word[2], out int y))
        {
            PlacePlate plate = Plate(x, y);
            // Plate finds nothing off the 3 by 3 board, or when the game scene is not active,
            // since only live plates are searched.
            if (plate == null)
            {
                Console.WriteLine($"no plate at {x},{y}");
                return;
            }
            plate.gameObject.SendMessage(mouse[word[0]]);
        }
        else if (word.Length == 2 && word[0] == "key")
            Input.Press(word[1]);
        else if (word.Length == 2 && word[0] == "button" && menu != null)
            menu.SendMessage(word[1]);
        else
        {
            // An unknown command runs no frames and prints no screen, so engine time does not
            // move.
            Console.WriteLine("no such command here: " + line);
            return;
        }
        Frames();
    }

    static void Frames() //A second of frames: the input, what it loaded or made to start, and the sounds played out
    {
        // Each step adds a sixtieth of a second. A key pressed by Do is seen only in the first of
        // these frames, because Step clears the keys after Update.
        for (int frame = 0; frame < 60; frame++)
            PlayerLoop.Step();
        Console.WriteLine(Screen());
    }

    public static string Screen()
    {
        int scene = SceneManager.GetActiveScene().buildIndex;
        string screen = "scene " + scene + "\n";
        if (scene == 1)
        {
            // Rows print from y 2 down to 0, so y grows upward on screen. Each cell is padded to
            // 16 characters and the row's trailing spaces are trimmed.
            for (int y = 2; y >= 0; y--)
                screen += string.Join(" ", Enumerable.Range(0, 3).Select(x => Cell(x, y).PadRight(16))).TrimEnd() + "\n";
            // Reads the first live Player and MakeVisible, each of which the game scene creates
            // once.
            screen += "player: " + Object.FindObjectsOfType<Player>()[0].rend.sprite.name
                + ", game over sign: " + (Object.FindObjectsOfType<MakeVisible>()[0].rend.enabled ? "shown" : "hidden") + "\n";
        }
        // The music line ends every screen, so a MusicPlayer must be live in whichever scene is
        // active.
        return screen + "music volume: " + Object.FindObjectsOfType<MusicPlayer>()[0].GetComponent<AudioSource>().volume;
    }

    public static string Cell(int x, int y) //The plate's sprite and its border's colour
    {
        PlacePlate plate = Plate(x, y);
        // An unclaimed, unhovered plate gives "Plate/white". Call this only with the coordinates
        // of a live plate, since a missing one leaves plate null.
        return plate.rend.sprite.name + "/" + plate.border.GetComponent<SpriteRenderer>().color;
    }

    static PlacePlate Plate(int x, int y) =>
        Object.FindObjectsOfType<PlacePlate>().FirstOrDefault(p => p.matrixX == x && p.matrixY == y);

    static GameObject[] MainMenu()
    {
        // Stored so that button commands reach GameMenu's methods.
        menu = new GameObject("Main menu");
        var click = new GameObject("Button click");
        menu.AddComponent<GameMenu>().audioPlayer = Sound(click, "ButtonClick");
        var music = new GameObject("Music");
        music.AddComponent<MusicPlayer>();
        Sound(music, "Music");
        return new[] { menu, click, music };
    }

    static GameObject[] Game()
    {
        // Cleared so that Do refuses button commands while the game is shown.
        menu = null;
        var plate = new GameObject("Plate"); //The prefab: not in the scene, so never live
        plate.AddComponent<SpriteRenderer>().sprite = Art("Plate");
        PlacePlate placePlate = plate.AddComponent<PlacePlate>();
        placePlate.blue = Art("BluePlate");
        placePlate.red = Art("RedPlate");
        placePlate.full = Art("FullPlate");
        // Instantiate copies these fields into each placed plate. The sprites and clips lie
        // outside the prefab's hierarchy, so the copies share them rather than getting copies of
        // their own.
        placePlate.sounds = new[] { Clip("Hover"), Clip("PlateClick") };
        plate.AddComponent<AudioSource>();
        var border = new GameObject("Border");
        // As a child, the border is copied along with each plate by Instantiate.
        border.transform.parent = plate.transform;
        border.AddComponent<SpriteRenderer>().sprite = Art("Border");
        border.AddComponent<PlateBorder>();

        // The tag lets GameObject.FindGameObjectWithTag find the controller.
        var controller = new GameObject("GameController") { tag = "GameController" };
        Controller controlScript = controller.AddComponent<Controller>();
        controlScript.sounds = new[] { Clip("Win"), Clip("BackToMenu") };
        // The controller gets the prefab, which is not among the returned roots, so the prefab
        // itself never becomes live.
        controlScript.plate = plate;
        controller.AddComponent<AudioSource>();

        var player = new GameObject("Player");
        Player playerScript = player.AddComponent<Player>();
        playerScript.RedPlayer = Art("RedPlayer");
        playerScript.BluePlayer = Art("BluePlayer");
        var sign = new GameObject("Player sign");
        sign.transform.parent = player.transform;
        sign.AddComponent<SpriteRenderer>();

        var gameOver = new GameObject("Game over sign");
        gameOver.AddComponent<SpriteRenderer>().sprite = Art("GameOver");
        gameOver.AddComponent<MakeVisible>();
        // Only roots are returned; Wake also makes their children live, such as the border and the
        // player sign.
        return new[] { controller, player, gameOver };
    }

    static GameObject[] Tutorial()
    {
        menu = new GameObject("Tutorial");
        var click = new GameObject("Button click");
        menu.AddComponent<StartingMenu>().menuButton = Sound(click, "ButtonClick");
        return new[] { menu, click };
    }

    static AudioSource Sound(GameObject owner, string clip)
    {
        AudioSource source = owner.AddComponent<AudioSource>();
        source.clip = Clip(clip);
        return source;
    }

    /// <summary>
    /// Every clip lasts half a second, or thirty frames, so it ends within the second that Frames
    /// runs.
    /// </summary>
    static AudioClip Clip(string name) => new AudioClip { name = name, length = 0.5f };

    /// <summary>
    /// Sprites are only names, and those names are what Screen and Cell print.
    /// </summary>
    static Sprite Art(string name) => new Sprite { name = name };
}
