/*
 * Shows an introduction panel when the selected level brings a new enemy, tile or ability and is
 * at or beyond the furthest level reached. Start picks the panel image. It then either sets the
 * content key of the child Text's TextElement or writes m_message directly. Finally it asks
 * TextManager to refresh its text elements. For any other level the panel deactivates itself.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class NewContentHUD : MonoBehaviour
{

    /// <summary>
    /// Written directly for levels 26 and later; lower levels go through the TextElement key
    /// instead.
    /// </summary>
    public Text m_message;
    public Image m_image;


    public Sprite m_playerSprite;
    public Sprite m_pickupSprite;
    public Sprite m_ghostSprite;
    public Sprite m_lightorbSprite;
    public Sprite m_expSprite;
    public Sprite m_explosionSprite;
    public Sprite m_exitPortalSprite;
    public Sprite m_robotSprite;
    public Sprite m_stormSprite;
    public Sprite m_absorbSprite;
    public Sprite m_scorpionSprite;
    public Sprite m_turretSprite;
    public Sprite m_jumperSprite;
    public Sprite m_gravitybotSprite;
    public Sprite m_invisibotSprite;
    public Sprite m_replicatorSprite;
    public Sprite m_commandBot;

    public Sprite flaresSprite;
    public Sprite boostSprite;
    public Sprite blinkSprite;
    public Sprite decoySprite;
    public Sprite stunSprite;
    public Sprite sheildSprite;

    //dis ma list of levels new content exists in
    private ArrayList m_newContentLevels;

    /// <summary>
    /// TextElement on the child named "Text", found in Start; its content key selects the wording
    /// that TextManager fills in.
    /// </summary>
    TextElement text;

    void Start()
    {
        this.text = this.gameObject.transform.FindChild("Text").gameObject.GetComponent<TextElement>();


        // Levels that have an introduction; every entry has a case in the switch below, and any
        // level not listed hides the panel.
        this.m_newContentLevels = new ArrayList() { 1, 2, 3, 5, 6, 7, 10, 11, 13, 16, 23,26, 33, 36, 43,36,43,46,53, 56, 63, 73, 83};

        // Example: with levelReached 10, selecting 7 hides the panel, while selecting 10 or 13
        // shows it.
        if (this.m_newContentLevels.Contains(GameControl.control.levelSelected) && GameControl.control.levelSelected >= GameControl.control.levelReached)
        {
            switch (GameControl.control.levelSelected)
            {
                case 1:
                    // Levels 1 to 23 only set a TextSelection key, so their wording comes through
                    // TextManager rather than from this script.
                    text.content = TextElement.TextSelection.HTP_EXIT_PORTAL;
                    m_image.sprite = m_exitPortalSprite;
                    break;
                case 2:
                    text.content = TextElement.TextSelection.HTP_GLOWSTONE;
                    m_image.sprite = m_pickupSprite;
                    break;
                case 3:
                    text.content = TextElement.TextSelection.HTP_SENTRY;
                    m_image.sprite = m_robotSprite;
                    break;
                case 5:
                    text.content = TextElement.TextSelection.HTP_GHOST;
                    m_image.sprite = m_ghostSprite;
                    break;
                case 6:
                    text.content = TextElement.TextSelection.HTP_FLARES;
                    m_image.sprite = flaresSprite;
                    break;
                case 7:
                    text.content = TextElement.TextSelection.HTP_LIGHTORB;
                    m_image.sprite = m_lightorbSprite;
                    break;
                case 10:
                    text.content = TextElement.TextSelection.HTP_EXPLOSION_TILES;
                    m_image.sprite = m_explosionSprite;
                    break;
                case 11:
                    text.content = TextElement.TextSelection.HTP_EXP_PICKUP;
                    m_image.sprite = m_expSprite;
                    break;
                case 13:
                    text.content = TextElement.TextSelection.HTP_STORM;
                    m_image.sprite = m_stormSprite;
                    break;
                case 16:
                    text.content = TextElement.TextSelection.HTP_BOOST;
                    m_image.sprite = boostSprite;
                    break;
                case 23:
                    text.content = TextElement.TextSelection.HTP_ABSORB;
                    m_image.sprite = m_absorbSprite;
                    break;
                case 26:
                    // From level 26 on, the message goes straight into m_message and the
                    // TextElement key keeps whatever value it already had.
                    m_message.text = "New Ability: Blink";
                    m_image.sprite = blinkSprite;
                    break;
                case 33:
                    m_message.text = "New Enemy: Robot Scorpion";
                    m_image.sprite = m_scorpionSprite;
                    break;
                case 36:
                    m_message.text = "New Ability: Decoy";
                    m_image.sprite = decoySprite;
                    break;
                case 43:
                    m_message.text = "New Enemy: Turret Master";
                    m_image.sprite = m_turretSprite;
                    break;
                case 46:
                    m_message.text = "New Ability: Stun";
                    m_image.sprite = stunSprite;
                    break;
                case 53:
                    m_message.text = "New Enemy: Replicator";
                    m_image.sprite = m_replicatorSprite;
                    break;
                case 56:
                    m_message.text = "New Ability: Sheild";
                    m_image.sprite = sheildSprite;
                    break;
                case 63:
                    m_message.text = "New Enemy: InvisiBot";
                    m_image.sprite = m_invisibotSprite;
                    break;
                case 73:
                    m_message.text = "New Enemy: Jumper";
                    m_image.sprite = m_jumperSprite;
                    break;
                case 83:
                    m_message.text = "New Enemy: Gravity Bot";
                    m_image.sprite = m_gravitybotSprite;
                    break;
            }
            // Runs for every level that shows the panel, so a key set above takes effect.
            TextManager.textManager.UpdateTextElements();
        }
        else
        {
            // A level with no new content, or one below the furthest reached, gets no panel.
            this.gameObject.SetActive(false);
        }
    }

}
