/*
 * Loads the scene named by its argument, or quits the running application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuEvents : MonoBehaviour
{
    public void click(string scene){
        SceneManager.LoadScene(scene);
    }
    public void quit()
    {
        Application.Quit();
    }
}
