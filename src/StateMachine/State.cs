/*
 * The base of every screen state. Each Update reads pad one into Player1 and lifts IsInputLocked
 * and IsButtonSwitchLocked once pad one is at rest and no key is held, so that one press acts only once.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace CrashCourse.Shared.StateMachine
{
    internal class State
    {
        protected static float stickThreshold = 0.5f;

        public StateManager StateManager { get; private set; }
        public bool IsInputLocked { get; set; }
        /// <summary>
        /// Set after each step through a list, so that a held direction steps only once.
        /// </summary>
        public bool IsButtonSwitchLocked { get; set; }
        public GamePadState Player1 { get; private set; }

        public State(StateManager stateManager)
        {
            StateManager = stateManager;
        }

        public virtual void Initialize()
        {
        }

        public virtual void Update(GameTime gameTime)
        {
            Player1 = GamePad.GetState(PlayerIndex.One);

            if (Player1.Buttons == new GamePadButtons() && Player1.DPad == new GamePadDPad()
                && Player1.ThumbSticks.Left.Length() <= stickThreshold && Player1.ThumbSticks.Right.Length() <= stickThreshold
                && Player1.Triggers.Left <= stickThreshold && Player1.Triggers.Right <= stickThreshold
                && Keyboard.GetState().GetPressedKeyCount() == 0)
            {
                IsInputLocked = false;
                IsButtonSwitchLocked = false;
            }
        }

        public virtual void Draw(SpriteBatch spriteBatch, GameTime gameTime)
        {
        }

        public virtual void Terminate()
        {
        }
    }
}
