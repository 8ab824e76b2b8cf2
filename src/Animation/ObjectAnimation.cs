/*
 * The base of every object animation. Initialize registers it with its ObjectAnimationManager and
 * sets the time back to 0. Update adds the elapsed time up to Duration; at the end a looped
 * animation starts over and any other terminates, which unregisters it and calls TerminateEffect.
 */
using CrashCourse.Shared.Objects;
using Microsoft.Xna.Framework;

namespace CrashCourse.Shared.Animation
{
    internal class ObjectAnimation
    {
        private ObjectAnimationManager manager;
        private bool isLooped;

        public GameObject AnimatedObject { get; private set; }
        public double Duration { get; private set; }
        public double CurrentTime { get; private set; }
        public TerminateEffect TerminateEffect { get; set; }

        public ObjectAnimation(GameObject animatedObject, ObjectAnimationManager manager, double duration, bool isLooped)
        {
            AnimatedObject = animatedObject;
            this.manager = manager;
            Duration = duration;
            this.isLooped = isLooped;
        }

        public virtual void Initialize()
        {
            manager.Register(this);
            CurrentTime = 0;
        }

        public virtual void Update(GameTime gameTime)
        {
            CurrentTime = System.Math.Min(CurrentTime + gameTime.ElapsedGameTime.TotalSeconds, Duration);
            if (CurrentTime < Duration)
            {
                return;
            }
            if (isLooped)
            {
                CurrentTime = 0;
            }
            else
            {
                Terminate();
            }
        }

        protected virtual bool Terminate()
        {
            bool wasRegistered = manager.UnRegister(this);
            TerminateEffect?.Invoke();
            return wasRegistered;
        }
    }
}
