using UnityEngine;

public class ChangeMenu : MonoBehaviour {

    public GameObject currentMenu;

    //change current menu to new one
    public void DisplayMenu(GameObject Canvas)
    {
        // If Canvas is currentMenu itself, the second call leaves it hidden.
        Canvas.SetActive(true);
        currentMenu.SetActive(false);
    }
    


}
