/*
 * Opens and closes a tab through the Animator's IsOpen bool. Each frame it lets the CanvasGroup
 * take input only while animator layer 0 is in the Open state, so a closing or closed tab ignores
 * clicks.
 */
using UnityEngine;

public class HowToPlayTab : MonoBehaviour {

    private Animator m_animator;
    private CanvasGroup m_canvasGroup;

    public bool IsOpen
    {
        get { return m_animator.GetBool("IsOpen"); }
        set { m_animator.SetBool("IsOpen", value); }
    }

    public void Awake()
    {
        m_animator = GetComponent<Animator>();
        m_canvasGroup = GetComponent<CanvasGroup>();
    }

    public void Update()
    {

        AnimatorStateInfo state = m_animator.GetCurrentAnimatorStateInfo(0);

        if (state.IsName("Open"))
        {
            m_canvasGroup.blocksRaycasts = m_canvasGroup.interactable = true;
        }
        else
        {
            m_canvasGroup.blocksRaycasts = m_canvasGroup.interactable = false;
        }

    }

}
