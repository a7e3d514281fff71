/*
 * Clicks through the main menu and its pages in a child copy of the example and reads back the
 * printed screen, checking labels, cycling options and the values they apply. It also checks that
 * settings written to the preferences file come back when a new copy starts on the same file,
 * through Restart or a new Peer given that path. Each test disposes its peers, which kills any
 * still running and deletes the file.
 */
using System.IO;
using Xunit;

public class MainMenuTests
{
    [Fact]
    public void OpensWithTheFadeTheTitleAndItsButtonsAndTheFooterOpensTheSite()
    {
        using var game = new Peer();
        Assert.Contains("(image fade)", game.Last);
        Assert.Contains("| Main Menu", game.Last);
        foreach (string button in new[] { "[- Solo]", "[- Multiplayer (WIP)]", "[- Options]", "[- Extras]", "[- Exit]" })
        {
            Assert.Contains(button, game.Last);
        }
        // The version label in the footer is a button whose click logs an OpenURL call.
        Assert.Contains("log: OpenURL", game.Do("click v1.2"));
    }

    [Fact]
    public void SoloShowsTheLevelCyclesTheFourWithTheirPresetsAndStartsTheChosenOne()
    {
        using var game = new Peer();
        string solo = game.Choose("Unusual Downtown");
        foreach (string shown in new[] { "[Unusual Downtown]  [1/4]", "Best Time : 00:00:000", "Difficulty : Easy", "Length : Short", "[- Game Mode] (disabled)", "[- Back]" })
        {
            Assert.Contains(shown, solo);
        }
        // Each click on the level button moves to the next of the four levels and swaps the
        // scene's preset to match; after Wanderer Hideout it wraps back to Unusual Downtown.
        Assert.Contains("[Blast Tendency]  [2/4]", game.Do("click Unusual Downtown"));
        Assert.Contains("Preset BlastTendency", game.Do("objects"));
        Assert.DoesNotContain("Preset UnusualDowntown", game.Last);
        game.Do("click Blast Tendency", "click Elevated Highground");
        Assert.Contains("[Unusual Downtown]  [1/4]", game.Do("click Wanderer Hideout"));
        game.Do("click Unusual Downtown");
        // Clicking Unusual Downtown moves the choice on to Blast Tendency, so Start loads that
        // scene.
        Assert.Contains("== BlastTendency", game.Do("click Start"));
    }

    [Fact]
    public void VideoOptionsTakeEffectAndAreReadAgainAtTheNextStart()
    {
        using var game = new Peer();
        game.Do("click Options", "click Video", "click Resolution");
        // A picked resolution applies at once, windowed until Full-Screen is clicked.
        Assert.Contains("screen 1280x720 windowed", game.Do("click 1280x720"));
        Assert.Contains("screen 1280x720 full-screen", game.Do("click Full-Screen"));
        game.Do("click Back");
        // Anti-aliasing starts Off and steps x2, x4, x8, Off and round again; VSync steps Double
        // Buffer, Triple Buffer, Off.
        foreach (string label in new[] { "x2", "x4", "x8", "Off", "x2" })
        {
            Assert.Contains("[- Anti-Aliasing : " + label + "]", game.Do("click Anti-Aliasing"));
        }
        foreach (string label in new[] { "Double Buffer", "Triple Buffer", "Off", "Double Buffer" })
        {
            Assert.Contains("[- VSync : " + label + "]", game.Do("click VSync"));
        }
        game.Do("click Visuals Effect");
        foreach (string effect in new[] { "Motion Blur : On", "Particles : Off", "Tilt Shift : On", "Crease : Off", "Post-Antialiasing : Off", "Bloom : Off" })
        {
            // Each click flips one effect; the button label is the part before the colon, and the
            // expected state is what one flip gives from the default.
            Assert.Contains(effect, game.Do("click " + effect.Split(':')[0].Trim()));
        }
        game.Do("click Back", "click Back");
        using var again = game.Restart();
        // The new copy applies the saved settings at start: 1280x720 full-screen with
        // anti-aliasing x2 and VSync Double Buffer, printed as AA 2 and vsync 1.
        Assert.Contains("screen 1280x720 full-screen | AA 2 | vsync 1", again.Last);
        Assert.Contains("[- Tilt Shift : On]", again.Do("click Options", "click Video", "click Visuals Effect"));
        Assert.Contains("[- Bloom : Off]", again.Last);
    }

    [Fact]
    public void TheVolumeIsRoundedToTwoDecimalsAndTheMusicFollowsIt()
    {
        using var game = new Peer();
        // Slider 1 on the audio page sets the volume; 0.456 is shown and kept as 0.46, which the
        // music plays once the page is left and again after a restart.
        Assert.Contains("- Volume : 0.46", game.Do("click Options", "click Audio", "slide 1 0.456"));
        Assert.Contains("music 0.46", game.Do("click Back"));
        using var again = game.Restart();
        Assert.Contains("music 0.46", again.Last);
    }

