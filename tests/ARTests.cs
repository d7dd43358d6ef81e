/*
 * Scenario tests for the AR missions. Each test builds a fresh Play, gives it host commands as
 * strings (gps, marker, click, tap, drag, twist, type, wait) through Do, and checks the screen
 * text that Do returns, the static game state in StaticVars, or the points that play.server
 * records under a player and mission key. PlaceAR prepares a placed object, and most tests then
 * press Play-Toggle to start that object's game. The AR plane is reported 1.2 below the AR camera,
 * which gives every expected height of -1.20.
 */
using UnityEngine;
using Xunit;
using static Play;

public class ARTests
{
    [Fact]
    public void TheObjectIsPlacedOnThePlaneThenDraggedTurnedAndRescanned()
    {
        using Play play = new Play();

        // Before any AR mission has run, the mission button reads START;
        // APausedARMissionResumesAsItWas shows that it reads RESUME after a pause.
        string screen = play.Do("gps 52 5", "marker Safe");
        Assert.Contains("MissionAR-Text: START", screen);
        screen = play.Do("click MissionAR-Button");
        // Entering AR replaces the map and starts in scan mode, with the AR camera, session, light
        // and trackables all on.
        Assert.DoesNotContain("map", screen);
        Assert.Contains("Scan-Toggle on", screen);
        Assert.Contains("GuidanceMessage-Text: " + StaticVars.guidanceScanText, screen);
        Assert.Contains("AR camera on, session on, light on, trackables on", screen);
        // There is no Play toggle to press until Place has been chosen.
        Assert.DoesNotContain("Play-Toggle", screen);

        screen = play.Do("click Place-Toggle");
        Assert.Contains("Play-Toggle off\n  GuidanceMessage-Text: " + StaticVars.guidancePlaceText, screen);
        // The AR raycast finds no plane until the session has run for one second, so half a second
        // in nothing has been placed, and after the second half second the mesh appears.
        Assert.DoesNotContain("mesh", play.Do("wait 0.5"));
        // The camera yaw is 0 here, so the whole 1.75 of horizontal distance lies along z, at x 0.
        Assert.Contains("mesh Safe(Clone) at (0.00, -1.20, 1.75) yaw 0", play.Do("wait 0.5"));
        // A drag of 100 0 moves the object 0.20 along x, and its height and depth stay as they
        // were.
        Assert.Contains("mesh Safe(Clone) at (0.20, -1.20, 1.75) yaw 0", play.Do("drag 100 0"));
        // A twist adds its angle to the object's yaw, here 0 + 30.
        Assert.Contains("yaw 30", play.Do("twist 30"));

        // Rescanning removes the placed mesh and the Play toggle and shows the scan guidance
        // again.
        screen = play.Do("click Scan-Toggle");
        Assert.DoesNotContain("mesh", screen);
        Assert.DoesNotContain("Play-Toggle", screen);
        Assert.Contains("GuidanceMessage-Text: " + StaticVars.guidanceScanText, screen);
    }

    [Fact]
    public void PlacementKeepsAFixedHorizontalDistanceAndTheCameraHeading()
    {
        foreach (string marker in new[] { "Safe", "Car" })
        {
            using Play play = new Play();
            // The AR camera is pitched down 30 and turned 40. Placement must ignore the pitch and
            // follow only the heading.
            Scene.objects["ARCamera"].transform.localEulerAngles = new Vector3(30f, 40f, 0f);
            play.PlaceAR(marker);

            Vector3 position = StaticVars.meshSelected.position;
            // The horizontal distance is 6 for the Car and 1.75 for the other objects. For the
            // Safe, x = 1.75 * sin 40 ≈ 1.125 and z = 1.75 * cos 40 ≈ 1.341, so sqrt(x² + z²) =
            // 1.75 and atan2(x, z) = 40.
            Assert.Equal(marker == "Car" ? 6f : 1.75f, Mathf.Sqrt(position.x * position.x + position.z * position.z), 3);
            Assert.Equal(40f, Mathf.Atan2(position.x, position.z) * Mathf.Rad2Deg, 2);
            Assert.Equal(-1.2f, position.y, 3);
            // The object gets the camera's yaw but none of its pitch. The angles are compared as
            // text, so the two-decimal formatting absorbs float noise.
            Assert.Equal(new Vector3(0f, 40f, 0f).ToString(), StaticVars.meshSelected.localEulerAngles.ToString());
        }
    }

