/*
 * A menu button that registers with a MenuUi as its parent. The first constructor uses a square
 * 500x500 "ui-button" texture with centred text; the second takes any sprite and size and has no
 * text. Each Update tints the button CornflowerBlue while it is its menu's ActiveButton and white
 * otherwise. PressButton runs the OnButtonPress delegate if one is set, and does nothing if it is
 * not.
 */
using CrashCourse.Shared.ContentManagement;
using CrashCourse.Shared.Objects;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CrashCourse.Shared.UserInterface
{
    internal class Button : UiElement, IButton
    {
        private static int width = 500;
        /// <summary>
        /// Static fields initialise in textual order, so this reads the already-set 500.
        /// </summary>
        private static int height = width;

        private Vector2 textBounds;

        public MenuUi MenuUi { get; private set; }

        public bool IsActive { get { if (MenuUi.ActiveButton == this) return true; return false; } }
        public OnButtonPress OnButtonPress { get; set; }

        /// <summary>
        /// Property initialisers run before the constructor body, so the ButtonText setter there
        /// can already measure with this font. Changing Font later leaves textBounds stale until
        /// ButtonText is set again.
        /// </summary>
        public SpriteFont Font { get; set; } = ContentManagement.Font.GetFont("Overbyte");
        public Color TextColor { get; set; } = Color.White;
        private string _buttonText = "";

        public string ButtonText
        {
            get { return _buttonText; }
            // Measures once per text change, so Draw can centre the text without measuring every
            // frame.
            set { _buttonText = value; textBounds = Font.MeasureString(_buttonText); }
        }

        public Button(string buttonText, Vector2 relativePosition, MenuUi menuUi) : base(relativePosition, Image.GetTexture("ui-button"), width, height, menuUi, menuUi.UiElementManager)
        {
            MenuUi = menuUi;
            ButtonText = buttonText;
        }

        /// <summary>
        /// Leaves ButtonText empty, so Draw renders no text.
        /// </summary>
        public Button(Vector2 relativePosition, int width, int height, Texture2D sprite, MenuUi menuUi) : base(relativePosition, sprite, width, height, menuUi, menuUi.UiElementManager)
        {
            MenuUi = menuUi;
        }

        public void PressButton()
        {
            OnButtonPress?.Invoke();
        }

        public override void Update(GameTime gameTime)
        {
            if(IsActive)
            {
                Color = Color.CornflowerBlue;
            } else
            {
                Color = Color.White;
            }

            base.Update(gameTime);
        }

        public override void Draw(SpriteBatch spriteBatch, GameTime gameTime)
        {
            base.Draw(spriteBatch, gameTime);

            // Subtracting half the measured size centres the text on Position.
            spriteBatch.DrawString(Font, ButtonText, Position - textBounds / 2, TextColor);
        }
    }
}
