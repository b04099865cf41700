/*
 * Data holder for one How-to-Play entry: its unlock level and the widgets that display it.
 */
using UnityEngine;
using UnityEngine.UI;

public class HowToPlayInfo : MonoBehaviour
{

    public int m_levelUnlocked;
    public Text m_name;
    public Text m_description;
    public Image m_picture;
    
}
