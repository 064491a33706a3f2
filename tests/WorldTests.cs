/*
 * Runs scripted games through Play.Run, most starting with the shared ToScene2 prefix, and checks
 * the boss fight, minion respawns, lava, the bridge, a breakable obstacle and arrival in Scene2.
 * Boss, minion and obstacle health are driven directly with "call … TakeDamage" entries. Player
 * health is reset with set commands between phases, so later checks do not depend on earlier hits.
 */
using System.Linq;
using Xunit;

/// <summary>Jobs 13 to 16: boss, minions, hazards, Scene2.</summary>
public class WorldTests
{
    /// <summary>
    /// This is the shared script prefix that three of the four tests use to reach the second scene
    /// before their own commands.
    /// </summary>
    static readonly string[] ToScene2 = Play.Use(24);

    [Fact]
    public void TheTriggerWakesTheBossWhoShootsTeleportsThenInPhase2MovesTheArenaAndAtZeroFalls()
    {
        // Walking forward crosses the trigger and health is read 400 entries later; it is then
        // reset to 100 before each later phase of boss damage.
        var output = Play.Run(ToScene2.Concat(new[]
        {
            "90 w", "show", "400", "get Player HealthManager.healthAmount", "set Player HealthManager.healthAmount 100",
            "call Boss TakeDamage 1001", "250", "get Boss Transform.position", "call Boss TakeDamage 3000", "300",
            "get NewFloor Transform.position", "get MovingWall(Clone) Transform.position", "set Player HealthManager.healthAmount 100",
            "call Boss TakeDamage 3000", "1", "get Boss Transform.position", "720", "get Boss Transform.position", "get DeathWall Transform.position",
        }).ToArray());
        Assert.Contains("Player crossed the wall. Boss activated!", output);
        Assert.Contains("BossHealthBar: fill 1.00", output);
        Assert.Contains("Close or far-range attack!", output);
        Assert.Equal("80", output.Get("Player HealthManager.healthAmount"));
        // 1001 damage leaving 1999 shows the boss started at 3000.
        Assert.Contains("BossHP: 1999", output);
        // The first position reading must be one of four fixed teleport points.
        Assert.Contains(output.All("Boss Transform.position")[0], new[] { "(977.00, 259.00, 219.00)", "(835.00, 258.00, 219.00)", "(750.00, 279.00, 219.00)", "(644.00, 258.00, 219.00)" });
        Assert.Contains("[sound] boss1Music (looping)", output);
        Assert.Contains("Wall spawned: MovingWall", output);
        // In phase 2 the floor's z must have moved off 219 into the range 219.1 to 399.
        Assert.InRange(output.Vector("NewFloor Transform.position")[2], 219.1f, 399f);
        // The spawned wall must have moved away from x 810.
        Assert.NotEqual(810f, output.Vector("MovingWall(Clone) Transform.position")[0]);
        var boss = output.Vectors("Boss Transform.position");
        // The reading 720 entries after the last hit must be more than 50 units below the reading
        // taken one entry after it.
        Assert.True(boss[2][1] < boss[1][1] - 50);
        Assert.Equal("(810.00, 280.00, 180.00)", output.Get("DeathWall Transform.position"));
        // By their last positions in the output, the background track must start again after the
        // boss music.
        Assert.True(output.LastIndexOf("[sound] background (looping)") > output.LastIndexOf("[sound] boss1Music (looping)"));
    }

    [Fact]
    public void MinionsShootAndComeBackFiveSecondsAfterDeathAtTheirStartWith20Health()
    {
        // The player is placed at z 648, 12 units from the minion's start at z 660, and 180
        // entries run before health is read.
        var output = Play.Run(ToScene2.Concat(new[]
        {
            "60", "get Minion1 Transform.position", "set Player Transform.position 449,3,648", "180", "get Player HealthManager.healthAmount",
            "call Minion1 TakeDamage 20", "1", "get Minion1 GameObject.activeSelf", "299", "get Minion1 GameObject.activeSelf",
            "get Minion1 Transform.position", "get Minion1 BossMinion.health",
        }).ToArray());
        // The first reading must differ from the start point, so the minion has moved.
        Assert.NotEqual("(449.00, 3.00, 660.00)", output.All("Minion1 Transform.position")[0]);
        Assert.True(output.Number("Player HealthManager.healthAmount") < 100);
        // The minion is inactive one entry after taking 20 damage and active again 300 entries
        // after that damage.
        Assert.Equal(new[] { "False", "True" }, output.All("Minion1 GameObject.activeSelf"));
        // The respawned minion is back exactly at its start.
        Assert.Equal("(449.00, 3.00, 660.00)", output.Get("Minion1 Transform.position"));
        Assert.Equal("20", output.Get("Minion1 BossMinion.health"));
        Assert.Contains("[sound] enemyRespawn", output);
    }

