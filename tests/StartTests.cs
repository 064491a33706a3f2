using Xunit;

public class StartTests
{
    [Fact]
    public void Scene1LoadsWithMusicFadingInFrameCapAndLockedCursor()
    {
        var output = Play.Run("70", "get Audio AudioSource.volume", "60", "get Audio AudioSource.volume",
            "get Settings Application.targetFrameRate", "get Settings QualitySettings.vSyncCount", "get Player Cursor.lockState");
        Assert.Contains("[sound] background (looping)", output);
        Assert.InRange(output.Number("Audio AudioSource.volume"), 0.99f, 1f);
        Assert.InRange(float.Parse(System.Text.RegularExpressions.Regex.Match(output, "volume = (.*)").Groups[1].Value), 0.05f, 0.3f);
        Assert.Equal("144", output.Get("Settings Application.targetFrameRate"));
        Assert.Equal("0", output.Get("Settings QualitySettings.vSyncCount"));
        Assert.Equal("Locked", output.Get("Player Cursor.lockState"));
    }
}
