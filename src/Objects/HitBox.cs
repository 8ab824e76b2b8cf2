/*
 * A round hit box that follows its parent. Without a CollisionFunction a collision goes to the
 * parent's OnCollision. It registers itself with the given HitBoxManager.
 */
using Microsoft.Xna.Framework;

namespace CrashCourse.Shared.Objects
{
    internal class HitBox
    {
        private bool isTrigger;

        public GameObject Parent { get; private set; }
        public Vector2 Position { get { return Parent.Position; } }
        public float Radius { get; private set; }
        /// <summary>
        /// A parent that is a trigger, as a vehicle in ghost mode is, makes all its boxes triggers.
        /// </summary>
        public bool IsTrigger { get { return isTrigger || Parent.IsTrigger; } }
        public CollisionFunction CollisionFunction { get; set; }

        public HitBox(GameObject parent, float radius, HitBoxManager hitBoxManager, bool isTrigger)
        {
            Parent = parent;
            Radius = radius;
            this.isTrigger = isTrigger;
            hitBoxManager.Register(this);
        }

        public void OnCollision(GameObject other, Vector2 collisionDirection)
        {
            if (CollisionFunction != null)
            {
                CollisionFunction(other, collisionDirection);
            }
            else
            {
                Parent.OnCollision(other, collisionDirection);
            }
        }
    }
}
