using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// One test a job of the game, played from the example as a player would.
public class JobTests : GameTest
{
    [Fact]
    public void LevelSelectLoadsAnUnlockedLevelAfterTheLoadingScreen()
    {
        Run("click Play", "click Classic");
        // Nothing has been reached yet, so only level 1 is open.
        Assert.Contains("Level 2 is not interactable", Run("click Level 2"));
        Assert.Contains("Level 1: Level 1 / --.--", host.Show());
        Run("click Level 1");
        Assert.Equal("Loading", Menu);
        // Same 45 frames that Play waits for the loading screen.
        Run("frames 45");
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void ClassicLevelIsBuiltWholeFromItsSeed()
    {
        Play(13);
        Assert.Equal(13, SceneManager.GetActiveScene().buildIndex);
        Assert.True(All<Generator>().Single().m_roomsLeft <= 0);
        Node[] nodes = All<Node>();
        // A breadth-first walk over the North, East, South and West links from one tile; the maze
        // is connected only if it reaches every tile.
        var linked = new HashSet<Node> { nodes[0] };
        var queue = new Queue<Node>(linked);
        // The array is filled left to right, so the three Peek calls read the same node that
        // Dequeue then removes; Dequeue must stay last.
        while (queue.Count > 0)
            foreach (Node next in new[] { queue.Peek().North, queue.Peek().East, queue.Peek().South, queue.Dequeue().West })
                if (next != null && linked.Add(next)) queue.Enqueue(next);
        Assert.Equal(nodes.Length, linked.Count);
        Assert.NotNull(GameObject.Find("StartTeliport(Clone)"));
        Assert.Single(All<LevelComplete>());
        Assert.Contains(All<Enemy>(), e => e.name == "Enemy Robot(Clone)");
        Assert.Contains(All<Enemy>(), e => e.name == "Teliport Storm(Clone)");
    }

    [Fact]
    public void PlayerWalksByMouseAndKeysIsStoppedByWallsAndFollowedByTheCamera()
    {
        Play(1);
        Run("click Start", "mouse 3 -2 30");
        Assert.InRange(Player.transform.position.x, 4.5f, 5.5f);
        // Keys move the player only after keyboard controls are turned on from the pause menu.
        Run("click Pause", "click Keyboard", "click Resume", "hold A 150");
        Assert.InRange(Player.transform.position.x, 0.79f, 0.81f);
        Assert.Equal(Player.transform.position.x, Camera.main.transform.position.x);

        // A click near a sentry lands on the floor it points at, not on the sentry's sight sphere.
        host = new Host();
        Play(3);
        Run("click Start");
        // Two to three tiles from the sentry and in its sight, so a one-tile click lands near its
        // sight sphere.
        MovePlayer(TileInSight(All<Enemy>().Single().transform.position, 2, 3));
        Vector3 target = TileInSight(Player.transform.position, 0.9f, 1.1f);
        Run($"mouse {target.x} {target.z} 30");
        Assert.Equal(target.x, Player.transform.position.x, 2);
        Assert.Equal(target.z, Player.transform.position.z, 2);
    }

    [Fact]
    public void GlowstonesOpenTheExitAndEnteringItWins()
    {
        // Reached is 2, so winning level 2 must raise it to 3.
        Play(2, reached: 2);
        Run("click Start");
        Vector3 exit = All<LevelComplete>().Single().transform.position;
        GlowStone[] stones = All<GlowStone>();
        Assert.Equal(3, stones.Length);
        // With no glowstones picked up, stepping on the exit leaves the game in the HUD.
        MovePlayer(exit, 2);
        Assert.Equal("HUD", Menu);
        // Only two of the three stones are needed, as the "2/2" count shows.
        foreach (GlowStone stone in stones.Take(2)) MovePlayer(stone.transform.position, 2);
        Assert.Contains("Pickups: Pickups: 2/2", host.Show());
        MovePlayer(exit, 2);
        Assert.Equal("Victory Menu", Menu);
        Assert.Equal(3, GameControl.control.levelReached);
        Assert.True(GameControl.control.GetCompleationTime(2) > 0);
        // A new host reads the save file; 3 again means the win was written out.
        host = new Host();
        Run("frames 1");
        Assert.Equal(3, GameControl.control.levelReached);
    }

    [Fact]
    public void EnemyPatrolsSeesThePlayerChasesAndCapturesHim()
    {
        Play(3);
        Run("click Start");
        Enemy enemy = All<Enemy>().First();
        Vector3 spawn = enemy.transform.position;
        Run("frames 100");
        Assert.NotEqual(spawn, enemy.transform.position);
        Transform eye = enemy.transform;
        // The tile is raised to eye height, so only the horizontal angle from the enemy's facing
        // counts.
        float Angle(Vector3 p) { return Vector3.Angle(new Vector3(p.x, eye.position.y, p.z) - eye.position, eye.forward); }
        // Behind the enemy (over 120 degrees) the player is not seen, even in range.
        MovePlayer(TileInSight(eye.position, 2, 3, p => Angle(p) > 120), 2);
        Assert.False(EnemyControler.enemyControl.PlayerSighted());
        MovePlayer(TileInSight(eye.position, 2, 3, p => Angle(p) < 30), 2);
        Assert.True(EnemyControler.enemyControl.PlayerSighted());
        Assert.Equal("detected", AudioMixerSnapshot.current.name);
        Assert.Contains(All<Alarm>(), a => a.GetComponent<MeshRenderer>().material.name == "Alarm");
        Run("frames 200");
        Assert.Equal("Defeat Menu", Menu);
        Assert.Contains("DefeatReason: You have been captured", host.Show());
    }

    [Fact]
    public void GhostLevelIsLostWhenTheGhostReachesTheExit()
    {
        Play(5);
        Run("click Start", "frames 1500");
        Assert.Single(All<Ghost>());
        Assert.Contains("DefeatReason: The ghost reached the teliport.", host.Show());
    }

    [Fact]
    public void DarkLevelHasItsLightsDownAndALightOrbThatFollows()
    {
        Play(7);
        Run("click Start");
        Assert.Null(GameObject.FindGameObjectWithTag("MainLight"));
        Assert.Equal(0.2f, RenderSettings.ambientIntensity);
        LightOrb orb = All<LightOrb>().Single();
        MovePlayer(orb.transform.position, 5);
        Vector3 away = TileInSight(orb.transform.position, 3, 4);
        MovePlayer(away, 40);
        Assert.True(Vector3.Distance(orb.transform.position, Player.transform.position) < 2.5f);
    }

    [Fact]
    public void ExplosionLevelBurnsFromTheStartTile()
    {
        Play(10);
        // 200 paused frames must not advance the burn: after 50 + 2 running frames the game is
        // still on, and 103 more (155 in all) end it.
        Run("click Start", "frames 50", "click Pause", "frames 200", "click Resume", "frames 2");
        Assert.Equal("HUD", Menu);
        Run("frames 103");
        Assert.Equal("Defeat Menu", Menu);
        Assert.Contains("DefeatReason: You were caught in the explosion", host.Show());

        host = new Host();
        Run("frames 1");
        // Set after one frame, once GameControl.control exists.
        GameControl.control.endlessLevelReached = 10;
        Run("click Play", "click Endless", "click Start");
        Physics.Raycast(Player.transform.position, Vector3.down, out RaycastHit floor);
        Assert.True(floor.collider.GetComponent<Fire>().m_isActive);
    }

    [Fact]
    public void AbilityChosenBeforeTheLevelIsUsedAndTokensLevelItUp()
    {
        // Reached 16 opens Boost but not Blink.
        Play(11, reached: 16);
        Assert.Contains("Blink is not interactable", Run("click Blink"));
        Run("click Boost", "click Start", "press Q");
        Assert.Contains("Cooldown: Cooldown: 15", host.Show());
        Assert.IsType<Boost>(PlayerController.player.GetAbility());
        float x = Player.transform.position.x;
        Run("click Pause", "click Keyboard", "click Resume", "hold D 10");
        // Ten frames of Boost carry the player over 0.8 units.
        Assert.True(Player.transform.position.x - x > 0.8f);
        UpgradeToken token = All<UpgradeToken>().Single();
        MovePlayer(token.transform.position, 2);
        // One token is worth 5 experience and is removed once taken.
        Assert.Equal(5, GameControl.control.GetAbilityCurrentExp(token.m_type));
        Assert.Empty(All<UpgradeToken>());

        // Blink waits, paused, for a click on a tile; a click that points at nothing is no target.
        host = new Host();
        Play(3, reached: 60);
        // A click at 100, 100 hits no tile, so Blink keeps waiting and the game stays paused.
        Run("click Blink", "click Start", "mouse 7 -3 1", "press Q", "mouse 100 100 1");
        Assert.True(GameControl.control.paused);
        Run("mouse 9 -5 1");
        Assert.False(GameControl.control.paused);
        // Blink puts the player on the clicked tile at height 0.7.
        Assert.Equal(new Vector3(9, 0.7f, -5), Player.transform.position);
    }

    [Fact]
    public void PauseResumeRetryNextAndBackToTheMainMenu()
    {
        Play(1);
        Run("click Start", "click Pause");
        Assert.True(GameControl.control.paused);
        Run("click Resume");
        Assert.False(GameControl.control.paused);
        // Restart goes through the loading screen and back to the Start Menu.
        Run("click Pause", "click Restart", "frames 45");
        Assert.Equal("Start Menu", Menu);
        Run("click Start");
        MovePlayer(All<LevelComplete>().Single().transform.position, 2);
        Run("click Next", "frames 45");
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        Run("click Start", "click Pause", "click Main Menu");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void EndlessModeCountsUpOnAWinAndBackToOneOnADefeat()
    {
        Run("click Play", "click Endless", "click Start");
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        MovePlayer(All<LevelComplete>().Single().transform.position, 2);
        // A win raises the endless level from 1 to 2.
        Assert.Equal(2, GameControl.control.endlessLevelReached);
        Run("click Next", "click Start");
        Assert.Contains("Level: Level: 2", host.Show());
        // Starting from 3 shows that a defeat goes back to 1, not one step down.
        GameControl.control.endlessLevelReached = 3;
        Run("click Pause", "click Main Menu", "click Play", "click Endless", "click Start");
        MovePlayer(All<Enemy>().First().transform.position, 2);
        Assert.Equal("Defeat Menu", Menu);
        Assert.Equal(1, GameControl.control.endlessLevelReached);
    }

    [Fact]
    public void OptionsSetControlsMusicAndALanguageThatIsKept()
    {
        Run("click Options", "click Keyboard", "click Music", "select Language Dropdown Deutsch");
        Assert.True(GameControl.control.keyboardControls);
        Assert.True(MusicHandler.musicHandler.IsMuted());
        Assert.Contains("Back: Zurück", host.Show());
        host = new Host();
        // The new host shows German at once, so the language choice was saved.
        Assert.Contains("Play: Spielen", Run("show"));
    }

    [Fact]
    public void SaveFileKeepsProgressUntilItIsCleared()
    {
        Run("click Options", "type Level Reached 7", "click Set Level Reached");
        host = new Host();
        Run("click Play", "click Classic");
        // Reached 7 opens level 7 and keeps level 8 shut.
        Assert.True(GameObject.Find("Level 7").GetComponent<Button>().interactable);
        Assert.False(GameObject.Find("Level 8").GetComponent<Button>().interactable);
        Run("click Back", "click Back", "click Options", "click Clear Progress", "click Play", "click Classic");
        Assert.False(GameObject.Find("Level 2").GetComponent<Button>().interactable);
        host = new Host();
        // One frame lets the new host load the save that Clear Progress left.
        Run("frames 1");
        Assert.Equal(1, GameControl.control.levelReached);
    }

    [Fact]
    public void HowToPlayLocksWhatIsAboveTheLevelReached()
    {
        Run("click Options", "type Level Reached 3", "click Set Level Reached", "click How To Play");
        string screen = host.Show();
        Assert.Contains("Sentry Name: Sentry", screen);
        Assert.Contains("Ghost Name: Locked", screen);
        // Glowstones are not on the first page; they appear under Pickups.
        Assert.DoesNotContain("Glowstone Name", screen);
        Assert.Contains("Glowstone Name: Glowstone", Run("click Pickups", "show"));
    }

    [Fact]
    public void ExitButtonAndEscapeInALevelQuit()
    {
        Assert.Contains("Application quit", Run("click Exit"));
        host = new Host();
        Play(1);
        Assert.Contains("Application quit", Run("press Escape"));
    }

    [Fact]
    public void ToolsStepThroughRoomsWriteSeedsAndFigureLevels()
    {
        Run("scene Room Setup");
        string log = "";
        for (int step = 0; step < 36; step++)
        {
            // 36 presses yield only 33 distinct room-type lines, so some lines repeat.
            log += Run("press RightArrow", "frames 1");
            Assert.NotEmpty(All<Node>());
        }
        Assert.Equal(33, log.Split('\n').Where(l => l.StartsWith("log: Room type:")).Distinct().Count());

        string folder = Path.Combine(saveFolder, "Assets", "LevelData");
        Directory.CreateDirectory(folder);
        string workingDirectory = Directory.GetCurrentDirectory();
        // The Seed Generator writes under Assets/LevelData relative to the working directory; it
        // is moved into the test folder and always moved back.
        Directory.SetCurrentDirectory(saveFolder);
        string screen;
        try { screen = Run(new[] { "scene Seed Generator" }.Concat(Enumerable.Repeat("press Space", 9)).Append("show").ToArray()); }
        finally { Directory.SetCurrentDirectory(workingDirectory); }
        string[] seeds = File.ReadAllLines(Path.Combine(folder, "SeedData.txt"));
        Assert.Equal(new[] { "Level1:", "Level2:" }, seeds.Take(2).Select(s => s.Substring(0, 7)));
        // 19 characters: "Level2:" is 7, followed by 12 more.
        Assert.Equal(7 + 4 * 3, seeds[1].Length);
        Assert.StartsWith("Level10:", seeds[9]);
        // The seed after "Level10:" (8 characters) is what the screen shows.
        Assert.Contains("gui: " + seeds[9].Substring(8) + "\n", screen);

        Assert.Contains("gui: Number of rooms: 2", Run("scene Difficulty Calculator", "show"));
        Assert.Contains("gui: Enemy spaceing: 2", Run("press Space", "show"));
    }
}
