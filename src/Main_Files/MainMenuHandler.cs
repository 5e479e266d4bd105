using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuHandler : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void LoadScene(int sceneBuildIndex)
    {
        Debug.Log("LoadScene called");

        // Loads a scene based off index in Build settings
        SceneManager.LoadScene(sceneBuildIndex);
    }

    /// <summary>
    /// Application.Quit is ignored in the Editor, so only the log appears there.
    /// </summary>
    public void ExitGame()
    {
        Debug.Log("Quitting Game");
        
        // Close the game
        Application.Quit();
    }
}
