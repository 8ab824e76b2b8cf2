using System.Linq;
using Microsoft.Xna.Framework;

namespace CrashCourse.Shared.Objects
{
    /// <summary>
    /// delegate that defines the type of function that can be executed By collisions
    /// </summary>
    /// <param name="other">the other game object the collision was with</param>
    /// <param name="collisionDirection">which direction this object is from this object. the direction is taken by just substracting positions</param>
    internal delegate void CollisionFunction(GameObject other, Vector2 collisionDirection);
}
