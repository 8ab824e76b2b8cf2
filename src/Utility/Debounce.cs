/*
 * A one-shot timer. Start registers it with the DebounceManager, which updates it every frame;
 * once its time is up it stops, unregisters and calls its TerminateEffect. Terminate stops it
 * without calling the effect.
 */
using Microsoft.Xna.Framework;

namespace CrashCourse.Shared.Utility
{
    internal class Debounce
    {
        private double duration;
        private double currentTime;
        private TerminateEffect terminateEffect;

        public bool IsRunning { get; private set; }

        public Debounce(double seconds)
        {
            duration = seconds;
        }

        public Debounce(double seconds, TerminateEffect terminateEffect) : this(seconds)
        {
            SetTerminateEffect(terminateEffect);
        }

        public void SetTerminateEffect(TerminateEffect terminateEffect)
        {
            this.terminateEffect = terminateEffect;
        }

        /// <summary>
        /// A running debounce starts its time over.
        /// </summary>
        public void Start()
        {
            currentTime = 0;
            if (!IsRunning)
            {
                DebounceManager.Register(this);
            }
            IsRunning = true;
        }

        public void Update(GameTime gameTime)
        {
            currentTime += gameTime.ElapsedGameTime.TotalSeconds;
            if (currentTime >= duration)
            {
                Terminate();
                terminateEffect?.Invoke();
            }
        }

        public void Terminate()
        {
            IsRunning = false;
            DebounceManager.UnRegister(this);
        }
    }
}
