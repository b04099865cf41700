/*
 * Generates a random level seed, appends it to a text file, then reads back the matching line.
 * SetLevelFactors must run first, because it advances m_level and sets m_size, the room count that
 * controls the seed length. CreateSeed writes "Level<n>:" followed by the digits and stores the
 * digits read back in newseedMessage. Space regenerates for the next level, and OnGUI shows the
 * results.
 */
using UnityEngine;
using System.Collections;
using System.IO;


public class SeedGen : MonoBehaviour
{
    public ArrayList m_seed;
    public int m_size;
    public string textMessage;
    public int m_level = 0;

    public char[] seedmessage;
    public string codeMessage;
    public string newseedMessage;

    public ArrayList textFileSeed;

    public string path = "Assets/LevelData/SeedData.txt";


	// Use this for initialization
	void Awake ()
    {
        SetLevelFactors();

        CreateSeed();
	}

    private void CreateSeed()
    {
        m_seed = new ArrayList();
        textFileSeed = new ArrayList();

        // Each pass adds one value from 0 to 6 and one from 0 to 2, since the upper bound is
        // exclusive. That gives 4 × m_size single-digit values, so 8 when m_size is 2.
        for (int i = 0; i < m_size * 2; i ++)
        {
            m_seed.Add(Random.Range(0, 7));
            m_seed.Add(Random.Range(0, 3));
        }

        textMessage = "Level" + m_level +":";
        for (int i = 0; i < m_seed.Count; i++)
        {
            textMessage = textMessage + m_seed[i];
        }

        // Creates the file if it is missing so AppendText has something to append to. The path is
        // relative to the working directory.
        if (!File.Exists(path))
        {

            File.Create(path).Close();

        }
        


        using (StreamWriter sw = File.AppendText(path))
        {
            sw.WriteLine(textMessage);
        }

        // Keeps the last line with this level's prefix. That is the line just appended, because
        // appends go to the end.
        using (StreamReader sr = new StreamReader (path))
        {
            while (sr.Peek() >= 0)
            {
                string seedRead = sr.ReadLine();

                if (seedRead.Contains("Level"+m_level+":"))
                {
                    seedmessage = seedRead.ToCharArray();
                }
            }
        }

      

        // Skips the prefix so only the seed digits are collected, one char each.
        for (int i = ("Level" + m_level + ":").Length; i < seedmessage.Length; i ++)
        {
            textFileSeed.Add(seedmessage[i]);
        }

        newseedMessage = string.Empty;

        for (int i = 0; i < textFileSeed.Count; i ++)
        {
            newseedMessage += textFileSeed[i]; 
        }
        

    }

    /// <summary>
    /// Advances m_level, then sets the room count. Level 1 gets 2 rooms and levels 2 to 10 get 3.
    /// </summary>
    private void SetLevelFactors()
    {
        
        m_size = 2;
        int difficulty = 3;

        m_level ++;

        if (m_level > 1)
        {
            m_size = 3;

           

            if (m_level > 10)
            {
                

                m_size = 0;

                // Above level 10, the count goes up on iteration 3 and then every second
                // iteration. Level 11 gives 5 rooms and level 13 gives 6.
                for (int i = 0; i < m_level; i++)
                {
                    difficulty--;
                    if (difficulty <= 0)
                    {
                        difficulty = 2;
                        m_size++;
                    }
                }

            }
        }
    }

	// Update is called once per frame
	void Update ()
    {
        
        if (Input.GetKeyUp(KeyCode.Space))
        {
            SetLevelFactors();
            CreateSeed();
        }
	}

    void OnGUI()
    {
        GUI.Label(new Rect(10, 400, 500, 100), "Level: " + m_level);
        GUI.Label(new Rect(100, 400, 500, 100), "Rooms: " + m_size);

        GUI.Label(new Rect(10, 500, 500, 100), textMessage);

        GUI.Label(new Rect(10, 350, 500, 100), newseedMessage);
    }
}
