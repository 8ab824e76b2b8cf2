/*
 * A game object that moves by its Velocity, turned by RotationVelocity, every Update. Direction is
 * the unit vector of Velocity and keeps its last value while the object stands still. AddForce
 * adds to the velocity at once. A static object never moves; a kinematic one moves itself but is
 * not pushed by collisions.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CrashCourse.Shared.Objects
{
    internal class PhysicsObject : GameObject
    {
        /// <summary>
        /// The facing of an unrotated sprite: up the screen.
        /// </summary>
        public static Vector2 standardDirection = new Vector2(0, -1);

        private Vector2 _velocity;
        private bool isStatic;
        private bool isKinematic;

        public Vector2 Velocity
        {
            get { return _velocity; }
            set
            {
                _velocity = value;
                if (_velocity != Vector2.Zero)
                {
                    Direction = Vector2.Normalize(_velocity);
                }
            }
        }
        public Vector2 Direction { get; private set; } = standardDirection;
        /// <summary>
        /// Radians per second; positive turns from the x axis towards the y axis.
        /// </summary>
        public float RotationVelocity { get; set; }

        public PhysicsObject(Vector2 position, int width, int height, Texture2D sprite, GameObjectManager manager, int hitBoxRadius)
            : this(position, width, height, sprite, manager, hitBoxRadius, false, false, false)
        { }

        public PhysicsObject(Vector2 position, int width, int height, Texture2D sprite, GameObjectManager manager, int hitBoxRadius, bool isTrigger, bool isStatic, bool isKinematic)
            : base(position, width, height, sprite, manager, false)
        {
            IsTrigger = isTrigger;
            this.isStatic = isStatic;
            this.isKinematic = isKinematic;
            RegisterHitBox(hitBoxRadius, isTrigger);
        }

        public void AddForce(Vector2 force)
        {
            Velocity += force;
        }

        /// <summary>
        /// Moves the object out of a collision, unless it is static or kinematic.
        /// </summary>
        public void Push(Vector2 distance)
        {
            if (!isStatic && !isKinematic)
            {
                Position += distance;
            }
        }

        public override void Update(GameTime gameTime)
        {
            if (!isStatic)
            {
                float seconds = (float)gameTime.ElapsedGameTime.TotalSeconds;
                Velocity = Vector2.Transform(Velocity, Matrix.CreateRotationZ(RotationVelocity * seconds));
                Position += Velocity * seconds;
            }
            base.Update(gameTime);
        }
    }
}
