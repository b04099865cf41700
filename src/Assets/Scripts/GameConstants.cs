/*
 * Holds shared string constants. ResourcePaths lists prefab paths for Resources.Load, grouped by
 * maze, enemies, enemy spawnables, projectiles, abilities, particles, upgrade tokens and pickups.
 * Tags lists GameObject tag names. The ability classes pass some of these same path strings as
 * literals, so a renamed asset must be changed in both places.
 */
using UnityEngine;

/// <summary>
/// Paths are relative to a Resources folder and have no file extension. Because they are const,
/// their values are built into every caller at compile time.
/// </summary>
public class ResourcePaths
{
    //Maze
    public const string m_wallSegment = "Maze/WallSegment";
    public const string m_gridSegment = "Maze/GridSegment";
    public const string m_startTeliport = "Maze/StartTeliport";
    public const string m_endTeliport = "Maze/EndTeliport";

    //Enemy
    public const string m_sentryRobot = "Enemys/Enemy Robot";
    public const string m_teliportStorm = "Enemys/Teliport Storm";
    public const string m_absorbOrb = "Enemys/Absorb Orb";
    public const string m_robotScorpion = "Enemys/Robot Scorpion";
    public const string m_turretMaster = "Enemys/Turret Master";
    public const string m_jumper = "Enemys/Jumper";
    public const string m_replicator = "Enemys/Replicator";
    public const string m_gravityBot = "Enemys/Gravity Bot";
    public const string m_invisiBot = "Enemys/InvisiBot";
    public const string m_commandBot = "Enemys/Command Bot";


    //Enemy spawnables
    public const string m_enemyTurret = "Enemys/Spawnables/Enemy Turret";
    public const string m_gravityBomb = "Enemys/Spawnables/Gravity Bomb";
    public const string m_replicatorDrone = "Enemys/Spawnables/Replicator Drone";
    public const string m_forceWall = "Enemys/Spawnables/Force Wall";

    //Projectiles
    public const string m_scorpionBullet = "Enemys/Projectiles/Scorpion Bullet";
    public const string m_commandBullet = "Enemys/Projectiles/CommandBot Bullet";


    //Abilitys
    public const string m_playerFlares = "Player/Player Flare";
    public const string m_decoy = "Player/Decoy";
    public const string m_guide = "PLayer/Guide Orb";

    //Particals
    public const string m_blinkEnd = "Particals/Blink End";
    public const string m_blinkStart = "Particals/Blink Start";
    public const string m_blinkTarget = "Particals/Blink Target";
    public const string m_stormEnd = "Particals/Storm End";
    public const string m_ghost = "Ghost";

    //XP Tokens
    public const string m_expFlares = "Collectables/Flares Upgrade Token";
    public const string m_expBoost = "Collectables/Boost Upgrade Token";
    public const string m_expBlink = "Collectables/Blink Upgrade Token";
    public const string m_expDecoy = "Collectables/Decoy Upgrade Token";
    public const string m_expStun = "Collectables/Stun Upgrade Token";
    public const string m_expSheild = "Collectables/Sheild Upgrade Token";

    //Pickups
    public const string m_lightOrb = "Light Orb";
    public const string m_pickup = "GlowStone";

}

/// <summary>
/// Only constants are declared here. Stun finds enemies with Tags.enemy, and GuideOrb searches for
/// the same "Player" text as a literal.
/// </summary>
public class Tags : MonoBehaviour
{
    public const string player = "Player";
    public const string gameController = "GameController";
    public const string enemy = "Enemy";
    public const string wayPoints = "WayPoint";
}
