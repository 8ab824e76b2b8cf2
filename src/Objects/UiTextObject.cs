/*
 * Draws one text label at its element position. It keeps the element's width and height in step
 * with the measured text. The draw point is shifted by an offset chosen from the alignment. A
 * positive line width wraps the text when drawing and fixes the element width to that value.
 */
using CrashCourse.Shared.UserInterface;
using CrashCourse.Shared.ContentManagement;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace CrashCourse.Shared.Objects
{
	class UiTextObject : UiElement
	{
		private string _text;
		private SpriteFont _font;
		private TextAlignment _alignment;
		private float _lineWidth = -1;

		/// <summary>
		/// Only the size is refreshed here. The alignment offset is computed when Alignment is set,
		/// so set Alignment again if the offset must follow the new size.
		/// </summary>
		public string Text { get { return _text; } set { _text = value; TransformWidth = (int)Font.MeasureString(_text).X; TransformHeight = (int)Font.MeasureString(_text).Y; LineWidth = _lineWidth; } }
		public SpriteFont Font { get { return _font; } set { _font = value; TransformWidth = (int)Font.MeasureString(_text).X; TransformHeight = (int)Font.MeasureString(_text).Y; LineWidth = _lineWidth; } }
		public TextAlignment Alignment
		{
			get { return _alignment; }
			set
			{
				_alignment = value;
				// Draw subtracts offset from Position. For example, a 100x20 label that is centred
				// at (200,50) is drawn from (150,40). Values not listed here keep the previous
				// offset.
				switch (_alignment)
				{
					case TextAlignment.Centered:
						offset = Transform.Size.ToVector2() / 2;
						break;
					case TextAlignment.Left:
						offset = Vector2.Zero;
						break;
					case TextAlignment.Right:
						offset = Transform.Size.ToVector2();
						break;
				}
			}
		}
		public float LineWidth
		{
			get { return _lineWidth; }
			set
			{
				// Zero or negative turns wrapping off, stores -1 as the marker and returns to the
				// measured width.
				if (value > 0)
				{
					_lineWidth = value;
					TransformWidth = (int)_lineWidth;
				}
				else
				{
					_lineWidth = -1;
					TransformWidth = (int)Font.MeasureString(Text).X;
				}
			}
		}

		private Vector2 offset = Vector2.Zero;

		public UiTextObject(string text, SpriteFont font, Vector2 relativePosition, UiCollection uiCollection, GameObjectManager uiElementManager, TextAlignment alignment = TextAlignment.Centered)
			: base(relativePosition, null, (int)font.MeasureString(text).X, (int)font.MeasureString(text).Y, uiCollection, uiElementManager)
		{
			// The fields are set directly because the base call already sized the element from the
			// same text and font. Alignment is set last because its offset reads that size.
			_text = text;
			_font = font;
			Alignment = alignment;
		}

		public override void Draw(SpriteBatch spriteBatch, GameTime gameTime)
		{
			if (LineWidth > 0)
				spriteBatch.DrawString(Font, CrashCourse.Shared.ContentManagement.Text.WrapText(Font, Text, LineWidth), Position - offset, Color);
			else
				spriteBatch.DrawString(Font, Text, Position - offset, Color);
		}
	}
}
