/*
 * Shows the pause screen over a running race. Initialize rebuilds a two-button menu centered on
 * the screen, and Update lets player one pick a button horizontally or resume with Start. Draw
 * shows the tutorial image above the buttons. Resuming switches back to GameplayState, while
 * leaving first terminates it and then opens the main menu.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using CrashCourse.Shared.Objects;
using CrashCourse.Shared.UserInterface;
using CrashCourse.Shared.ContentManagement;

namespace CrashCourse.Shared.StateMachine.States
{
    class PauseState : State, IState
    {
        public GameObjectManager UiElementManager { get; private set; }

        public MenuUi MenuUi { get; private set; }

        private Texture2D tutorialSprite;

        public PauseState(StateManager stateManager) : base(stateManager)
        {
            UiElementManager = new GameObjectManager(StateManager.GameInstance, false, false);
        }

        public override void Initialize()
        {
            base.Initialize();
            // Drops the buttons of the last pause, which still tinted their old highlight.
            UiElementManager.Reset();
            tutorialSprite = Image.GetTexture("Tutorial");
            // Both buttons are offsets from the screen center: 300 to the left and to the right,
            // 400 on the y axis.
            MenuUi = new MenuUi(Game1.Deathzone.Center.ToVector2(), UiElementManager);
            MenuUi.ActiveButton = MenuUi.RegisterButton(
                new Button(
                    Text.GetString ("proceed-back"), 
                    new Vector2(-300, 400), 
                    MenuUi) {
                    OnButtonPress = () =>
                    {
                        StateManager.ChangeToState ("GameplayState", true, false);
                    }
                }
            );
            MenuUi.RegisterButton(
                new Button(
                    Text.GetString ("proceed-leave"), 
                    new Vector2(300, 400), 
                    MenuUi) {
                    OnButtonPress = () =>
                    {
                        // The race state is terminated explicitly only here; the back button and
                        // Start just switch back to it.
                        StateManager.GameplayState.Terminate ();
                        StateManager.ChangeToState ("MenuState", true, true);
                    }
                }
            );
        }

        public override void Update(GameTime gameTime)
        {
            // Unlike the main menu, the UI updates before the base state.
            UiElementManager.Update(gameTime);
            base.Update(gameTime);

            if(IsInputLocked) { return; }

            // Start resumes the race without going through the buttons.
            if (Player1.IsButtonDown (Buttons.Start)) {
                StateManager.ChangeToState ("GameplayState", true, false);
            }

            if (Player1.IsButtonDown (Buttons.A)) {
                MenuUi.ActiveButton.PressButton ();
            }
            if (!IsButtonSwitchLocked) {
                // Right moves the highlight with SwitchActiveButtonDown and left with
                // SwitchActiveButtonUp, one step per lock.
                if (Player1.DPad.Right == ButtonState.Pressed || Player1.ThumbSticks.Left.X > stickThreshold) {
                    MenuUi.SwitchActiveButtonDown ();
                    IsButtonSwitchLocked = true;
                }
                if (Player1.DPad.Left == ButtonState.Pressed || Player1.ThumbSticks.Left.X < -stickThreshold) {
                    MenuUi.SwitchActiveButtonUp ();
                    IsButtonSwitchLocked = true;
                }
            }
        }

        public override void Draw(SpriteBatch spriteBatch, GameTime gameTime)
        {
            base.Draw(spriteBatch, gameTime);
            // The origin is the sprite's center and y is half its height, so the image is centered
            // horizontally with its top edge at y = 0; a 600-pixel-high image is centered at y =
            // 300.
            spriteBatch.Draw(
                tutorialSprite, 
                new Vector2(
                    Game1.Deathzone.Width / 2,
                    tutorialSprite.Height / 2), 
                null, 
                Color.White, 
                0f, 
                tutorialSprite.Bounds.Center.ToVector2 (),
                1, 
                SpriteEffects.None, 
                1);
            UiElementManager.Draw(spriteBatch, gameTime);
        }
    }
}
