/*
 * Signs in through Google Play, Facebook and Game Center, then checks the PlayFab side:
 * statistics, user data and the leaderboard rows drawn on screen. The account and platform are set
 * before Start, and PlayFabServerStandIn reads and writes the server state the client sees. Each
 * sign-in is followed by five seconds of waiting for its requests to finish. The leaderboard is
 * open after a sign-in, which is why signInAgain closes it before clicking sign-in again.
 */
using System;
using System.IO;
using System.Linq;
using PlayFab;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SocialTests : GameTest
{
    /// <summary>
    /// The leaderboard statistic name, used both for the upload and for reading it back.
    /// </summary>
    private const string k_Best = SocialManager.k_LeaderboardName;

    [Fact]
    public void GooglePlaySignInLinksPlayFabPaysDiamondsAndComesBackSilently()
    {
        StandIn.GooglePlayAccount = "Noa";
        Start();
        Data.StrikesBest = 4;
        string screen = Run("click GooglePlayLoginButton", "wait 5", "screen");

        // The best of 4 set before sign-in is uploaded, the display name is set, 100 diamonds are
        // paid and the avatars become usable.
        Assert.Equal(4, PlayFabServerStandIn.GetStatistic(PlayFabServerStandIn.CurrentPlayFabId, k_Best));
        Assert.Contains("DisplayName: Noa", screen);
        Assert.Equal(100, Data.Diamonds);
        Assert.True(button("Avatar1").interactable);

        // The relaunch signs in without a click and does not pay the 100 again.
        Start();
        Run("wait 5");
        Assert.True(PlayFabClientAPI.IsClientLoggedIn());
        Assert.Equal(100, Data.Diamonds);
        Assert.Contains("SignInText: Noa", Run("click CloseLeaderBoard", "screen"));
        Run("call LoginHandler LogOut");
        Assert.False(PlayFabClientAPI.IsClientLoggedIn());
    }

    [Fact]
    public void BestStrikesSyncUpWhenLocalIsHigherAndDownWhenCloudIs()
    {
        StandIn.GooglePlayAccount = "Noa";
        Start();
        Data.StrikesBest = 5;
        Run("click GooglePlayLoginButton", "wait 5");
        string me = PlayFabServerStandIn.CurrentPlayFabId;

        // A cloud best of 3 below the local 5 is raised to 5 by the sign-in. A cloud best of 9
        // above it raises the local best to 9.
        setCloudBest(3);
        signInAgain();
        Assert.Equal(5, PlayFabServerStandIn.GetStatistic(me, k_Best));
        Assert.Equal(5, Data.StrikesBest);

        setCloudBest(9);
        signInAgain();
        Assert.Equal(9, Data.StrikesBest);
    }

    [Fact]
    public void ResetRankFromTheServerLowersTheBestOnce()
    {
        StandIn.GooglePlayAccount = "Noa";
        Start();
        Data.StrikesBest = 6;
        Run("click GooglePlayLoginButton", "wait 5");
        string me = PlayFabServerStandIn.CurrentPlayFabId;

        // A ResetRank of 2 sets both the local best and the cloud statistic to 2. The next sign-in
        // with a best of 7 keeps 7, so the reset is applied once.
        PlayFabServerStandIn.SetUserData(me, "ResetRank", "2");
        signInAgain();
        Assert.Equal(2, Data.StrikesBest);
        Assert.Equal(2, PlayFabServerStandIn.GetStatistic(me, k_Best));

        Data.StrikesBest = 7;
        signInAgain();
        Assert.Equal(7, Data.StrikesBest);
    }

    [Fact]
    public void WithNoAccountTheSignInFailsAndSaysSo()
    {
        Start();
        // Neither button has an account behind it, so nobody is logged in, the text stays on Sign
        // In and no diamonds are paid.
        string screen = Run("click FacebookLoginButton", "click GooglePlayLoginButton", "wait 2", "screen");

        Assert.False(PlayFabClientAPI.IsClientLoggedIn());
        Assert.Contains("SignInText: Sign In", screen);
        Assert.Equal(0, Data.Diamonds);
        Assert.False(Data.IsSocialDiamondsCollected);
    }

    [Fact]
    public void GameCenterOnIPhoneSignsInAtLaunchOnceRemembered()
    {
        StandIn.Platform = RuntimePlatform.IPhonePlayer;
        StandIn.GameCenterAccount = "Kai";
        Start();
        // On iPhone the Google Play button is hidden. The remembered Game Center name signs in at
        // relaunch, and as the only player it ranks first.
        Assert.False(Program.Find("GooglePlayLoginButton").activeSelf);
        Singleton<GUIManager>.Instance.ShowSocialLogin();
        Run("click LoginGameCenter", "wait 5");
        Assert.Equal("Kai", Data.GameCenterUserName);

        Start();
        Run("wait 5");
        Assert.True(PlayFabClientAPI.IsClientLoggedIn());
        Assert.Equal("#1", text("RankValue"));
    }

    [Fact]
    public void LeaderboardShowsTopThreeAndThePlayersAroundYou()
    {
        StandIn.GooglePlayAccount = "Noa";
        Start();
        for (int i = 1; i <= 7; i++)
        {
            // Seven players with bests from 20 down to 14, so a best of 10 ranks eighth.
            Program.AddPlayer("P" + i, 21 - i);
        }
        Data.StrikesBest = 10;
        Run("click GooglePlayLoginButton", "wait 5");

        // The six rows hold the top three, then the two ranks just above the player, then the
        // player. Only the player's row is outlined, and it shows the profile picture.
        Assert.Equal(new[] { "1 P1 20", "2 P2 19", "3 P3 18", "6 P6 15", "7 P7 14", "8 Noa 10" }, rows());
        Assert.Equal(new[] { false, false, false, false, false, true }, Enumerable.Range(1, 6).Select(i => row(i).Outline.enabled));
        Assert.Same(profilePicture(), row(6).ProfileImage.sprite);
        Assert.True(row(1).ProfileImage.gameObject.activeSelf);
        Run("click CloseLeaderBoard");
        Assert.Equal("#8", text("RankValue"));
    }

    [Fact]
    public void RightToLeftNamesAreReversedOnTheTopSix()
    {
        StandIn.GooglePlayAccount = "Noa";
        Start();
        Program.AddPlayer("דנה לוי", 9);
        Program.AddPlayer("Dana דנה", 8);
        Run("click GooglePlayLoginButton", "wait 5");

        // A name written only in right-to-left letters comes out with its characters reversed,
        // while a mixed name is shown as given. Only the first three rows are checked.
        Assert.Equal(new[] { "1 יול הנד 9", "2 Dana דנה 8", "3 Noa 0" }, rows().Take(3));
    }

    [Fact]
    public void FacebookPlayerShowsTheirPictureAndInvitesAreLogged()
    {
        StandIn.FacebookAccount = "Dana";
        Start();
        Data.StrikesBest = 3;
        Run("click FacebookLoginButton", "wait 5");
        Assert.True(row(1).ProfileImage.gameObject.activeSelf);

        string log = Printed("click Invite");
        Assert.Contains("My Best Strikes are 3 points! Can you beat it?", log);
        Assert.Contains("Event category: Social-Facebook-Invite action: FacebookUser: Dana", log);
    }

    [Fact]
    public void AvatarPickedOrUnlockedByVideoIsSavedAndShownAfterARelaunch()
    {
        StandIn.GooglePlayAccount = "Noa";
        Start();
        for (int i = 1; i <= 5; i++)
        {
            Program.AddPlayer("P" + i, i);
        }
        Run("click GooglePlayLoginButton", "wait 5", "click Avatar3");
        // The first click on the locked Avatar3 unlocks it without selecting it. The second click
        // selects it, which updates the row at once and the profile picture when the leaderboard
        // closes.
        Assert.True(Data.IsAvatarUnlocked("Avatar3"));
        Assert.NotEqual("Avatar3", profilePicture().name);

        Run("click Avatar3");
        Assert.Equal("Avatar3", row(6).ProfileImage.sprite.name);
        Run("click CloseLeaderBoard");
        Assert.Equal("Avatar3", profilePicture().name);
        Run("click OpenLeaderBoard", "click Avatar2");
        // Choosing an already unlocked avatar saves its name.
        Assert.Equal("Avatar2", Data.GetString(eDataTypeString.AvatarName, string.Empty));
        Assert.Equal("Avatar2", row(6).ProfileImage.sprite.name);

        // A new launch starts from the asset's own sprite; the saved pick must replace it.
        Program.Find("ProfileAvatar").GetComponent<Avatar>().AvatarImage.Sprite = Program.Find("Avatar1").GetComponent<Image>().sprite;
        Start();
        Assert.Equal("Avatar2", profilePicture().name);
        Run("click OpenLeaderBoard");
        // Avatar3's video icon stays hidden after the relaunch because it is already unlocked.
        Assert.False(Program.Find("Avatar3/RewardVideoIcon").GetComponent<Image>().enabled);
    }

    private void signInAgain()
    {
        Run("call LoginHandler LogOut", "click CloseLeaderBoard", "click GooglePlayLoginButton", "wait 5");
    }

    private void setCloudBest(int i_Value)
    {
        // Writes the statistic through the client helper for the signed-in player, then gives the
        // request a tenth of a second to finish.
        new PlayFabHelper().UpdatePlayerStatistics(k_Best, i_Value);
        Run("wait 0.1");
    }

    private static LeaderboardUpdaterItem row(int i_Number)
    {
        return Program.Find("LeaderBoardItems/Row" + i_Number).GetComponent<LeaderboardUpdaterItem>();
    }

    private static string[] rows()
    {
        // Joins the rank, name and best of rows 1 to 6 with spaces and trims the result, so an
        // empty row reads as an empty string.
        return Enumerable.Range(1, 6).Select(i => string.Join(" ", row(i).RankPosition.text, row(i).DisplayName.text, row(i).BestStrikes.text).Trim()).ToArray();
    }

    private static string text(string i_Name)
    {
        return Program.Find(i_Name).GetComponent<Text>().text;
    }

    private static Button button(string i_Name)
    {
        return Program.Find(i_Name).GetComponent<Button>();
    }

    private static Sprite profilePicture()
    {
        return Program.Find("ProfileAvatar").GetComponent<Image>().sprite;
    }

}
