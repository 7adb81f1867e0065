using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Owns the 3x3 board state and turn order; plates report clicks here and read back whose turn it
/// is and whether the game is over.
/// </summary>
public class Controller : MonoBehaviour
{
    /// <summary>
    /// Each cell holds "", "red", "blue" or "full"; only "full" cells count toward a win.
    /// </summary>
    private string[,] Positions = new string[3, 3];

    private GameObject[,] plates = new GameObject[3, 3];

    public GameObject plate;

    /// <summary>
    /// {-1,-1} matches no real cell, so no plate is blocked before the first click.
    /// </summary>
    private int[] lastPlateClicked = new int[]{-1,-1};

    private string winner = string.Empty;

    private string currentPlayer;

    private bool gameOver;

    /// <summary>
    /// Filled only when CheckForWin succeeds; MarkWinningPlates relies on it holding three valid
    /// coordinates by then.
    /// </summary>
    private int[][] winLine = new int[3][];

    private AudioSource audioPlayer;

    //Sounds to be played
    public AudioClip[] sounds = new AudioClip[2]; //0 = win sound; 1 = return menu

    private void Awake() //Sets up the board when the object is loaded
    {
        // On first load the plates array holds only nulls, so the destroy loop does nothing; the
        // call still clears the board strings to "".
        ResetGame(); //Destroys any current objects if there is an object already there
        InitializeGame();
        // Fetched after InitializeGame, so nothing in that call may play sound.
        audioPlayer = gameObject.GetComponent<AudioSource>();
    }

    public string GetCurrentPlayer()
    {
        return currentPlayer;
    }

    public bool isGameOver() //Determines if the game is over
    {
        return gameOver;
    }

    public string GetWinner()
    {
        return winner;
    }

    private void InitializeGame() //Creates the plates for the tic-tac-toe game upon Awake
    {
        plates = new GameObject[,] //Initalizes an array of plates
        {
            {CreatePlate(0,0),CreatePlate(0,1),CreatePlate(0,2)}, //Sets it to 3 x 3 and tells the CreatePlate method the position
            {CreatePlate(1,0),CreatePlate(1,1),CreatePlate(1,2)},
            {CreatePlate(2,0),CreatePlate(2,1),CreatePlate(2,2)}
        };

        // Copies each new plate's starting state (empty) into Positions so the grid matches the
        // plates.
        foreach(var plate in plates)
        {
            PlacePlate placePlate = plate.GetComponent<PlacePlate>(); 
            AddPieceToArray(placePlate.ReturnPosition(), placePlate.colourState); //Sets the plate's position to its current colour state (currently empty)
        }

        // Next(1, 11) yields 1..10, five even and five odd values, giving each colour an even
        // chance to start.
        if(new System.Random().Next(1, 11) % 2 == 0) //Random recongition algorithm to determine if to start with red or blue
        {
            currentPlayer = "blue";
        }
        else
        {
            currentPlayer = "red";
        }
        // Must run after currentPlayer is set, since clickability depends on who is to move.
        CheckCanClick(); //Disables the clicks from the other player
    }

    private GameObject CreatePlate(int x, int y) //Creates a plate at a matrix position x and a matrix position y
    {
        // All plates spawn at the same point; Summon then moves each to its own cell.
        GameObject newPlate = Instantiate(plate, new Vector3(0,0,-1), Quaternion.identity); //Makes a new plate in the GameObject's scene - clone
        newPlate.GetComponent<PlacePlate>().Summon(x,y); //Summons the cloned plate and calls it to find the matrix position
        return newPlate; //Returns to the GameObject Plates from the Instantiate method
    }

    /// <summary>
    /// coords is {x, y} as returned by PlacePlate.ReturnPosition; it must hold two indices in 0..2.
    /// </summary>
    public void AddPieceToArray(int[] coords, string state) //Sets a plate's matrix position to a specific colour state
    {
        Positions[coords[0], coords[1]] = state; //Takes the coords and sets that position to the colour state from the state variable (Player's colour, "full" or "")
    }

