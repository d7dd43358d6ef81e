/*
 * Checks the photo mission. The Fountain marker opens a camera view with hint, back and shutter
 * buttons. Submitting uploads a PNG that the server keeps under a team|mission key, and the
 * mission passes with no points. A later photorate post awards points, which the game shows in a
 * reward dialog once other dialogs are closed. Leaving the camera view pauses the mission, and
 * taking a photo or a hint survives the resume.
 */
using UnityEngine;
using Xunit;
using static Play;

public class PhotoTests
{
    /// <summary>
    /// This command opens the camera view from the mission dialog.
    /// </summary>
    private const string TakePhoto = "click MissionPhoto-Button";

    [Fact]
    public void APhotoMissionUploadsAPngAndPassesWithoutPoints()
    {
        using Play play = new Play();

        string screen = play.Do("gps 52 5", "marker Fountain");
        Assert.Contains("MissionPhoto-RawImage image downloaded", screen);
        Assert.Contains("MissionPhoto-Text: TAKE PICTURE", screen);
        screen = play.Do(TakePhoto);
        // The map is hidden while the camera view is shown.
        Assert.DoesNotContain("map", screen);
        // The full-screen buttons and the camera appear in this exact order, with the shutter
        // inside MissionPhotoButtons.
        Assert.Contains("HintFullScreen-Button\nBackToDialogFullScreen-Button\nMissionPhotoButtons\n  MissionPhotoShutter-Button\nphoto camera on", screen);
        Assert.Contains("MissionPhotoSubmit-Button", play.Do("click MissionPhotoShutter-Button"));

        screen = play.Do("click MissionPhotoSubmit-Button");
        Assert.Contains("MissionSuccessfullDialog", screen);
        Assert.DoesNotContain("photo camera", screen);
        Assert.DoesNotContain("MissionPhotoButtons", screen);
        // The key is team 1 and mission 3 (Fountain). The bytes must load as a 640 pixel wide
        // image.
        byte[] png = play.server.photos["1|3"];
        Texture2D photo = new Texture2D(1, 1);
        Assert.True(photo.LoadImage(png));
        Assert.Equal(640, photo.width);
        Assert.Contains("Score-Text: 0", play.Do("wait 3"));
        // No points entry exists for team 1 until the photo is rated.
        Assert.False(play.server.points.ContainsKey("1"));
    }

    [Fact]
    public void ARatedPhotoIsRewardedOnceAfterOpenDialogsClose()
    {
        using Play play = new Play();
        play.Do("gps 52 5", "marker Fountain", TakePhoto, "click MissionPhotoShutter-Button", "click MissionPhotoSubmit-Button", "wait 3");
        // The post carries team, mission and points: team 1, mission 3, 40 points.
        play.Post("photorate", "1|3|40");

        // Ten seconds with the options dialog open pass without the reward dialog appearing.
        Assert.DoesNotContain("MissionPhotoRewardDialog", play.Do("click OptionsOpen-Button", "wait 10"));
        string screen = play.Do("click OptionsDialogClose-Button", "wait 10");
        Assert.Contains("MissionPhotoRewardMessage-Text: Great job you have earned 40 points with the Fountain mission.", screen);
        // The reward dialog in turn disables the options button.
        Assert.Contains("OptionsOpen-Button (not interactable)", screen);
        Assert.Contains("Score-Text: 40", play.Do("wait 5"));
        // The reward dialog does not come back, so the 40 points are given only once.
        Assert.DoesNotContain("MissionPhotoRewardDialog", play.Do("wait 10"));
        Assert.Contains("\"totalpoints\":40", play.Post("ranking", "1"));
    }

    [Fact]
    public void APausedPhotoMissionResumesAsItWas()
    {
        using Play play = new Play();
        play.Do("gps 52 5", "marker Fountain", TakePhoto);

        // Going back shows the map again, turns the camera component off and relabels the mission
        // button RESUME.
        string screen = play.Do("click BackToDialogFullScreen-Button");
        Assert.Contains("map", screen);
        Assert.Contains("MissionPhoto-Text: RESUME", screen);
        Assert.Contains("photo camera component off", screen);
        Assert.Contains("MissionPhotoShutter-Button\nphoto camera on", play.Do(TakePhoto));

        // A photo taken before pausing is kept, so the resumed view shows submit instead of the
        // shutter.
        play.Do("click MissionPhotoShutter-Button", "click BackToDialogFullScreen-Button");
        screen = play.Do(TakePhoto);
        Assert.Contains("MissionPhotoSubmit-Button", screen);
        Assert.DoesNotContain("MissionPhotoShutter-Button", screen);
    }

    [Fact]
    public void TheCameraHintHalvesThePointsOnce()
    {
        using Play play = new Play();
        play.Do("gps 52 5", "marker Fountain", TakePhoto);

        string screen = play.Do("click HintFullScreen-Button");
        Assert.Contains("HintMessage-Text: Fountain hint", screen);
        Assert.DoesNotContain("HintFullScreen-Button", screen);
        // The hint leaves missionPoints at 25 and removes its button.
        Assert.Equal(25, StaticVars.missionPoints);
        // In the camera view the hint dialog sits at y 475.
        Assert.Equal(475f, Ui<RectTransform>("HintMessageDialog").anchoredPosition3D.y);
        // After pausing and resuming, the hint text stays shown and its button stays hidden.
        Assert.Contains("HintMessage-Text", play.Do("click BackToDialogFullScreen-Button", TakePhoto));
        Assert.DoesNotContain("HintFullScreen-Button", play.screen);
    }
}
