using UnityEngine;

/// <summary>
/// One board cell; it handles hover and click input and hands each move to the Controller.
/// </summary>
public class PlacePlate : MonoBehaviour
{
    public Controller controlScript;
    public SpriteRenderer rend;
    public PlateBorder border;
    public AudioSource audioPlayer;
    public bool isClickable;
    public Sprite blue, red, full;
    /// <summary>
    /// Index 0 plays on hover and index 1 plays on a click.
    /// </summary>
    public AudioClip[] sounds = new AudioClip[2]; //hovering sound/reset sprite sound
    public int matrixX {get;set;} //Matrix position x of the plate
    public int matrixY {get;set;}
    public string colourState = string.Empty;
    public bool winningPlate = false;
    public string winningTeam = string.Empty;

    /// <summary>
    /// Must be called right after Instantiate, since the references set here are used by the mouse
    /// handlers and Update.
    /// </summary>
    public void Summon(int x, int y) //Takes in the matrix position x and y from InitializeGame() in Controller.cs and assigns it to the plate
    {
        // The grid index is used directly as world units, so the cells sit one unit apart.
        transform.position = new Vector3(x,y,-1); //Moves the GameObject to be on the assigned matrix position
        matrixX = x; //Set x variable
        matrixY = y; //Set y variable
        controlScript = GameObject.FindGameObjectWithTag("GameController").GetComponent<Controller>(); //Gets the Controller script from Controller.cs
        rend = gameObject.GetComponent<SpriteRenderer>(); //Sets rend variable to be associated with the Sprite renderer on the object
        border = GetComponentInChildren<PlateBorder>(); //Sets border variable to be associated with the plate border script (only attached to the child the object)
        audioPlayer = GetComponent<AudioSource>();
    }

    public int[] ReturnPosition() //Returns the object's position as an array to make future coding easier
    {
        return new int[]{matrixX,matrixY};
    }

    private void OnMouseEnter()
    {
        if(isClickable && !(controlScript.isGameOver()))
        {
            border.Hovered = true; //Highlights the border if the mouse is over it
            audioPlayer.PlayOneShot(sounds[0],.7f);
        }
    }

    private void OnMouseExit()
    {
        border.Hovered = false;
    }

    private void Update()
    {
        if(isClickable == true) 
        {
            border.isClickable = true; //Tells the border that the plate is clickable
        }
        else
        {
            border.isClickable = false; //Tells the border that the plate is not clickable
        }
    }

    public void OnMouseUpAsButton() //If the player clicks on a plate, assign it to their piece
    {
        if(isClickable) //Checks if its clickable before assigning
        {
            // An empty cell goes to the mover; a cell owned by the other side becomes "full",
            // because the Controller keeps a player's own cells unclickable.
            if(string.IsNullOrEmpty(colourState)) //If it is empty, then check which player clicked it and who owns it...
            {
                switch(controlScript.GetCurrentPlayer())
                {
                    case "red":
                        this.colourState = "red";
                        rend.sprite = red;
                        break;
                    case "blue":
                        this.colourState = "blue";
                        rend.sprite = blue;
                        break;
                    default:
                        break;
                }
            }
            else //If the other player owns it, then mark it as full to prevent the other player from ever clicking it again
            {
                this.colourState = "full";
                rend.sprite = full;
            }

            if(!controlScript.isGameOver())
            {
                audioPlayer.PlayOneShot(sounds[1],0.7f);
            }
            // Stores the new state before NextTurn so the win check and the clickability update
            // both see it.
            controlScript.AddPieceToArray(ReturnPosition(), this.colourState); //Adds this plate to the current positional array
            // Must come before NextTurn, which reads this position when it works out the next
            // player's clickable plates.
            controlScript.StoreLastPlateClicked(matrixX,matrixY); //Tells the Controller object what plate the player last clicked on
            controlScript.NextTurn(); //Lets the Controller object know that the turn is over for the player
        }
    }
}
