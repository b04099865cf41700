/*
 * Xunit tests that drive the game through GameTest helpers. Run sends scripted input such as
 * clicks, typing, key presses, frame counts and scene loads; Play opens a level, MovePlayer walks
 * the player, and All finds live components. Results are read from the static singletons
 * GameControl.control, EnemyControler.enemyControl and PlayerController.player. Assigning a new
 * Host followed by a frame stands for a restarted game, so whatever survives it came from the save
 * file.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

// The rules that the jobs rest on.
public class RuleTests : GameTest
{
    /// <summary>
    /// Reads the player's private speedModifier field through reflection; the cast to float needs
    /// the field to hold a float.
    /// </summary>
    static float SpeedModifier()
    {
        return (float)typeof(PlayerController).GetField("speedModifier", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(PlayerController.player);
    }

    [Fact]
    public void SaveFileRoundTripsAndItsBinderRefusesAForeignType()
    {
        Run("frames 1");
        // Values are set after one frame and saved, then a fresh host has to bring them back.
        GameControl.control.levelReached = 9;
        GameControl.control.AddAbilityExp("boost", 3);
        GameControl.control.Save();
        host = new Host();
        Run("frames 1");
        Assert.Equal(9, GameControl.control.levelReached);
        Assert.Equal(3, GameControl.control.GetAbilityCurrentExp("boost"));

        // Overwrites the save with an ArrayList holding 1, which Load must reject with a
        // SerializationException.
        using (FileStream file = File.Create(Path.Combine(saveFolder, "playerdata.dat")))
            new BinaryFormatter().Serialize(file, new ArrayList { 1 });
        Assert.Throws<SerializationException>(() => GameControl.control.Load());

        // A save file that can't be read leaves a new game that saves over it.
        host = new Host();
        Run("click Options", "type Level Reached 4", "click Set Level Reached");
        // A third host reading 4 shows that the Options change was written over the unreadable
        // file.
        host = new Host();
        Run("frames 1");
        Assert.Equal(4, GameControl.control.levelReached);
    }

    [Fact]
    public void AbilityExperienceLevelsUpAndKeepsWhatIsLeft()
    {
        Run("frames 1");
        GameControl control = GameControl.control;
        // 12 experience at level 1 gives level 2 with 2 left over, so the first level took 10 and
        // the next needs 20.
        control.AddAbilityExp("stun", 12);
        Assert.Equal(2, control.GetAbilityLevel("stun"));
        Assert.Equal(2, control.GetAbilityCurrentExp("stun"));
        Assert.Equal(20, control.GetAbilityExpNeeded("stun"));
        // Experience given under a null name must leave flares at level 1.
        control.AddAbilityExp(null, 50);
        Assert.Equal(1, control.GetAbilityLevel("flares"));
    }

    [Fact]
    public void RoomsAndGlowstonesFollowTheLevel()
    {
        // Each tuple holds a level, its count of rooms that have tiles, its glowstone count and
        // pickupsRequired; scene 0 is loaded before the next level.
        foreach (var (level, rooms, stones, required) in new[] { (1, 2, 0, 0), (2, 3, 3, 2), (6, 4, 8, 6), (10, 5, 20, 10), (11, 6, 18, 12) })
        {
            Play(level);
            Assert.Equal(rooms, All<RoomInfo>().Count(r => r.m_tiles.Count > 0));
            Assert.Equal(stones, All<GlowStone>().Length);
            Assert.Equal(required, GameControl.control.pickupsRequired);
            Run("scene 0");
        }
    }

    [Fact]
    public void SpecialEnemiesStartWithTheNewEnemyOfTheLevel()
    {
        Play(1);
        EnemyControler enemies = EnemyControler.enemyControl;
        GameControl.control.levelSelected = 23;
        // At level 23 the first pick is the level's new enemy, and the next pick may be it or
        // Teliport Storm.
        enemies.SetEnemyAmounts(2, 2);
        Assert.Equal("Enemys/Absorb Orb", enemies.SelectEnemyType());
        Assert.Contains(enemies.SelectEnemyType(), new[] { "Enemys/Teliport Storm", "Enemys/Absorb Orb" });
        GameControl.control.levelSelected = 12;
        enemies.SetEnemyAmounts(1, 0);
        Assert.Equal("Enemys/Enemy Robot", enemies.SelectEnemyType());
        Run("scene 2");
        GameControl.control.levelSelected = 93;
        // The singleton is read again because scene 2 was loaded since it was cached.
        EnemyControler.enemyControl.SetEnemyAmounts(1, 1);
        Assert.Equal("Enemys/Command Bot", EnemyControler.enemyControl.SelectEnemyType());
    }

    [Fact]
    public void PathGoesRoundAWall()
    {
        Play(1);
        // Single throws unless exactly one Node sits at (x, 0, z).
        Node Tile(int x, int z) { return All<Node>().Single(n => n.transform.position == new Vector3(x, 0, z)); }
        var finder = new Pathfinder();
        finder.SetDestenation(Tile(7, -3).gameObject, Tile(7, -11).gameObject);
        finder.PathFind();
        List<Node> path = finder.TraceBackPath();
        Assert.Equal(Tile(7, -3), path.First());
        Assert.Equal(Tile(7, -11), path.Last());
        // Every step covers one unit, so the path moves tile to tile with no diagonals or jumps.
        for (int i = 1; i < path.Count; i++)
            Assert.Equal(1, Vector3.Distance(path[i - 1].transform.position, path[i].transform.position), 3);
        // The straight run from z = -3 to z = -11 is 9 tiles, so at least 13 means a detour.
        Assert.True(path.Count >= 13);

        // Steered by the first path's costs, a cheaper way to a tile replaces its cost.
        finder.foundTarget = false;
        finder.SetDestenation(Tile(7, -4).gameObject, Tile(10, 3).gameObject);
        finder.PathFind();
        Assert.All(All<Node>().Where(n => n.parentNode != null), n => Assert.Equal(n.parentNode.m_gValue + finder.MovementCost, n.m_gValue));
    }

    [Fact]
    public void FireSpreadsToTheNeighboursOfABurntTile()
    {
        Play(10);
        Run("click Start");
        // Level 10 starts with exactly one active fire.
        Fire start = All<Fire>().Single(f => f.m_isActive);
        MovePlayer(TileInSight(start.transform.position, 6, 9), 152);
        Assert.True(start.GetNode().destroyed);
        Node node = start.GetNode();
        // Missing neighbours on the edge are dropped before their Fire components are read.
        Fire[] neighbours = new[] { node.North, node.East, node.South, node.West }.Where(n => n != null).Select(n => n.GetComponent<Fire>()).ToArray();
        Assert.All(neighbours, f => Assert.True(f.m_isActive));
        Run("frames 22");
        Assert.All(neighbours, f => Assert.True(f.GetNode().destroyed));
    }

    [Fact]
    public void ShieldStopsACaptureUntilItRunsOut()
    {
        Play(3, reached: 60);
        Run("click Sheild", "click Start", "press Q");
        // Touching an enemy with the shield up keeps the HUD, and after 400 frames the Defeat Menu
        // shows.
        MovePlayer(All<Enemy>().First().transform.position, 10);
        Assert.Equal("HUD", Menu);
        Run("frames 400");
        Assert.Equal("Defeat Menu", Menu);
    }

    [Fact]
    public void AbsorbOrbDrainsSpeedInItsRange()
    {
        Play(23);
        Run("click Start");
        AbsorbOrb orb = All<AbsorbOrb>().First();
        MovePlayer(TileInSight(orb.transform.position, 1.5f, 2.5f));
        // Within 1.5 to 2.5 units of the orb the modifier equals the negated drain; between 6 and
        // 9 units it returns to 0.
        Assert.Equal(-orb.m_speedDrain, SpeedModifier());
        MovePlayer(TileInSight(orb.transform.position, 6, 9));
        Assert.Equal(0, SpeedModifier());
    }

    [Fact]
    public void StunSlowsTheEnemiesInRangeForItsDuration()
    {
        Play(3, reached: 60);
        Run("click Stun", "click Start");
        Enemy enemy = All<Enemy>().First();
        MovePlayer(TileInSight(enemy.transform.position, 1.5f, 3));
        Run("press Q");
        // The stunned enemy moves at 0.5, and 260 frames later it is back to 2.5.
        Assert.Equal(0.5f, enemy.m_moveSpeed, 3);
        Run("frames 260");
        Assert.Equal(2.5f, enemy.m_moveSpeed, 3);
    }

    [Fact]
    public void HarmlessMistakesAreCaught()
    {
        Run("click Options", "type Level Reached 0", "click Set Level Reached");
        // Asking for level reached 0 leaves 1.
        Assert.Equal(1, GameControl.control.levelReached);
        Play(1);
        // Pressing Q with no ability chosen must print no exception and leave GetAbility null.
        Assert.DoesNotContain("Exception", Run("click Start", "press Q", "frames 5"));
        Assert.Null(PlayerController.player.GetAbility());
    }
}
