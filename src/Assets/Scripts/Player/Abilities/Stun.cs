/*
 * Slows every nearby enemy for 5 seconds. The constructor snapshots all Enemy-tagged objects.
 * Activate lowers the speed of each one closer than the level's range and remembers it.
 * Deactivate, called by the base Update when the duration ends, adds the same amount back to each
 * remembered enemy and clears the list.
 */
using System.Collections.Generic;
using UnityEngine;

public class Stun : Ability
{
    private float m_speedDrain;
    private Enemy[] _enemys;
    private List<Enemy> _slowedEnemys;
    private float m_range;

    public Stun(GameObject _player)
    {
        abilityLevel = GameControl.control.GetAbilityLevel("stun");
        SetupAbility(abilityLevel);
        player = _player.GetComponent<PlayerController>();
        // Only enemies that exist at construction are considered later.
        GameObject[] gos = GameObject.FindGameObjectsWithTag(Tags.enemy);
        _enemys = new Enemy[gos.Length];
        _slowedEnemys = new List<Enemy>();
        for (int i = 0; i < gos.Length; i++)
        {
            _enemys[i] = gos[i].GetComponent<Enemy>();
        }
      
    }
    protected override void Level1()
    {
        m_speedDrain = 2;
        duration = 5;
        cooldown = 15;
        m_range = 5;
    }

    protected override void Level2()
    {
        m_speedDrain = 2.5f;
        duration = 5;
        cooldown = 15;
        m_range = 5;

    }
    protected override void Level3()
    {
        m_speedDrain = 3;
        duration = 5;
        cooldown = 15;
        m_range = 5;

    }
    protected override void Level4()
    {
        m_speedDrain = 4;
        duration = 5;
        cooldown = 15;
        m_range = 7.5f;

    }
    protected override void Level5()
    {
        m_speedDrain = 5;
        duration = 5;
        cooldown = 15;
        m_range = 7.5f;

    }
    public override void Activate()
    {
        if (cooldownRemaining <= 0)
        {
            activated = true;
            StartCooldown();
            for(int i = 0; i < _enemys.Length; i++)
            {
                // Example at level 4: range 7.5 and drain 4, so an enemy at distance 6 loses 4
                // speed and one at distance 8 is untouched.
                if(_enemys[i].m_currentDistance < m_range)
                {
                    _enemys[i].ChangeSpeed(-m_speedDrain);
                    _slowedEnemys.Add(_enemys[i]);
                }
            }
        }
    }

    public override void Deactivate()
    {
        for(int i = 0; i < _slowedEnemys.Count; i++)
        {
            _slowedEnemys[i].ChangeSpeed(m_speedDrain); ;
        }
        // Clearing the list ensures the next activation restores only the enemies it slowed
        // itself.
        _slowedEnemys.Clear();
    }
}