    /// <summary>
    /// Runs after the clicked plate's state has been stored, so the win check sees the move just
    /// made.
    /// </summary>
    public void NextTurn() //Determines whether to end the game based on a win, or switching sides
    {
        if(CheckForWin()) //If a player has won...
        {
            foreach(GameObject plate in plates) //For every plate on the board...
            {
                plate.GetComponent<PlacePlate>().isClickable = false; //Make the plate not clickable (game is over)
            }  
            // The turn has not switched yet, so the player who just locked the line is credited.
            winner = currentPlayer; //Set the winner to be whoever's turn it was...
            gameOver = true; //Set game over state to true
            MarkWinningPlates(); //Sets the winning plates to change appearance
            audioPlayer.PlayOneShot(sounds[0]); //Plays the sound thats meant to be played on winning
        }
        else
        {
            SwitchPlayer(); //Changes the player's turn
            CheckCanClick(); //Enables the player to place pieces
        }
    }

    /// <summary>
    /// Any value other than "blue" becomes "blue", so an unset player starts as blue.
    /// </summary>
    private void SwitchPlayer() //Switches the player from blue to red or red to blue
    {
        if(currentPlayer == "blue") //Switches from blue to red
        {
            currentPlayer = "red";
        }
        else //switches from red to blue
        {
            currentPlayer = "blue";
        }
    }

    /// <summary>
    /// The plate just claimed stays unclickable for the next player, so a fresh claim cannot be
    /// locked straight back.
    /// </summary>
    public void StoreLastPlateClicked(int x, int y) //Stores the last plate clicked as a variable so that the PlacePlate object can reference it and prevent it from being clickable
    //essentially disabling the plates that were just clicked
    {
        lastPlateClicked[0] = x;
        lastPlateClicked[1] = y;
    }

    private void MarkWinningPlates() //Marks the plates in the win line so their borders show the winner's colour
    {
        foreach(var position in winLine) //For each variable in the set of winLines...
        {
            PlacePlate plate = plates[position[0], position[1]].GetComponent<PlacePlate>(); //Grab the plate in the position in winline and run the PlacePlate script...
            plate.winningPlate = true; //set its winning plate identifier to true...
            plate.winningTeam = winner; //And set its winningTeam value to be the winning player
        }
    }

    /// <summary>
    /// Checks rows, then columns, then the two diagonals, and returns at the first full line, so
    /// only that line is stored and highlighted.
    /// </summary>
    private bool CheckForWin() //Determines if a player has won the game based on full plates in rows, columns and diagonals
    {
        for(int i = 0; i < 3; i++) //Iterates 0-2,
        {
            if(GetRow(i).All(s => s == "full")) //If every plate in the row is "full"
            {
                winLine = new int[][]{ //Tells the winLine array that the plates that are meant to be highlighted are these ones
                    new int[]{i,0},
                    new int[]{i,1},
                    new int[]{i,2}
                };
                return true; //Returns that someone has won the game on that row
            }
        }

        for(int i = 0; i < 3; i++)
        {
            if(GetColumn(i).All(s => s == "full")) //If every plate in the column is "full"
            {
                winLine = new int[][]{ //Tells the winLine array that the plates that are meant to be highlighted are these ones
                    new int[]{0,i},
                    new int[]{1,i},
                    new int[]{2,i}
                };
                return true; //Returns that someone has won the game on that column
            }
        }

        if(GetDiagonal("forward").All(s => s == "full")) //If every plate on the 0,0 -> 2,2 diagonal is "full"
        {
            winLine = new int[][]{ //Tells the winLine array that the plates that are meant to be highlighted are these ones
                new int[]{0,0},
                new int[]{1,1},
                new int[]{2,2}
            };
            return true; //Returns that someone has won the game on that diagonal
        }

        if(GetDiagonal("backward").All(s => s == "full")) //If every plate on the 0,2 -> 2,0 diagonal is "full"
        {
            winLine = new int[][]{ //Tells the winLine array that the plates that are meant to be highlighted are these ones
                new int[]{0,2},
                new int[]{1,1},
                new int[]{2,0}
            };
            return true; //Returns that someone has won the game on that diagonal
        }
        return false; //If none of these methods result in a win, then terminate and continue the game.
    }

