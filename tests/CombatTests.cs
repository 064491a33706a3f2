/*
 * Each test starts the game in its own process through Play.Run, feeds it a command list built
 * from Play.Use, Play.Die and literal steps, and then checks the printed text. Set and call
 * commands put the game into a chosen state, get commands print "Object Member = value" lines that
 * All, Get, Vector and Vectors read back, and show prints a screen dump that tests split on
 * "[screen]". Bare numbers and key commands let the game run between these readings, so the order
 * of the commands sets what each reading sees.
 */
using System.Linq;
using Xunit;

/// <summary>Jobs 7 to 12: shoot, teleport, heal, damage and respawn, checkpoint, enemy.</summary>
public class CombatTests
{
    [Fact]
    public void WithTheTigerTagABulletDealsThePlayersDamageToTheEnemyTheMinionsAndTheBoss()
    {
        // The boost steps run again before the boss shot, so the boss takes the same raised damage
        // as the enemy did.
        var boost = new[] { "set Player PlayerMotor.boostStack 3", "set Player PlayerMotor.lastGroundedTime 0", "call Player UpdateDamage" };
        var output = Play.Run(Play.Use(0).Concat(new[] { "set Player Transform.position 0,1,57", "121" }).Concat(boost)
            .Concat(new[] { "1 mouse0", "60", "get Enemy EnemeyAITutorial.health" }).Concat(Play.Use(24))
            .Concat(new[] { "set Player Transform.position 449,3,650", "1 mouse0", "30", "get Minion1 BossMinion.health", "set Player Transform.position 449,3,621", "90 w" })
            .Concat(boost).Concat(new[] { "set Player Transform.position 810,262,212", "1 mouse0", "30", "get Boss Boss1AI.health" }).ToArray());
        // "Damage is 13" matches the base damage of 10 seen after a respawn plus a boost stack of
        // 3.
        Assert.Contains("[sound] mainShooting", output);
        Assert.Contains("Damage is 13", output);
        // Traced: the enemy dies to a TakeDamage of 30 in the last test here, and one hit of 13
        // takes 30 down to the 17 checked.
        Assert.Equal("17", output.Get("Enemy EnemeyAITutorial.health"));
        Assert.Equal("7", output.Get("Minion1 BossMinion.health"));
        // Boss1AI health reads 3000 before any hit in RuleTests, so one boosted hit gives 3000 -
        // 13 = 2987.
        Assert.Equal("2987", output.Get("Boss Boss1AI.health"));
        // One hitMarker sound for each of the three shots that landed: enemy, minion and boss.
        Assert.Equal(3, output.Count("[sound] hitMarker"));
    }

    [Fact]
    public void WithTheRatTagTheProjectileStopsAfter15UnitsTeleportsCancelsAndRefillsAfterThreeCharges()
    {
        // After the teleport, four right clicks follow with a single step after each; the shots
        // and cancels between them empty the rat count, and the wait of 300 covers the refill.
        var output = Play.Run(Play.Use(3).Concat(new[]
        {
            "1 mouse1", "60", "get RatProjectile(Clone) Transform.position", "1 e", "1", "get Player Transform.position", "show",
            "1 mouse1", "1", "1 mouse1", "1", "1 mouse1", "1", "1 mouse1", "1", "get Player PlayerShoot.ratAmount", "show", "300", "show",
        }).ToArray());
        // The projectile and the player read the same z to one decimal place, which is what shows
        // the teleport landed on the projectile.
        Assert.Equal(16.93f, output.Vector("RatProjectile(Clone) Transform.position")[2], 1);
        Assert.Equal(16.93f, output.Vector("Player Transform.position")[2], 1);
        Assert.Contains("Teleported to projectile.", output);
        Assert.Contains("RatText: \"Rats: 2\"", output);
        // With 2 rats left after the first shot, the four presses give two cancels and leave 0
        // rats, which is what these two asserts require.
        Assert.Equal(2, output.Count("[sound] cancelProj"));
        Assert.Equal("0", output.Get("Player PlayerShoot.ratAmount"));
        Assert.Contains("RatText: \"Catching Rats: 5s\"", output);
        // The split on "[screen]" keeps the text after the last dump's marker, and the line at
        // index 5 of it must end with the refilled count of 3.
        Assert.EndsWith("RatText: \"Rats: 3\"", output.Split("[screen]").Last().Split('\n')[5].TrimEnd());
    }

    [Fact]
    public void WithThePigTagQHeals20WithOneOfThreePotions()
    {
        // Each enter costs 20 health, since Play.Die's five presses take 100; two presses leave
        // 60, and one heal of 20 gives the 80 checked.
        var output = Play.Run(Play.Use(9).Concat(new[] { "1 enter", "1", "1 enter", "1", "1 q", "1", "get Player HealthManager.healthAmount", "show" }).ToArray());
        Assert.Equal("80", output.Get("Player HealthManager.healthAmount"));
        // One of the three potions is spent, so the text shows 2, and the bar fill of 0.80 is 80
        // out of 100.
        Assert.Contains("HealingText: \"Healing: 2\"", output);
        Assert.Contains("HealthBar: fill 0.80", output);
    }

