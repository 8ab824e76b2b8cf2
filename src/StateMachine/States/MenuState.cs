/*
 * Runs the main menu. Initialize builds a hint line and four vertically stacked buttons into one
 * UI manager. Update moves the highlight and presses the active button from player one's pad, and
 * Draw puts the background overlay under that UI. Terminate clears the UI manager, which the L key
 * path relies on before calling Initialize again. The buttons switch to the join, tutorial and
 * editor states or exit the game.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using CrashCourse.Shared.Objects;
using CrashCourse.Shared.UserInterface;
using CrashCourse.Shared.ContentManagement;
using CrashCourse.Shared.StateMachine;

namespace CrashCourse.Shared.StateMachine.States
{
    class MenuState : State, IState
    {
        public GameObjectManager UiElementManager { get; private set; }

        public MenuUi MenuUi { get; private set; }

        public UiCollection proceedHints;

        public MenuState (StateManager stateManager) : base (stateManager)
        {
            UiElementManager = new GameObjectManager(StateManager.GameInstance, false, false);
        }

        public override void Initialize()
        {
            // Anchors the menu at the horizontal center of the top edge; the buttons are offset
            // from it at 150, 350, 550 and 750.
            MenuUi = new MenuUi(new Vector2(Game1.Deathzone.Width / 2, 0), UiElementManager);
            proceedHints = new UiCollection(Vector2.Zero, UiElementManager);
            // Only the language label is localized; the Start hint text is fixed.
            proceedHints.RegisterUiElement(
                "Hints", 
                new UiTextObject(
                    "Start - " + 
                    "Credits" +
                    "\nSelect - " +
                    Text.GetString("menu-language"), 
                    Font.GetFont ("Courier-small"), 
                    new Vector2(50f, 50f), 
                    proceedHints, 
                    UiElementManager, 
                    TextAlignment.Left));
            // The first button registered becomes the highlighted one each time the menu is built.
            MenuUi.ActiveButton = MenuUi.RegisterButton(
                new Button(
                    Text.GetString ("menu-button-1"), 
                    new Vector2(0f, 150f), 
                    MenuUi) {
                    OnButtonPress = () => 
                    {
                        StateManager.ChangeToState ("JoinState", true, true);
                    }
                }
            );
            MenuUi.RegisterButton(
                new Button(
                    Text.GetString ("menu-button-2"), 
                    new Vector2(0f, 350f), 
                    MenuUi) {
                    OnButtonPress = () =>
                    {
                      StateManager.ChangeToState ("TutorialState", true, true);
                    }
                }
            );
            MenuUi.RegisterButton(
                new Button(
                    Text.GetString ("menu-button-3"), 
                    new Vector2(0f, 550f), 
                    MenuUi) {
                    OnButtonPress = () =>
                    {
                        StateManager.ChangeToState ("EditorState", true, true);
                    }
                }
            );
            MenuUi.RegisterButton(
                new Button(
                    Text.GetString ("menu-button-4"), 
                    new Vector2(0f, 750f), 
                    MenuUi) {
                    OnButtonPress = () =>
                    {
                        StateManager.GameInstance.Exit ();
                    }
                }
            );
            base.Initialize();
        }

        public override void Terminate()
        {
            // Removes every UI element, so a later Initialize does not add the hints and buttons a
            // second time.
            UiElementManager.Reset();
            base.Terminate();
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            UiElementManager.Update(gameTime);

            // The UI still updates while input is locked; only the controls below are skipped.
            if(IsInputLocked) { return; }

            if (Player1.IsButtonDown (Buttons.A)) {
                MenuUi.ActiveButton.PressButton ();
            }
            if (!IsButtonSwitchLocked) {
                if (Player1.DPad.Down == ButtonState.Pressed || Player1.ThumbSticks.Left.Y < -stickThreshold) {
                    MenuUi.SwitchActiveButtonDown ();
                    // Setting the switch lock stops the following frames from moving the highlight
                    // again while it stays set, so a held stick moves one step.
                    IsButtonSwitchLocked = true;
                }
                if (Player1.DPad.Up == ButtonState.Pressed || Player1.ThumbSticks.Left.Y > stickThreshold) {
                    MenuUi.SwitchActiveButtonUp ();
                    IsButtonSwitchLocked = true;
                }
                // Langauge:
                if (Player1.IsButtonDown (Buttons.Back)) {
                    // Switches language, rebuilds all states through the state manager and
                    // re-enters the menu, so its text is built in the new language.
                    Text.ChangeLanguage ();
                    StateManager.Initialize ();
                    StateManager.ChangeToState ("MenuState", true, true);
                    IsButtonSwitchLocked = true;
                }
                if (Player1.IsButtonDown (Buttons.Start))
                {
                    StateManager.ChangeToState ("CreditState", true, true); 
                }
                // The keyboard L shortcut also changes language, but it rebuilds only this menu's
                // own UI by clearing it with Terminate and building it again with Initialize.
                if (Keyboard.GetState().IsKeyDown(Keys.L))
                {
                    Text.ChangeLanguage();
                    Terminate ();
                    Initialize ();
                    IsButtonSwitchLocked = true;
                }
            }
        }

        public override void Draw(SpriteBatch spriteBatch, GameTime gameTime)
        {        
            base.Draw(spriteBatch, gameTime);
            // The overlay is stretched over the full Deathzone rectangle before the UI is drawn,
            // so the buttons appear on top of it.
            spriteBatch.Draw (Image.GetTexture("Background-overlay"), Game1.Deathzone, Color.White);
            UiElementManager.Draw(spriteBatch, gameTime);
        }
    }
}
