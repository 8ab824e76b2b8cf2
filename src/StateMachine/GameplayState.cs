/*
 * Runs a race. Initialize builds the chosen track, centres it on Game1.Deathzone and places one
 * vehicle and player per registered controller, spread evenly along the track. A debounce then
 * spawns the goal on a random tile. The Goal and the players call SpawnGoal, OvertakeLeader and
 * LeaderReachedGoal to move the goal, change the leader and count scores. When a score reaches the
 * chosen number of rounds, the game switches to EndState. Terminate resets all the managers, so
 * the same instance can run the next race.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using CrashCourse.Shared.Objects;
using CrashCourse.Shared.PlayerManagement;
using CrashCourse.Shared.InputManagement;
using CrashCourse.Shared.UserInterface;
using CrashCourse.Shared.TrackManagement;

using CrashCourse.Shared.ContentManagement;
using CrashCourse.Shared.Animation;

using CrashCourse.Shared.Utility;

namespace CrashCourse.Shared.StateMachine {
    /*
     * The gameplaystate is the core state of the game.
     * Within this state, the player managers are initialized
     * and controll all vehicle-related behaviour.
     * From within here, all other managers are updated and rendered.
     * 
     * Also all users interface elements are rendered from this state.
     */
    internal class GameplayState : State, IState {
        public GameObjectManager GameObjectManager { get; private set; }
        public PlayerManager PlayerManager { get; private set; }
        public InputManager InputManager { get; private set; }
        public GameObjectManager UiElementManager { get; private set; }
        public ObjectAnimationManager ObjectAnimationManager { get; private set; }

        /// <summary>
        /// Static, so the value is shared by every instance. Initialize overwrites it with
        /// StateManager.Rounds.
        /// </summary>
        private static int winScore = 15;
        private static int spawnGoalDelay = 5;

        private Track _track;
        public Track Track { get { return _track; } }

        public Player Leader { get; set; }

        public Goal Goal { get; private set; }
        public SoundEffectInstance BackgroundMusic { get; private set; }
        
        // timer to spawn the goal a few seconds after the race has started
        private Debounce SpawnGoalDebounce;

        /// <summary>
        /// The managers are created once and reused across races. Terminate resets them instead of
        /// replacing them.
        /// </summary>
        public GameplayState(StateManager stateManager) : base(stateManager) {
            // create the required managers (in await to begin the race)
            GameObjectManager = new GameObjectManager(StateManager.GameInstance, true, true);
            PlayerManager = new PlayerManager(StateManager.GameInstance);
            InputManager = StateManager.InputManager;
            UiElementManager = new GameObjectManager(StateManager.GameInstance, false, false) { IterateRegisterBackwards = true };
            ObjectAnimationManager = new ObjectAnimationManager(StateManager.GameInstance);

            SpawnGoalDebounce = new Debounce(spawnGoalDelay, SpawnGoal);
        }

        /// <summary>
        /// Needs StateManager.ChosenTrack, Rounds and the input registrations to be set beforehand.
        /// </summary>
        public override void Initialize() {
            // set up the track
            _track = new Track(Vector2.Zero, GameObjectManager);
            TrackManager.CreateTrackFromList(ref _track, StateManager.ChosenTrack);
            Track.Position = Game1.Deathzone.Center.ToVector2();
            
            winScore = StateManager.Rounds;

            // setup the vehicles for the players
            int registerCounter = 0;
            // Integer division spaces out the start tiles. Example: the oval's 10 tiles plus the
            // start tile give Length 11, and with 2 players the distance is 5, so the vehicles
            // start at tiles 0 and 5.
            int distance = Track.Length / InputManager.PlayerCount;
            foreach (InputController inputController in InputManager.GetRegister()) {
                Vehicle vehicle = new Vehicle(Track.GetTileByIndex(distance * registerCounter), GameObjectManager);
                Player player = new Player(inputController.ControllerIndex, this, vehicle, PlayerManager, ObjectAnimationManager);
                
                new GameplayUi(PlayerSettings.Settings[inputController.ControllerIndex].UiPosition, player, UiElementManager);
                
                inputController.RegisterPlayer(player);
                registerCounter++;
            }
            // The goal is created only when this debounce fires, so Goal stays null until then.
            SpawnGoalDebounce.Start();
            BackgroundMusic = Sound.GetSoundEffectInstance("BGM-Future-Bass", true);
            
            base.Initialize();
        }


        /// <summary>
        /// The debounce is stopped first so that SpawnGoal cannot fire on a track that is being
        /// reset.
        /// </summary>
        public override void Terminate() {
            // (re)set state members
            if (SpawnGoalDebounce.IsRunning) {
                SpawnGoalDebounce.Terminate();
            }
            GameObjectManager.Reset();
            PlayerManager.Reset();
            InputManager.Reset();
            UiElementManager.Reset();
            ObjectAnimationManager.Reset();
            BackgroundMusic.Stop();
            base.Terminate();
        }
        
        /// <summary>
        /// The world keeps updating while input is locked. Only the input poll is skipped.
        /// </summary>
        public override void Update(GameTime gameTime) {
            // updates the the behaviour of all entities
            base.Update(gameTime);
            GameObjectManager.Update(gameTime);
            PlayerManager.Update(gameTime);
            UiElementManager.Update(gameTime);
            ObjectAnimationManager.Update(gameTime);

            if (IsInputLocked) {
                return;
            }
            InputManager.Update(gameTime);
        }

        /// <summary>
        /// UI elements are drawn after the game objects, so they appear on top.
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch, GameTime gameTime) {
            // calls all draw methods of entities in managers
            base.Draw(spriteBatch, gameTime);
            GameObjectManager.Draw(spriteBatch, gameTime);
            UiElementManager.Draw(spriteBatch, gameTime);
        }
        
        /*
         * The following methods are called within this class from elements of the state.
         * Tightly coupled, but valid for the purpose of a scapegoat class.
         */
        public void SpawnGoal() {
            // Random.Next excludes its upper bound, so the index falls in 0 to Length-1, which is
            // always valid for GetTileByIndex.
            int goalIndex = new Random().Next(0, Track.Length);
            Goal = new Goal(Track.GetTileByIndex(goalIndex), this, GameObjectManager);
        }
        public void OvertakeLeader(Player newLeader) {
            Leader = newLeader;
            // The goal moves to the tile before the one whose track point the new leader is
            // heading for. Goal.Update unlocks it once the leader targets that tile's
            // NextTile.NextTile, which is the point after the current one.
            Goal.TrackTile = ((Tile) Leader.Vehicle.CurrentTrackPoint.Parent).PreviousTile;
            Goal.IsLocked = true;
            Goal.Color = PlayerSettings.Settings[Leader.ControllerIndex].Color;
        }
        /// <summary>
        /// Example: with Rounds set to 3, the third goal this player reaches ends the race. After
        /// each reach the goal is locked again until the leader has moved on.
        /// </summary>
        public void LeaderReachedGoal(Player leader) {
            leader.Score++;
            
            if (leader.Score >= winScore) {
                Console.WriteLine("debug end game");
                StateManager.WinnerIndex = leader.ControllerIndex;
                StateManager.ChangeToState("EndState");
            }
            Goal.IsLocked = true;
        }
    }
}
