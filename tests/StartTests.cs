/*
 * Checks that a fresh start lands on the menu with the play button, a score of 1, 5 lives, an
 * amount of 25, the top bar and an enabled spin button, all read from the printed screen, and that
 * the clock comes from server time.
 */
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void StartsToTheMenuWithServerTime()
    {
        if (Isolate()) return;
        Start();
        var screen = Host.Show();
        Assert.Contains("Play \"PLAY\"", screen);
        Assert.Contains("Score \"1\"", screen);
        Assert.Contains("Lives \"5\"", screen);
        Assert.Contains("Amount \"25\"", screen);
        Assert.Contains("  TopBar", screen);
        Assert.Contains("Spin \"SPIN\"\n", screen);
        Assert.True(NetworkTime.isServerTime);
    }
}