    [Fact]
    public void TheFieldOfViewStaysInItsRangeAndTheLanguageSwitchesEveryLabel()
    {
        using var game = new Peer();
        // Slider 1 on the game page is the field of view; 20 is raised to the lowest allowed
        // value, 50.
        Assert.Contains("- Field of View : 50", game.Do("click Options", "click Game", "slide 1 20"));
        // The Language button switches every label, including the main menu title behind the page,
        // and switching back restores the English ones.
        string french = game.Do("click Language");
        Assert.Contains("| Menu Principal", french);
        Assert.Contains("[- Langue : Français]", french);
        Assert.Contains("[- Jeu]", game.Do("click Retour"));
        Assert.Contains("[- Game]", game.Do("click Jeu", "click Langue", "click Back"));
        game.Do("quit");
        Assert.True(game.Ended);
        // Waiting for the exit first keeps the copy from writing the file after the edit; a value
        // of 120 put there by hand is read back as 65.
        File.WriteAllText(game.Prefs, game.Saved.Replace("FOView\t50", "FOView\t120"));
        using var again = new Peer(game.Prefs);
        Assert.Contains("- Field of View : 65", again.Do("click Options", "click Game"));
    }

    [Fact]
    public void ControlsSetTheSensitivitiesAndRebindKeysRefusingOneInUse()
    {
        using var game = new Peer();
        game.Do("click Options", "click Controls", "slide 1 7");
        // Slider 1 on the controls page is X sensitivity; Equalize copies its value to Y.
        Assert.Contains("- Y Sens : 7", game.Do("click Equalize"));
        game.Do("click Controls", "click Forward");
        // While a key is awaited, the row is disabled.
        Assert.Contains("[- Forward : Waiting for Input] (disabled)", game.Last);
        Assert.Contains("[- Forward : Z]", game.Do("press Z"));
        game.Do("click Backward", "press Z");
        // A key already bound elsewhere is refused, and Cancel keeps the old S binding.
        Assert.Contains("[- Backward : Key already in use] (disabled)", game.Last);
        Assert.Contains("[- Cancel]", game.Last);
        Assert.Contains("[- Backward : S]", game.Do("click Cancel"));
        game.Do("click Back", "click Back");
        using var again = game.Restart();
        Assert.Contains("- X Sens : 7", again.Do("click Options", "click Controls"));
        Assert.Contains("[- Forward : Z]", again.Do("click Controls"));
    }

    [Fact]
    public void CreditsShowTheTextWithTheFirstPresetAndStatsIsDisabled()
    {
        using var game = new Peer();
        game.Choose("Blast Tendency");
        game.Do("click Back");
        // Stats is disabled and Credits shows the credits text; the scene behind them switches to
        // the first preset even though Blast Tendency was last chosen in Solo.
        Assert.Contains("[   - Stats] (disabled)", game.Do("click Extras"));
        Assert.Contains("Jeu par", game.Do("click Credits"));
        Assert.Contains("Preset UnusualDowntown", game.Do("objects"));
        Assert.DoesNotContain("Preset BlastTendency", game.Last);
        Assert.Contains("[   - Credits]", game.Do("click Back"));
    }

    [Fact]
    public void TheNicknameIsSavedAndShownAgainAtTheNextStart()
    {
        using var game = new Peer();
        // The verbatim string sends a backslash and an n, not a line break; the nickname must come
        // back unchanged after a restart.
        game.Do("click Multiplayer", "click Player Options", @"type 1 Al\nice", "click Back");
        using var again = game.Restart();
        Assert.Contains(@"- Nickname :  {1: Al\nice}", again.Do("click Multiplayer", "click Player Options"));
    }

    [Fact]
    public void ExitEndsTheGameAndF10WipesThePreferencesAndQuits()
    {
        using var game = new Peer();
        // The volume set before Exit is played by the next copy started on the same file.
        game.Do("click Options", "click Audio", "slide 1 0.8", "click Back", "click Back", "click Exit");
        Assert.True(game.Ended);
        using var again = new Peer(game.Prefs);
        Assert.Contains("music 0.8", again.Last);
        // F10 empties the preferences file and quits, so a further copy falls back to the default
        // volume, 0.25.
        again.Do("press F10");
        Assert.True(again.Ended);
        Assert.Equal(string.Empty, again.Saved);
        using var fresh = new Peer(game.Prefs);
        Assert.Contains("music 0.25", fresh.Do("wait 1"));
    }
}
