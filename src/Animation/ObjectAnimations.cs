/*
 * Four animations that change one property of a game object over time. Each constructor captures
 * the starting value, Initialize puts that value back, and Update sets the property from the
 * elapsed fraction CurrentTime / Duration kept by the ObjectAnimation base class. Width, fade-out
 * and fade-in override Terminate to set the exact end value before the base termination runs, so
 * the last frame does not depend on the last sampled time.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using CrashCourse.Shared.Objects;

namespace CrashCourse.Shared.Animation
{
    /// <summary>
    /// an animation that shrinks the object in the x direction while keeping its position.
    /// When the animation ends the object width is set to 0
    /// </summary>
    class ShrinkWidth : ObjectAnimation
    {
        int objectWidth;

        public ShrinkWidth(
            GameObject animatedObject,
            ObjectAnimationManager manager,
            double duration = 1,
            bool isLooped = false) : base(animatedObject, manager, duration, isLooped)
        {
            // Taken at construction, so every Initialize restarts from the width the object had
            // when the animation was built.
            objectWidth = animatedObject.Transform.Width;
        }

        public override void Initialize()
        {
            base.Initialize();
            AnimatedObject.TransformWidth = objectWidth;
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            Vector2 previousPos = AnimatedObject.Position;
            // Width falls linearly from the captured value to 0; with width 100, Duration 1 and
            // CurrentTime 0.25 the result is (int)(0.75 * 100) = 75.
            AnimatedObject.TransformWidth = (int)((1 - CurrentTime / Duration) * objectWidth);
            // Puts back the position read before the width change, so only the width changes.
            AnimatedObject.Position = previousPos;

        }

        protected override bool Terminate()
        {
            AnimatedObject.TransformWidth = 0;
            return base.Terminate();
        }
    }
    /// <summary>
    /// an animation that displays the object moving down and out of the screen.
    /// </summary>
    class LeaveScreenDown : ObjectAnimation
    {
        Vector2 startPosition;
        int distance;
        public LeaveScreenDown(
            GameObject animatedObject,
            ObjectAnimationManager manager,
            double duration = 1,
            bool isLooped = false) : base(animatedObject, manager, duration, isLooped)
        {
            startPosition = animatedObject.Position;
            // The total drop is the gap from the object's Y to Deathzone.Bottom plus half its
            // height rounded up; with Y 400, Bottom 600 and Height 51 that is 200 + 26 = 226.
            distance = Game1.Deathzone.Bottom - (int)animatedObject.Position.Y + (int)Math.Ceiling(animatedObject.Transform.Height / 2d);
        }

        public override void Initialize()
        {
            base.Initialize();
            AnimatedObject.Position = startPosition;
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            // The offset is linear in elapsed time, so the full distance is reached when
            // CurrentTime equals Duration.
            AnimatedObject.Position = startPosition + new Vector2(0, (float)(CurrentTime / Duration * distance));
            System.Console.WriteLine("debug position: " + AnimatedObject.Position.ToString());
        }
    }

    /// <summary>
    /// an animation that decreases an objects Color
    /// </summary>
    class FadeOut : ObjectAnimation
    {
        Color startColor;

        public FadeOut(
            GameObject animatedObject,
            ObjectAnimationManager manager,
            double duration = 1,
            bool isLooped = false) : base(animatedObject, manager, duration, isLooped)
        {
            startColor = animatedObject.Color;
        }

        public override void Initialize()
        {
            base.Initialize();
            AnimatedObject.Color = startColor;
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            // Multiplying a Color by a float scales all four channels, alpha included, so halfway
            // through the object is drawn at half intensity.
            AnimatedObject.Color = startColor * (float)(1 - (CurrentTime / Duration));
        }

        protected override bool Terminate()
        {
            AnimatedObject.Color = Color.Transparent;
            return base.Terminate();
        }
    }

    /// <summary>
    /// an animation that increases an objects Color
    /// </summary>
    class FadeIn : ObjectAnimation
    {
        Color targetColor;

        public FadeIn(
            GameObject animatedObject,
            ObjectAnimationManager manager,
            double duration = 1,
            bool isLooped = false) : base(animatedObject, manager, duration, isLooped)
        {
            targetColor = animatedObject.Color;
            
        }

        public override void Initialize()
        {
            base.Initialize();
            AnimatedObject.Color = Color.Transparent;
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            // Scales the captured color up from 0, so the start matches the transparent value set
            // in Initialize.
            AnimatedObject.Color = targetColor * (float)(CurrentTime / Duration);
        }

        protected override bool Terminate()
        {
            AnimatedObject.Color = targetColor;
            return base.Terminate();
        }
    }

}
