/*
 * Tests for the pause menu, the note, the HUD and follow camera, the sliding mover, the dropdown
 * sample and the grab-all helper, each run in a fresh game process through Play.Run and checked by
 * reading its printed lines. Several tests call show more than once and split the output on
 * "[screen]", where index 0 is the text before the first dump, so screens[1] is the first dump.
 * Setup commands such as set NoteText or set QualitySettings.level come first so that the code
 * under test reads them when it runs.
 */
using System.Linq;
using Xunit;

/// <summary>Jobs 17 to 22: menu, note, HUD and camera, slide, dropdown sample, grab-all helper.</summary>
public class InterfaceTests
{
    [Fact]
    public void EscapePausesWithTheMenuWhoseSettingsWorkAndClosesIt()
    {
        // The quality level is set to 3 before the menu opens, so the dropdown's value of 3 shows
        // it reads the current setting.
        var output = Play.Run(new[] { "set Player QualitySettings.level 3" }.Concat(Play.Use(0)).Concat(new[]
        {
            "1 escape", "1", "get Menu GameObject.activeSelf", "get Player Time.timeScale", "get Player Cursor.lockState", "1 mouse0", "show",
            "get QualityDropdown TMP_Dropdown.options", "get QualityDropdown TMP_Dropdown.value", "get ResolutionDropdown TMP_Dropdown.options",
            "get ResolutionDropdown TMP_Dropdown.value", "call Menu SetQuality 2", "call Menu SetResolution 0", "get Player Screen.currentResolution",
            "call Menu SetFullScreen false", "get Player Screen.fullScreen", "call Menu SetMusicVolume 0.5", "get Audio AudioSource.volume",
            "call Menu SetSFXVolume 0.3", "get Menu SettingsMenu.sfxSource.volume", "call Menu SetSensitivity 2", "1 escape", "1",
            "get Player Time.timeScale", "get Menu GameObject.activeSelf", "1 look=6,0", "get Player Transform.rotation", "1 escape", "1",
            "call Menu QuitGame", "show",
        }).ToArray());
        // The first reading is taken while paused and the second after escape closes the menu.
        Assert.Equal(new[] { "True", "False" }, output.All("Menu GameObject.activeSelf"));
        Assert.Equal(new[] { "0", "1" }, output.All("Player Time.timeScale"));
        Assert.Equal("None", output.Get("Player Cursor.lockState"));
        // The left click made while paused must not fire.
        Assert.DoesNotContain("[sound] mainShooting", output);
        Assert.Contains("SpeedText: \"Speed: Paused\"", output);
        Assert.Equal("Very Low, Low, Medium, High, Very High, Ultra", output.Get("QualityDropdown TMP_Dropdown.options"));
        Assert.Equal("3", output.Get("QualityDropdown TMP_Dropdown.value"));
        Assert.Equal("1280 x 720, 1920 x 1080, 2560 x 1440", output.Get("ResolutionDropdown TMP_Dropdown.options"));
        Assert.Equal("1", output.Get("ResolutionDropdown TMP_Dropdown.value"));
        // Index 2 of the quality options is "Medium".
        Assert.Contains("Quality set to: Medium", output);
        Assert.Equal("1280 x 720", output.Get("Player Screen.currentResolution"));
        Assert.Equal("False", output.Get("Player Screen.fullScreen"));
        Assert.Equal("0.5", output.Get("Audio AudioSource.volume"));
        Assert.Equal("0.3", output.Get("Menu SettingsMenu.sfxSource.volume"));
        // The yaw after the look input is checked only to one decimal place.
        Assert.Equal(20f, output.Vector("Player Transform.rotation")[1], 1);
        Assert.Contains("Game is closing...", output);
        // Two show commands were sent but only one dump appears, since the show after QuitGame
        // adds no screen.
        Assert.Equal(1, output.Split("[screen]").Length - 1);
    }

    [Fact]
    public void UsingTheNoteShowsItsTextWithTheReadNoteSoundAndUsingItAgainHidesIt()
    {
        // The note's text is set before use, so the reading canvas must show that exact text.
        var output = Play.Run(new[] { "set NoteText TextMeshProUGUI.text The second tag is past the lava." }.Concat(Play.Use(18))
            .Concat(new[] { "show", "1 f", "1", "show" }).ToArray());
        var screens = output.Split("[screen]");
        Assert.Contains("ReadingCanvas: alpha 1", screens[1]);
        Assert.Contains("ReadingText: \"The second tag is past the lava.\"", screens[1]);
        Assert.Contains("ReadingCanvas: alpha 0", screens[2]);
        // Only one readNote sound, so closing the note plays none.
        Assert.Equal(1, output.Count("[sound] readNote"));
    }

