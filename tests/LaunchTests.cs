using Xunit;

public class LaunchTests : GameTest
{
    [Fact]
    public void SavedProgressComesBackAndTheLaunchCountGrows()
    {
        Start();
        Assert.Equal(1, Data.GameLaunch);
        Assert.True(Singleton<GUIManager>.Instance.Screens.Welcome.activeSelf);
        Assert.True(Singleton<GUIManager>.Instance.TutorialManager.gameObject.activeSelf);
        Data.AddDiamonds(40, false, true);
        Data.StrikesBest = 7;

        Start();
        Assert.Equal(2, Data.GameLaunch);
        Assert.Equal(40, Data.Diamonds);
        Assert.Equal(7, Data.StrikesBest);
        Assert.Contains("Best: 7", Run("screen"));
    }
}
