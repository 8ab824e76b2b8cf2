/*
 * Shows the race winner: Initialize builds a colored winner line, the winner's sprite and a back
 * hint around the screen center from StateManager.WinnerIndex and PlayerSettings. Update returns
 * to the menu when player one presses B, once input is unlocked, and Terminate resets the manager
 * before the next visit builds new elements.
 */
using CrashCourse.Shared.ContentManagement;
using CrashCourse.Shared.Objects;
using CrashCourse.Shared.PlayerManagement;
using CrashCourse.Shared.UserInterface;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Text;

namespace CrashCourse.Shared.StateMachine.States
{
    class EndState : State, IState
    {
        //EndTextManager
        public GameObjectManager UiElementManager { get; private set; }

        private UiCollection endUiCollection;

        //EndTexts
        private UiTextObject winner;
        private UiElement winnerSprite;
        public EndState(StateManager stateManager) : base(stateManager)
        {
            UiElementManager = new GameObjectManager(this.StateManager.GameInstance);
            // Elements added to this collection are positioned relative to the screen center.
            endUiCollection = new UiCollection(Game1.Deathzone.Center.ToVector2(), UiElementManager);
        }

        public override void Initialize()
        {
            base.Initialize();

            // WinnerIndex is cast to int and shown plus one, so index 0 reads P1; the text takes
            // that player's color from PlayerSettings. It sits 250 pixels above center, the 220 by
            // 292 sprite at the center and the hint 250 below.
            winner = new UiTextObject(string.Format("P{0} {1}", (int)StateManager.WinnerIndex + 1, Text.GetString("end-win")), Font.GetFont("Overbyte"), new Vector2(0, -250), endUiCollection, UiElementManager, TextAlignment.Centered) { Color = PlayerSettings.Settings[StateManager.WinnerIndex].Color };
            winnerSprite = new UiElement(Vector2.Zero, PlayerSettings.Settings[StateManager.WinnerIndex].Sprite, 220, 292, endUiCollection, UiElementManager);
            endUiCollection.RegisterUiElement("Hint", new UiTextObject("B - " + Text.GetString("proceed-back"), Font.GetFont("Courier"), new Vector2(0, 250), endUiCollection, UiElementManager, TextAlignment.Centered));
        }

        public override void Terminate()
        {
            base.Terminate();
            UiElementManager.Reset();
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            UiElementManager.Update(gameTime);

            if (IsInputLocked)
            {
                return;
            }
            else if (Player1.IsButtonDown(Microsoft.Xna.Framework.Input.Buttons.B)) //Return to Menu when B is pressed
            {
                this.StateManager.ChangeToState("MenuState", true, true);
            }
        }

        public override void Draw(SpriteBatch spriteBatch, GameTime gameTime)
        {
            base.Draw(spriteBatch, gameTime);
            UiElementManager.Draw(spriteBatch, gameTime);
        }
    }
}
