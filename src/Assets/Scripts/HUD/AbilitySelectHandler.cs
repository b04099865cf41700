/*
 * Drives the ability selection screen. Start ticks the toggle for the ability GameControl
 * remembers. It then unlocks each toggle whose level threshold the player's highest reached level
 * has met, and fills in that ability's level and experience text. SetAbility reads the toggles,
 * builds the matching Ability for the player object, records the choice in GameControl and tells
 * the ActivateAbilityButton which sprites to show. The player is found by tag in Start, so
 * SetAbility relies on Start having run first.
 */
using UnityEngine;
using UnityEngine.UI;

public class AbilitySelectHandler : MonoBehaviour {

    /// <summary>
    /// Found by the Player tag in Start, which replaces any Inspector value; SetAbility passes it
    /// to each ability constructor and reads its PlayerController.
    /// </summary>
    public GameObject player;

    //Reference to all abilitys creation buttons
    public Toggle boost;
    /// <summary>
    /// Each ability has a toggle, a label, an image and the sprite shown once unlocked; until Start
    /// finds the threshold met, the label and image keep whatever the Inspector gave them.
    /// </summary>
    public Text boostText;
    public Image boostImage;
    public Sprite boostSprite;

    //Reference to flare button
    public Toggle flares;
    public Text flaresText;
    public Image flaresImage;
    public Sprite flaresSprite;

    public Toggle blink;
    public Text blinkText;
    public Image blinkImage;
    public Sprite blinkSprite;

    public Toggle decoy;
    public Text decoyText;
    public Image decoyImage;
    public Sprite decoySprite;

    public Toggle stun;
    public Text stunText;
    public Image stunImage;
    public Sprite stunSprite;

    public Toggle sheild;
    public Text sheildText;
    public Image sheildImage;
    public Sprite sheildSprite;


    void Start()
    {
        this.player = GameObject.FindGameObjectWithTag("Player");


        // Null when nothing was remembered; a name must match one of the lower-case keys
        // SetAbility saves, and an unknown name ticks no toggle.
        string ability = GameControl.control.GetLastAbilitySelected();
        if(ability != null)
        {
            switch (ability)
            {
                case "boost":
                    boost.isOn = true;
                    break;
                case "flares":
                    flares.isOn = true;
                    break;
                case "blink":
                    blink.isOn = true;
                    break;
                case "decoy":
                    decoy.isOn = true;
                    break;
                case "stun":
                    stun.isOn = true;
                    break;
                case "sheild":
                    sheild.isOn = true;
                    break;
            }
        }

        // Thresholds rise by ten per ability: flares 6, boost 16, blink 26, decoy 36, stun 46,
        // sheild 56. With levelReached 30, for example, flares, boost and blink become
        // interactable and the other three keep their Inspector state.
        if(GameControl.control.levelReached >= 6)
        {
            flares.interactable = true;
            // Builds a three-line label from GameControl's level, current experience and
            // experience needed for the key, for example "Flare", " Level 2", " Exp:40/100".
            flaresText.text = "Flare" + "\r\n Level " + GameControl.control.GetAbilityLevel("flares") + "\r\n Exp:" + GameControl.control.GetAbilityCurrentExp("flares") + "/" + GameControl.control.GetAbilityExpNeeded("flares");
            flaresText.color = Color.white;
            flaresImage.sprite = this.flaresSprite;
        }

        if (GameControl.control.levelReached >= 16)
        {
            boost.interactable = true;
            boostText.text = "Boost" + "\r\n Level " + GameControl.control.GetAbilityLevel("boost") + "\r\n Exp:" + GameControl.control.GetAbilityCurrentExp("boost") + "/" + GameControl.control.GetAbilityExpNeeded("boost");
            boostText.color = Color.white;
            boostImage.sprite = this.boostSprite;
        }

        if (GameControl.control.levelReached >= 26)
        {
            blink.interactable = true;
            blinkText.text = "Blink" + "\r\n Level " + GameControl.control.GetAbilityLevel("blink") + "\r\n Exp:" + GameControl.control.GetAbilityCurrentExp("blink") + "/" + GameControl.control.GetAbilityExpNeeded("blink");
            flaresText.color = Color.white;
            blinkText.color = Color.white;
            blinkImage.sprite = this.blinkSprite;
        }

        if (GameControl.control.levelReached >= 36)
        {
            decoy.interactable = true;
            decoyText.text = "Decoy" + "\r\n Level " + GameControl.control.GetAbilityLevel("decoy") + "\r\n Exp:" + GameControl.control.GetAbilityCurrentExp("decoy") + "/" + GameControl.control.GetAbilityExpNeeded("decoy");
            decoyText.color = Color.white;
            decoyImage.sprite = this.decoySprite;
        }

        if (GameControl.control.levelReached >= 46)
        {
            stun.interactable = true;
            stunText.text = "Stun" + "\r\n Level " + GameControl.control.GetAbilityLevel("stun") + "\r\n Exp:" + GameControl.control.GetAbilityCurrentExp("stun") + "/" + GameControl.control.GetAbilityExpNeeded("stun");
            stunText.color = Color.white;
            stunImage.sprite = this.stunSprite;
        }

        if (GameControl.control.levelReached >= 56)
        {
            sheild.interactable = true;
            sheildText.text = "Sheild" + "\r\n Level " + GameControl.control.GetAbilityLevel("sheild") + "\r\n Exp:" + GameControl.control.GetAbilityCurrentExp("sheild") + "/" + GameControl.control.GetAbilityExpNeeded("sheild");
            sheildText.color = Color.white;
            sheildImage.sprite = this.sheildSprite;
        }
    }

    /**
    * Sets the character abilitys via assigining the characters ability field.
    * 
    * If multiple abilitys toggles are turned on then the last one checked wins: 
    *   -Sheild > Stun > Decoy > Blink > Flares > Boost > None
    **/
    public void SetAbility()
    {
        // Stays null when no toggle is on, and the player is then handed that null.
        Ability ability = null;
        // Looked up on every call; the sprite updates below go to whichever ActivateAbilityButton
        // this finds.
        ActivateAbilityButton button = FindObjectOfType<ActivateAbilityButton>();
        
        if(boost.isOn)
        {
            // Each later block overwrites the ability, the saved name and the button sprites
            // together, so all three always describe the same ability.
            ability = new Boost(player);
            GameControl.control.SetLastAbilitySelected("boost");
            button.SetSprites("boost");
        }

        if (flares.isOn)
        {
            // The flares toggle builds a Guide ability, while the saved name and sprite key stay
            // "flares".
            ability = new Guide(player);
            GameControl.control.SetLastAbilitySelected("flares");
            button.SetSprites("flares");
        }

        if (blink.isOn)
        {
            ability = new Blink(player);
            GameControl.control.SetLastAbilitySelected("blink");
            button.SetSprites("blink");
        }

        if(decoy.isOn)
        {
            ability = new Decoy(player);
            GameControl.control.SetLastAbilitySelected("decoy");
            button.SetSprites("decoy");
        }

        if(stun.isOn)
        {
            ability = new Stun(player);
            GameControl.control.SetLastAbilitySelected("stun");
            button.SetSprites("stun");
        }

        if(sheild.isOn)
        {
            ability = new Sheild(player);
            GameControl.control.SetLastAbilitySelected("sheild");
            button.SetSprites("sheild");
        }

        // Passed only after every toggle is checked, so the PlayerController receives one ability
        // per call even when several toggles are on.
        player.GetComponent<PlayerController>().SetAbility(ability);
    }
}
