/*
 * Holds every game state by name and passes Update and Draw on to the single active one. All
 * states are built once in RegisterStates and reused, and ChangeToState decides whether the old
 * state is terminated and the new one initialized. It also stores data that passes between states,
 * such as the chosen track, the number of rounds and the winner.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using CrashCourse.Shared.TrackManagement;
using CrashCourse.Shared.InputManagement;
using CrashCourse.Shared.StateMachine.States;

namespace CrashCourse.Shared.StateMachine {
    /*
    * State-Pattern implemented by the StateManager.
    * Execute Update() and Draw() in Game.Update() to execute from
    * within the active state.
    */
    
    internal class StateManager {
        /// <summary>
        /// Receives every Update and Draw call. After Initialize it is never null.
        /// </summary>
        private IState activeState;

        /// <summary>
        /// Kept as a direct reference so other code can reach the gameplay state without a name
        /// lookup.
        /// </summary>
        public IState GameplayState { get; private set; }
        private IState titleState;

        public Game GameInstance { get; private set; }
        public InputManager InputManager { get; private set; }

        public List<TrackManager.TrackTile> ChosenTrack { get; set; }
        public PlayerIndex WinnerIndex { get; set; }

        public int Rounds { get; set; }

        /// <summary>
        /// Keys are the names given to ChangeToState(string).
        /// </summary>
        private IDictionary<string, IState> states = new Dictionary<string, IState>();
        
        public StateManager(Game gameInstance) {
            GameInstance = gameInstance;
            InputManager = new InputManager(GameInstance);
            Initialize();
        }

        /// <summary>
        /// Clearing first lets Initialize be called again, which rebuilds every state as a new
        /// instance.
        /// </summary>
        private void RegisterStates() {
            states.Clear();
            states.Add("TitleState", new TitleState(this));
            states.Add("TestState", new TestState(this));
            states.Add("JoinState", new JoinState(this));
            states.Add("GameplayState", new GameplayState(this));
            states.Add("MenuState", new MenuState(this));
            states.Add("ChooseTrackState", new ChooseTrackState(this));
            states.Add("EditorState", new EditorState(this));
            states.Add("EndState", new EndState(this));
            states.Add("TutorialState", new TutorialState(this));
            states.Add("PauseState", new PauseState(this));
            states.Add("CreditState", new CreditState(this));
        }
        
        /// <summary>
        /// Only the title state is initialized here. The others are initialized when they are
        /// switched to.
        /// </summary>
        public void Initialize() {
            RegisterStates();
            titleState = states["TitleState"];
            activeState = titleState;
            activeState.Initialize();
            GameplayState = states["GameplayState"];
        }
        
        public void Update(GameTime gameTime) {
            activeState.Update(gameTime);
        }

        public void Draw(SpriteBatch spriteBatch, GameTime gameTime) {
            activeState.Draw(spriteBatch, gameTime);
        }
        
        /// <summary>
        /// An unknown name prints a warning and returns false, and the active state stays as it
        /// was.
        /// </summary>
        public bool ChangeToState(string stateKey, bool terminate = true, bool initialize = true) {
            if (states.ContainsKey(stateKey)) {
                return ChangeToState(states[stateKey], terminate, initialize);
            }
            Console.WriteLine("WARNING: State '" + stateKey + "' is not registered!");
            return false;
        }

        /// <summary>
        /// With terminate or initialize set to false, a state can be left or entered without
        /// tearing down or rebuilding its contents. Every switch leaves the new state with input
        /// locked.
        /// </summary>
        public bool ChangeToState(IState state, bool terminate = true, bool initialize = true) {
            if (terminate) {
                activeState.Terminate();
            }
            activeState = state;
            if (initialize) {
                activeState.Initialize();
            }
            activeState.IsInputLocked = true;
            return true;
        }
    }
}
