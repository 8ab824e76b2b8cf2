/*
 * Shows the credits over the background overlay and returns to the main menu when player one
 * presses Start, once input is no longer locked.
 */
using CrashCourse.Shared.ContentManagement;
using CrashCourse.Shared.Objects;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Text;

namespace CrashCourse.Shared.StateMachine.States
{
    class CreditState : State, IState
    {
        public CreditState(StateManager stateManager) : base(stateManager)
        {

        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            if (IsInputLocked)
            {
                return;
            }
            else if (Player1.IsButtonDown(Microsoft.Xna.Framework.Input.Buttons.Start)) //Return to Menu when Start is pressed
            {
                this.StateManager.ChangeToState("MenuState", true, true);
            }
        }

        public override void Draw(SpriteBatch spriteBatch, GameTime gameTime)
        {
            // The overlay is drawn first so the hint and credit texts land on top of it.
            spriteBatch.Draw(Image.GetTexture("Background-overlay"), Game1.Deathzone, Color.White);

            spriteBatch.DrawString(Font.GetFont("Courier-small"), "Start - " + Text.GetString("proceed-back"), new Vector2(50, 50), Color.White);

            // The credit block starts 400 pixels left of and 400 above the screen center.
            spriteBatch.DrawString(Font.GetFont("Courier"), "Space Derby\nJordan Keller - Programming & Game Design\nCasey Brandt - 2D Art\nMorgan Vidal - UI Art\nRiley Norberg - Translation\n\nExample University\nMultiMediaTechnology\nMultiMediaProject 1\nMay 2020", new Vector2(Game1.Deathzone.Center.X - 400, Game1.Deathzone.Center.Y - 400), Color.White);

            base.Draw(spriteBatch, gameTime);
        }
    }
}
