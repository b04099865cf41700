using UnityEngine;

/// <summary>
/// An enemy that can't be seen until a flare or guide orb makes it visible.
/// </summary>
public class InvisiBot : Enemy
{
    protected override void Start()
    {
        base.Start();
        SetVisible(false);
    }

    public void MakeVisible()
    {
        SetVisible(true);
    }

    void SetVisible(bool visible)
    {
        foreach (Renderer renderer in GetComponentsInChildren<Renderer>())
        {
            renderer.enabled = visible;
        }
    }
}
