/*
 * Drives the game through Play.Run with a script of commands and queries, then asserts on the
 * recorded output lines for the first scene's start-up, walking, mouse look, bunny-hop boost
 * stacks, wall jumps and tag pickups. Some scripts splice in the shared Play.Die and Play.Use
 * sequences. Each "get Object Member" query is read back by the same key through output.Get, All,
 * Vector or Count.
 */
using System.Linq;
using Xunit;

/// <summary>Jobs 1 to 6: start, walk, look, jump and boost, wall jump, interact and pickups.</summary>
public class StartTests
{
    [Fact]
    public void Scene1LoadsWithMusicFadingInFrameCapLockedCursorAndFirstSingletons()
    {
        // Three volume readings are taken: early in the fade, after 60 more entries, and 70
        // entries after Play.Die reloads the scene. This lets fading be compared with settled
        // volume across a reload.
        var output = Play.Run(new[] { "70", "get Audio AudioSource.volume", "60", "get Audio AudioSource.volume",
            "get Settings Application.targetFrameRate", "get Settings QualitySettings.vSyncCount", "get Player Cursor.lockState" }
            .Concat(Play.Die).Concat(new[] { "70", "get Audio AudioSource.volume", "get Audio Engine.objects" }).ToArray());
        var volumes = output.All("Audio AudioSource.volume");
        // The first reading must sit between 0.05 and 0.3, so the music starts quiet and not at
        // full volume.
        Assert.InRange(float.Parse(volumes[0]), 0.05f, 0.3f);
        // Both later readings must be exactly 1. The same 70 entries that gave a low reading at
        // first give 1 after the reload, so the fade does not restart.
        Assert.Equal(new[] { "1", "1" }, volumes.Skip(1));
        // Exactly one looping background start across the whole run, reload included, means the
        // reload does not start the track a second time.
        Assert.Equal(1, output.Count("[sound] background (looping)"));
        Assert.Equal("144", output.Get("Settings Application.targetFrameRate"));
        Assert.Equal("0", output.Get("Settings QualitySettings.vSyncCount"));
        Assert.Equal("Locked", output.Get("Player Cursor.lockState"));
        // The reloaded scene brings its own copies of the kept singletons, and these warnings show
        // each extra copy being removed.
        Assert.Contains("Warning: Player duplicate detected. Destroying extra instance.", output);
        Assert.Contains("Warning: Settings duplicate detected. Destroying extra instance.", output);
        Assert.Contains("Warning: HUD duplicate detected. Destroying extra instance.", output);
        // Engine.objects is a comma-separated list; Assert.Single with a value checks that each
        // kept name appears exactly once after the reload.
        var objects = output.Get("Audio Engine.objects").Split(", ");
        foreach (var kept in new[] { "Audio", "Settings", "Player", "HUD" })
            Assert.Single(objects, kept);
    }

    [Fact]
    public void WalkingMovesThePlayerOnTheGroundUpToWallsAndShowsItsSpeed()
    {
        // The player is dropped from height 4 to land, walked forward, then placed at x 40 and
        // walked again toward something in its path.
        var output = Play.Run("set Player Transform.position 0,4,0", "60", "get Player Transform.position",
            "60 w", "show", "get Player Transform.position", "set Player Transform.position 40,1,2", "60 w", "get Player Transform.position");
        // Landing settles y at 1, and 60 entries of forward input move z from 0 to 5. From z 2 at
        // x 40 the same input ends at 4.24 instead of 7, so the player is stopped.
        Assert.Equal(new[] { "(0.00, 1.00, 0.00)", "(0.00, 1.00, 5.00)", "(40.00, 1.00, 4.24)" }, output.All("Player Transform.position"));
        Assert.Contains("SpeedText: \"Speed: 5\"", output);
    }

    [Fact]
    public void TheMousePitchesTheCameraUpTo80DegreesTurnsTheBodyAndSidewaysMovementRolls()
    {
        // Ten entries with the mouse offset 10,5 turn the body and camera, then 30 entries of
        // sideways input tilt the model.
        var output = Play.Run("10 look=10,5", "get PlayerCamera Transform.localRotation", "get Player Transform.rotation",
            "30 d", "get PlayerCamera Transform.localRotation", "get Model Transform.localRotation");
        var camera = output.Vector("PlayerCamera Transform.localRotation");
        // A downward pitch of -80 degrees is reported as 360 - 80 = 280, checked to one decimal
        // place.
        Assert.Equal(280f, camera[0], 1);
        Assert.Equal(10f, camera[2], 1);
        // The body's yaw must reach 166.67 degrees after the ten look entries.
        Assert.Equal(166.67f, output.Vector("Player Transform.rotation")[1], 1);
        // While strafing, the model's z roll must lie between 5 and 10 degrees.
        Assert.InRange(output.Vector("Model Transform.localRotation")[2], 5f, 10f);
    }

