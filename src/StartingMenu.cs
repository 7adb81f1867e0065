using UnityEngine;
/// <summary>
/// Same handlers as GameMenu, plus a return to scene 0; each plays the click sound before the scene
/// loads.
/// </summary>
public class StartingMenu : MonoBehaviour
{
    public AudioSource menuButton;
    public void PlayButton()
    {
        menuButton.Play();
        DontDestroyOnLoad(menuButton.gameObject); //Keeps the click playing through the scene load
        Destroy(menuButton.gameObject, menuButton.clip.length); //Then removes it once played
    }

    public void BackToMain()
    {
        PlayButton();
        UnityEngine.SceneManagement.SceneManager.LoadScene(0);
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
