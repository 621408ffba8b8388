using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuBtnManager : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Input.anyKey includes mouse buttons, so any click also loads scene 1.
        if(Input.anyKey)
        {
            StartTheGame();
        }
    }

    public void StartTheGame()
    {
        SceneManager.LoadScene(1);
    }

    public void EndTheGame()
    {
        Application.Quit();
    }

    public void DeleteEverything()
    {
        // Removes Easy Save's default save file, wiping saved progress.
        ES3.DeleteFile();
    }
}
