/*
 * Grows an object's height linearly from 0 to its starting height over the duration. It keeps the
 * object's position while resizing and sets the full height when the animation terminates.
 */
using CrashCourse.Shared.Objects;
using Microsoft.Xna.Framework;

namespace CrashCourse.Shared.Animation
{
    internal class ExpandHeight : ObjectAnimation
    {
        private int objectHeight;
        public ExpandHeight(GameObject animatedObject, ObjectAnimationManager manager, double duration = 1, bool isLooped=false) : base(animatedObject, manager, duration, isLooped)
        {
            // The target height is captured here, before Initialize sets the height to 0.
            this.objectHeight = animatedObject.Transform.Height;
        }

        public override void Initialize()
        {
            base.Initialize();
            AnimatedObject.TransformHeight = 0;
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            Vector2 position = AnimatedObject.Position;
            // Halfway through a 0.2-second run on a 300-high object, 0.1 / 0.2 × 300 gives 150.
            AnimatedObject.TransformHeight = (int)(this.CurrentTime / this.Duration * objectHeight);
            // The position is read before the resize and written back after it, so the object's
            // position stays the same.
            AnimatedObject.Position = position;
        }

        protected override bool Terminate()
        {
            AnimatedObject.TransformHeight = objectHeight;
            return base.Terminate();
        }
    }
}
