/*
 * A singleton that lasts across scenes, loads a language file into a string table and pushes the
 * strings into every TextElement. On start and after each scene load, Setup reads the saved
 * language, with English as the default. It rebuilds the table, syncs a language Dropdown if one
 * exists and refreshes the text. SetLanguage does the same for a chosen language. Only English and
 * Deutsch load a file, so any other name leaves the table empty.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TextManager : MonoBehaviour {
    public static TextManager textManager;
    string language;
    Hashtable stringTable;

    // Use this for initialization
    void Awake()
    {
        if (textManager == null)
        {
            // Surviving scene loads lets this instance handle OnLevelWasLoaded; a duplicate from a
            // newly loaded scene destroys itself.
            DontDestroyOnLoad(gameObject);
            textManager = this;
        }
        else if (textManager != this)
        {
            Destroy(gameObject);
        }
    }

    void Start () {

        Setup();
	}
   
    void Setup()
    {

        stringTable = new Hashtable();
        Dropdown dropItems = FindObjectOfType<Dropdown>();

        if (PlayerPrefs.HasKey("Language"))
        {
            language = PlayerPrefs.GetString("Language");
        }
        else
        {
            language = "English";
            PlayerPrefs.SetString("Language", "English");
        }

        if (language == "English")
        {
            LoadLanguageFile(EnLangPath);
            if (dropItems != null)
            {
                dropItems.value = 0;
            }
        }
        else if (language == "Deutsch")
        {
            LoadLanguageFile(DeLangPath);
            if (dropItems != null)
            {
                dropItems.value = 1;
            }
        }


        UpdateTextElements();
    }

    void OnLevelWasLoaded()
    {
        Setup();
    }

    public void SetLanguage(Text language)
    {
        this.language = language.text;
        PlayerPrefs.SetString("Language", this.language);

        // A fresh table is needed because Hashtable.Add throws on a key that is already present.
        stringTable = new Hashtable();

        if (this.language == "English")
        {
            LoadLanguageFile(EnLangPath);
        }
        else if(this.language == "Deutsch")
        {
            LoadLanguageFile(DeLangPath);
        }
    }

    private static string DeLangPath = "Language/DeLang";
    private static string EnLangPath = "Language/EnLang";

    public void LoadLanguageFile(string langFilePath)
    {
        TextAsset textFile = Resources.Load(langFilePath) as TextAsset;

        // Each CRLF-separated line is a pair such as PLAY = Play, giving key PLAY and value Play.
        // A literal \r\n in a value becomes a real line break. A line without " = " maps its whole
        // text to a placeholder.
        string[] pairs = textFile.text.Split(new string[] { "\r\n" }, System.StringSplitOptions.RemoveEmptyEntries);

        foreach (string pair in pairs)
        {
            string[] words = pair.Split(new string[] { " = " }, System.StringSplitOptions.RemoveEmptyEntries);

            if (words.Length>1)
            {
                string str = words[1].Replace("\\r\\n", "\r\n");
                stringTable.Add(words[0], str);
            }
            else
            {
                stringTable.Add(words[0], "Translation Missing");
            }
        }
        UpdateTextElements();
    }

    public void UpdateTextElements()
    {
        TextElement[] textElements = FindObjectsOfType<TextElement>();

        for (int i=0;i<textElements.Length;i++)
        {
            // A key that is not in the table yields null from the Hashtable indexer, and that null
            // is then passed to SetText.
            textElements[i].SetText((string)stringTable[textElements[i].content.ToString()]);
        }

        EndlessMenuHUD hud = GameObject.FindObjectOfType<EndlessMenuHUD>();

        if (hud != null)
        {
            hud.UpdateText();
        }
    }
}
