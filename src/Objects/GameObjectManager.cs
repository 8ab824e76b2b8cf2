/*
 * Holds the game objects of one screen or race, in registration order, and updates and draws
 * them; IterateRegisterBackwards walks them from the last to the first. Its HitBoxManager checks
 * the hit boxes after each Update where the constructor flags say so. Objects may delete
 * themselves, and a collision may reset the whole manager, while Update walks the list.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CrashCourse.Shared.Objects
{
    internal class GameObjectManager
    {
        private List<GameObject> register = new List<GameObject>();

        public HitBoxManager HitBoxManager { get; private set; }
        public bool IterateRegisterBackwards { get; set; }

        public GameObjectManager(Game gameInstance) : this(gameInstance, false, false)
        {
        }

        /// <param name="isCheckingCollisions">whether overlapping hit boxes report collisions</param>
        /// <param name="isSeparatingObjects">whether overlapping solid physics objects are pushed apart</param>
        public GameObjectManager(Game gameInstance, bool isCheckingCollisions, bool isSeparatingObjects)
        {
            HitBoxManager = new HitBoxManager(isCheckingCollisions, isSeparatingObjects);
        }

        public void Register(GameObject gameObject)
        {
            register.Add(gameObject);
        }

        public bool UnRegister(GameObject gameObject)
        {
            return register.Remove(gameObject);
        }

        public void Reset()
        {
            register.Clear();
            HitBoxManager.Reset();
        }

        public void Update(GameTime gameTime)
        {
            foreach (GameObject gameObject in Walk())
            {
                // Skips objects that an earlier Update in this frame deleted.
                if (register.Contains(gameObject))
                {
                    gameObject.Update(gameTime);
                }
            }
            HitBoxManager.Update();
        }

        public void Draw(SpriteBatch spriteBatch, GameTime gameTime)
        {
            foreach (GameObject gameObject in Walk())
            {
                gameObject.Draw(spriteBatch, gameTime);
            }
        }

        private GameObject[] Walk()
        {
            GameObject[] copy = register.ToArray();
            if (IterateRegisterBackwards)
            {
                System.Array.Reverse(copy);
            }
            return copy;
        }
    }
}
