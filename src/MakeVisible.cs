using UnityEngine;

/// <summary>
/// Shows this sprite only while the game is over and hides it the rest of the time; it is checked
/// every frame.
/// </summary>
public class MakeVisible : MonoBehaviour
{
    public SpriteRenderer rend; //Initializes a renderer component for activation/deactivation

    public GameObject controller;
    public Controller cScript;

    void Start() //Activates on start
    {
        rend = GetComponent<SpriteRenderer>(); //Sets the SpriteRenderer component to be the sprite renderer on the object
        // Needs an object tagged "GameController" with a Controller in the scene when Start runs.
        controller = GameObject.FindGameObjectWithTag("GameController"); //Finds the GameController
        cScript = controller.GetComponent<Controller>(); //Tells the code to grab the Controller component of the previous object
    }

    void Update() { //Listens out for if the game is over regularly
        if(cScript.isGameOver())
        {
            rend.enabled = true; //If the game is over, make it visible
        }
        else
        {
            rend.enabled = false; //If the game is not over, make it invisible
        }
    }
}
