/*
 * Checks every pair of registered hit boxes of different parents. Overlapping boxes each get the
 * other's parent and the direction towards it. Two solid physics objects are then pushed apart by
 * half the overlap each. A box that is removed, or a manager that is reset, during a collision is
 * left out of the rest of the check.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace CrashCourse.Shared.Objects
{
    internal class HitBoxManager
    {
        private List<HitBox> register = new List<HitBox>();
        private bool isCheckingCollisions;
        private bool isSeparatingObjects;

        public HitBoxManager(bool isCheckingCollisions, bool isSeparatingObjects)
        {
            this.isCheckingCollisions = isCheckingCollisions;
            this.isSeparatingObjects = isSeparatingObjects;
        }

        public void Register(HitBox hitBox)
        {
            register.Add(hitBox);
        }

        /// <summary>
        /// Removes every hit box of the given parent.
        /// </summary>
        public void UnRegister(GameObject parent)
        {
            register.RemoveAll(hitBox => hitBox.Parent == parent);
        }

        public void Reset()
        {
            register.Clear();
        }

        public void Update()
        {
            if (!isCheckingCollisions)
            {
                return;
            }
            HitBox[] hitBoxes = register.ToArray();
            for (int i = 0; i < hitBoxes.Length; i++)
            {
                for (int j = i + 1; j < hitBoxes.Length; j++)
                {
                    HitBox a = hitBoxes[i], b = hitBoxes[j];
                    if (a.Parent == b.Parent || !register.Contains(a) || !register.Contains(b))
                    {
                        continue;
                    }
                    Vector2 direction = b.Position - a.Position;
                    float overlap = a.Radius + b.Radius - direction.Length();
                    if (overlap <= 0)
                    {
                        continue;
                    }
                    a.OnCollision(b.Parent, direction);
                    b.OnCollision(a.Parent, -direction);

                    if (isSeparatingObjects && !a.IsTrigger && !b.IsTrigger && a.Parent is PhysicsObject && b.Parent is PhysicsObject && direction != Vector2.Zero)
                    {
                        Vector2 push = Vector2.Normalize(direction) * overlap / 2;
                        ((PhysicsObject)a.Parent).Push(-push);
                        ((PhysicsObject)b.Parent).Push(push);
                    }
                }
            }
        }
    }
}
