/*
 * Picks a wall material from the level number and keeps the wall on layer 9.
 */
using UnityEngine;

public class Wall : MonoBehaviour
{
    public Material[] m_materials;
    private Renderer m_renderer;
    private Material m_material;

    //Called automatically on initialisation
    public void Awake()
    {
        this.gameObject.layer = 9; //Sets wall collider under a layer assigned for walls.
    }
    //Sets the wall to the material corresponding with the level.
    public void SetMaterial(int level)
    {
        m_renderer = this.gameObject.GetComponent<Renderer>();
        // Index 0 is the default for levels 1–10 and for any level outside 11–100. Each later
        // block of ten maps to the next index, so level 37 uses m_materials[3], and m_materials
        // needs an entry at every index it reaches.
        m_material = m_materials[0];
        if (level >= 11 && level <= 20)
        {
            m_material = m_materials[1];
        }
        else if (level >= 21 && level <= 30)
        {
            m_material = m_materials[2];
        }
        else if (level >= 31 && level <= 40)
        {
            m_material = m_materials[3];
        }
        else if (level >= 41 && level <= 50)
        {
            m_material = m_materials[4];
        }
        else if (level >= 51 && level <= 60)
        {
            m_material = m_materials[5];
        }
        else if (level >= 61 && level <= 70)
        {
            m_material = m_materials[6];
        }
        else if (level >= 71 && level <= 80)
        {
            m_material = m_materials[7];
        }
        else if (level >= 81 && level <= 90)
        {
            m_material = m_materials[8];
        }
        else if (level >= 91 && level <= 100)
        {
            m_material = m_materials[9];
        }
        // Setting Renderer.material gives this wall its own material instance instead of changing
        // the shared asset.
        m_renderer.material = m_material;
        this.gameObject.layer = 9;
    }
}
