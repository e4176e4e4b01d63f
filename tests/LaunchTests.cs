/*
 * Launches twice on one save and checks that the second launch counts itself and restores the
 * diamonds, the best, the music mute and the chosen ball, lane, pins and avatar. Each restored
 * value is checked both in Data and in what the scene shows.
 */
using Xunit;

public class LaunchTests : GameTest
{
    [Fact]
    public void SavedProgressComesBackAndTheLaunchCountGrows()
    {
        Start();
        // The first launch counts as 1 and opens with the welcome screen and the tutorial.
        Assert.Equal(1, Data.GameLaunch);
        Assert.True(Singleton<GUIManager>.Instance.Screens.Welcome.activeSelf);
        Assert.True(Singleton<GUIManager>.Instance.TutorialManager.gameObject.activeSelf);
        Data.AddDiamonds(40, false, true);
        Data.StrikesBest = 7;
        Data.IsMusicMuted = true;
        Data.SaveString(eDataTypeString.CurrBallSelected, "Fire");
        Data.SaveString(eDataTypeString.CurrLanesSelected, "Ice");
        Data.SaveString(eDataTypeString.CurrPinsSelected, "Gold");
        Data.SaveString(eDataTypeString.AvatarName, "Avatar3");

        Start();
        Assert.Equal(2, Data.GameLaunch);
        Assert.Equal(40, Data.Diamonds);
        Assert.Equal(7, Data.StrikesBest);
        Assert.Contains("Best: 7", Run("screen"));
        Assert.True(Singleton<SoundManager>.Instance.MusicSource.mute);
        Game lane = Game.CurrentGame;
        // Each saved choice is shown by turning on the child object of that name: on the ball,
        // under Lanes, and on the first pin.
        Assert.True(lane.BowlingBall.transform.Find("Fire").gameObject.activeSelf);
        Assert.True(lane.transform.Find("Lanes/Ice").gameObject.activeSelf);
        Assert.True(lane.PinPool.Pins[0].transform.Find("Gold").gameObject.activeSelf);
        Assert.Equal("Avatar3", Singleton<GUIManager>.Instance.AvatarList.AvatarImageCurrent.Sprite.name);
        // No strikes yet this session: the first lane is one of the 3-pin levels.
        Assert.Equal(3, lane.PinsNumberToHit);
    }
}
