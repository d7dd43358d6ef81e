/*
 * Checks the start of a game and the menu. At start the team name, a zero score and looped music
 * are shown, with no dialog and no AR camera. The options dialog toggles the music and disables
 * the ranking button, and quitting needs an eight-character code that matches.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class StartTests
{
    [Fact]
    public void StartShowsTeamScoreAndMusicWithDialogsHidden()
    {
        using Play play = new Play();
        // PrintScreen reads the screen as the game starts, before any command has run.
        string screen = play.host.PrintScreen();

        Assert.Contains("TeamName-Text: Red Foxes\n  Score-Text: 0\n", screen);
        Assert.Contains("music MusicGeneral (looped)", screen);
        Assert.DoesNotContain("Dialog", screen);
        Assert.DoesNotContain("AR camera", screen);
        Assert.Null(GameObject.Find("Camera3D-AR-DEBUG"));
    }

    [Fact]
    public void OptionsToggleTheMusicAndBlockTheMenu()
    {
        using Play play = new Play();

        Assert.Contains("OptionsDialogMusic-Toggle on", play.Do("click OptionsOpen-Button"));
        Assert.False(Ui<Button>("RankingOpen-Button").interactable);
        // Switching the toggle off stops the music, and switching it on again restarts
        // MusicGeneral.
        Assert.DoesNotContain("music", play.Do("click OptionsDialogMusic-Toggle"));
        Assert.Contains("music MusicGeneral", play.Do("click OptionsDialogMusic-Toggle"));
        play.Do("click OptionsDialogClose-Button");
        Assert.False(Shown("OptionsDialog"));
        Assert.True(Ui<Button>("RankingOpen-Button").interactable);
    }

    [Fact]
    public void QuitNeedsEightCharactersAndTheRightCode()
    {
        using Play play = new Play();

        // Seven characters leave the submit button disabled.
        Assert.Contains("QuitSubmit-Button (not interactable)", play.Do("click QuitOpen-Button", "type QuitInput-InputField 1234567"));
        // A code of the right length but the wrong value does not quit, even after a second.
        Assert.DoesNotContain("application quit", play.Do("type QuitInput-InputField 87654321", "click QuitSubmit-Button", "wait 1"));
        Assert.DoesNotContain("QuitDialog", play.Do("click QuitDialogClose-Button"));

        string screen = play.Do("click QuitOpen-Button", "type QuitInput-InputField 12345678", "click QuitSubmit-Button");
        // UI input is switched off before the application quits.
        Assert.Contains("UI input off\napplication quit", screen);
        Assert.DoesNotContain("music", screen);
    }
}
