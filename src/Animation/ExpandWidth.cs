/*
 * Grows an object's width linearly from 0 to its starting width over the duration. It keeps the
 * object's position while resizing and sets the full width when the animation terminates.
 */
using CrashCourse.Shared.Objects;
using Microsoft.Xna.Framework;

namespace CrashCourse.Shared.Animation
{
    internal class ExpandWidth : ObjectAnimation
    {
        private int objectWidth;
        public ExpandWidth(GameObject animatedObject, ObjectAnimationManager manager, double duration=1, bool isLooped=false) : base(animatedObject, manager, duration, isLooped)
        {
            // The target width is captured here, before Initialize sets the width to 0.
            this.objectWidth = animatedObject.Transform.Width;
        }

        public override void Initialize()
        {
            base.Initialize();
            AnimatedObject.TransformWidth = 0;
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            Vector2 position = AnimatedObject.Position;
            // A quarter of the way through a 0.2-second run on a 300-wide object, 0.05 / 0.2 × 300
            // gives 75.
            AnimatedObject.TransformWidth = (int)(this.CurrentTime / this.Duration * objectWidth);
            // The position is read before the resize and written back after it, so the object's
            // position stays the same.
            AnimatedObject.Position = position;
        }

        protected override bool Terminate()
        {
            AnimatedObject.TransformWidth = objectWidth;
            return base.Terminate();
        }
    }
}
