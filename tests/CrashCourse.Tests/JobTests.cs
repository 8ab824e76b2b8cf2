/*
 * One test for each thing a player does with the game, driven through its own screens by the
 * virtual pads and keys.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CrashCourse.Shared;
using CrashCourse.Shared.ContentManagement;
using CrashCourse.Shared.InputManagement;
using CrashCourse.Shared.Objects;
using CrashCourse.Shared.PlayerManagement;
using CrashCourse.Shared.StateMachine;
using CrashCourse.Shared.StateMachine.States;
using CrashCourse.Shared.TrackManagement;
using CrashCourse.Shared.UserInterface;
using GamePadStandIn;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Xunit;

public class JobTests : GameTest
{
    public JobTests(GameFixture fixture) : base(fixture) { }

    /// <summary>
    /// Reads the text of one UiTextObject: it takes the UiCollection held in the named field of a
    /// screen object and looks up the element stored under the given key.
    /// </summary>
    private string UiText(object state, string collection, string key) => ((UiTextObject)((UiCollection)Field(state, collection)).GetUiElement(key)).Text;

    [Fact]
    public void StartOpensTheTitleInA1920x1080WindowAndEscapeQuits()
    {
        // Deathzone must span exactly the 1920 by 1080 back buffer checked next. The
        // leaving-screen animation check in TimerRuleTests measures against its Bottom edge.
        Assert.Equal(new Rectangle(0, 0, 1920, 1080), Game1.Deathzone);
        Assert.Equal(1920, Game.GraphicsDevice.PresentationParameters.BackBufferWidth);
        Assert.IsType<TitleState>(Active);
        Assert.Equal("A - Continue", UiText(Active, "titleUiCollection", "proceed-hint"));

        // On the title screen, Escape ends the game instead of moving to another screen.
        PressKey(Keys.Escape);
        Assert.True(IsExiting);
    }

    [Fact]
    public void TitleGoesToTheMenuOnSpaceOrAAndToTheTutorialOnC()
    {
        Press("a");
        Assert.IsType<MenuState>(Active);

        // Initialize puts the machine back on the title screen, so each key is tried from the same
        // starting point.
        States.Initialize();
        PressKey(Keys.Space);
        Assert.IsType<MenuState>(Active);

        States.Initialize();
        PressKey(Keys.C);
        Assert.IsType<TutorialState>(Active);
    }

    [Fact]
    public void MenuMovesTheHighlightAndPressesEachButton()
    {
        Press("a");
        MenuUi menu = Get<MenuState>().MenuUi;
        // Reads the button text live, so each assert sees the highlight as it is after the last
        // press.
        string Highlighted() => ((Button)menu.ActiveButton).ButtonText;
        Assert.Equal("Play", Highlighted());
        Press("dpdown");
        Assert.Equal("Tutorial", Highlighted());
        // A full downward stick on pad 1 moves the highlight one step, the same as dpdown:
        // Tutorial to Editor.
        Press(1, "lefty", 1);
        Assert.Equal("Editor", Highlighted());
        Press("dpup");
        Assert.Equal("Tutorial", Highlighted());
        // Two ups from Tutorial go to Play and then past the top, so the highlight wraps round to
        // Exit at the bottom of the list.
        Press("dpup");
        Press("dpup");
        Assert.Equal("Exit", Highlighted());

        Press("a");
        Assert.True(IsExiting);

        // Button i sits i steps below Play, so pressing dpdown i times from a fresh menu and then
        // A must open the screen named at index i.
        string[] buttons = { "JoinState", "TutorialState", "EditorState" };
        for (int i = 0; i < buttons.Length; i++)
        {
            // ChangeToState alone does not draw a fresh menu; the Step after it lets the menu
            // update once before any press counts.
            States.ChangeToState("MenuState");
            Step();
            for (int down = 0; down < i; down++)
            {
                Press("dpdown");
            }
            Press("a");
            Assert.Equal(buttons[i], Active.GetType().Name);
        }

        States.ChangeToState("MenuState");
        Step();
        // Start opens the credits from any highlight, without moving to a button first.
        Press("start");
        Assert.IsType<CreditState>(Active);
    }

    [Fact]
    public void SelectSwitchesEveryScreenToGermanAndBackAndKeyLTheMenuAlone()
    {
        Press("a");
        // Back (select) changes the language, and every screen is expected to follow at once,
        // including the title and tutorial screens that are not active.
        Press("back");
        Assert.IsType<MenuState>(Active);
        Assert.Equal("Spielen", ((Button)Get<MenuState>().MenuUi.ActiveButton).ButtonText);
        Assert.Equal("A - Weiter", UiText(Get<TitleState>(), "titleUiCollection", "proceed-hint"));
        Assert.Equal("B - Zurück\nA - Weiter", UiText(Get<TutorialState>(), "proceedHints", "Hints"));

        Press("back");
        Assert.Equal("Play", ((Button)Get<MenuState>().MenuUi.ActiveButton).ButtonText);
        Assert.Equal("B - Back\nA - Continue", UiText(Get<TutorialState>(), "proceedHints", "Hints"));

        // After key L the menu button reads German while the tutorial hint is still English, so L
        // changes the menu text alone and not the language that select changes.
        PressKey(Keys.L, 10);
        Assert.Equal("Spielen", ((Button)Get<MenuState>().MenuUi.ActiveButton).ButtonText);
        Assert.Equal("B - Back\nA - Continue", UiText(Get<TutorialState>(), "proceedHints", "Hints"));
    }

    [Fact]
    public void CreditsGoBackToTheMenuOnStart()
    {
        Press("a");
        Press("start");
        Assert.IsType<CreditState>(Active);
        Press("start");
        Assert.IsType<MenuState>(Active);
    }

    [Fact]
    public void TutorialShowsFourPagesAndGoesBackOnBOrStart()
    {
        PressKey(Keys.C);
        // The tutorial begins on page 0, and each A moves stateCounter on by one: 1, 2, 3. The
        // fourth A leaves the last page and goes back to the menu.
        for (int page = 1; page < 4; page++)
        {
            Press("a");
            Assert.Equal(page, (int)Field(Active, "stateCounter"));
        }
        Press("a");
        Assert.IsType<MenuState>(Active);

        foreach (string back in new[] { "b", "start" })
        {
            // Each back control is tried from a fresh tutorial, so neither B nor start depends on
            // the page the other one left open.
            States.ChangeToState("TutorialState");
            Step();
            Press(back);
            Assert.IsType<MenuState>(Active);
        }
    }

    [Fact]
    public void JoinRegistersPadsOneToFourLetsTwoToFourLeaveAndMovesOn()
    {
        // The first A leaves the title and the second presses Play, which opens the join screen.
        Press("a");
        Press("a");
        InputManager input = States.InputManager;
        for (int pad = 1; pad <= 4; pad++)
        {
            // Each pad joins with its own A, so the player count grows by one per pad up to four.
            Press(pad, "a");
        }
        Assert.Equal(4, input.PlayerCount);
        Assert.IsType<JoinState>(Active);

        // Pad 2's B unregisters only that pad. The other three stay in the join order.
        Press(2, "b");
        Assert.False(input.IsControllerRegistered(PlayerIndex.Two));
        Assert.Equal(3, input.PlayerCount);

        // Pad 1's A moves on to the track choice, and B returns one screen at a time. Leaving the
        // join screen with B clears every registered player, so the count drops to 0.
        Press("a");
        Assert.IsType<ChooseTrackState>(Active);
        Press("b");
        Assert.IsType<JoinState>(Active);
        Press("b");
        Assert.IsType<MenuState>(Active);
        Assert.Equal(0, input.PlayerCount);

        Press("a");
        PressKey(Keys.C);
        Assert.IsType<TestState>(Active);
    }

    [Fact]
    public void TrackChoiceCyclesTracksAndRoundsDeletesASavedTrackAndStartsTheRace()
    {
        // Saving standard track 1 writes one file, so the list holds the three standard tracks
        // plus this saved one: 1/4.
        TrackManager.ExportTrackFromList(TrackManager.StandardTracks[1]);
        OpenTrackChoice(1);
        ChooseTrackState choice = Get<ChooseTrackState>();
        Assert.Equal("1/4", UiText(choice, "chooseTrackUI", "TrackIndex"));
        Press("dpleft");
        // Left from the first entry wraps to the last, which is the saved track.
        Assert.Equal("4/4", UiText(choice, "chooseTrackUI", "TrackIndex"));

        // Y deletes the highlighted saved track from disk. The list then shrinks and the index is
        // clamped: 3/3.
        Press("y");
        Assert.Empty(Directory.GetFiles(Game1.GamePath));
        Assert.Equal("3/3", UiText(choice, "chooseTrackUI", "TrackIndex"));

        // Beside a file that is no track, deleting two saved tracks in one visit deletes their own two files.
        File.WriteAllText(Path.Combine(Game1.GamePath, "bad.txt"), "Wobble\n");
        for (int i = 0; i < 3; i++)
        {
            // Writes standard tracks 0 to 2 as three more saved files, one tile name per line.
            // bad.txt is left out of the list, so reopening the screen with B then A shows 3 + 3 =
            // 6 entries.
            File.WriteAllLines(Path.Combine(Game1.GamePath, i + ".txt"), TrackManager.StandardTracks[i].Select(tile => tile.ToString()));
        }
        Press("b");
        Press("a");
        Assert.Equal("1/6", UiText(choice, "chooseTrackUI", "TrackIndex"));
        Press("dpleft");
        Press("dpleft");
        Press("dpleft");
        Press("y");
        Press("dpright");
        Press("y");
        // After two deletions four entries remain. Only bad.txt and the one saved track that was
        // not deleted are left on disk.
        Assert.Equal("3/4", UiText(choice, "chooseTrackUI", "TrackIndex"));
        string[] left = Directory.GetFiles(Game1.GamePath);
        Assert.Equal(2, left.Length);
        Assert.Contains(Path.Combine(Game1.GamePath, "bad.txt"), left);

        // From 3/4, left goes to 2/4, which is standard track 1 because standard tracks come
        // first. Up sets the score goal to 20 points, and four downs set it to 30 points.
        Press("dpleft");
        Press("dpup");
        Assert.Equal("20 Points", UiText(choice, "chooseTrackUI", "Rounds"));
        for (int i = 0; i < 4; i++)
        {
            Press("dpdown");
        }
        Assert.Equal("30 Points", UiText(choice, "chooseTrackUI", "Rounds"));

        Press("a");
        Assert.IsType<GameplayState>(Active);
        // Starting the race carries both choices over: the score goal of 30 and the list of
        // standard track 1.
        Assert.Equal(30, States.Rounds);
        Assert.Equal(TrackManager.StandardTracks[1], States.ChosenTrack);
    }

    [Fact]
    public void RaceSpreadsTheVehiclesTheyFollowTheTrackTheGoalAppearsAndTheMusicPlays()
    {
        StartRace(2);
        Player[] players = Race.PlayerManager.GetRegister().ToArray();
        Assert.Equal(2, players.Length);
        // The first vehicle starts aimed at the point of tile 1 and the second at the point of
        // tile 6, so the players start spread along the track.
        Assert.Same(Race.Track.GetTileByIndex(1).TrackPoint, players[0].Vehicle.CurrentTrackPoint);
        Assert.Same(Race.Track.GetTileByIndex(6).TrackPoint, players[1].Vehicle.CurrentTrackPoint);
        Assert.Equal(SoundState.Playing, Race.BackgroundMusic.State);

        // Only pad 1 holds the stick forward for one second, so its vehicle must end up faster
        // than the vehicle of pad 2, which was not touched.
        VirtualPads.Set(1, "lefty", -1);
        Wait(1);
        VirtualPads.Set(1, "lefty", 0);
        Assert.True(players[0].Vehicle.Speed > players[1].Vehicle.Speed);

        Assert.Null(Race.Goal);
        // There is no goal in the first second, but one exists after five seconds, and by then the
        // first vehicle has passed its starting tile by itself.
        Wait(4);
        Assert.NotNull(Race.Goal);
        Assert.NotSame(Race.Track.GetTileByIndex(1).TrackPoint, players[0].Vehicle.CurrentTrackPoint);
        Step(10);
    }

    [Fact]
    public void PauseResumesOrLeavesTheRace()
    {
        StartRace(1);
        Press("start");
        Assert.IsType<PauseState>(Active);
        // A on the pause screen resumes the same race, with its one player still registered.
        Press("a");
        Assert.IsType<GameplayState>(Active);
        Assert.Single(Race.PlayerManager.GetRegister());

        Press("start");
        // Only this pause's two buttons are drawn, so only the active one is highlighted.
        Assert.Equal(2, ((List<GameObject>)Field(Get<PauseState>().UiElementManager, "register")).Count);
        // Start also resumes, just as A does.
        Press("start");
        Assert.IsType<GameplayState>(Active);

        Press("start");
        // Right moves the highlight to the second button, which leaves the race. That clears the
        // players and stops the music.
        Press("dpright");
        Press("a");
        Assert.IsType<MenuState>(Active);
        Assert.Empty(Race.PlayerManager.GetRegister());
        Assert.Equal(SoundState.Stopped, Race.BackgroundMusic.State);
    }

    [Fact]
    public void EndShowsTheWinnerInItsColourAndGoesBackToTheMenu()
    {
        // Two players join. The two downs change the score goal before A starts the race.
        OpenTrackChoice(2);
        Press("dpdown");
        Press("dpdown");
        Press("a");
        // The five-second wait gives the race time to place its goal. Then player two gets score 4
        // and LeaderReachedGoal is called for that player, which ends the race.
        Wait(5);
        Player second = Race.PlayerManager.GetRegister()[1];
        second.Score = 4;
        Race.LeaderReachedGoal(second);

        Assert.IsType<EndState>(Active);
        UiTextObject winner = (UiTextObject)Field(Active, "winner");
        Assert.Equal("P2 wins!", winner.Text);
        // The winner line uses the colour set for pad Two in PlayerSettings.
        Assert.Equal(PlayerSettings.Settings[PlayerIndex.Two].Color, winner.Color);
        // One Step lets the end screen update before B is read; B then goes back to the menu.
        Step();
        Press("b");
        Assert.IsType<MenuState>(Active);
    }

    [Fact]
    public void EditorBuildsMirrorsAndSavesAClosedTrackThatTheTrackChoiceOffers()
    {
        Press("a");
        Press("dpdown");
        Press("dpdown");
        // Two downs from Play highlight Editor.
        Press("a");
        EditorState editor = Get<EditorState>();
        Assert.Equal("Start - Back\nA - Add tile\nB - Remove last tile\nY - Save track", UiText(editor, "proceedHints", "Hints"));

        // The first A adds a tile, dpdown changes the tile type to add, and the next A adds a
        // SlightRight tile. X mirrors that end tile to SlightLeft.
        Press("a");
        Press("dpdown");
        Press("a");
        Assert.Equal(TrackManager.TrackTile.SlightRight, editor.Track.End.TileType);
        Press("x");
        Assert.Equal(TrackManager.TrackTile.SlightLeft, editor.Track.End.TileType);
        // Two B presses remove both added tiles. Only the start tile is left, because removing
        // never takes away the start.
        Press("b");
        Press("b");
        Assert.Equal(1, editor.Track.Length);

        // Three slight curves, a straight and three more close a loop.
        foreach (string control in new[] { "a", "a", "a", "dpup", "a", "dpdown", "a", "a", "a" })
        {
            Press(control);
        }
        Assert.Equal(8, editor.Track.Length);
        // Y saves the closed track and returns to the menu. The file lists the seven added tiles
        // but not the start tile.
        Press("y");
        Assert.IsType<MenuState>(Active);
        string saved = Assert.Single(Directory.GetFiles(Game1.GamePath));
        Assert.Equal(new[] { "SlightRight", "SlightRight", "SlightRight", "Straight", "SlightRight", "SlightRight", "SlightRight" }, File.ReadAllLines(saved));

        // Menu, then join, then pad 1 joins and moves on. The track choice then offers the three
        // standard tracks plus the saved one: 1/4.
        Press("a");
        Press("a");
        Press("a");
        Assert.Equal("1/4", UiText(Get<ChooseTrackState>(), "chooseTrackUI", "TrackIndex"));

        States.ChangeToState("EditorState");
        Step();
        // The editor reached again shows the same English hints.
        Assert.Equal("Start - Back\nA - Add tile\nB - Remove last tile\nY - Save track", UiText(editor, "proceedHints", "Hints"));
        Press("a");
        // Start leaves the editor without saving the tile just added, so the folder still holds
        // one file.
        Press("start");
        Assert.IsType<MenuState>(Active);
        Assert.Single(Directory.GetFiles(Game1.GamePath));
    }
}
