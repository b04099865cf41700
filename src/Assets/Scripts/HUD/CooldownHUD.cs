/*
 * Writes the player's remaining ability cooldown into the attached Text every frame, showing zero
 * when the player has no ability.
 */
using UnityEngine;
using UnityEngine.UI;

public class CooldownHUD : MonoBehaviour
{
    private Text m_display;
    private float m_timeleft;

    private PlayerController player;

    private void Awake()
    {
        this.m_display = GetComponent<Text>();
        this.player = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
    }

    // update the cooldown
    public void Update()
    {
        if (player.GetAbility() != null)
        {
            this.m_timeleft = player.GetAbility().GetRemainingCooldown();
        }
        else
            this.m_timeleft = 0.0f;

        // Format "0" rounds to a whole number, so 2.6 seconds shows "Cooldown: 3".
        m_display.text = "Cooldown: " + m_timeleft.ToString("0");
    }
    
}
