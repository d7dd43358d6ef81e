/*
 * Checks how missions are played on the map, from marker visibility and the distance limit to
 * scoring, hints, wrong answers, the semifinal and final unlocks and the game timer. Each test
 * builds a fresh Play, which resets StaticVars, starts a local game server with testgame.json and
 * builds the scene. The test then drives commands such as gps, marker, click, type and wait
 * through Play.Do. It checks the printed screen text, StaticVars and what the server recorded.
 * Later steps in a test depend on the state that earlier commands left behind.
 */
using UnityEngine.UI;
using Xunit;
using static Play;

public class MissionTests
{
    [Fact]
    public void TheMapShowsAMarkerPerMissionWithTheFinalStagesHidden()
    {
        using Play play = new Play();

        // The short wait lets the map place its markers. Seven are listed while missionsRemaining
        // is 9, and Secret and Bank only appear in later tests.
        Assert.Contains("markers: [Tower] [Bridge] [Fountain] [Safe] [Moon] [Decoder] [Car]\n", play.Do("wait 0.1"));
        Assert.Equal(9, StaticVars.missionsRemaining);
    }

    [Fact]
    public void AMarkerFartherThanFiftyMetresShowsTheDistanceDialog()
    {
        using Play play = new Play();

        // Tower opens from gps 52 5 in the other tests. A shift of 0.0005 degrees of latitude is
        // about 55 m, over the limit, and 0.0004 is about 44 m, within it.
        string screen = play.Do("gps 52.0005 5", "marker Tower");
        Assert.Contains("DistanceDialog", screen);
        // While the distance dialog is up, the options button is disabled. Both are restored after
        // three seconds.
        Assert.Contains("OptionsOpen-Button (not interactable)", screen);
        screen = play.Do("wait 3");
        Assert.DoesNotContain("DistanceDialog", screen);
        Assert.DoesNotContain("not interactable", screen);

        Assert.Contains("MissionTextTitle-Text: Tower", play.Do("gps 52.0004 5", "marker Tower"));
    }

    [Fact]
    public void ATextMissionWithHintAndRightAnswerScoresHalfItsPoints()
    {
        using Play play = new Play();

        string screen = play.Do("gps 52 5", "marker Tower");
        Assert.Contains("MissionTextQuestion-Text: Tower?", screen);
        Assert.Contains("MissionText-RawImage image downloaded 320x240", screen);
        // Clicking the inlay opens the same downloaded image full screen, and its button closes it
        // again.
        Assert.Contains("ImageInlayFullScreen-RawImage image downloaded 320x240", play.Do("click MissionText-RawImage"));
        Assert.DoesNotContain("ImageInlayFullScreen", play.Do("click ImageInlayFullScreen-Button"));

        screen = play.Do("click MissionTextHint-Button");
        Assert.Contains("HintMessage-Text: Tower hint", screen);
        Assert.DoesNotContain("MissionTextHint-Button", screen);
        // Taking the hint drops missionPoints from the full 100 to 50. The hint button then
        // disappears, so it cannot be taken twice.
        Assert.Equal(50, StaticVars.missionPoints);

        // The answer passes although it is typed as SeVeN, and the test below shows that 7 passes
        // as well.
        Assert.Contains("sound Succes", play.Do("type MissionText-InputField SeVeN", "click MissionText-Button"));
        screen = play.Do("wait 2");
        Assert.Contains("MissionSuccessfullDialog", screen);
        Assert.DoesNotContain("MissionText", screen);
        // The success dialog comes after two seconds, and the score and the removal of the marker
        // follow three seconds later.
        screen = play.Do("wait 3");
        Assert.Contains("Score-Text: 50", screen);
        Assert.DoesNotContain("[Tower]", screen);
        // The ranking call for team 1 shows that the 50 points reached the server as well.
        Assert.Contains("\"totalpoints\":50", play.Post("ranking", "1"));
    }

    [Fact]
    public void WrongAnswersHalveThePointsAndTheThirdFailsTheMission()
    {
        using Play play = new Play();
        play.Do("gps 52 5", "marker Tower", "type MissionText-InputField eight", "click MissionText-Button");

        // After a wrong answer the dialog turns to the fail background, and the input is cleared
        // within a second.
        Assert.Contains("MissionText-Image background DialogFail", play.screen);
        Assert.Contains("MissionText-InputField []", play.Do("wait 1"));
        Assert.Equal(50, StaticVars.missionPoints);
        play.Do("type MissionText-InputField nine", "click MissionText-Button", "wait 1");
        // The points go from 100 to 50 after the first wrong answer and to 25 after the second.
        // The third wrong answer ends the mission with 0.
        Assert.Equal(25, StaticVars.missionPoints);

        Assert.Contains("MissionFailDialog", play.Do("type MissionText-InputField ten", "click MissionText-Button", "wait 3"));
        Assert.Contains("Score-Text: 0", play.Do("wait 3"));
        // Points are kept per team and then per mission, so this reads team 1, mission 1 (Tower).
        Assert.Equal(0, play.server.points["1"]["1"]);
    }

