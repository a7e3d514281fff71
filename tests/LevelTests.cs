/*
 * Plays through a level in a child copy of the example, one typed command at a time, and checks
 * the HUD, timer, movement, camera, deaths, end screen, pause menu and saved options against the
 * text each command prints. Level picks a level in Solo and starts it, and Position pulls a
 * labelled x, y, z triple out of that text. Each test owns and disposes its Peer, so its
 * preferences file is deleted afterwards. The expected numbers assume 60 frames a second: thirty
 * frames of waiting move the timer by 500 ms.
 */
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class LevelTests
{
    /// <summary>
    /// Cycles the Solo level button until the named level shows, then starts it; with no peer given
    /// it makes a new one, which the caller must dispose.
    /// </summary>
    private static Peer Level(string level = "Unusual Downtown", Peer game = null)
    {
        game ??= new Peer();
        game.Choose(level);
        game.Do("click Start");
        return game;
    }

    private static float[] Position(string output, string name = "player ")
    {
        // Takes the first "label (x, y, z)" in the output, with the label matched
        // case-sensitively; if nothing matches, the groups are empty and float.Parse throws,
        // failing the test.
        Match m = Regex.Match(output, Regex.Escape(name) + @"\((-?[\d.]+), (-?[\d.]+), (-?[\d.]+)\)");
        // InvariantCulture keeps the dot as the decimal separator whatever the machine's locale.
        return new[] { 1, 2, 3 }.Select(i => float.Parse(m.Groups[i].Value, CultureInfo.InvariantCulture)).ToArray();
    }

    [Fact]
    public void TheHudShowsAndTheTimerStartsAtTheFirstKeyThatIsNotResetPauseChatOrTheMouse()
    {
        using var game = Level();
        foreach (string shown in new[] { "Time | Death(s) : 0", "00:00:000", "0000MPH", "Speed | Min : 000" })
        {
            Assert.Contains(shown, game.Last);
        }
        // Reset, chat, the mouse button and a pause opened and closed again must all leave the
        // clock at zero; only E then starts it, and 30 frames later it reads 00:00:500.
        game.Do("press R", "press T", "press Mouse0", "press Escape", "press Escape");
        Assert.Contains("00:00:000", game.Do("wait 30"));
        game.Do("press E");
        Assert.Contains("00:00:500", game.Do("wait 30"));
    }

    [Fact]
    public void WalkingMovesAt20UnitsASecondEachWayAndNoFasterAslant()
    {
        using var game = Level("Blast Tendency");
        // Sixty frames of W is one second at 20 units a second, so z goes from 0 to 20 while the
        // HUD shows 1200MPH; sprinting below pairs 25 units with 1500MPH.
        Assert.Contains("1200MPH", game.Do("hold W 60"));
        Assert.Equal(new[] { 0f, 1f, 20f }, Position(game.Do("wait 1")));
        // Holding S for the same time brings z back to 0, and 15 frames of A and then D cover 5
        // units each way (20 × 15 / 60).
        Assert.Equal(0f, Position(game.Do("hold S 60", "wait 1"))[2], 3);
        Assert.Equal(-5f, Position(game.Do("hold A 15", "wait 1"))[0], 3);
        Assert.Equal(0f, Position(game.Do("hold D 15", "wait 1"))[0], 3);
        // Holding two movement keys together must not add their speeds: the readout stays at or
        // under 1200.
        Assert.True(int.Parse(Regex.Match(game.Do("hold W+D 30"), @"(\d{4})MPH").Groups[1].Value) <= 1200);
    }

    [Fact]
    public void SprintingRunsAt25AndWidensTheViewThenNarrowsItBack()
    {
        using var game = Level();
        // Ten frames of sprinting already show the 25-unit speed (1500MPH) with the view only part
        // way from 80 to 90; 30 more frames reach 90, and letting go steps back to 85 after 10
        // frames and 80 after 20 more.
        string sprint = game.Do("hold W+LeftShift 10");
        Assert.Contains("1500MPH", sprint);
        Assert.Contains("fov 85", sprint);
        Assert.Contains("fov 90", game.Do("hold W+LeftShift 30"));
        Assert.Contains("fov 85", game.Do("wait 10"));
        Assert.Contains("fov 80", game.Do("wait 20"));
    }

    [Fact]
    public void SpaceJumpsAndLandsAndTheScrollWheelJumpsOnceItsOptionIsOn()
    {
        using var game = Level();
        // Ten frames after Space the player is above its standing height of 1, and 60 more frames
        // land it there; a scroll does nothing until its option is turned on, after which the same
        // scroll lifts the player.
        Assert.True(Position(game.Do("press Space", "wait 10"))[1] > 1.5f);
        Assert.Equal(1f, Position(game.Do("wait 60"))[1]);
        Assert.Equal(1f, Position(game.Do("scroll 1", "wait 10"))[1]);
        game.Do("press Escape", "click Options", "click Controls");
        Assert.Contains("[- Jump with scrollwheel : On]", game.Do("click Jump with scrollwheel"));
        game.Do("click Back", "click Back", "press Escape");
        Assert.True(Position(game.Do("scroll 1", "wait 10"))[1] > 1.5f);
    }

    [Fact]
    public void TheMouseTurnsThePlayerAndTheCameraAndNothingMovesWhilePaused()
    {
        using var game = Level();
        // Moving the mouse turns the player to face +x while it stays level; the camera, 0.9 above
        // the player, also pitches, so its facing gains a y part.
        string turned = game.Do("mouse 45 10", "objects");
        Assert.Contains("Player (0.00, 1.00, 0.00) facing (1.00, 0.00, 0.00)", turned);
        Assert.Contains("Main Camera (0.00, 1.90, 0.00) facing (0.94, 0.34, 0.00)", turned);
        // After the turn, W carries the player along x: 30 frames at 20 units a second gives 10.
        Assert.True(Position(game.Do("hold W 30"))[0] > 9f);
        float[] paused = Position(game.Do("press Escape"));
        // While paused, neither the mouse nor W changes the position or the facing.
        Assert.Equal(paused, Position(game.Do("mouse 45 10", "hold W 30")));
        Assert.Contains("facing (1.00, 0.00, 0.00)", game.Do("objects"));
    }

    [Fact]
    public void ResetAndTheDeathBoxPutThePlayerBackCountADeathAndStopTheTimer()
    {
        using var game = Level();
        // Reset before moving counts no death; after moving it counts one, puts the player back at
        // (0, 1, 0) and leaves the timer stopped at zero.
        Assert.Contains("Time | Death(s) : 0", game.Do("press R"));
        string reset = game.Do("hold W 30", "press R");
        Assert.Contains("Time | Death(s) : 1", reset);
        Assert.Equal(new[] { 0f, 1f, 0f }, Position(reset));
        Assert.Contains("00:00:000", game.Do("wait 30"));
        // Thirty frames of A would reach x = -10; the death box catches the player first, counts a
        // second death and puts it back, so x stays above -7.
        string died = game.Do("hold A 30");
        Assert.Contains("Time | Death(s) : 2", died);
        Assert.True(Position(died)[0] > -7f);
    }

    [Fact]
    public void TheEndDoorShowsTheRunAndKeepsTheFastestTimeOfEachLevel()
    {
        using var game = Level();
        // Three seconds of W reach the end door at 2.833 s; the end screen stops time, frees the
        // cursor and records that run as the best.
        string end = game.Do("hold W 180");
        foreach (string shown in new[] { "| 00:02:833", "- Best Time : 00:02:833", "- Dev Time : 00:12:208", "[- Restart]", "[- Leaderboards] (disabled)", "[- Main Menu]", "time x0", "cursor free" })
        {
            Assert.Contains(shown, end);
        }
        // Restarting from the end screen counts a death; a slower run of 3.349 leaves the best at
        // 2.833, while a sprinting run of 2.266 replaces it.
        string again = game.Do("click Restart", "press E", "wait 30", "hold W 180");
        Assert.Contains("Time | Death(s) : 1", again);
        Assert.Contains("| 00:03:349", again);
        Assert.Contains("- Best Time : 00:02:833", again);
        Assert.Contains("- Best Time : 00:02:266", game.Do("click Restart", "hold W+LeftShift 180"));
        game.Do("click Main Menu");
        // Back in Solo each level has its own best time: Unusual Downtown keeps 2.266 and the next
        // level in the cycle starts at zero.
        Assert.Contains("Best Time : 00:02:266", game.Choose("Unusual Downtown"));
        Assert.Contains("Best Time : 00:00:000", game.Do("click Unusual Downtown"));
        string second = game.Do("click Start", "hold W 250");
        Assert.Contains("- Dev Time : 00:11:662", second);
        // Restart quits and starts a new copy on the same preferences file, so both levels' best
        // times must be read back from it.
        using var restarted = game.Restart();
        Assert.Contains("Best Time : 00:03:833", restarted.Choose("Blast Tendency"));
        Assert.Contains("Best Time : 00:02:266", restarted.Choose("Unusual Downtown"));
    }

    [Fact]
    public void EscapePausesWithItsMenuAndItsOptionsSwitchTheCameraEffectsAtOnce()
    {
        using var game = Level("Wanderer Hideout");
        string paused = game.Do("press Escape");
        foreach (string shown in new[] { "[- Continue]", "[- Restart]", "[- Options]", "[- Main Menu]", "time x0", "cursor free" })
        {
            Assert.Contains(shown, paused);
        }
        // While paused the camera's BlurEffect is listed as active; after resuming it is listed as
        // off.
        Assert.Contains(" BlurEffect ", game.Do("objects"));
        // Turning Particles and Motion Blur over takes effect without leaving the menu: the
        // particle system goes and CameraMotionBlur appears.
        game.Do("click Options", "click Video", "click Visuals Effect", "click Particles", "click Motion Blur");
        string effects = game.Do("objects");
        Assert.DoesNotContain("Particle System", effects);
        Assert.Contains(" CameraMotionBlur ", effects);
        game.Do("click Back", "click Back", "click Game");
        Assert.Contains("(image crosshair)", game.Do("click Crosshair"));
        game.Do("click Back", "click Back");
        string resumed = game.Do("press Escape");
        Assert.Contains("time x1", resumed);
        Assert.Contains("cursor locked", resumed);
        Assert.Contains("BlurEffect(off)", game.Do("objects"));
        // The crosshair choice is written to the preferences file as the key chCrosshair, a tab
        // and 1.
        Assert.Contains("chCrosshair\t1", game.Saved);
    }

    [Fact]
    public void F1ShowsTheFrameRateF2HidesTheHudAndF11RestoresTheDefaultsWithTheLabelsRight()
    {
        using var game = new Peer();
        // Switches the language to French, then rebinds Avancer to Z through the French labels
        // before starting a level.
        game.Do("click Options", "click Game", "click Language", "click Retour", "click Contr", "click Modifier", "click Avancer", "press Z", "click Retour", "click Retour", "click Retour");
        game.Do("click Solo", "click Jouer");
        Assert.Contains("60FPS", game.Do("press F1", "wait 30"));
        Assert.DoesNotContain("Temps | Mort(s)", game.Do("press F2"));
        // A second F2 brings the HUD back; F11 then restores the defaults but keeps the French
        // labels, prints no log line other than Hey!, and makes W move forward again, so the Z
        // binding is gone.
        string wiped = game.Do("press F2", "press F11");
        Assert.Contains("Temps | Mort(s) : 0", wiped);
        Assert.DoesNotContain("log: ", wiped.Replace("log: Hey!", ""));
        Assert.True(Position(game.Do("hold W 30"))[2] > 9f);
    }

    [Fact]
    public void AKeyReboundInTheMenuMovesThePlayer()
    {
        using var game = new Peer();
        // The rebind is made from the main menu before the level starts, so the level must read
        // the new key.
        game.Do("click Options", "click Controls", "click Controls", "click Forward", "press Z", "click Back", "click Back", "click Back");
        Level(game: game);
        Assert.Equal(0f, Position(game.Do("hold W 30"))[2]);
        Assert.True(Position(game.Do("hold Z 30"))[2] > 9f);
    }

    [Fact]
    public void TheMusicFollowsTheSavedVolumeTheStarsKeepAboveTheCameraAndTheRenderHooksRun()
    {
        using var game = new Peer();
        // Slider 1 of the audio page is the volume; the level's music must play at the 0.6 set
        // here.
        game.Do("click Options", "click Audio", "slide 1 0.6", "click Back", "click Back");
        Level("Elevated Highground", game);
        Assert.Contains("music 0.6", game.Do("hold D+W 30"));
        string objects = game.Do("objects");
        float[] camera = Position(objects, "Main Camera ");
        // The stars sit exactly 2 units above the camera.
        Assert.Equal(new[] { camera[0], camera[1] + 2, camera[2] }, Position(objects, "Stars "));
        // One more frame runs the render hooks, which must print no exception.
        Assert.DoesNotContain("Exception", game.Do("wait 1"));
    }
}