    [Fact]
    public void LavaBurnsPerSecondTheDownpourPushesTheBridgeFallsAndIsGoneAndTheObstacleBreaksAtZero()
    {
        // The player stands at x 0, z -20 for 60 entries, is placed at x 10 for two entries, then
        // walks onto the bridge.
        var output = Play.Run("set Player Transform.position 0,1,-20", "60", "get Player HealthManager.healthAmount", "get Lava Renderer.material.mainTextureOffset",
            "set Player Transform.position 10,1,-19.5", "2", "set Player Transform.position 0,1,99", "60 w", "get Bridge Transform.position", "600",
            "get Bridge GameObject.activeSelf", "1200", "get Bridge GameObject.activeSelf", "call Obstacle TakeDamage 60", "1", "get Obstacle GameObject.activeSelf", "call Obstacle TakeDamage 40", "1",
            "get Obstacle GameObject.activeSelf");
        // Sixty ticks of 0.16666667 damage add up to 10, taking health from 100 to about 90.
        Assert.InRange(output.Number("Player HealthManager.healthAmount"), 90f, 90.5f);
        // Over the same 60 entries the lava texture offset scrolls to 0.05 on x.
        Assert.Equal("(0.05, 0.00)", output.Get("Lava Renderer.material.mainTextureOffset"));
        Assert.Contains("Player is being pushed.", output);
        Assert.Contains("Player took 0.16666667 damage.", output);
        // After 60 entries of walking the bridge has dropped below y -1, yet it still exists 600
        // entries later.
        Assert.True(output.Vector("Bridge Transform.position")[1] < -1f);
        Assert.Equal("True", output.Get("Bridge GameObject.activeSelf"));
        // Only after a further 1200 entries is the bridge object gone.
        Assert.Contains("? no object Bridge", output);
        Assert.Equal("True", output.Get("Obstacle GameObject.activeSelf"));
        // 60 damage leaves the obstacle active, and the next 40, 100 in all, removes it.
        Assert.Contains("? no object Obstacle", output);
    }

    [Fact]
    public void TheDoorLoadsScene2WhereTheKeptPlayerLandsWithItsMusicAndKeptObjects()
    {
        // Play.Die and 70 entries reload the first scene before ToScene2, so the kept objects
        // reach Scene2 after a reload.
        var output = Play.Run(Play.Die.Concat(new[] { "70" }).Concat(ToScene2).Concat(new[]
        {
            "get Player Transform.position", "get Player Engine.objects", "130", "get Audio AudioSource.clip", "get Settings FrameRateLimiter.enabled", "get HUD KeepCanvas.enabled",
            "get TigerTag GameObject.activeSelf", "get Boss GameObject.activeSelf",
        }).ToArray());
        // The kept player is moved to the Scene2 landing point.
        Assert.Equal("(449.00, 3.00, 621.00)", output.Get("Player Transform.position"));
        Assert.Contains("[sound] background2GreenGrass (looping)", output);
        // After 130 entries the audio clip has switched to the Scene2 track.
        Assert.Equal("background2GreenGrass", output.Get("Audio AudioSource.clip"));
        Assert.Equal("True", output.Get("Settings FrameRateLimiter.enabled"));
        Assert.Equal("True", output.Get("HUD KeepCanvas.enabled"));
        // A first-scene tag is absent in Scene2, while the boss is present and active.
        Assert.Contains("? no object TigerTag", output);
        Assert.Equal("True", output.Get("Boss GameObject.activeSelf"));
        // As in the first scene, each kept singleton must appear exactly once.
        var objects = output.Get("Player Engine.objects").Split(", ");
        foreach (var kept in new[] { "Audio", "Settings", "Player", "HUD" })
            Assert.Single(objects, kept);
    }
}