    [Fact]
    public void AFailedImageDownloadShowsTheDefaultImage()
    {
        using Play play = new Play();
        play.Do("wait 0.1");
        // The map needs its short wait before the semifinal marker state can be set. This is what
        // makes the Secret marker available here.
        play.host.main.GetComponent<OnlineMap>().SetSemiFinalMarkerState();

        Assert.Contains("MissionText-RawImage image DefaultImage", play.Do("gps 52 5", "marker Secret"));
    }

    [Fact]
    public void AnyAlternativeOfTheAnswerPasses()
    {
        using Play play = new Play();

        Assert.Contains("Score-Text: 100", play.Do("gps 52 5", "marker Tower", "type MissionText-InputField 7", "click MissionText-Button", "wait 6"));
    }

    [Fact]
    public void MultipleChoicePassesOnTheRightToggle()
    {
        using Play play = new Play();

        string screen = play.Do("gps 52 5", "marker Bridge");
        Assert.Contains("MissionMC-RawImage image DefaultImage", screen);
        // The toggles start off, and none is selected until the player clicks one.
        Assert.Contains("MissionMC-1-Toggle off\n    MissionMC-1-Label: a", screen);
        Assert.DoesNotContain("Toggle on", screen);

        // The third toggle is the right answer for Bridge and scores its 80 points.
        Assert.Contains("Score-Text: 80", play.Do("click MissionMC-3-Toggle", "click MissionMC-Button", "wait 6"));
    }

    [Fact]
    public void MultipleChoiceWithoutAnAnswerFailsAtOnce()
    {
        using Play play = new Play();

        // Submitting with no toggle selected shows the fail background at once, without any
        // wrong-answer rounds.
        Assert.Contains("MissionMC-Image background DialogFail", play.Do("gps 52 5", "marker Bridge", "click MissionMC-Button"));
        Assert.Contains("MissionFailDialog", play.Do("wait 3.5"));
        Assert.Contains("Score-Text: 0", play.Do("wait 3"));
        // Bridge is mission 2 for team 1 on the server.
        Assert.Equal(0, play.server.points["1"]["2"]);
    }

    [Fact]
    public void TwoMissionsLeftOpenTheSemifinalOnceAndOneLeftTheFinal()
    {
        using Play play = new Play();
        play.Do("wait 0.1");
        // The count is set after the map has loaded. Finishing Bridge leaves 2, which opens the
        // semifinal: Secret is shown but Bank is not. Finishing Tower afterwards leaves 1, which
        // reveals Bank.
        StaticVars.missionsRemaining = 3;

        string screen = play.Do("gps 52 5", "marker Bridge", "click MissionMC-3-Toggle", "click MissionMC-Button", "wait 5");
        Assert.Contains("GameFinalMessage-Text: El Professor", screen);
        Assert.Contains("sound FinalAlert", screen);
        Assert.Contains("[Secret]", screen);
        Assert.DoesNotContain("[Bank]", screen);
        // Opening the final through missions sets totalTime to openFinalTime, compared here to
        // zero decimal places.
        Assert.Equal(StaticVars.openFinalTime, StaticVars.totalTime, 0);
        // The final dialog is still up after another 9.5 seconds and gone half a second later.
        Assert.Contains("GameFinalDialog", play.Do("wait 9.5"));
        Assert.DoesNotContain("GameFinalDialog", play.Do("wait 0.5"));

        Assert.Contains("[Bank]", play.Do("marker Tower", "type MissionText-InputField 7", "click MissionText-Button", "wait 6"));
    }

    [Fact]
    public void TheTimerOpensTheFinalAfterADialogAndTheSemifinalNoLonger()
    {
        using Play play = new Play(() => StaticVars.totalTime = StaticVars.openFinalTime + 1f);
        play.Do("gps 52 5", "marker Bridge", "wait 2");

        Assert.True(play.host.main.GetComponent<Timer>().gameFinalTimerTriggered);
        // Although the timer has fired, the final dialog waits while the Bridge mission is still
        // open.
        Assert.DoesNotContain("GameFinalDialog", play.screen);
        StaticVars.missionsRemaining = 3;

        string screen = play.Do("click MissionMC-3-Toggle", "click MissionMC-Button", "wait 5.1");
        Assert.Contains("GameFinalDialog", screen);
        Assert.Contains("[Secret]", screen);
        // About 7.1 seconds have passed from openFinalTime + 1, which leaves roughly openFinalTime
        // - 6.1.
        Assert.True(StaticVars.totalTime < StaticVars.openFinalTime - 5f);
        // Here Secret still appears at two remaining missions, but semifinalEnabled stays false.
        Assert.False(StaticVars.semifinalEnabled);
    }

    [Fact]
    public void TheGameEndsWhenTheTimeIsUp()
    {
        using Play play = new Play(() => StaticVars.totalTime = 1f);

        // With one second on the clock, the game has not quit after 0.8 seconds but has quit by
        // 1.1, and the music stops with it.
        Assert.DoesNotContain("application quit", play.Do("wait 0.8"));
        string screen = play.Do("wait 0.3");
        Assert.Contains("application quit", screen);
        Assert.DoesNotContain("music", screen);
    }
}