    [Fact]
    public void PlayFixesTheSafeAndItsKeysTypeTheCode()
    {
        using Play play = new Play();
        play.PlaceAR("Safe");

        // Once Play is pressed the safe stays where it was placed: this drag and twist leave it at
        // (0, -1.20, 1.75) with yaw 0, and the placement buttons are gone.
        string screen = play.Do("click Play-Toggle", "drag 100 0", "twist 30");
        Assert.Contains("at (0.00, -1.20, 1.75) yaw 0", screen);
        Assert.DoesNotContain("MissionARButtons", screen);
        Assert.Contains("HintFullScreen-Button\nBackToDialogFullScreen-Button\nMissionARQuit-Button\nMissionARSafe\n  MissionARSafe-Image\n  MissionARSafeMessage-Text: \nMissionARSafeRescan-Button", screen);
        // Each tapped key appends its digit to the message, so tapping 1 and then 2 shows 12.
        Assert.Contains("MissionARSafeMessage-Text: 12\n", play.Do("tap 1", "tap 2"));
    }

    [Fact]
    public void TheRightSafeCodeOpensTheDoorAndEndsTheMission()
    {
        using Play play = new Play();
        play.PlaceAR("Safe");

        // 4321 is the right code here; the success sound plays as soon as the fourth digit is
        // entered.
        Assert.Contains("sound Succes", play.Do("click Play-Toggle", "tap 4", "tap 3", "tap 2", "tap 1"));
        // The door reaches yaw -120 between 2.8 and 3.1 seconds after the code.
        Assert.DoesNotContain("safe-door yaw -120", play.Do("wait 2.8"));
        Assert.Contains("safe-door yaw -120", play.Do("wait 0.3"));

        // Two seconds later the AR view is gone and the map shows the success dialog.
        string screen = play.Do("wait 2");
        Assert.Contains("map", screen);
        Assert.Contains("MissionSuccessfullDialog", screen);
        Assert.DoesNotContain("AR camera", screen);
        Assert.DoesNotContain("mesh", screen);
        Assert.DoesNotContain("MissionARSafe", screen);
        // The score shows 120, the safe's full points; each wrong code halves them, 120 to 60 to
        // 30.
        Assert.Contains("Score-Text: 120", play.Do("wait 3"));
        Assert.Equal(120, play.server.points["1"]["4"]);
    }

    [Fact]
    public void EachWrongSafeCodeHalvesThePointsAndTheThirdFails()
    {
        using Play play = new Play();
        play.PlaceAR("Safe");

        // Four digits make a full code, so the fourth wrong tap shows the fail background.
        Assert.Contains("MissionARSafe-Image background DialogFail", play.Do("click Play-Toggle", "tap 1", "tap 1", "tap 1", "tap 1"));
        // One second after a wrong code the typed digits are cleared, ready for the next try.
        Assert.Contains("MissionARSafeMessage-Text: \n", play.Do("wait 1"));
        Assert.Equal(60, StaticVars.missionPoints);
        play.Do("tap 2", "tap 2", "tap 2", "tap 2", "wait 1");
        Assert.Equal(30, StaticVars.missionPoints);

        // The third wrong code ends the mission: the fail dialog shows about 3.1 seconds later and
        // the score is 0.
        Assert.Contains("MissionFailDialog", play.Do("tap 3", "tap 3", "tap 3", "tap 3", "wait 3.1"));
        Assert.Contains("Score-Text: 0", play.Do("wait 3"));
    }

