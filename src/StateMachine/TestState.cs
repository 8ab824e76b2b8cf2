/*
 * An empty game state, registered with the StateManager under the name "TestState". Its
 * constructor only passes the StateManager to the State base class.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using CrashCourse.Shared.Objects;
using CrashCourse.Shared.PlayerManagement;
using CrashCourse.Shared.InputManagement;
using CrashCourse.Shared.UserInterface;

using CrashCourse.Shared.TrackManagement;

namespace CrashCourse.Shared.StateMachine {
    internal class TestState : State, IState {
        public GameObjectManager GameObjectManager { get; private set; }
        public PlayerManager PlayerManager { get; private set; }
        public InputManager InputManager { get; private set; }
        public GameObjectManager UiElementManager { get; private set; }

        private Vehicle debugObj2;
        private Track debugTrack;

        /// <summary>
        /// Passes the StateManager to State and sets up nothing else.
        /// </summary>
        public TestState(StateManager stateManager) : base(stateManager) {

        }
    }
}
