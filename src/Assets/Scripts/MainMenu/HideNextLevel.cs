/*
 * Destroys its own game object at start when the selected level equals GameControl's maximum
 * level.
 */
using UnityEngine;

public class HideNextLevel : MonoBehaviour
{

    void Start()
    {
        if(GameControl.control.levelSelected == GameControl.control.GetMaxLevel())
            Destroy(gameObject);
    }

}