    [Fact]
    public void WithTheBunnyTagQuickJumpsAddBoostStacksThatDrainOnTheGround()
    {
        // After Play.Use(6), the script times three jumps and reads the stacks once in the air,
        // once after quick jumps and then twice while standing.
        var output = Play.Run(Play.Use(6).Concat(new[] { "1 space", "20", "get Player Transform.position", "40", "get Player PlayerMotor.boostStack",
            "1 space", "70", "1 space", "70", "get Player PlayerMotor.boostStack", "get Player PlayerMotor.totalDamage", "show",
            "150", "get Player PlayerMotor.boostStack", "60", "get Player PlayerMotor.boostStack" }).ToArray());
        // Twenty entries after the first jump the player is between 1.8 and 2.01 high, so it is
        // still airborne.
        Assert.InRange(output.Vector("Player Transform.position")[1], 1.8f, 2.01f);
        // Stacks read 1 after one jump and 3 after three, then drop to 2 and then 1 as time passes
        // on the ground.
        Assert.Equal(new[] { "1", "3", "2", "1" }, output.All("Player PlayerMotor.boostStack"));
        // With three stacks the reported total damage is 13.
        Assert.Equal("13", output.Get("Player PlayerMotor.totalDamage"));
        Assert.Contains("BoostText: \"Boost Stacks: 3\"", output);
    }

    [Fact]
    public void WithTheMonkeyTagJumpingAtAWallPushesOffTintsItAndAddsAStackButNotTwiceOffTheSameWall()
    {
        // The wall at x 40 is jumped at twice within a few entries and again from y 2; then a
        // second wall is tried at x 50.
        var output = Play.Run(Play.Use(12).Concat(new[] { "set Player Transform.position 40,1,4", "1", "1 space", "5", "1 space", "30",
            "get Player PlayerMotor.boostStack", "get WallA Renderer.block", "get Player Transform.position",
            "set Player Transform.position 40,2,4", "1", "1 space", "1", "get Player PlayerMotor.boostStack",
            "set Player Transform.position 50,2,4", "1", "1 space", "1", "get Player PlayerMotor.boostStack", "get WallB Renderer.block" }).ToArray());
        // Jumping off WallA again leaves the count at 1, and only WallB raises it to 2.
        Assert.Equal(new[] { "1", "1", "2" }, output.All("Player PlayerMotor.boostStack"));
        // The tint is read from the renderer's property block; only the leading red 0.5 with zero
        // green and blue is checked.
        Assert.StartsWith("_Color=RGBA(0.500, 0.000, 0.000", output.Get("WallA Renderer.block"));
        Assert.StartsWith("_Color=RGBA(0.500, 0.000, 0.000", output.Get("WallB Renderer.block"));
        // Starting at z 4, the push-off must carry the player below z 3.6.
        Assert.True(output.Vector("Player Transform.position")[2] < 3.6f);
    }

    [Fact]
    public void AimingShowsThePromptAndUsingEachTagGrantsItsUnlockThatStaysAfterAReload()
    {
        // The prompt is shown before any pickup. Then six Use sequences, offsets 0 to 15, collect
        // every item before Play.Die reloads the scene.
        var output = Play.Run(new[] { "1", "show" }.Concat(new[] { 0, 3, 6, 9, 12, 15 }.SelectMany(Play.Use)).Concat(new[]
        {
            "get Player PlayerShootingForDamage.gotTigerTag", "get Player PlayerShoot.gotRatTag", "get Player PlayerMotor.gotBunnyTag",
            "get Player HealthManager.gotPigTag", "get Player PlayerMotor.gotMonkeyTag", "get Player PlayerMotor.maxBoostStack", "show",
        }).Concat(Play.Die).Concat(new[] { "70" }).Concat(new[] { "TigerTag", "RatTag", "BunnyTag", "PigTag", "MonkeyTag", "BunnyEars", "Note" }
            .Select(name => $"get {name} GameObject.activeSelf")).ToArray());
        Assert.Contains("PromptText: \"Tiger tag (F)\"", output);
        // Each unlock flag lives on a different component of the Player, and all must read True.
        foreach (var unlock in new[] { "PlayerShootingForDamage.gotTigerTag", "PlayerShoot.gotRatTag", "PlayerMotor.gotBunnyTag", "HealthManager.gotPigTag", "PlayerMotor.gotMonkeyTag" })
            Assert.Equal("True", output.Get("Player " + unlock));
        // Collecting the items raises the boost cap to 15.
        Assert.Equal("15", output.Get("Player PlayerMotor.maxBoostStack"));
        // Six getItem sounds match the six Use sequences, one per item.
        Assert.Equal(6, output.Count("[sound] getItem"));
        Assert.Contains("Player has received the BunnyEar!", output);
        // After the reload each collected item is reported missing, so pickups stay gone, while
        // the Note is still active.
        foreach (var tag in new[] { "TigerTag", "RatTag", "BunnyTag", "PigTag", "MonkeyTag", "BunnyEars" })
            Assert.Contains("? no object " + tag, output);
        Assert.Equal("True", output.Get("Note GameObject.activeSelf"));
    }
}
