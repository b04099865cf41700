/*
 * Debug view that shows, for the level in its public field, the room count, pickup and enemy
 * spacing and the totals derived from them; pressing Space raises the level and each GUI pass
 * recomputes everything from scratch.
 */
using UnityEngine;

public class DifficultyCalculator : MonoBehaviour {

    public int level;

    public float totalenemys;
    public int totalpickups;
    public float enemyroomspaceing;
    public int pickuproomspaceing;
    public int numberofrooms;

    /// <summary>
    /// Spacing counts down from 5 once per level; on reaching 0 it resets to 4 and a room is added,
    /// so it cycles 4, 3, 2, 1. Level 5 gives spacing 4, enemy spacing 3 and one extra room.
    /// </summary>
    void SetLevelFactors()
    {
        pickuproomspaceing = 5;

        for (int i = 0; i < level; i++)
        {
            pickuproomspaceing -= 1;

            if (pickuproomspaceing <= 0)
            {
                pickuproomspaceing = 5 - 1;
                numberofrooms++;
            }

            switch (pickuproomspaceing)
            {
                case 1:
                    enemyroomspaceing = 1.5f;
                    break;

                case 2:
                    enemyroomspaceing = 2;
                    break;

                case 3:
                    enemyroomspaceing = 2;
                    break;

                case 4:
                    enemyroomspaceing = 3;
                    break;
            }
        }
    }

    void OnGUI()
    {
        // Reset on each call so rooms do not accumulate across GUI events.
        numberofrooms = 2;

        SetLevelFactors();
        // Integer division: 3 rooms at spacing 4 gives 0 pickups.
        totalpickups = numberofrooms / pickuproomspaceing;
        totalenemys = numberofrooms / enemyroomspaceing;

        GUI.Label(new Rect(10, 10, 120, 100), "Number of rooms: " + numberofrooms.ToString());
        GUI.Label(new Rect(10, 110, 120, 100), "Pickup spaceing: " + pickuproomspaceing.ToString());
        GUI.Label(new Rect(210, 110, 120, 100), "Total Pickups: " + totalpickups.ToString());

        GUI.Label(new Rect(10, 220, 120, 100), "Enemy spaceing: " + enemyroomspaceing.ToString());
        GUI.Label(new Rect(210, 220, 120, 100), "Total Enemys: " + totalenemys.ToString());
    }

    void Update()
    {
        if(Input.GetKeyUp(KeyCode.Space))
        {
            level++;
        }
    }
}
