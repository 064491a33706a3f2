/*
 * Each test drives the game through Play.Run and checks the edge cases behind the larger
 * scenarios: boss invincibility and phases, healing and boost limits, the pause's effect on the
 * rat refill, interaction range and the enemy's line of sight. Then appends more commands to a
 * list built from Play.Use, so setup and checks read as one sequence. Health is set back to 100
 * between boss waits, so that fights lasting hundreds of steps don't kill the player and reload
 * the scene mid-test.
 */
using System.Linq;
using Xunit;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests
{
    /// <summary>
    /// Appends more to first in order; neither array is changed.
    /// </summary>
    static string[] Then(string[] first, params string[] more) => first.Concat(more).ToArray();

    [Fact]
    public void TheBossIgnoresHitsWhileInvincibleTeleportsOncePerThresholdAndClampsIntoPhase2()
    {
        // Traced: before makeActive a hit of 500 leaves 3000; 1001 takes it to 1999 and starts a
        // teleport, so the 500 right after does nothing; 1000 and 699 bring 1999 to 300; 100
        // during the next teleport does nothing; 5000 ends at 0, not below.
        var output = Play.Run(Then(Play.Use(24), "call Boss TakeDamage 500", "get Boss Boss1AI.health", "call Boss makeActive",
            "call Boss TakeDamage 1001", "1", "call Boss TakeDamage 500", "get Boss Boss1AI.health", "250", "call Boss TakeDamage 1000", "250",
            "call Boss TakeDamage 699", "get Boss Boss1AI.health", "1", "call Boss TakeDamage 100", "get Boss Boss1AI.health",
            "set Player HealthManager.healthAmount 100", "250", "call Boss TakeDamage 5000", "1", "show", "get Boss Boss1AI.health"));
        Assert.Equal(new[] { "3000", "1999", "300", "300", "0" }, output.All("Boss Boss1AI.health"));
        // One teleport each for the hits of 1001, 1000 and 699.
        Assert.Equal(3, output.Count("Teleportation complete"));
        Assert.Contains("BossHealthBar2: fill 1.00", output);
        // The last screen dump must not show the phase 1 bar any more, only BossHealthBar2.
        Assert.DoesNotContain("BossHealthBar: fill", output.Split("[screen]").Last());
    }

    [Fact]
    public void InPhase2TheSecondAndThirdThresholdsMoveTheLowerWalls()
    {
        // The hit of 3000 ends phase 1, and 1000, 500 and 500 follow in phase 2, each after a wait
        // of 250.
        var output = Play.Run(Then(Play.Use(24), "call Boss makeActive", "call Boss TakeDamage 3000", "250", "set Player HealthManager.healthAmount 100",
            "call Boss TakeDamage 1000", "250", "set Player HealthManager.healthAmount 100", "call Boss TakeDamage 500", "250",
            "set Player HealthManager.healthAmount 100", "call Boss TakeDamage 500", "400", "get LowerWall1 Transform.position",
            "get LowerWall2 Transform.position", "get Boss Boss1AI.health2"));
        // The three phase 2 hits total 2000, and health2 ends at 1000.
        Assert.Equal("1000", output.Get("Boss Boss1AI.health2"));
        Assert.Equal("(700.00, 235.00, 260.00)", output.Get("LowerWall1 Transform.position"));
        // LowerWall2 is still moving when read, so its y must lie strictly between 235 and 250.
        Assert.InRange(output.Vector("LowerWall2 Transform.position")[1], 235.1f, 249.9f);
    }

    [Fact]
    public void TheBossTestFlagForcesPhase2OnceAndAtMidRangePhase1FiresTheNormalShot()
    {
        // The test flag is set false, and after one step phase2 is on and the flag reads True
        // again.
        var forced = Play.Run(Then(Play.Use(24), "set Boss Boss1AI.test false", "1", "get Boss Boss1AI.phase2", "get Boss Boss1AI.test"));
        Assert.Equal("True", forced.Get("Boss Boss1AI.phase2"));
        Assert.Equal("True", forced.Get("Boss Boss1AI.test"));
        // This spot puts the player at mid range from the boss, where the normal shot is chosen
        // over the close or far one.
        var near = Play.Run(Then(Play.Use(24), "set Player Transform.position 810,246.5,400", "call Boss makeActive", "150", "get Player HealthManager.healthAmount"));
        Assert.Contains("Normal attack!", near);
        Assert.DoesNotContain("Close or far-range attack!", near);
        // One normal shot costs 10: 100 becomes 90.
        Assert.Equal("90", near.Get("Player HealthManager.healthAmount"));
    }

    [Fact]
    public void HealingNeedsThePigTagAndAPotionAndClampsAt100WhileSmallHitsAreSilent()
    {
        // The first q comes before the pig tag, so after one enter hit of 20 health stays at 80.
        var output = Play.Run(Then(new[] { "1 enter", "1", "1 q", "1", "get Player HealthManager.healthAmount" }.Concat(Play.Use(9)).ToArray(),
            "set Player HealthManager.healthAmount 90", "1 q", "1", "get Player HealthManager.healthAmount", "get Player HealthManager.currentPotionAmount",
            "set Player HealthManager.currentPotionAmount 0", "set Player HealthManager.healthAmount 50", "1 q", "1", "get Player HealthManager.healthAmount",
            "call Player TakeDamage 5", "get Player HealthManager.healthAmount"));
        // Traced: 80 with no pig tag; 90 healed by 20 clamps to 100; with 0 potions 50 stays 50; a
        // hit of 5 gives 45.
        Assert.Equal(new[] { "80", "100", "50", "45" }, output.All("Player HealthManager.healthAmount"));
        Assert.Equal("2", output.Get("Player HealthManager.currentPotionAmount"));
        // Only the enter hit plays gotHit; the hit of 5 plays nothing.
        Assert.Equal(1, output.Count("[sound] gotHit"));
    }

    [Fact]
    public void BoostNeedsTheBunnyTagAQuickJumpAndRoomUnderTheCapThatEarsRaiseAndStacksAddSpeed()
    {
        // The first jump, before the bunny tag, adds no stack; after the tag, a jump after a wait
        // of 80 adds none either; at 10, a jump leaves 10.
        var output = Play.Run(Then(new[] { "1 space", "70", "get Player PlayerMotor.boostStack" }.Concat(Play.Use(6)).ToArray(),
            "80", "1 space", "70", "get Player PlayerMotor.boostStack", "set Player PlayerMotor.boostStack 10", "1 space", "70",
            "get Player PlayerMotor.boostStack"));
        Assert.Equal(new[] { "0", "0", "10" }, output.All("Player PlayerMotor.boostStack"));
        // Use(15) picks up the ears, after which a jump from 10 reaches 11, so the ears raise the
        // cap.
        var ears = Play.Run(Then(Play.Use(6).Concat(Play.Use(15)).ToArray(), "set Player PlayerMotor.boostStack 10", "1 space", "1",
            "get Player PlayerMotor.boostStack", "set Player PlayerMotor.boostStack 2", "set Player Transform.position 0,1,0", "60 w", "get Player Transform.position"));
        Assert.Equal("11", ears.Get("Player PlayerMotor.boostStack"));
        // With 2 stacks, 60 steps holding w from z 0 reach z 11.
        Assert.Equal(11f, ears.Vector("Player Transform.position")[2], 1);
    }

    [Fact]
    public void PausingStopsTheRatRefillUntilTheMenuCloses()
    {
        // Pressing e before any shot hits the no-projectile path; six right clicks then use up all
        // rats before the pause.
        var output = Play.Run(Then(Play.Use(3), "1 e", "1", "1 mouse1", "1", "1 mouse1", "1", "1 mouse1", "1", "1 mouse1", "1", "1 mouse1", "1",
            "1 mouse1", "1", "1 escape", "1", "600", "get Player PlayerShoot.ratAmount", "1 escape", "1", "310", "get Player PlayerShoot.ratAmount"));
        Assert.Contains("No projectile available to teleport to.", output);
        // 600 steps while paused leave 0 rats; 310 steps after closing the menu refill them to 3.
        Assert.Equal(new[] { "0", "3" }, output.All("Player PlayerShoot.ratAmount"));
    }

    [Fact]
    public void InteractablesAnswerOnlyWithin3UnitsAndTheEnemyHoldsFireWithoutAClearLine()
    {
        // The player stands one unit further back than Play.Use(0) places it, so the prompt is
        // empty and f grants no tiger tag.
        var far = Play.Run("set Player Transform.position 0,1,-1", "1", "show", "1 f", "1", "get Player PlayerShootingForDamage.gotTigerTag");
        Assert.Contains("PromptText: \"\"", far);
        Assert.Equal("False", far.Get("Player PlayerShootingForDamage.gotTigerTag"));
        // With the enemy at z 15 and the player at z -2 on the same x, the enemy has no clear line
        // and must not shoot, so health stays 100.
        var blocked = Play.Run("set Enemy Transform.position 40,1,15", "set Player Transform.position 40,1,-2", "180", "get Player HealthManager.healthAmount");
        Assert.Contains("Player is not in line of sight. Can't shoot.", blocked);
        Assert.DoesNotContain("Shooting bullet...", blocked);
        Assert.Equal("100", blocked.Get("Player HealthManager.healthAmount"));
    }
}
