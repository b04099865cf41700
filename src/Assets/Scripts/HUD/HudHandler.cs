/*
 * Rewrites the attached Text every frame with GameControl's collected and required pickup counts,
 * for example "Pickups: 3/5".
 */
using UnityEngine;
using UnityEngine.UI;


public class HudHandler : MonoBehaviour
{

    private Text m_pickupsDisplay;


    void Awake()
    {
        this.m_pickupsDisplay = GetComponent<Text>();
    }

    void Update()
    {
        m_pickupsDisplay.text = "Pickups: " + GameControl.control.pickupsCollected + "/" + GameControl.control.pickupsRequired;
    }
    
}
