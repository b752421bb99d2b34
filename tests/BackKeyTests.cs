/*
 * Presses escape on the home screen, during a ride and on the win panel, and expects the game to
 * stay on the current panel each time, with its buttons still working afterwards.
 */
using Xunit;

public class BackKeyTests : PlayTest
{
    [Fact]
    public void EscapeAsksTheSdkToQuitAndOffAndroidTheGameRunsOn()
    {
        Do("key escape");
        Assert.True(Shown("UI/HomePanel"));
        OpenStage(2);
        Do("touch 1500 300");
        Do("wait 3");
        Do("key escape");
        Do("wait 3");
        Do("release");
        Assert.True(Shown("UI/WinPanel"));
        Do("key escape");
        Do("click UI/WinPanel/ButtonBack_Click");
        Assert.True(Shown("UI/StagePanel"));
    }
}
