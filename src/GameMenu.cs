using UnityEngine;

/// <summary>
/// Button handlers for the main menu; each plays the click sound, then loads a scene by build
/// index.
/// </summary>
public class GameMenu : MonoBehaviour
{
    public AudioSource audioPlayer; //Initializes an audioSource component for audio manipulation
    public void PlayButton()
    {
        audioPlayer.Play(); //Plays the audio
        DontDestroyOnLoad(audioPlayer.gameObject); //Keeps the click playing through the scene load
        Destroy(audioPlayer.gameObject, audioPlayer.clip.length); //Then removes it once played
    }

    public void StartGame()
    {
        PlayButton();
        UnityEngine.SceneManagement.SceneManager.LoadScene(1); //Goes to the starting menu
    }

    public void GetHelp()
    {
        PlayButton();
        UnityEngine.SceneManagement.SceneManager.LoadScene(2); //Goes to the tutorial for TTT
    }
}
