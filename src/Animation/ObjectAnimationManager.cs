/*
 * Keeps the list of running object animations and steps each one every frame. PlayAnimation builds
 * an animation of a given type through reflection, passing the object, this manager, the duration
 * and the loop flag, then calls Initialize and returns it. Register and UnRegister change the list
 * that Update walks, and Reset empties it.
 */
using CrashCourse.Shared.Objects;
using CrashCourse.Shared.PlayerManagement;
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace CrashCourse.Shared.Animation
{
    internal class ObjectAnimationManager
    {
        private List<ObjectAnimation> register = new List<ObjectAnimation>();

        public ObjectAnimationManager(Game gameInstance)
        {
            
        }

        public ObjectAnimation Register(ObjectAnimation animation)
        {
            this.register.Add(animation);
            return animation;
        }

        /// <summary>
        /// Returns false when the animation is not in the list, so a second call leaves the list
        /// unchanged.
        /// </summary>
        public bool UnRegister(ObjectAnimation animation)
        {
            if (!this.register.Contains(animation))
            {
                return false;
            }

            this.register.Remove(animation);

            return true;
        }

        public void Reset()
        {
            this.register.Clear();
        }

        public void Update(GameTime gameTime)
        {
            // The list is walked from the end, so an animation that removes itself during its own
            // Update does not make the loop skip the next one.
            for (int i = register.Count - 1; i >= 0; i--)
            {
                this.register[i].Update(gameTime);
            }
        }

        public ObjectAnimation PlayAnimation(Type animation, GameObject animatedObject, double duration=1, bool isLooped=false)
        {
            object[] args = new object[4]{ animatedObject, this, duration, isLooped };
            // The type needs a constructor taking (GameObject, ObjectAnimationManager, double,
            // bool), as ExpandHeight, ShrinkHeight and ExpandWidth have, or Activator throws.
            ObjectAnimation objectAnimation = (ObjectAnimation)Activator.CreateInstance(animation, args);
            objectAnimation.Initialize();

            return objectAnimation;
        }
    }
}
