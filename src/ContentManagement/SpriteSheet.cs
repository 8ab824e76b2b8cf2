/*
 * Describes a texture cut into an even grid of frames. It maps a frame index, counted row by row
 * from the top left, to that frame's rectangle within the texture.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CrashCourse.Shared.ContentManagement
{
    internal class SpriteSheet
    {
        public Texture2D Texture { get; private set; }
        public int Columns { get; private set; }
        public int Rows { get; private set; }
        public int FrameWidth { get; private set; }
        public int FrameHeight { get; private set; }

        public SpriteSheet(Texture2D texture, int columns, int rows)
        {
            this.Texture = texture;
            this.Columns = columns;
            this.Rows = rows;

            // Integer division drops leftover pixels. A 100-pixel-wide texture with 3 columns
            // gives 33-pixel frames, and the last pixel is never used.
            this.FrameWidth = texture.Width / this.Columns;
            this.FrameHeight = texture.Height / this.Rows;
        }

        public Rectangle GetDestinationRectangleFromIndex(int index)
        {
            // An index outside 0 to Columns × Rows − 1 returns Rectangle.Empty instead of
            // throwing.
            if (index < 0 || index >= (Columns * Rows))
            {
                return Rectangle.Empty;
            }

            // With 4 columns and 32×32 frames, index 6 gives x = (6 % 4) × 32 = 64 and y = 1 × 32
            // = 32.
            int x = (index % Columns) * FrameWidth;
            int y = index / Columns * FrameHeight;

            return new Rectangle(x, y, FrameWidth, FrameHeight);
        }
    }
}
