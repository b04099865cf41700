/*
 * Tags a UI Text with a localization key: TextManager looks up the name of the content value in
 * its string table and writes the result through SetText.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextElement : MonoBehaviour {

    Text textComponent;


    /// <summary>
    /// Each member's name is used as it stands as a key in the language files, so renaming a member
    /// needs the matching key changed there.
    /// </summary>
    public enum TextSelection { MAIN_MENU, PLAY, HOW_TO_PLAY, OPTIONS, EXIT, LANGUAGE, CONTROLS, MOUSE, KEYBOARD,
                                    SOUND, MUSIC, SOUND_EFFECTS, SAVE_FILE, CLEAR_PROGRESS, CLASSIC, ENDLESS, BACK, ENEMIES, PICKUPS, ABILITIES,
                                    LOADING, LEVEL_SELECT, RESTART, NEXT_LEVEL, PAUSED, CONTINUE, DEFEAT, VICTORY, HTP_CONTROLS_HEADER,
                                    HTP_CONTROLS_BODY, HTP_OBJECTIVE_HEADER, HTP_OBJECTIVE_BODY, HTP_GLOWSTONE, HTP_LIGHTORB, HTP_EXP_PICKUP,
                                    HTP_FLARES, HTP_BOOST, HTP_SENTRY, HTP_STORM, HTP_ABSORB, HTP_GHOST, HTP_EXPLOSION_TILES,
                                    OBJECTIVE_LEVEL1, OBJECTIVE_DARK, OBJECTIVE_GHOST, OBJECTIVE_EXPLOSION, OBJECTIVE_DEFAULT, HTP_EXIT_PORTAL, HTP_LOCKED}

    public TextSelection content;
    // Use this for initialization
    void Awake ()
    {
        // SetText needs this cached Text, so Awake must run first.
        textComponent = gameObject.GetComponent<Text>();

    }



    public void SetText(string text)
    {
        textComponent.text = text;
    }


}
