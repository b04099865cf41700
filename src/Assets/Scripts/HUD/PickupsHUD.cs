/*
 * Rewrites the attached Text every frame with GameControl's collected and required pickup counts,
 * for example "Pickups: 2/4".
 */
using UnityEngine;
using UnityEngine.UI;


public class PickupsHUD : MonoBehaviour
{

    private Text m_pickupsDisplay;


    void Awake()
    {
        this.m_pickupsDisplay = GetComponent<Text>();
    }

    public void Update()
    {
        m_pickupsDisplay.text = "Pickups: " + GameControl.control.pickupsCollected + "/" + GameControl.control.pickupsRequired;
    }
    
}