    private string[] GetColumn(int columnNumber) //Gets the plates on the specified column number
    {
        return Enumerable
        .Range(0, Positions.GetLength(0)) //Iterates over the row indices of the Positions array
        .Select(x => Positions[x, columnNumber]) //For every x, takes the colour state in that column
        .ToArray(); //Makes the result its own array
    }

    private string[] GetRow(int rowNumber) //Gets the plates on the specified row number
    {
        return Enumerable
        .Range(0, Positions.GetLength(1)) //Same as before, but for rows
        .Select(x => Positions[rowNumber, x])
        .ToArray();
    }

    /// <summary>
    /// Any direction other than "forward" is read as the anti-diagonal (0,2),(1,1),(2,0).
    /// </summary>
    private string[] GetDiagonal(String diagDirection) //Gets the plates that are aligned diagonally to the specified direction
    {
        if(diagDirection == "forward")
        {
            return Enumerable
            .Range(0, Positions.GetLength(1))
            .Select(x => Positions[x,x]) //Does the same as get column and row, but returns the colour states on the diagonal in the direction you gave it
            .ToArray();
        }
        else
        {
            return Enumerable
            .Range(0, Positions.GetLength(1))
            .Select(x => Positions[x,2 - x])
            .ToArray();
        }
    }

    /// <summary>
    /// A plate is clickable only if it is not locked, not owned by the mover and not the plate just
    /// claimed; for example, after red claims (1,1), blue cannot lock it on the next move.
    /// </summary>
    private void CheckCanClick() //Determines if the current player can be able to click plates on the board
    {
        foreach(GameObject plate in plates) //For every plate on the board...
        {
            PlacePlate placePlate = plate.GetComponent<PlacePlate>(); //Access that plate's script
            if(placePlate.colourState != "full" && //Make clickable if the plate isnt full
            currentPlayer != placePlate.colourState && //Make clickable if the current player doesn't own it
            placePlate.ReturnPosition().SequenceEqual(lastPlateClicked) == false) //Make clickable if its not the last plate clicked
            {
                placePlate.isClickable = true; //Make clickable
            }
            else
            {
                placePlate.isClickable = false; //Dont make clickable
            }
        }
    }

    private void ResetGame() //Resets the gamestate to how it originally was
    {
        gameOver = false; //Sets the game over state to be false - waiting for game over state
        winner = string.Empty; //Sets winner to an empty string - no winner
        // Replaced with a new array instead of being edited in place, so no earlier reference
        // keeps the old values.
        lastPlateClicked = new int[]{-1,-1}; //Resets the lastPlateClicked to an uneditable state
        winLine = new int[][]
        { //Resets the winLine into an uneditable state
            new int[]{-1,-1},
            new int[]{-1,-1},
            new int[]{-1,-1}
        };

        foreach(GameObject plate in plates) //For every plate on the board...
        {
            // Destroy takes effect at the end of the frame; InitializeGame replaces the array
            // straight after, so the old objects are never used again.
            Destroy(plate); //Destroy the plates i.e. make a new board to play on
        }

        for(int i = 0; i < 3; i++)
        {
            for(int j = 0; j < 3; j++) //Goes through every position of the 3x3 matrix
            //i.e. RESETTING POSITIONS/COLOUR STATES to empty string
            {
                Positions[i,j] = string.Empty; 
            }
        }
    }

    private void Update() //Checks for a new game if the current game is over
    {
        if(gameOver) //Tells the script to listen out for gameovers
        {
            
            // Input is read only after a win, so restarting mid-game is not possible.
            if(Input.GetKeyDown("space")) //Listens out if the space bar was pressed
            {
                // Swapped before the restart, but InitializeGame picks a new random starter, which
                // overrides this.
                SwitchPlayer(); //Switches the current player
                ResetGame(); //Resets the game with previous Awake/Start conditions
                InitializeGame(); //Makes a new game board
            }
            else if(Input.GetKeyDown("m")) //Listens out if user decides to return to menu
            {
                audioPlayer.PlayOneShot(sounds[1]); //Plays a sound effect for returning to the menu
                // The clip may be cut short because loading a scene destroys this object.
                UnityEngine.SceneManagement.SceneManager.LoadScene(0);
            }
        }

    }
}
