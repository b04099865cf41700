/*
 * Sets up one level-select button. Start reads the level's best completion time from GameControl
 * into the label and sends clicks to MenuHandler.SetLevelToLoad. When the level is beyond the
 * player's progress or beyond GameControl's maximum, it shows the locked sprite and disables
 * clicks.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class LevelDisplay : MonoBehaviour {
    public int level;
    public Text m_display;

    public float m_time;

    public Sprite m_lockedSprite;
    public Sprite m_unlockedSprite;
    private Image m_image;
    private Button m_button;

    // Use this for initialization
    void Start ()
    {
        m_time = GameControl.control.GetCompleationTime(level);
        m_button = GetComponent<Button>();
        m_image = GetComponent<Image>();
        m_button.onClick.AddListener(() => MenuHandler.menuHandler.SetLevelToLoad(level));
        
        // A stored time of 0 means no completion is recorded, so the label shows a placeholder
        // instead of 0.
        if (m_time != 0)
        {
            
            m_display.text = "Level " + level + "\r\n" + m_time;
        }
        else
        {
            m_display.text = "Level " + level + "\r\n" + "--.--";
        }

        m_display.color = Color.white;

        if (GameControl.control.levelReached < level || GameControl.control.GetMaxLevel() < level)
        {
            m_image.sprite = m_lockedSprite;
            m_button.interactable = false;
        }
        else
        {
            m_image.sprite = m_unlockedSprite;
        }

    }
	
	/// <summary>
	/// Repeats Start's lock check; it depends on the Image and Button cached in Start, and it never
	/// re-enables a button once disabled.
	/// </summary>
	public void Setup()
    {
        if (GameControl.control.levelReached >= level && GameControl.control.GetMaxLevel() >= level)
        {
            m_image.sprite = m_unlockedSprite;
        }
        else
        {
            m_image.sprite = m_lockedSprite;
            m_button.interactable = false;
        }
    }

    /// <summary>
    /// updates the level time in real time for new best time.
    /// </summary>
    public void Update()
    {
        m_time = GameControl.control.GetCompleationTime(level);
    }
}
