/*
 * Runs the on-screen button that fires the player's chosen ability and shows its ready or cooldown
 * sprite. Start finds the HUD timer, the victory-screen timer and the player by tag, then
 * registers the click listeners. One listener uses the ability. The others act when the ability is
 * off cooldown and pauses on activation: they pause the menu and mark the pause start on both
 * timers. AbilitySelectHandler calls SetSprites to choose the sprite pair for an ability name, and
 * SetReady swaps between the two sprites of that pair.
 */
using UnityEngine;
using UnityEngine.UI;

public class ActivateAbilityButton : MonoBehaviour {

    /// <summary>
    /// Ready and cooldown sprites for each ability; SetSprites copies one pair into
    /// activeReadySprite and activeCooldownSprite.
    /// </summary>
    public Sprite readyFlaresSprite;
    public Sprite readyBoostSprite;
    public Sprite readyBlinkSprite;
    public Sprite readyDecoySprite;
    public Sprite readyStunSprite;
    public Sprite readySheildSprite;

    public Sprite cooldownFlaresSprite;
    public Sprite cooldownBoostSprite;
    public Sprite cooldownBlinkSprite;
    public Sprite cooldownDecoySprite;
    public Sprite cooldownStunSprite;
    public Sprite cooldownSheildSprite;

    private Button button;
    private PlayerController player;

    private LevelTimer hudTimer;
    private LevelTimer victoryScreenTimer;

    /// <summary>
    /// The pair chosen by SetSprites; both stay null until a known name is passed.
    /// </summary>
    private Sprite activeReadySprite;
    private Sprite activeCooldownSprite;

    private Image image;

	// Use this for initialization
	void Start () {
        this.image = GetComponent<Image>();

        // Both timers must receive SetPauseTime when a pausing ability fires, because LevelTimer
        // measures each pause from its last recorded pause start.
        this.hudTimer = GameObject.FindGameObjectWithTag("LevelTimer").GetComponent<LevelTimer>();
        this.victoryScreenTimer = GameObject.FindGameObjectWithTag("CompletionTime").GetComponent<LevelTimer>(); 

        this.player = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
        this.button = gameObject.GetComponent<Button>();

        this.button.onClick.AddListener(() => {
            player.UseAbility();
        });

        // These three listeners repeat the same test: remaining cooldown at or below zero and an
        // ability that asks to pause. When it holds, the menu pauses and both timers record when
        // the pause began, so the paused span is left out of their elapsed time.
        this.button.onClick.AddListener(() =>
        {
            if(player.GetAbility().GetRemainingCooldown() <= 0.0f && player.GetAbility().PauseOnActivate())
            {
                MenuHandler.menuHandler.Pause();
            }
        });

        this.button.onClick.AddListener(() =>
        {
            if (player.GetAbility().GetRemainingCooldown() <= 0.0f && player.GetAbility().PauseOnActivate())
            {
                hudTimer.SetPauseTime();
            }
        });

        this.button.onClick.AddListener(() =>
        {
            if (player.GetAbility().GetRemainingCooldown() <= 0.0f && player.GetAbility().PauseOnActivate())
            {
                victoryScreenTimer.SetPauseTime();
            }
        });


        // If the player already holds an ability when this starts, the button hides itself by
        // deactivating its own game object.
        if (player.GetAbility() != null)
        {
            gameObject.SetActive(false);
        }
	}
	

    /// <summary>
    /// An unknown name leaves the previous pair and the button's interactable state unchanged.
    /// </summary>
    public void SetSprites(string abilityName)
    {
        switch (abilityName)
        {
            case "boost":
                this.activeReadySprite = this.readyBoostSprite;
                this.activeCooldownSprite = this.cooldownBoostSprite;
                this.button.interactable = true;
                break;
            case "flares":
                this.activeReadySprite = this.readyFlaresSprite;
                this.activeCooldownSprite = this.cooldownFlaresSprite;
                this.button.interactable = true;
                break;
            case "blink":
                this.activeReadySprite = this.readyBlinkSprite;
                this.activeCooldownSprite = this.cooldownBlinkSprite;
                this.button.interactable = true;
                break;
            case "decoy":
                this.activeReadySprite = this.readyDecoySprite;
                this.activeCooldownSprite = this.cooldownDecoySprite;
                this.button.interactable = true;
                break;
            case "stun":
                this.activeReadySprite = this.readyStunSprite;
                this.activeCooldownSprite = this.cooldownStunSprite;
                this.button.interactable = true;
                break;
            case "sheild":
                this.activeReadySprite = this.readySheildSprite;
                this.activeCooldownSprite = this.cooldownSheildSprite;
                this.button.interactable = true;
                break;
        }

        // Keeps the image from being replaced with null while no pair has been chosen yet.
        if (this.activeReadySprite != null)
            this.image.sprite = activeReadySprite;
    }


    /// <summary>
    /// Callers need a pair set through SetSprites first; otherwise the image sprite becomes null.
    /// </summary>
    public void SetReady(bool ready)
    {
        if(ready)
            this.image.sprite = this.activeReadySprite;
        else
            this.image.sprite = this.activeCooldownSprite;
    }
}