    [Fact]
    public void TheSafeRescanBlocksTheKeysUntilNoAndRestartsOnYes()
    {
        using Play play = new Play();
        play.PlaceAR("Safe");

        // While the rescan question is open the key taps are ignored, so the message stays empty.
        string screen = play.Do("click Play-Toggle", "click MissionARSafeRescan-Button", "tap 1");
        Assert.Contains("MissionARSafeRescanYes-Button", screen);
        Assert.Contains("MissionARSafeMessage-Text: \n", screen);
        // Answering No gives the keys back, and the next tap is recorded.
        Assert.Contains("MissionARSafeMessage-Text: 1\n", play.Do("click MissionARSafeRescanNo-Button", "tap 1"));

        // Answering Yes takes away the safe and its panel and goes back to scanning.
        screen = play.Do("click MissionARSafeRescan-Button", "click MissionARSafeRescanYes-Button");
        Assert.DoesNotContain("mesh", screen);
        Assert.DoesNotContain("MissionARSafe", screen);
        Assert.Contains("Scan-Toggle on", screen);
    }

    [Fact]
    public void TheDecoderPassesOnTheRightAnswerAndFailsAtOnceOnAWrongOne()
    {
        // "Orion" is the answer the decoder accepts, giving 100 points under mission key "7".
        // "lyra" is wrong and fails the mission at once with 0 points, with no halving and no
        // second try.
        foreach (string answer in new[] { "Orion", "lyra" })
        {
            using Play play = new Play();
            play.PlaceAR("Decoder");

            // The decoder's input field starts empty.
            Assert.Contains("MissionARDecoder-InputField []", play.Do("click Play-Toggle"));
            play.Do("type MissionARDecoder-InputField " + answer, "click MissionARDecoder-Button", "wait 8");
            Assert.Equal(answer == "lyra" ? 0 : 100, play.server.points["1"]["7"]);
        }
    }

    [Fact]
    public void TappingTheBombPassesTheMoonBase()
    {
        using Play play = new Play();
        play.PlaceAR("Moon");

        // Two seconds after Play the countdown reads 0:58, so it starts at one minute.
        Assert.Contains("MissionARMoonBaseTimer-Text: 0:58\n", play.Do("click Play-Toggle", "wait 2"));
        // Tapping the object named bomb shows the bomb icon and passes the mission, and 5.1
        // seconds later the score is 100.
        Assert.Contains("MissionARMoonBaseBombIcon-Image", play.Do("tap bomb"));
        Assert.Contains("Score-Text: 100", play.Do("wait 5.1"));
    }

    [Fact]
    public void TheMoonBaseCountdownsEndFailsTheMission()
    {
        using Play play = new Play();
        play.PlaceAR("Moon");

        // At 59.5 seconds half a second is left and the display shows 0:01, so it rounds the
        // remaining time up; at 60 it shows 0:00.
        Assert.Contains("MissionARMoonBaseTimer-Text: 0:01\n", play.Do("click Play-Toggle", "wait 59.5"));
        Assert.Contains("MissionARMoonBaseTimer-Text: 0:00\n", play.Do("wait 0.5"));
        // The fail dialog comes after the countdown ends, and the mission's points drop to 0.
        Assert.Contains("MissionFailDialog", play.Do("wait 2.1"));
        Assert.Equal(0, StaticVars.missionPoints);
    }

    [Fact]
    public void TheRightBankCodeOpensThePortalToTheFinalMusic()
    {
        using Play play = new Play();
        play.Do("wait 0.1");
        // The bank mission is reached only through the map's final marker state, which is set here
        // before placing.
        play.host.main.GetComponent<OnlineMap>().SetFinalMarkerState();
        play.PlaceAR("Bank");

        // 9876 is the right bank code here; it starts the final music at once and takes away the
        // bank's panel.
        string screen = play.Do("click Play-Toggle", "type MissionARBank-InputField 9876", "click MissionARBank-Button");
        Assert.Contains("music MusicFinal", screen);
        Assert.DoesNotContain("MissionARBank", screen);
        // Three seconds on the portal has turned to yaw -90, and 5.1 seconds after that the score
        // shows the full 200.
        Assert.Contains("portal yaw -90", play.Do("wait 3"));
        Assert.Contains("Score-Text: 200", play.Do("wait 5.1"));
    }

