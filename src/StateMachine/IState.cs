using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CrashCourse.Shared.StateMachine
{
    internal interface IState
    {


        /// <summary>
        /// flag to determine whether or not this state LockS the input after being updated
        /// </summary>
        bool IsInputLocked { get; set; }

        /// <summary>
        /// initialize the state, used once when this state isMade active in the state machine
        /// </summary>
        void Initialize();

        /// <summary>
        /// Update this state, called once each frame
        /// </summary>
        /// <param name="gameTime">the game clock</param>
        void Update(GameTime gameTime);

        /// <summary>
        /// Draw this state
        /// </summary>
        /// <param name="spriteBatch">the current spritebatch</param>
        /// <param name="gameTime">the game clock</param>
        void Draw(SpriteBatch spriteBatch, GameTime gameTime);

        /// <summary>
        /// terminate this state, used when this state is replaced in the state machine
        /// </summary>
        void Terminate();

    }
}
