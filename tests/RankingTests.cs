/*
 * Checks the ranking. Results posted straight to the server are ranked by points, and the player's
 * own team, team 1, is marked in yellow. The ranking dialog blocks the quit button while it is
 * open. With the server stopped, the dialog opens empty, and a result counts once per team and
 * mission.
 */
using UnityEngine.UI;
using Xunit;
using static Play;

public class RankingTests
{
    [Fact]
    public void RankingListsTeamsByPointsWithTheOwnRowInYellow()
    {
        using Play play = new Play();
        // The first field is the team and the second the mission: team 2 gets 200 and team 1 gets
        // 100.
        play.Post("missionresult", "2|1|200");
        play.Post("missionresult", "1|1|100");

        play.Do("click RankingOpen-Button");

        // Each column is a separate Text, with one line per team. The own row is wrapped in color
        // tags, and Green Bears follows with 0.
        Assert.Equal("1\n<color=yellow>2\n</color>3\n", Ui<Text>("RankingPosition-Text").text);
        Assert.Equal("Blue Owls\n<color=yellow>Red Foxes\n</color>Green Bears\n", Ui<Text>("RankingTeamName-Text").text);
        Assert.Equal("200\n<color=yellow>100\n</color>0\n", Ui<Text>("RankingScore-Text").text);
        Assert.False(Ui<Button>("QuitOpen-Button").interactable);
        Assert.DoesNotContain("RankingDialog", play.Do("click RankingDialogClose-Button"));
        Assert.True(Ui<Button>("QuitOpen-Button").interactable);
    }

    [Fact]
    public void RankingWithTheServerDownOpensEmptyAndCloses()
    {
        using Play play = new Play();
        // The server is stopped before the ranking is opened, so the lists come back empty.
        play.Dispose();

        string screen = play.Do("click RankingOpen-Button");

        Assert.Contains("RankingPosition-Text: \n", screen);
        Assert.Contains("RankingScore-Text: \n", screen);
        Assert.DoesNotContain("RankingDialog", play.Do("click RankingDialogClose-Button"));
        Assert.True(Ui<Button>("RankingOpen-Button").interactable);
    }

    [Fact]
    public void AMissionResultCountsOncePerMissionAndGame()
    {
        using Play play = new Play();
        play.Post("missionresult", "1|1|100");
        play.Post("missionresult", "1|1|100");
        play.Post("missionresult", "1|2|30");
        // The repeated post does not add again, and team 9 does not count towards team 1: 100 + 30
        // gives 130.
        play.Post("missionresult", "9|2|30");

        Assert.Contains("\"id\":\"1\",\"pos\":1,\"teamname\":\"Red Foxes\",\"totalpoints\":130", play.Post("ranking", "1"));
    }
}
