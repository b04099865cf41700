/*
 * Writes the selected level into the attached Text once at start; later changes to the selection
 * are not shown.
 */
using UnityEngine;
using UnityEngine.UI;


public class LevelHUD : MonoBehaviour
{
    private Text m_display;


    // Use this for initialization
    void Start()
    {
        this.m_display = GetComponent<Text>();
        this.m_display.text = "Level: " + GameControl.control.levelSelected;
    }
}
