/*
 * Fills three How-to-Play lists (enemies, pickups, abilities) and masks the entries the player has
 * not reached yet. Start opens the starting tab and reads the player's progress from GameControl.
 * For each list it then runs HideLockedContent and sets the height of that list's parent with
 * GetHeight. levelReached must be read before those calls, because the masking compares against
 * it.
 */
using UnityEngine;
using UnityEngine.UI;

public class HowToPlayHandler : MonoBehaviour
{
    [SerializeField]
    public RectTransform _EnemyInfoPerent;

    [SerializeField]
    public HowToPlayInfo[] _EnemyInfo;

    [SerializeField]
    public RectTransform _PickupsInfoPerent;

    [SerializeField]
    public HowToPlayInfo[] _PickupsInfo;

    [SerializeField]
    public RectTransform _AbilitysInfoPerent;

    [SerializeField]
    public HowToPlayInfo[] _AbilitysInfo;

    [SerializeField]
    public Sprite m_lockedSprite;

    [SerializeField]
    public HowToPlayTab CurrentTab;

    string m_lockedName = "Locked";
    string m_lockedMessage = "Play further through the classic levels to unlock information";

    public ScrollRect scrollRect;
    private int levelReached;

    private void Start()
    {
        ShowTab(CurrentTab);
        levelReached = GameControl.control.levelReached;
        _EnemyInfoPerent.sizeDelta = new Vector2(_EnemyInfoPerent.sizeDelta.x, GetHeight(HideLockedContent(_EnemyInfo)));
        _PickupsInfoPerent.sizeDelta = new Vector2(_PickupsInfoPerent.sizeDelta.x, GetHeight(HideLockedContent(_PickupsInfo)));
        _AbilitysInfoPerent.sizeDelta = new Vector2(_AbilitysInfoPerent.sizeDelta.x, GetHeight(HideLockedContent(_AbilitysInfo)));
    }

    public void ShowTab(HowToPlayTab tab)
    {
        if (CurrentTab != null)
        {
            CurrentTab.IsOpen = false;
        }

        CurrentTab = tab;
        CurrentTab.IsOpen = true;
        // Points the shared ScrollRect at the newly opened tab, so scrolling moves that tab's
        // content instead of the previous one's.
        scrollRect.content = tab.gameObject.GetComponent<RectTransform>();

    }

    /// <summary>
    /// Entries whose unlock level is above levelReached get the locked name, message and sprite; an
    /// entry whose unlock level equals levelReached stays visible.
    /// </summary>
    private int HideLockedContent(HowToPlayInfo[] info)
    {
        int hiddenCount = 0;
        for (int i = 0; i < info.Length; i++)
        {
            if (info[i].m_levelUnlocked > levelReached)
            {
                info[i].m_name.text = m_lockedName;
                info[i].m_description.text = m_lockedMessage;
                info[i].m_picture.sprite = m_lockedSprite;
                // Switching the TextElement to HTP_LOCKED stops a later
                // TextManager.UpdateTextElements pass from writing the entry's own localized
                // description back over the locked text.
                if(info[i].m_description.gameObject.GetComponent<TextElement>())
                {
                    info[i].m_description.gameObject.GetComponent<TextElement>().content = TextElement.TextSelection.HTP_LOCKED;
                }

            }

        }

        return info.Length - hiddenCount;
    }

    /// <summary>
    /// Maps an element count to a list height: 1 gives 800 and each further element adds 550, so 4
    /// gives 800 + 3 × 550 = 2450; zero, negative or more than 10 fall back to 638.35.
    /// </summary>
    private float  GetHeight(int Elements)
    {
        float baseHeight = 638.35f;

        switch (Elements)
        {
            case 1:
                baseHeight = 800;
                break;
            case 2:
                baseHeight = 1350;
                break;
            case 3:
                baseHeight = 1900;
                break;
            case 4:
                baseHeight = 2450;
                break;
            case 5:
                baseHeight = 3000;
                break;
            case 6:
                baseHeight = 3550;
                break;
            case 7:
                baseHeight = 4100;
                break;
            case 8:
                baseHeight = 4650;
                break;
            case 9:
                baseHeight = 5200;
                break;
            case 10:
                baseHeight = 5750;
                break;
            default:
                break;
        }

        return baseHeight;
    }
}
