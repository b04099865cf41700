/*
 * Sets the attached Text once at start to Endless or Classic, following GameControl's endlessMode
 * flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class ModeHUD : MonoBehaviour
{
    private Text m_display;


    // Use this for initialization
    void Start()
    {
        this.m_display = GetComponent<Text>();
        if (GameControl.control.endlessMode)
        {
            m_display.text = "Mode: Endless";
        }
        else
        {
            m_display.text = "Mode: Classic";
        }
    }
}
