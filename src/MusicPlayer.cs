using UnityEngine;

/// <summary>
/// Keeps one music source alive across scene loads; later copies remove themselves.
/// </summary>
public class MusicPlayer : MonoBehaviour
{
    AudioSource playMusic;
    public int isPlaying = 1;
    private static MusicPlayer objInstance;
    private void Start()
    {
        DontDestroyOnLoad(gameObject); //Ensures that the object stays when switching scenes
        if (objInstance == null) //Makes sure that there is only ever one musicplayer instance in the scene...
        {
            objInstance = this;
        }
        else
        {
            Destroy(gameObject); //Destroys any other music players created after the first one
            return;
        }
        playMusic = gameObject.GetComponent<AudioSource>();
        playMusic.Play(); //Plays music on loop
    }

    public void Update()
    {
        if(Input.GetKeyDown("t")) //If the user presses T
        {
            // Toggles between 1 and 0, so the volume is either full or silent and the music keeps
            // its place.
            isPlaying = 1-isPlaying; //Flip the volume's boolean
            playMusic.volume = isPlaying; //Turn the volume on or off according to the boolean value
        }
    }



}
