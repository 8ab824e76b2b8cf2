/*
 * Lets players join with their pads before track selection. Four join panels, one per pad, are
 * laid out in the screen quadrants when the state is built, and Initialize sets each panel from
 * whether InputManager already has that pad registered. Update registers a pad on A and
 * unregisters pads two to four on B, then lets player one continue to track choice with A or go
 * back to the menu with B. Terminate resets the InputManager.
 */
using CrashCourse.Shared.ContentManagement;
using CrashCourse.Shared.InputManagement;
using CrashCourse.Shared.Objects;
using CrashCourse.Shared.UserInterface;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Collections.Generic;
using System.Text;

namespace CrashCourse.Shared.StateMachine.States
{
    class JoinState : State, IState
    {
        //UiElementManager
        public GameObjectManager UiElementManager { get; private set; }
        private IDictionary<PlayerIndex, JoinUi> joinUis = new Dictionary<PlayerIndex, JoinUi>();
        /// <summary>
        /// Sign of each panel's offset from the layout center: x -1 left and +1 right, y -1 up and
        /// +1 down.
        /// </summary>
        private IDictionary<PlayerIndex, Vector2> uiAlignments = new Dictionary<PlayerIndex, Vector2>();
        private Vector2 uiOffset = new Vector2(250, 200);

        //UiObjects
        private UiCollection proceedHints;

        InputManager inputManager;
        public JoinState(StateManager stateManager) : base(stateManager)
        {
            inputManager = stateManager.InputManager;
            UiElementManager = new GameObjectManager(this.StateManager.GameInstance);
            proceedHints = new UiCollection(Vector2.Zero, UiElementManager);
            proceedHints.RegisterUiElement("Hints", new UiTextObject("B - " + Text.GetString("proceed-back") + "\nA - " + Text.GetString("proceed-forward"), Font.GetFont("Courier"), new Vector2(50, 50), proceedHints, UiElementManager, TextAlignment.Left));
            uiAlignments.Add(PlayerIndex.One, new Vector2(-1, -1));
            uiAlignments.Add(PlayerIndex.Two, new Vector2(1, -1));
            uiAlignments.Add(PlayerIndex.Three, new Vector2(-1, 1));
            uiAlignments.Add(PlayerIndex.Four, new Vector2(1, 1));

            foreach (KeyValuePair<PlayerIndex, Vector2> keyValue in uiAlignments)
            {
                // Panel position = screen center + (0, -100) + uiOffset × sign; for player two,
                // (1, -1) gives center + (250, -300).
                joinUis.Add(keyValue.Key, new JoinUi(Game1.Deathzone.Center.ToVector2() + new Vector2(0, -100) + uiOffset * uiAlignments[keyValue.Key], keyValue.Key, UiElementManager));
            }
        }

        public override void Initialize()
        {
            foreach (PlayerIndex playerIndex in uiAlignments.Keys)
            {
                // Panels are set from InputManager on each entry rather than kept from the last
                // visit.
                joinUis[playerIndex].SwitchState(inputManager.IsControllerRegistered(playerIndex));
            }
        }

        public override void Terminate()
        {
            base.Terminate();
            inputManager.Reset();
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            UiElementManager.Update(gameTime);
            if (IsInputLocked) { return; }

            foreach(KeyValuePair<PlayerIndex, Vector2> keyValue in uiAlignments)
            {
                // Pads are read directly through GamePad for each of the four indices, not through
                // Player1.
                if(GamePad.GetState(keyValue.Key).IsButtonDown(Buttons.A) && !inputManager.IsControllerRegistered(keyValue.Key))
                {
                    // Player one's join sets the switch lock, so the same A press cannot also
                    // trigger the continue check below.
                    if(keyValue.Key == PlayerIndex.One)
                    {
                        inputManager.RegisterController(new InputController(keyValue.Key));
                        joinUis[keyValue.Key].SwitchState(true);
                        IsButtonSwitchLocked = true;
                    }
                    else
                    {
                        inputManager.RegisterController(new InputController(keyValue.Key));
                        joinUis[keyValue.Key].SwitchState(true);
                    }
                } else if(keyValue.Key != PlayerIndex.One) {
                    if(GamePad.GetState(keyValue.Key).IsButtonDown(Buttons.B) && inputManager.IsControllerRegistered(keyValue.Key)) {
                        inputManager.UnRegisterController(inputManager.GetControllerByIndex(keyValue.Key));
                        joinUis[keyValue.Key].SwitchState(false);
                    }
                }
            }

            // An unregistered player one's A press always registers and locks first, so continuing
            // to track choice takes a later A press with player one registered.
            if (IsButtonSwitchLocked) { return; }

            if (GamePad.GetState(PlayerIndex.One).IsButtonDown(Buttons.A))
            {
                this.StateManager.ChangeToState("ChooseTrackState", false, true);
            }
            if (GamePad.GetState(PlayerIndex.One).IsButtonDown(Buttons.B))
            {
                this.StateManager.ChangeToState("MenuState", true, true);
            }
        
            if(Keyboard.GetState().IsKeyDown(Keys.C))
            {
                // Keyboard C jumps straight to TestState.
                this.StateManager.ChangeToState("TestState", true, true);
            }
        }

        public override void Draw(SpriteBatch spriteBatch, GameTime gameTime)
        {
            base.Draw(spriteBatch, gameTime);

            // The overlay is drawn after base.Draw and before the panels, so the panels appear on
            // top of it.
            spriteBatch.Draw(Image.GetTexture("Background-overlay"), Game1.Deathzone, Color.White);

            UiElementManager.Draw(spriteBatch, gameTime);
        }
    }
}