    [Fact]
    public void WrongBankCodesHalveThePointsAndTheThirdFails()
    {
        using Play play = new Play();
        play.Do("wait 0.1");
        play.host.main.GetComponent<OnlineMap>().SetFinalMarkerState();
        play.PlaceAR("Bank");

        play.Do("click Play-Toggle", "type MissionARBank-InputField 1", "click MissionARBank-Button", "wait 1");
        // One wrong bank code halves 200 to 100. The field keeps the 1, so the next two clicks are
        // the second and third wrong tries, and the third fails the mission.
        Assert.Equal(100, StaticVars.missionPoints);
        play.Do("click MissionARBank-Button", "wait 1", "click MissionARBank-Button", "wait 3.1");
        Assert.Contains("MissionFailDialog", play.screen);
        Assert.Equal(0, StaticVars.missionPoints);
    }

    [Fact]
    public void ASubmitClickedAgainDuringTheFailAlertCountsOnce()
    {
        foreach (string marker in new[] { "Decoder", "Bank" })
        {
            using Play play = new Play();
            play.Do("wait 0.1");
            play.host.main.GetComponent<OnlineMap>().SetFinalMarkerState();
            play.PlaceAR(marker);

            // The submit button is clicked twice in a row with a wrong answer, while the fail
            // alert for the first click is still showing.
            play.Do("click Play-Toggle", "type MissionAR" + marker + "-InputField 1", "click MissionAR" + marker + "-Button", "click MissionAR" + marker + "-Button", "wait 8");
            // The second click adds nothing: the Bank halves once, 200 to 100, not to 50; the
            // Decoder fails once, with 0 points.
            Assert.Equal(marker == "Bank" ? 100 : 0, StaticVars.missionPoints);
            // missionsRemaining drops from 9 to 8 only when a mission ends, which happens for the
            // Decoder and not for the Bank after one wrong code.
            Assert.Equal(marker == "Bank" ? 9 : 8, StaticVars.missionsRemaining);
            // QuitOpen-Button becomes interactable only after the mission has ended.
            Assert.Equal(marker == "Decoder", Ui<UnityEngine.UI.Button>("QuitOpen-Button").interactable);
        }
    }

    [Fact]
    public void QuitAsksFirstThenNoRestoresAndYesFails()
    {
        using Play play = new Play();
        play.PlaceAR("Decoder");

        // The quit question hides the object's panel and disables its own button.
        string screen = play.Do("click Play-Toggle", "click MissionARQuit-Button");
        Assert.Contains("MissionARQuitDialog", screen);
        Assert.Contains("MissionARQuit-Button (not interactable)", screen);
        Assert.DoesNotContain("MissionARDecoder", screen);
        // Answering No brings the panel back and makes every button interactable again.
        screen = play.Do("click MissionARQuitNo-Button");
        Assert.Contains("MissionARDecoder-InputField", screen);
        Assert.DoesNotContain("not interactable", screen);

        // Answering Yes fails the mission: the fail dialog shows within 2 seconds, and 3 seconds
        // later the score is 0.
        Assert.Contains("MissionFailDialog", play.Do("click MissionARQuit-Button", "click MissionARQuitYes-Button", "wait 2"));
        Assert.Contains("Score-Text: 0", play.Do("wait 3"));
    }

    [Fact]
    public void QuittingWhilePlacingLeavesTheNextObjectFixedAtPlay()
    {
        using Play play = new Play();
        play.PlaceAR("Safe");
        // The Safe is abandoned before Play is ever pressed: the player goes back to the map,
        // resumes, quits and confirms, then waits for the failure to finish.
        play.Do("click BackToDialogFullScreen-Button", "click MissionAR-Button", "click MissionARQuit-Button", "click MissionARQuitYes-Button", "wait 5.1");
        play.PlaceAR("Decoder");

        // The next object must still be held in place once Play is pressed, as if the first
        // mission had ended normally.
        string screen = play.Do("click Play-Toggle", "drag 100 0", "click MissionARQuit-Button", "click MissionARQuitNo-Button");
        Assert.Contains("mesh Decoder(Clone) at (0.00, -1.20, 1.75)", screen);
        Assert.DoesNotContain("MissionARButtons", screen);
    }

