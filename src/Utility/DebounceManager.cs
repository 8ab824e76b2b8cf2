/*
 * Keeps one global list of Debounce instances and ticks each once per frame from Game1.Update.
 * Register refuses duplicates with a console warning and returns false. UnRegister returns whether
 * the instance was found and removed.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace CrashCourse.Shared.Utility
{
    internal class DebounceManager
    {

        public static List<Debounce> register = new List<Debounce>();

        public static void Update(GameTime gameTime)
        {
            // Walks the list backwards, so a debounce that unregisters itself during its Update
            // does not cause the next entry to be skipped.
            for(int i = register.Count-1; i >= 0; i--)
            {
                register[i].Update(gameTime);
            }
        }

        public static bool Register(Debounce debounceInstance)
        {
            if(!register.Contains(debounceInstance))
            {
                register.Add(debounceInstance);
                return true;
            }
            Console.WriteLine("WARNING: Trying to register debounce that is already registered!");
            return false;
        }

        public static bool UnRegister(Debounce debounceInstance)
        {
            return register.Remove(debounceInstance);
        }
    }
}
