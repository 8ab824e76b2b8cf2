/*
 * The rules the screens and races rest on, grouped by part: tracks, energy and gadgets, leader and
 * goal, screens and collections, timers and animations, hit boxes and physics, texts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CrashCourse.Shared;
using CrashCourse.Shared.Animation;
using CrashCourse.Shared.ContentManagement;
using CrashCourse.Shared.Gadgets;
using CrashCourse.Shared.InputManagement;
using CrashCourse.Shared.Objects;
using CrashCourse.Shared.PlayerManagement;
using CrashCourse.Shared.StateMachine;
using CrashCourse.Shared.StateMachine.States;
using CrashCourse.Shared.TrackManagement;
using CrashCourse.Shared.UserInterface;
using CrashCourse.Shared.Utility;
using GamePadStandIn;
using Microsoft.Xna.Framework;
using Xunit;
using TrackTile = CrashCourse.Shared.TrackManagement.TrackManager.TrackTile;

public class TrackRuleTests : GameTest
{
    public TrackRuleTests(GameFixture fixture) : base(fixture) { }

    /// <summary>
    /// Builds an empty track at the origin with its own manager, so no test shares tiles with
    /// another.
    /// </summary>
    private Track NewTrack() => new Track(Vector2.Zero, new GameObjectManager(Game), true);

    [Fact]
    public void StandardTracksCloseAndComeBackAsTheSameList()
    {
        foreach (List<TrackTile> layout in TrackManager.StandardTracks)
        {
            Track track = NewTrack();
            // A standard layout closes into a loop. The track holds one tile per entry plus its
            // start tile, and reading it back gives the same list.
            Assert.True(TrackManager.CreateTrackFromList(ref track, layout));
            Assert.True(track.IsClosed);
            Assert.Equal(layout.Count + 1, track.Length);
            Assert.Equal(layout, TrackManager.CreateListFromTrack(track));
            // Loading the list a second time into the same, already closed track returns false.
            Assert.False(TrackManager.CreateTrackFromList(ref track, layout));
        }
    }

    [Fact]
    public void AnOpenLayoutDoesNotClose()
    {
        Track track = NewTrack();
        // SlightRight then Straight does not come back to the start, so loading it returns false
        // and reading the track back returns null.
        Assert.False(TrackManager.CreateTrackFromList(ref track, new List<TrackTile> { TrackTile.SlightRight, TrackTile.Straight }));
        Assert.False(track.IsClosed);
        Assert.Null(TrackManager.CreateListFromTrack(track));
    }

    [Fact]
    public void FilesRoundTripAndBadFilesGiveNoTrack()
    {
        // An empty list is not written. A standard list is written to exactly one file in
        // GamePath, and loading that file gives the same list back.
        Assert.False(TrackManager.ExportTrackFromList(new List<TrackTile>()));
        Assert.True(TrackManager.ExportTrackFromList(TrackManager.StandardTracks[2]));
        string saved = Assert.Single(Directory.GetFiles(Game1.GamePath));
        Assert.Equal(TrackManager.StandardTracks[2], TrackManager.CreateListFromTrack(TrackManager.CreateTrackFromFile(saved, new GameObjectManager(Game))));

        string bad = Path.Combine(Game1.GamePath, "bad.txt");
        // An empty file, an unknown tile name, and a single curve that does not close each give a
        // null track.
        foreach (string text in new[] { "", "Straight\nWobble\n", "SlightRight\n" })
        {
            File.WriteAllText(bad, text);
            Assert.Null(TrackManager.CreateTrackFromFile(bad, new GameObjectManager(Game)));
        }
    }

    [Fact]
    public void TilesFollowEachOtherRemoveEndKeepsTheStartAndCurvesMirror()
    {
        Track track = NewTrack();
        track.AddTile(TrackTile.Straight);
        track.AddTile(TrackTile.HardRight);
        // Each added tile sits 301 to the right of the previous one: start at 0, Straight at 301,
        // HardRight at 602.
        Assert.Equal(new Vector2(301, 0), track.GetTileByIndex(1).Position);
        Assert.Equal(new Vector2(602, 0), track.End.Position);

        // Setting Position moves the whole track by its middle. The middle was at 301, so moving
        // it to 1000 puts the start at 1000 - 301 = 699.
        track.Position = new Vector2(1000, 1000);
        Assert.Equal(1000 - 301, track.Start.Position.X, 3);

        // Mirroring swaps HardRight for HardLeft and leaves a Straight as it is.
        track.End.SwitchDirection();
        Assert.Equal(TrackTile.HardLeft, track.End.TileType);
        track.GetTileByIndex(1).SwitchDirection();
        Assert.Equal(TrackTile.Straight, track.GetTileByIndex(1).TileType);

        // Three removals on a track of three tiles leave one tile, because the start tile stays.
        // With one tile, start, end and middle all coincide.
        track.RemoveEnd();
        track.RemoveEnd();
        track.RemoveEnd();
        Assert.Equal(1, track.Length);
        Assert.Same(track.Start, track.End);
        Assert.Equal(track.Start.Position, track.MiddlePosition);
    }

    [Fact]
    public void AVehicleLeftAloneFollowsEachStandardTrackTileAfterTile()
    {
        for (int index = 0; index < TrackManager.StandardTracks.Count; index++)
        {
            StartRace(1, index);
            Vehicle vehicle = Race.PlayerManager.GetRegister()[0].Vehicle;
            HitBox target = vehicle.CurrentTrackPoint;
            int passed = 0;
            // Runs at 30 frames a second for at most two minutes and stops once the vehicle has
            // passed more tiles than the track holds plus one, that is a full lap and more.
            for (int frame = 0; frame < 30 * 120 && passed <= Race.Track.Length + 1; frame++)
            {
                Step(1, 1 / 30.0, false);
                if (vehicle.CurrentTrackPoint != target)
                {
                    // Every change of target must be to the next tile's point. Skipping or going
                    // back a tile fails here.
                    Assert.Same(((Tile)target.Parent).NextTile.TrackPoint, vehicle.CurrentTrackPoint);
                    target = vehicle.CurrentTrackPoint;
                    passed++;
                }
            }
            Assert.True(passed > Race.Track.Length + 1, $"track {index}: {passed} tiles passed");
            // The race is ended and the machine reset before the next track, so each track starts
            // its race fresh.
            Race.Terminate();
            States.Initialize();
        }
    }
}

public class EnergyRuleTests : GameTest
{
    public EnergyRuleTests(GameFixture fixture) : base(fixture) { }

    /// <summary>
    /// One and Two are the first and second registered players in the current race.
    /// </summary>
    private Player One => Race.PlayerManager.GetRegister()[0];
    private Player Two => Race.PlayerManager.GetRegister()[1];

    [Fact]
    public void TheBatteryPaysOnlyWhatItHoldsAndRecirculationOnlyWhatTheCondensatorHolds()
    {
        StartRace(1);
        EnergySystem energy = One.EnergySystem;
        // The battery starts with at least 10 but less than 10.5, so a payment larger than the
        // charge is refused.
        Assert.False(energy.GetEnergyFromBattery(10.5));
        Assert.True(energy.GetEnergyFromBattery(10));
        energy.PutEnergyIntoCondensator(0.5);
        // The condensator holds 0.5. Two seconds of recirculation move only those 0.5 into the
        // empty battery and leave the condensator at 0.
        energy.RecirculateEnergy(new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(2)));
        Assert.Equal(0.5, energy.Battery, 6);
        Assert.Equal(0, energy.Condensator, 6);
    }

    [Fact]
    public void AGadgetIsPaidOnceCoolsDownIntoTheCondensatorAndIsRefusedWithoutEnergy()
    {
        StartRace(1);
        Gadget boost = One.GadgetSlots[Gadget.GadgetSlots.A];
        // Pressing A twice costs 1 energy only once, 10 to 9, because the second press falls
        // inside the cooldown.
        Press("a");
        Press("a");
        Assert.Equal(9, One.EnergySystem.Battery, 6);
        Assert.True(boost.IsOnCooldown);

        Wait(1.1);
        Assert.False(boost.IsOnCooldown);
        // After the cooldown ends, the spent 1 energy has moved into the condensator.
        Assert.Equal(1, One.EnergySystem.Condensator, 2);

        // Taking 7 more leaves 2. The laser costs 3, as the laser test shows, so it is refused and
        // the battery stays at 2.
        One.EnergySystem.GetEnergyFromBattery(7);
        Gadget laser = One.GadgetSlots[Gadget.GadgetSlots.B];
        Assert.False(laser.EnoughEnergyAvailable);
        Assert.False(laser.Activate());
        Assert.Equal(2, One.EnergySystem.Battery, 6);
    }

    [Fact]
    public void SideThrustCostsHalfAnEnergyPushesSidewaysAndLocksForOneAndAHalfSeconds()
    {
        StartRace(1);
        Vector2 direction = One.Vehicle.Direction;
        // A side thrust costs 0.5, which moves straight into the condensator. The negative cross
        // product shows the vehicle was pushed to one side of its heading by more than 300.
        Press(1, "lefttrigger");
        Assert.Equal(9.5, One.EnergySystem.Battery, 6);
        Assert.Equal(0.5, One.EnergySystem.Condensator, 6);
        Assert.True(Vehicle.CrossProduct2D(direction, One.Vehicle.Velocity) < -300);
        Assert.False(One.IsSideForceActive);

        // A second thrust right away is not paid, because of the lock. After 1.5 seconds it is
        // paid: 9.5 to 9.
        Press("rightshoulder");
        Assert.Equal(9.5, One.EnergySystem.Battery, 6);
        Wait(1.5);
        Press("rightshoulder");
        Assert.Equal(9, One.EnergySystem.Battery, 6);
    }

    [Fact]
    public void RecirculationRefillsTheBatteryAndLocksSpeedAndThrust()
    {
        StartRace(1);
        // Battery 10 - 2 = 8, condensator 2.
        One.EnergySystem.GetEnergyFromBattery(2);
        One.EnergySystem.PutEnergyIntoCondensator(2);
        VirtualPads.Set(1, "righty", 1);
        VirtualPads.Set(1, "lefty", -1);
        VirtualPads.Set(1, "lefttrigger", 1);
        // With righty, lefty and the left trigger held together, recirculation turns on. One
        // second refills about 1 energy (8 to 9) and holds the speed at the minimum.
        Wait(1);
        Assert.True(One.IsEnergyRecirculationActive);
        Assert.Equal(9, One.EnergySystem.Battery, 1);
        Assert.Equal(Player.minimumSpeed, One.Vehicle.Speed);

        // Releasing righty ends recirculation, and speed rises again. The left trigger is still
        // held, and the later drop of 0.5 (9 to 8.5) matches one side-thrust payment once the lock
        // ends.
        VirtualPads.Set(1, "righty", 0);
        Wait(0.5);
        Assert.False(One.IsEnergyRecirculationActive);
        Assert.True(One.Vehicle.Speed > Player.minimumSpeed);
        Assert.Equal(8.5, One.EnergySystem.Battery, 1);
    }

    [Fact]
    public void ShockStopsNearRivalsButNotGhosts()
    {
        StartRace(2);
        // Places the rival 100 units away, inside the reach of the shock.
        Two.Vehicle.Position = One.Vehicle.Position + new Vector2(100, 0);
        List<GameObject> objects = (List<GameObject>)Field(Race.GameObjectManager, "register");
        int Circles() => objects.Count(item => item.Sprite == Image.GetTexture("gadget-circle"));
        Press("x");
        Wait(0.1);
        // After the shock the rival is almost stopped. The shock cost 1.5 (10 to 8.5) and drew two
        // circle sprites that are gone 0.3 seconds later.
        Assert.True(Two.Vehicle.Velocity.Length() < 20);
        Assert.Equal(8.5, One.EnergySystem.Battery, 6);
        Assert.Equal(2, Circles());
        Wait(0.2);
        Assert.Equal(0, Circles());

        Wait(3);
        // Pad 2's Y makes its vehicle a half-transparent trigger. The same shock then fails to
        // stop it.
        Press(2, "y");
        Assert.True(Two.Vehicle.IsTrigger);
        Assert.Equal(Color.White * 0.5f, Two.Vehicle.Color);
        Two.Vehicle.Position = One.Vehicle.Position + new Vector2(100, 0);
        Press("x");
        Wait(0.1);
        Assert.True(Two.Vehicle.Velocity.Length() > 40);

        // 1.5 seconds later the ghost ends: the vehicle is solid again, unprotected and fully
        // white.
        Wait(1.5);
        Assert.False(Two.Vehicle.IsTrigger);
        Assert.False(Two.IsProtected);
        Assert.Equal(Color.White, Two.Vehicle.Color);
    }

    [Fact]
    public void TheLaserBeamGrowsPushesRivalsNearItsLineThenShrinksAndIsDeleted()
    {
        StartRace(2);
        List<GameObject> objects = (List<GameObject>)Field(Race.GameObjectManager, "register");
        // Puts the rival 300 units straight ahead of player one, on the line of the beam.
        Two.Vehicle.Position = One.Vehicle.Position + One.Vehicle.Direction * 300;
        Vector2 before = Two.Vehicle.Velocity;
        VirtualPads.Set(1, "b", 1);
        Step();
        // The beam is the newest registered object. On its first frame it is 4000 wide and less
        // than 100 high.
        GameObject beam = objects.Last();
        Assert.Equal(4000, beam.TransformWidth);
        Assert.True(beam.TransformHeight < 100);
        VirtualPads.Set(1, "b", 0);
        Wait(0.1);
        // Within 0.1 seconds the beam changes the rival's velocity by more than 400, and the shot
        // costs 3 energy (10 to 7).
        Assert.True((Two.Vehicle.Velocity - before).Length() > 400);
        Assert.Equal(7, One.EnergySystem.Battery, 6);

        // About 0.85 seconds after the shot the beam has shrunk and been removed from the manager.
        Wait(0.75);
        Assert.DoesNotContain(beam, objects);
    }
}

public class LeaderRuleTests : GameTest
{
    public LeaderRuleTests(GameFixture fixture) : base(fixture) { }

    [Fact]
    public void TheFirstVehicleThroughTheGoalLeadsAndOnlyTheLeaderScoresOncePerPass()
    {
        StartRace(2);
        Race.SpawnGoal();
        Goal goal = Race.Goal;
        Player one = Race.PlayerManager.GetRegister()[0], two = Race.PlayerManager.GetRegister()[1];
        // Puts the goal on tile 3 so the unlock step below can move the leader two tiles past it.
        goal.TrackTile = Race.Track.GetTileByIndex(3);

        // The first vehicle through becomes leader, with score -1, and the goal takes its colour.
        // A second contact at once changes nothing, because the goal is locked.
        goal.OnCollision(two.Vehicle, Vector2.Zero);
        Assert.Same(two, Race.Leader);
        Assert.Equal(-1, two.Score);
        Assert.Equal(PlayerSettings.Settings[PlayerIndex.Two].Color, goal.Color);
        goal.OnCollision(two.Vehicle, Vector2.Zero);
        Assert.Equal(-1, two.Score);

        // Once the leader targets the point two tiles past the goal tile, one goal Update unlocks
        // the goal.
        two.Vehicle.CurrentTrackPoint = goal.TrackTile.NextTile.NextTile.TrackPoint;
        goal.Update(new GameTime());
        Assert.False(goal.IsLocked);
        // A non-leader's pass changes neither the leader nor that player's score. The leader's
        // pass raises -1 to 0 and locks the goal again.
        goal.OnCollision(one.Vehicle, Vector2.Zero);
        Assert.Same(two, Race.Leader);
        Assert.Equal(0, one.Score);
        goal.OnCollision(two.Vehicle, Vector2.Zero);
        Assert.Equal(0, two.Score);
        Assert.True(goal.IsLocked);
    }

    [Fact]
    public void OvertakingTheLeaderMovesTheGoalBehindTheNewLeader()
    {
        StartRace(2);
        Race.SpawnGoal();
        Player one = Race.PlayerManager.GetRegister()[0], two = Race.PlayerManager.GetRegister()[1];
        Race.Leader = one;
        Tile leaderTarget = (Tile)one.Vehicle.CurrentTrackPoint.Parent;

        // Aiming at the tile just before the leader's target counts as overtaking. Dropping back
        // one more tile ends it.
        two.Vehicle.CurrentTrackPoint = leaderTarget.PreviousTile.TrackPoint;
        two.Update(new GameTime());
        Assert.True(two.IsOvertaking);
        two.Vehicle.CurrentTrackPoint = leaderTarget.PreviousTile.PreviousTile.TrackPoint;
        two.Update(new GameTime());
        Assert.False(two.IsOvertaking);

        // Stepping through previous, the same target, then next makes two the leader. The goal
        // moves to the old leader's target tile, locks, and takes two's colour.
        two.Vehicle.CurrentTrackPoint = leaderTarget.PreviousTile.TrackPoint;
        two.Update(new GameTime());
        two.Vehicle.CurrentTrackPoint = leaderTarget.TrackPoint;
        two.Update(new GameTime());
        two.Vehicle.CurrentTrackPoint = leaderTarget.NextTile.TrackPoint;
        two.Update(new GameTime());
        Assert.Same(two, Race.Leader);
        Assert.Same(leaderTarget, Race.Goal.TrackTile);
        Assert.True(Race.Goal.IsLocked);
        Assert.Equal(PlayerSettings.Settings[PlayerIndex.Two].Color, Race.Goal.Color);
    }
}

public class ScreenRuleTests : GameTest
{
    public ScreenRuleTests(GameFixture fixture) : base(fixture) { }

    [Fact]
    public void AHeldButtonActsOnlyOnceAcrossAScreenChange()
    {
        // Holding A for ten frames moves the title to the menu only. The held button does not also
        // press Play on the new screen.
        VirtualPads.Set(1, "a", 1);
        Step(10);
        Assert.IsType<MenuState>(Active);
        VirtualPads.Set(1, "a", 0);
        Step();
        // Held for ten frames, dpdown still moves the highlight one step.
        VirtualPads.Set(1, "dpdown", 1);
        Step(10);
        Assert.Equal("Tutorial", ((Button)Get<MenuState>().MenuUi.ActiveButton).ButtonText);
    }

    [Fact]
    public void UiCollectionsKeepUniqueKeys()
    {
        GameObjectManager manager = new GameObjectManager(Game);
        UiCollection collection = new UiCollection(new Vector2(10, 10), manager);
        UiElement first = new UiElement(Vector2.One, null, 1, 1, collection, manager);
        // A second element under a key already used is refused, and the first element stays. After
        // unregistering, the lookup gives null.
        Assert.True(collection.RegisterUiElement("key", first));
        Assert.False(collection.RegisterUiElement("key", new UiElement(Vector2.One, null, 1, 1, collection, manager)));
        Assert.Same(first, collection.GetUiElement("key"));
        Assert.True(collection.UnRegisterUiElement("key"));
        Assert.Null(collection.GetUiElement("key"));
    }

    [Fact]
    public void TheInputManagerKeepsOneControllerPerPadInJoiningOrder()
    {
        InputManager input = new InputManager(Game);
        InputController three = new InputController(PlayerIndex.Three);
        // One controller per pad: a second Three is refused. Order follows registration, so Three,
        // which joined first, is entry 0.
        Assert.True(input.RegisterController(three));
        Assert.True(input.RegisterController(new InputController(PlayerIndex.One)));
        Assert.False(input.RegisterController(new InputController(PlayerIndex.Three)));
        Assert.Equal(2, input.PlayerCount);
        Assert.Same(three, input.GetRegister()[0]);
        Assert.Null(input.GetControllerByIndex(PlayerIndex.Two));
        Assert.True(input.UnRegisterController(three));
        Assert.False(input.IsControllerRegistered(PlayerIndex.Three));
    }
}

public class TimerRuleTests : GameTest
{
    public TimerRuleTests(GameFixture fixture) : base(fixture) { }

    [Fact]
    public void ADebounceFiresOnceAfterItsTimeAndTerminateCancelsIt()
    {
        int fired = 0;
        Debounce debounce = new Debounce(0.5, () => fired++);
        // Starting again after 0.4 seconds restarts the 0.5-second wait. It fires at 0.6 seconds
        // after the restart, and only once.
        debounce.Start();
        Wait(0.4);
        debounce.Start();
        Wait(0.4);
        Assert.Equal(0, fired);
        Wait(0.2);
        Assert.Equal(1, fired);
        Assert.False(debounce.IsRunning);
        Wait(1);
        Assert.Equal(1, fired);

        debounce.Start();
        // Terminate cancels the pending call and leaves no debounce registered in DebounceManager.
        debounce.Terminate();
        Wait(1);
        Assert.Equal(1, fired);
        Assert.Empty(DebounceManager.register);
    }

    [Fact]
    public void AnAnimationStopsAtItsDurationOrStartsOverWhenLooped()
    {
        GameObjectManager objects = new GameObjectManager(Game);
        ObjectAnimationManager animations = new ObjectAnimationManager(Game);
        GameObject target = new GameObject(new Vector2(50, 50), 100, 40, null, objects);
        int ended = 0;
        // Width grows over 0.2 seconds; the animation does not move the object. TerminateEffect
        // counts how often the animation ends.
        ObjectAnimation grow = animations.PlayAnimation(typeof(ExpandWidth), target, 0.2);
        grow.TerminateEffect = () => ended++;
        // Looped with the same 0.2 seconds, this one starts over instead of stopping.
        ObjectAnimation loop = animations.PlayAnimation(typeof(FadeIn), new GameObject(Vector2.Zero, 1, 1, null, objects), 0.2, true);
        GameObject leaving = new GameObject(new Vector2(50, 200), 100, 40, null, objects);
        animations.PlayAnimation(typeof(LeaveScreenDown), leaving, 0.2);

        // Halfway, at 0.1 of 0.2 seconds, the width is half of 100.
        animations.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(0.1)));
        Assert.Equal(50, target.TransformWidth);
        Assert.Equal(new Vector2(50, 50), target.Position);
        // A 0.3-second step overshoots. Time is clamped at 0.2, the width reaches 100, and the end
        // effect runs once. The loop, at 0.4 seconds, has started over at 0.
        animations.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(0.3)));
        Assert.Equal(100, target.TransformWidth);
        Assert.Equal(0.2, grow.CurrentTime);
        Assert.Equal(1, ended);
        Assert.Equal(0, loop.CurrentTime);
        Assert.True(leaving.Transform.Top >= Game1.Deathzone.Bottom, $"still on screen at {leaving.Transform.Top}");

        // A further step does not end the finished animation again, while the loop goes on to 0.1.
        animations.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(0.1)));
        Assert.Equal(1, ended);
        Assert.Equal(0.1, loop.CurrentTime, 6);
    }
}

public class PhysicsRuleTests : GameTest
{
    public PhysicsRuleTests(GameFixture fixture) : base(fixture) { }

    private class Probe : GameObject
    {
        /// <summary>
        /// OnHit and OnUpdate let each test decide what a probe does on contact or on update.
        /// Updates counts update calls.
        /// </summary>
        public Action<Probe> OnHit = probe => { };
        public Action<Probe> OnUpdate = probe => { };
        public int Updates;
        public Probe(GameObjectManager manager) : base(Vector2.Zero, 20, 20, null, manager) { }
        public override void OnCollision(GameObject other, Vector2 collisionDirection) => OnHit(this);
        public override void Update(GameTime gameTime)
        {
            Updates++;
            OnUpdate(this);
        }
    }

    [Fact]
    public void SolidVehiclesBumpApartWhileAGhostPassesThrough()
    {
        StartRace(2);
        Vehicle one = Race.PlayerManager.GetRegister()[0].Vehicle, two = Race.PlayerManager.GetRegister()[1].Vehicle;
        // Two solid vehicles 10 apart are pushed to at least 49.9 apart in one step. A trigger
        // vehicle stays less than 20 away.
        two.Position = one.Position + new Vector2(10, 0);
        Step();
        Assert.True((two.Position - one.Position).Length() >= 49.9f);

        two.IsTrigger = true;
        two.Position = one.Position + new Vector2(10, 0);
        Step();
        Assert.True((two.Position - one.Position).Length() < 20);
    }

    [Fact]
    public void UpdatesAndCollisionsCarryOnWhenObjectsAreDeletedOrTheManagerIsReset()
    {
        GameObjectManager manager = new GameObjectManager(Game, true, true);
        // All the 20 by 20 probes overlap at the origin. The first two delete themselves on
        // contact, and the update still finishes, leaving only the third.
        Probe first = new Probe(manager) { OnHit = probe => probe.Delete() };
        Probe second = new Probe(manager) { OnHit = probe => probe.Delete() };
        Probe third = new Probe(manager);
        manager.Update(new GameTime());
        Assert.Equal(new GameObject[] { third }, (List<GameObject>)Field(manager, "register"));

        // A Reset during an update stops the update of the objects after it, so the later probe is
        // never updated.
        Probe resetter = new Probe(manager) { OnUpdate = probe => manager.Reset() };
        Probe after = new Probe(manager);
        manager.Update(new GameTime());
        Assert.Equal(0, after.Updates);

        // A Reset during collision handling also ends the pass, and the register is empty
        // afterwards.
        new Probe(manager) { OnHit = probe => manager.Reset() };
        new Probe(manager);
        new Probe(manager);
        manager.Update(new GameTime());
        Assert.Empty((List<GameObject>)Field(manager, "register"));
    }

    [Fact]
    public void PhysicsObjectsTurnMoveAndKeepTheirDirectionWhenStopped()
    {
        PhysicsObject body = new PhysicsObject(Vector2.Zero, 10, 10, null, new GameObjectManager(Game), 5) { Velocity = new Vector2(100, 0) };
        // Velocity 100 for 0.5 seconds moves the body 50.
        body.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(0.5)));
        Assert.Equal(new Vector2(50, 0), body.Position);

        // A turn rate of a quarter circle a second for one second turns the velocity from (100, 0)
        // to (0, 100).
        body.RotationVelocity = MathHelper.PiOver2;
        body.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(1)));
        Assert.Equal(0, body.Velocity.X, 3);
        Assert.Equal(100, body.Velocity.Y, 3);

        // At zero velocity the direction keeps its last heading. A force from standstill sets the
        // velocity to exactly (-30, 0) and turns the direction with it.
        body.Velocity = Vector2.Zero;
        Assert.Equal(1, body.Direction.Y, 3);
        body.AddForce(new Vector2(-30, 0));
        Assert.Equal(new Vector2(-30, 0), body.Velocity);
        Assert.Equal(new Vector2(-1, 0), body.Direction);
    }
}

public class TextRuleTests : GameTest
{
    public TextRuleTests(GameFixture fixture) : base(fixture) { }

    [Fact]
    public void WrappedLinesStayWithinTheWidthAndKeepEveryWord()
    {
        var font = Font.GetFont("Courier-small");
        string text = Text.GetString("tutorial-energy-3");
        // Each wrapped line fits within 400 by the font's measure, and the text takes more than
        // two lines.
        string wrapped = Text.WrapText(font, text, 400);
        Assert.True(wrapped.Split('\n').Length > 2);
        Assert.All(wrapped.Split('\n'), line => Assert.True(font.MeasureString(line).X <= 400));
        // Replacing the line breaks with spaces gives back the original text, so wrapping only
        // turns spaces into line breaks.
        Assert.Equal(text, wrapped.Replace('\n', ' '));
    }

    [Fact]
    public void AnUnknownKeyGivesTheKeyBackAndEveryKeyExistsInBothLanguages()
    {
        Assert.Equal("no-such-key", Text.GetString("no-such-key"));
        // Collects every key left of '=' in the English file, so that each key can be checked in
        // German.
        string[] english = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Content", "Languages", "English.txt")).Select(line => line.Split('=')[0]).ToArray();
        // ChangeLanguage toggles between the two languages. Each English key must give German text
        // that differs from the key, which is what a missing key returns.
        Text.ChangeLanguage();
        Assert.Equal("German", Text.CurrentLanguage);
        Assert.All(english, key => Assert.NotEqual(key, Text.GetString(key)));
        Text.ChangeLanguage();
        Assert.Equal("English", Text.CurrentLanguage);
    }
}