    [Fact]
    public void AMissionThatEndsWhilePausedReturnsToTheMap()
    {
        using Play play = new Play();
        play.PlaceAR("Moon");

        // The player leaves for the map during the moon countdown. The countdown still runs out,
        // and the mission fails with 0 points without reopening the AR dialog.
        string screen = play.Do("click Play-Toggle", "click BackToDialogFullScreen-Button", "wait 65.1");
        Assert.Contains("Score-Text: 0", screen);
        Assert.DoesNotContain("MissionARDialog", screen);
    }

    [Fact]
    public void AQuitWhileTheObjectEndsTheMissionEndsItOnce()
    {
        // A wrong four-digit safe code as comma-separated steps. Joined three times with ",wait
        // 1," it becomes one list of 14 steps that Split(',') turns back into separate commands.
        string wrongCode = "tap 1,tap 1,tap 1,tap 1";

        // Each case brings the object close to its own ending (the moon countdown nearly run out,
        // the bank portal opening, or a third wrong safe code) before the quit is confirmed.
        foreach ((string marker, string steps) in new[] { ("Moon", "wait 58.6"), ("Bank", "type MissionARBank-InputField 9876,click MissionARBank-Button,wait 1.5"), ("Safe", string.Join(",wait 1,", wrongCode, wrongCode, wrongCode)) })
        {
            using Play play = new Play();
            play.Do("wait 0.1");
            play.host.main.GetComponent<OnlineMap>().SetFinalMarkerState();
            play.PlaceAR(marker);

            play.Do("click Play-Toggle");
            play.Do(steps.Split(','));
            play.Do("click MissionARQuit-Button", "click MissionARQuitYes-Button", "wait 8");
            Assert.True(Ui<UnityEngine.UI.Button>("QuitOpen-Button").interactable);
            // The mission is counted as ended once: missionsRemaining goes from 9 to 8, not lower.
            Assert.Equal(8, StaticVars.missionsRemaining);
        }
    }

    [Fact]
    public void AnEndWhileTheQuitDialogIsOpenGivesItsButtonsBack()
    {
        using Play play = new Play();
        play.PlaceAR("Moon");

        // The countdown runs out while the quit question is open and no answer is given.
        play.Do("click Play-Toggle", "wait 58", "click MissionARQuit-Button", "wait 8");
        // The ending must make the buttons that the quit question disabled interactable again.
        Assert.True(Ui<UnityEngine.UI.Button>("HintFullScreen-Button").interactable);
        Assert.True(Ui<UnityEngine.UI.Button>("BackToDialogFullScreen-Button").interactable);
        Assert.True(Ui<UnityEngine.UI.Button>("MissionARQuit-Button").interactable);
    }

    [Fact]
    public void APausedARMissionResumesAsItWas()
    {
        using Play play = new Play();
        play.PlaceAR("Decoder");

        // Going back to the map during a mission pauses it: the button reads RESUME and the
        // object's panel is hidden.
        string screen = play.Do("click Play-Toggle", "click BackToDialogFullScreen-Button");
        Assert.Contains("map", screen);
        Assert.Contains("MissionAR-Text: RESUME", screen);
        // While paused the AR session stays on, and the AR camera, light and trackables are off.
        Assert.Contains("AR camera off, session on, light off, trackables off", screen);
        Assert.DoesNotContain("MissionARDecoder", screen);

        screen = play.Do("click MissionAR-Button");
        Assert.Contains("MissionARDecoder-InputField", screen);
        // On resume the camera and light come back, and the trackables stay off because the object
        // has already been placed.
        Assert.Contains("AR camera on, session on, light on, trackables off", screen);
        Assert.DoesNotContain("map", screen);
    }

    [Fact]
    public void TheARHintSitsAboveTheObjectsDialogAndHalvesThePoints()
    {
        using Play play = new Play();
        play.PlaceAR("Decoder");

        // The hint is shown during the object's game with the decoder's hint text.
        Assert.Contains("HintMessage-Text: Decoder hint", play.Do("click Play-Toggle", "click HintFullScreen-Button"));
        // The object's dialog is moved up to y 300 so that it sits above the hint.
        Assert.Equal(300f, Scene.objects["MissionARDecoder"].transform.localPosition.y);
        // Taking the hint halves the decoder's 100 points to 50.
        Assert.Equal(50, StaticVars.missionPoints);
    }
}
