using UnityEngine;

/// <summary>
/// Shows the current player's sprite each frame.
/// </summary>
public class Player : MonoBehaviour
{
    public GameObject controller;
    public Controller controlScript;
    public Sprite RedPlayer, BluePlayer;
    public SpriteRenderer rend;
    void Start()
    {
        controller = GameObject.FindGameObjectWithTag("GameController");
        controlScript = controller.GetComponent<Controller>();
        rend = gameObject.GetComponentInChildren<SpriteRenderer>();
    }

    void Update() //Determines which player is currently playing, and assigns the appropriate colour to the player object 
    {
        // Any value other than "red" or "blue" keeps the previous sprite.
        switch (controlScript.GetCurrentPlayer())
        {
            case "red":
                rend.sprite = RedPlayer;
                break;
            case "blue":
                rend.sprite = BluePlayer;
                break;
        }
    }
}
