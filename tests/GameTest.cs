using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in and the game's singletons are static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays through the example's host, with its own save folder and a fixed random seed.
public abstract class GameTest : IDisposable
{
    /// <summary>
    /// A fresh folder per test, so one test's save file never reaches another.
    /// </summary>
    protected readonly string saveFolder = Path.Combine(Path.GetTempPath(), "stealthmaze-test-" + Guid.NewGuid().ToString("N"));
    protected Host host;

    protected GameTest()
    {
        // Both are set before the host is made, so the new host starts with this folder and seed.
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", saveFolder);
        Environment.SetEnvironmentVariable("UNITY_RANDOM_SEED", "1");
        host = new Host();
    }

    public void Dispose()
    {
        // The folder is there only if something was saved, and it may hold files, hence the
        // recursive delete.
        if (Directory.Exists(saveFolder)) Directory.Delete(saveFolder, true);
    }

    protected string Run(params string[] commands)
    {
        // Each command's output, joined in the order the commands ran.
        return string.Concat(commands.Select(host.Run));
    }

    // Sets the level reached in the options, then chooses the level and waits out the loading screen.
    protected string Play(int level, int reached = 25)
    {
        return Run("click Options", "type Level Reached " + reached, "click Set Level Reached", "click Play", "click Classic", "click Level " + level, "frames 45");
    }

    protected static GameObject Player { get { return GameObject.FindGameObjectWithTag("Player"); } }
    protected static string Menu { get { return MenuHandler.menuHandler.CurrentMenu.name; } }
    protected static T[] All<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectsOfType<T>(); }

    // Puts the player on a spot, as if he had walked there, and runs the frames.
    protected void MovePlayer(Vector3 pos, int frames = 1)
    {
        // Height 0.7 is the same one TileInSight looks from, so sight checks and placed positions
        // agree.
        Player.transform.position = new Vector3(pos.x, 0.7f, pos.z);
        Run("frames " + frames);
    }

    // A floor tile in sight of the point (no wall between), at a distance in the range, and where asked.
    protected static Vector3 TileInSight(Vector3 from, float min, float max, Func<Vector3, bool> where = null)
    {
        from.y = 0.7f;
        // First throws if no tile meets the conditions, which fails the test.
        return All<Node>().Select(n => n.transform.position).First(p =>
        {
            var at = new Vector3(p.x, 0.7f, p.z);
            float d = Vector3.Distance(from, at);
            // Layers 2 and 8 are left out of the mask, so only hits on the other layers count as a
            // wall in the way.
            return d >= min && d <= max && !Physics.Linecast(from, at, ~((1 << 2) | (1 << 8))) && (where == null || where(p));
        });
    }
}
