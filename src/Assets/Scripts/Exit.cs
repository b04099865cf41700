/*
 * Quits the application when ExitGame is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Exit : MonoBehaviour
{

	public void ExitGame()
    {
        Application.Quit();
    }
}
