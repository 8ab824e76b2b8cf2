/*
 * Shrinks an object's height linearly from its starting height to 0 over the duration. It keeps
 * the object's position while resizing and sets the height to 0 when the animation terminates.
 */
using CrashCourse.Shared.Objects;
using Microsoft.Xna.Framework;

namespace CrashCourse.Shared.Animation
{
    internal class ShrinkHeight : ObjectAnimation
    {
        private int objectHeight;

        public ShrinkHeight(GameObject animatedObject, ObjectAnimationManager manager, double duration = 1, bool isLooped = false) : base(animatedObject, manager, duration, isLooped)
        {
            // The starting height is captured at construction and restored by Initialize before
            // shrinking begins.
            this.objectHeight = animatedObject.Transform.Height;
        }

        public override void Initialize()
        {
            base.Initialize();
            AnimatedObject.TransformHeight = objectHeight;
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            Vector2 position = AnimatedObject.Position;
            // With a 0.75-second duration, at 0.375 seconds (1 − 0.5) × 100 gives 50 for a
            // 100-high object.
            AnimatedObject.TransformHeight = (int)((1 - this.CurrentTime / this.Duration) * objectHeight);
            // The position is read before the resize and written back after it, so the object's
            // position stays the same.
            AnimatedObject.Position = position;
        }

        protected override bool Terminate()
        {
            AnimatedObject.TransformHeight = 0;
            return base.Terminate();
        }
    }
}
