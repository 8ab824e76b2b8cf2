/*
 * One real Game1 for all tests (its content caches are static), started under Xvfb with the
 * game-pad stand-in's four virtual pads and a temporary save folder. Each test starts on the title
 * screen, in English, with no pad joined, nothing held and no saved track.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using CrashCourse.Shared;
using CrashCourse.Shared.ContentManagement;
using CrashCourse.Shared.StateMachine;
using CrashCourse.Shared.Utility;
using GamePadStandIn;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Xunit;

public sealed class TestGame : Game1
{
    public void Step(double seconds, bool draw)
    {
        GameTime time = new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(seconds));
        Update(time);
        if (draw)
        {
            Draw(time);
        }
    }
}

public sealed class GameFixture : IDisposable
{
    public TestGame Game { get; }
    private readonly string configFolder = Directory.CreateTempSubdirectory().FullName;

    public GameFixture()
    {
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", configFolder);
        Game = new TestGame();
        VirtualPads.Attach();
        // Initialises the game, loads its content and lets MonoGame see the attached pads.
        Game.RunOneFrame();
    }

    public void Dispose()
    {
        Game.Dispose();
        Directory.Delete(configFolder, true);
    }
}

[CollectionDefinition("Game")]
public class GameCollection : ICollectionFixture<GameFixture> { }

[Collection("Game")]
public abstract class GameTest
{
    private static readonly string[] controls = { "a", "b", "x", "y", "back", "start", "leftshoulder", "rightshoulder", "dpup", "dpdown", "dpleft", "dpright", "leftx", "lefty", "rightx", "righty", "lefttrigger", "righttrigger" };
    protected readonly TestGame Game;

    protected GameTest(GameFixture fixture)
    {
        Game = fixture.Game;
        foreach (int pad in new[] { 1, 2, 3, 4 })
        {
            foreach (string control in controls)
            {
                VirtualPads.Set(pad, control, 0);
            }
        }
        if (States.GameplayState is GameplayState race && race.BackgroundMusic?.State == SoundState.Playing)
        {
            race.Terminate();
        }
        SetField(Game, "_shouldExit", false);
        DebounceManager.register.Clear();
        Text.LoadLanguage(Text.DefaultLanguage);
        foreach (string file in Directory.GetFiles(Game1.GamePath))
        {
            File.Delete(file);
        }
        States.InputManager.Reset();
        States.Initialize();
        PressKeys();
        Step();
    }

    internal StateManager States => (StateManager)Field(Game, "stateManager");
    internal IState Active => (IState)Field(States, "activeState");
    internal T Get<T>() => (T)((IDictionary<string, IState>)Field(States, "states"))[typeof(T).Name];
    internal GameplayState Race => (GameplayState)States.GameplayState;
    protected bool IsExiting => (bool)Field(Game, "_shouldExit");

    protected static object Field(object owner, string name)
    {
        return FindField(owner.GetType(), name).GetValue(owner);
    }

    protected static void SetField(object owner, string name, object value)
    {
        FindField(owner.GetType(), name).SetValue(owner, value);
    }

    private static FieldInfo FindField(Type type, string name)
    {
        for (; type != null; type = type.BaseType)
        {
            FieldInfo field = type.GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
            if (field != null)
            {
                return field;
            }
        }
        throw new MissingFieldException(name);
    }

    protected void Step(int frames = 1, double seconds = 1 / 60.0, bool draw = true)
    {
        for (int i = 0; i < frames; i++)
        {
            Game.Step(seconds, draw);
        }
    }

    /// <summary>
    /// Lets the given seconds of game time pass, without drawing.
    /// </summary>
    protected void Wait(double seconds)
    {
        Step((int)Math.Ceiling(seconds * 60), 1 / 60.0, false);
    }

    protected void Press(int pad, string control, float value = 1)
    {
        VirtualPads.Set(pad, control, value);
        Step();
        VirtualPads.Set(pad, control, 0);
        Step();
    }

    protected void Press(string control) => Press(1, control);

    /// <summary>
    /// Holds the keys down, in place of the keyboard's own events; none releases all.
    /// </summary>
    protected static void PressKeys(params Keys[] keys)
    {
        typeof(Keyboard).GetMethod("SetKeys", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { keys.ToList() });
    }

    protected void PressKey(Keys key, int frames = 1)
    {
        PressKeys(key);
        Step(frames);
        PressKeys();
        Step();
    }

    /// <summary>
    /// From the title through the menu and joining to the track choice, with pads one to pads.
    /// </summary>
    protected void OpenTrackChoice(int pads)
    {
        Press("a");
        Press("a");
        for (int pad = 1; pad <= pads; pad++)
        {
            Press(pad, "a");
        }
        Press("a");
    }

    protected void StartRace(int pads, int track = 0)
    {
        OpenTrackChoice(pads);
        for (int i = 0; i < track; i++)
        {
            Press("dpright");
        }
        Press("a");
    }
}
