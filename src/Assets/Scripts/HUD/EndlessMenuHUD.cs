/*
 * Appends the endless-mode level reached to the attached Text when asked.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndlessMenuHUD : MonoBehaviour
{
    private Text m_display;


    private void Awake()
    {
        this.m_display = GetComponent<Text>();
    }

    public void UpdateText()
    {
        // Each call appends another Level line rather than replacing the text.
        m_display.text += "\r\n Level: " + GameControl.control.endlessLevelReached;
    }
}
