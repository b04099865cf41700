/*
 * Menu actions that set the selected level and load scene 1, which then plays that level.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadLevel : MonoBehaviour
{

    public int m_levelToBeLoaded;
    

    public void Load(int level)
    {
        
            GameControl.control.levelSelected = level;
            SceneManager.LoadScene(1);
        
        
    }

    public void LoadNext()
    {
        GameControl.control.levelSelected++;
        SceneManager.LoadScene(1);
    }

    public void RetryCurrentLevel()
    {
        // Reloads scene 1 with levelSelected unchanged.
        SceneManager.LoadScene(1);
    }


    // Update is called once per frame
    void Update ()
    {
		
	}
}
