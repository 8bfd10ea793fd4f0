/*
 * Wraps scene loading by build index and application quit in public methods.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class SceneLoader : MonoBehaviour
{
    public void LoadScene(int scene)
    {
        SceneManager.LoadScene(scene);
    }

    public void Quit() 
    {
        Application.Quit();
    }
}
