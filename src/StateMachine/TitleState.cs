/*
 * Shows the title screen, with two staggered title words and a continue hint laid out around the
 * screen center. Space on the keyboard or A on pad one moves to the main menu, and C moves to the
 * tutorial.
 */
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using CrashCourse.Shared.Objects;
using CrashCourse.Shared.UserInterface;
using CrashCourse.Shared.ContentManagement;

namespace CrashCourse.Shared.StateMachine
{
	class TitleState : State, IState
	{
		//TitleScreen Manager
		private GameObjectManager UiElementManager;
		private UiCollection titleUiCollection;

		//TitleScreen Texts
		private GameObject title1;
		private GameObject title2;
		private GameObject proceedText;
		/// <summary>
		/// Default State Constructor
		/// </summary>
		/// <param name="stateManager"></param>
		public TitleState(StateManager stateManager) : base(stateManager) {
			UiElementManager = new GameObjectManager(this.StateManager.GameInstance);
            // Title elements are positioned relative to this center point.
            titleUiCollection = new UiCollection(Game1.Deathzone.Center.ToVector2(), UiElementManager);
		}

		public override void Initialize() {
			base.Initialize();

			//Register all desired texts
			titleUiCollection.RegisterUiElement("title1", new UiTextObject("Space", Font.GetFont("IntroRust"), new Vector2(-30, -200), titleUiCollection, UiElementManager, TextAlignment.Centered) { Color = Color.Pink, });
			titleUiCollection.RegisterUiElement("title2", new UiTextObject("Derby", Font.GetFont("IntroRust"), new Vector2(30, 0), titleUiCollection, UiElementManager, TextAlignment.Centered) { Color = Color.Pink, });
			titleUiCollection.RegisterUiElement("proceed-hint", new UiTextObject("A - " + Text.GetString("proceed-forward"), Font.GetFont("Courier"), new Vector2(0, 250), titleUiCollection, UiElementManager, TextAlignment.Centered));
		}

		public override void Update(GameTime gameTime) {
			base.Update(gameTime);
			// Unlike the other states there is no IsInputLocked check, so these keys act on any
			// frame this state updates.
			UiElementManager.Update(gameTime);

			//Button should skip title screen
			if (Keyboard.GetState().IsKeyDown(Keys.Space) || GamePad.GetState(PlayerIndex.One).IsButtonDown(Buttons.A)) {
				this.StateManager.ChangeToState("MenuState", true, true);
			}

			if(Keyboard.GetState().IsKeyDown(Keys.C)) {
				this.StateManager.ChangeToState("TutorialState", true, true);
			}
		}
		public override void Draw(SpriteBatch spriteBatch, GameTime gameTime) {
			base.Draw(spriteBatch, gameTime);

			// The overlay is drawn after base.Draw and before the title texts, so they appear on
			// top of it.
			spriteBatch.Draw(Image.GetTexture("Background-overlay"), Game1.Deathzone, Color.White);

			UiElementManager.Draw(spriteBatch, gameTime);
		}
	}
}
