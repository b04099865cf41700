/*
 * Chooses the objective text key at start. Level 1 always gets its own key. Otherwise
 * GameControl's levelType decides: Ghost, Dark and Explosion each have a key, and any other type
 * gets the default.
 */
using UnityEngine;
using UnityEngine.UI;

public class ObjectiveHUD : MonoBehaviour
{
    private Text m_display;

	private TextElement text;

    void Start()
    {
        this.m_display = GetComponent<Text>();

		text = GetComponent<TextElement>();

		// Tested before levelType, so level 1's objective wins whatever type that level has.
		if (GameControl.control.levelSelected == 1) {
			text.content = TextElement.TextSelection.OBJECTIVE_LEVEL1;
		} else if (GameControl.control.levelType == "Ghost") {
            text.content = TextElement.TextSelection.OBJECTIVE_GHOST;

        }
        else if (GameControl.control.levelType == "Dark")
        {
            text.content = TextElement.TextSelection.OBJECTIVE_DARK;

        }
        else if (GameControl.control.levelType == "Explosion")
        {
            text.content = TextElement.TextSelection.OBJECTIVE_EXPLOSION;
        }
        else
        {
            text.content = TextElement.TextSelection.OBJECTIVE_DEFAULT;
        }
            // Asks TextManager to refresh so the chosen key takes effect.
            TextManager.textManager.UpdateTextElements();
    }
}