    [Fact]
    public void TheFpsTextCountsFramesAndTheFollowCameraTrailsItsTargetWithoutTurning()
    {
        // The camera starts 30 units behind the mover on z; after one step its z is read to check
        // that it moves only part of the way.
        var output = Play.Run("set Mover Transform.position -90,1,30", "set FollowCamera Transform.position -110,10,0", "1", "get FollowCamera Transform.position", "119", "show",
            "get Mover Transform.position", "get FollowCamera Transform.position", "get FollowCamera Transform.rotation", "set Player Time.timeScale 2", "90", "show");
        var screens = output.Split("[screen]");
        // After 1 + 119 steps the counter shows 60 FPS; after doubling timeScale and 90 more steps
        // it shows 30, so it counts per game time.
        Assert.Contains("FPSText: \"60 FPS\"", screens[1]);
        Assert.Contains("FPSText: \"30 FPS\"", screens[2]);
        Assert.InRange(output.Vectors("FollowCamera Transform.position")[0][2], 1f, 3f);
        float[] target = output.Vector("Mover Transform.position"), camera = output.Vector("FollowCamera Transform.position");
        // The camera holds a fixed offset from the mover: same x, 5 above, 10 behind on z.
        Assert.Equal(target[0], camera[0], 1);
        Assert.Equal(target[1] + 5, camera[1], 1);
        Assert.Equal(target[2] - 10, camera[2], 1);
        Assert.Equal("(0.00, 0.00, 0.00)", output.Get("FollowCamera Transform.rotation"));
    }

    [Fact]
    public void TheMoverSlidesDownASteepSlopeAndOtherwiseWalksByTheAxes()
    {
        var output = Play.Run("60", "get Mover Transform.position", "set Mover Transform.position -130,10,30", "30 d", "get Mover Transform.position",
            "set Mover Transform.position -90,10,30", "90", "get Mover Transform.position");
        Assert.Contains("Started sliding down a steep slope.", output);
        Assert.Contains("Stopped sliding; slope angle is manageable.", output);
        var positions = output.Vectors("Mover Transform.position");
        // At the first reading the mover has slid down the slope, below x -113 and y 3.
        Assert.True(positions[0][0] < -113 && positions[0][1] < 3);
        // Starting at x -130, 30 steps holding d give x -127.5, a gain of 2.5.
        Assert.Equal(-127.5f, positions[1][0], 1);
        // Placed at y 10 over flat ground, after 90 steps it rests at y 1.
        Assert.Equal(1f, positions[2][1], 1);
    }

    [Fact]
    public void TheDropdownSampleShowsBothValuesOrAnErrorWithoutASelection()
    {
        // The first click comes with no selection made, the second after the placeholder dropdown
        // is set to 2.
        var output = Play.Run("call DropdownSample OnButtonClick", "show", "set DropdownWithPlaceholder TMP_Dropdown.value 2", "call DropdownSample OnButtonClick", "show");
        Assert.Contains("DropdownText: \"Error: Please make a selection\"", output);
        // The screen dump shows the newline in the text as an escaped \n, so the literal here
        // keeps the backslash.
        Assert.Contains("DropdownText: \"Selected values:\\n0 - 2\"", output);
    }

    [Fact]
    public void TheGrabAllHelperPicksUpEveryAnimalTagOneFrameAfterStart()
    {
        // The rat tag reads False after one step and True after the next, so the grab happens one
        // step after start.
        var output = Play.Run("set Helper AaForTesting.WantToGrabAllItems true", "1", "get Player PlayerShoot.gotRatTag", "1", "get Player PlayerShoot.gotRatTag");
        Assert.Equal(new[] { "False", "True" }, output.All("Player PlayerShoot.gotRatTag"));
        // Five getItem sounds, one per tag picked up.
        Assert.Equal(5, output.Count("[sound] getItem"));
        // "BunnyEar!" must never be printed, so the helper picks up tags only.
        Assert.DoesNotContain("BunnyEar!", output);
    }
}