    [Fact]
    public void AtZeroHealthBoostPotionsAndRatsResetThePlayerGoesToTheStartingPointAndTheSceneReloadsAfterASecond()
    {
        // Every member that the death should reset is first set away from its reset value, so each
        // get afterwards proves the reset happened.
        var output = Play.Run(new[] { "set Player Transform.position 40,1,-30", "set Player PlayerMotor.boostStack 3",
            "set Player PlayerMotor.totalDamage 13", "set Player HealthManager.currentPotionAmount 1", "set Player PlayerShoot.ratAmount 1", "1" }.Concat(Play.Die).Concat(new[]
        {
            "get Player Transform.position", "get Player PlayerMotor.boostStack", "get Player PlayerMotor.totalDamage", "get Player HealthManager.currentPotionAmount",
            "get Player PlayerShoot.ratAmount", "get Player HealthManager.healthAmount", "50", "get Player HealthManager.healthAmount", "20", "show",
        }).ToArray());
        // Index 0 is the first position reading, taken right after death and before the reload.
        Assert.Equal("(0.00, 3.00, -3.00)", output.All("Player Transform.position")[0]);
        Assert.Equal("0", output.Get("Player PlayerMotor.boostStack"));
        Assert.Equal("10", output.Get("Player PlayerMotor.totalDamage"));
        Assert.Equal("3", output.Get("Player HealthManager.currentPotionAmount"));
        Assert.Equal("3", output.Get("Player PlayerShoot.ratAmount"));
        Assert.Equal("100", output.Get("Player HealthManager.healthAmount"));
        // This warning is the sign that the scene has reloaded.
        var reload = output.IndexOf("Warning: Player duplicate detected");
        // IndexOf finds the first health reading of 100, which comes straight after death; the
        // warning must come after it and before the first screen dump.
        Assert.True(reload > output.IndexOf("Player HealthManager.healthAmount = 100\n"), "reloaded within the first second");
        Assert.True(reload > 0 && reload < output.IndexOf("[screen]"));
    }

    [Fact]
    public void UsingTheRespawnCubeActivatesItsPointRefillsPotionsAndTheDeadPlayerReturnsThereAfterTheReload()
    {
        // Setting the potions to 1 beforehand lets the refill to 3 be seen when the cube is used.
        var output = Play.Run(new[] { "set Player HealthManager.currentPotionAmount 1" }.Concat(Play.Use(21)).Concat(new[]
        {
            "show", "get Player HealthManager.currentPotionAmount", "get RespawnPoint1 Renderer.material.color", "get RespawnPoint2 Renderer.material.color",
            "set Player Transform.position 40,1,-30",
        }).Concat(Play.Die).Concat(new[] { "70", "get Player Transform.position", "get RespawnPoint1 RespawnPoint.isActive", "get RespawnPoint1 Renderer.material.color" }).ToArray());
        Assert.Contains("PromptText: \"Respawn Set\"", output);
        Assert.Equal("3", output.Get("Player HealthManager.currentPotionAmount"));
        // RespawnPoint1 is read twice, before and after the death, and must be green both times,
        // so its active state lasts through the reload.
        Assert.Equal(new[] { "RGBA(0.000, 1.000, 0.000, 1.000)", "RGBA(0.000, 1.000, 0.000, 1.000)" }, output.All("RespawnPoint1 Renderer.material.color"));
        Assert.Equal("RGBA(1.000, 0.000, 0.000, 1.000)", output.Get("RespawnPoint2 Renderer.material.color"));
        // The dead player comes back at the active point at (21, 1, 6), not at the starting point
        // (0, 3, -3) used when no point is active.
        Assert.Equal("(21.00, 1.00, 6.00)", output.Get("Player Transform.position"));
        Assert.Equal("True", output.Get("RespawnPoint1 RespawnPoint.isActive"));
        Assert.Contains("Reinitialized currentPoint to: RespawnPoint1", output);
    }

    [Fact]
    public void TheEnemyPatrolsChasesShootsSpinsWithContactDamageAndDies()
    {
        // Setting attackRange to 1 stops shooting from range, so the later health loss while
        // walking forward comes from contact.
        var output = Play.Run("60", "get Enemy Transform.position", "set Player Transform.position 0,1,50", "120", "get Enemy Transform.position",
            "get Player HealthManager.healthAmount", "set Enemy EnemeyAITutorial.attackRange 1", "240", "30 w", "get Player HealthManager.healthAmount",
            "call Enemy TakeDamage 30", "1", "get Enemy GameObject.activeSelf");
        var positions = output.Vectors("Enemy Transform.position");
        Assert.NotEqual("(0.00, 1.00, 70.00)", output.All("Enemy Transform.position")[0]);
        // After the player is moved to z 50, the enemy's z lies between 60 and 63, so it has moved
        // toward the player.
        Assert.InRange(positions[1][2], 60f, 63f);
        Assert.Contains("Shooting bullet...", output);
        // Traced: 100 - 10 from a bullet = 90, then contact takes 5 more for 85.
        Assert.Equal(new[] { "90", "85" }, output.All("Player HealthManager.healthAmount"));
        // The enemy no longer exists after it takes 30 damage, so the get of it prints this miss
        // line instead of a value.
        Assert.Contains("? no object Enemy", output);
    }
}
