/*
 * Loads the scene named by the argument, replacing the currently loaded scenes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameOverEvents : MonoBehaviour
{
    public void click(string scene){
        SceneManager.LoadScene(scene);
    }
}
