using UnityEngine;

/// <summary>
/// Shows one of five materials, chosen by whether this alarm is on and whether the Fire on the same
/// object is burning. The destroyed material overrides both.
/// </summary>
public class Alarm : MonoBehaviour
{
    public Material m_alarmTexture;
    public Material m_undetectedTexture;
    public Material m_alarmTexturePreExplode;
    public Material m_undetectedTexturePreExplode;
    public Material m_destroyed;
    private Fire m_fire;
    private MeshRenderer m_meshRenderer;
    bool m_alarmOn;

    //Called automatically on initialisation
    private void Start()
    {
        m_meshRenderer = GetComponent<MeshRenderer>();
        m_fire = GetComponent<Fire>();
        m_alarmOn = false;
    }
    //Checks if the alarm is active and sets the material accordingly.
    public void SetAlarm(bool isActive)
    {

        if (isActive)
        {
            m_alarmOn = true;
            if (m_fire.m_isActive) //Checks if the fire node is active.
            {
                m_meshRenderer.material = m_alarmTexturePreExplode;
            }
            else
            {
                m_meshRenderer.material = m_alarmTexture;
            }
        }
        else
        {
            m_alarmOn = false;
            if (m_fire.m_isActive) //Checks if the fire node is active.
            {
                m_meshRenderer.material = m_undetectedTexturePreExplode;
            }
            else
            {
                m_meshRenderer.material = m_undetectedTexture;
            }
        }

        // Checked last so that the destroyed material replaces whichever alarm material was picked
        // above.
        if (m_fire.GetNode().destroyed)
        {
            m_meshRenderer.material = m_destroyed;
        }
    }
    //Sets the material to the pre explode version for the corresponding mode.
    public void SetFireWarning()
    {
        // This can run from Fire.SetActive before Start has run, so the renderer is fetched here
        // if it is still unset.
        if (m_meshRenderer == null)
        {
            m_meshRenderer = GetComponent<MeshRenderer>();
        }
        // Keeps the current alarm mode from the stored flag and only switches to the pre-explode
        // version of it.
        if (m_alarmOn)
        {
            m_meshRenderer.material = m_alarmTexturePreExplode;
        }
        else
        {
            m_meshRenderer.material = m_undetectedTexturePreExplode;
        }
    }
    //Sets the alarm material to the destroyed material.
    public void SetDestroy()
    {
        m_meshRenderer.material = m_destroyed;
    }
}
