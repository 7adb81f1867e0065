using UnityEngine;
/// <summary>
/// Draws the plate outline: yellow on hover, white when clickable, grey when locked, and the
/// winner's colour on the winning line.
/// </summary>
public class PlateBorder : MonoBehaviour
{
    private SpriteRenderer spriteRenderer; 
    private PlacePlate plateParent; //Gathers the information from the Plate that the border is attached to
    private Controller controlScript;
    public bool isClickable;
    public bool Hovered;
    private void Start() //Assigns basic variables upon Start
    {
        spriteRenderer = gameObject.GetComponent<SpriteRenderer>(); //Locates the Sprite Renderer on the border
        plateParent = gameObject.GetComponentInParent<PlacePlate>(); //Locates the plate parent on the object
        controlScript = GameObject.FindGameObjectWithTag("GameController").GetComponent<Controller>(); //Locates the Controller script
    }

    /// <summary>
    /// Hovered stays true while the pointer is over the plate, even if the plate stops being
    /// clickable, until the pointer leaves.
    /// </summary>
    void ColourWhenEnabled() //Colours the border to the appropriate state i.e. hovered or default state
    {
        if(Hovered)
        {
            spriteRenderer.color = Color.yellow; //Highlights hovered plates
        }
        else
        {
            spriteRenderer.color = Color.white; //Resets the border if the player does not hover over the plate
        }
    }

    /// <summary>
    /// Any team other than "red" or "blue" leaves the colour unchanged.
    /// </summary>
    void ColourOnWin() //Colours the border to the win state
    {
        switch(plateParent.winningTeam)
        {
            case "red":
                spriteRenderer.color = Color.red;
                break;
            case "blue":
                spriteRenderer.color = Color.blue;
                break;
        }
    }
    void ColourWhenDisabled()
    {
        // Both checks are needed, since only plates on the winning line get the winner's colour;
        // the rest turn grey.
        if(controlScript.isGameOver() && plateParent.winningPlate)
        {
            ColourOnWin(); //Colour the border of the winner
        }
        else
        {
            spriteRenderer.color = Color.gray; //Disable the border if the player cannot place on them
        }
    }

    void Update()
    {
        if(isClickable)
        {
            ColourWhenEnabled(); //If the player is able to place a piece...
        }
        else
        {
            ColourWhenDisabled(); //If they cannot place pieces...
        }
    }
}
