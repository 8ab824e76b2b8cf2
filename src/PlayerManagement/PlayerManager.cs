/*
 * Keeps the list of active players and updates each registered player once per call, in
 * registration order. Duplicate registrations and removals of unknown players are rejected with a
 * console warning.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using CrashCourse.Shared.StateMachine;
using CrashCourse.Shared.Objects;
using CrashCourse.Shared.TrackManagement;

namespace CrashCourse.Shared.PlayerManagement
{
    class PlayerManager
    {
        public Game GameInstance { get; private set; }

        private List<Player> register = new List<Player>();

        public PlayerManager(Game gameInstance)
        {
            GameInstance = gameInstance;
        }

        public Player RegisterPlayer(Player player)
        {
            // Prevent the same player from registering twice.
            if(register.Contains(player))
            {
                Console.WriteLine("WARNING: Trying to register Player that is already registerd!");
                // The caller gets null instead of the player when it was already registered.
                return null;
            }
            register.Add(player);
            return player;
        }

        public bool UnRegisterPlayer(Player player)
        {
            if(!register.Contains(player))
            {
                Console.WriteLine("WARNING: Trying to unregister player that does not exist in the register!");
                return false;
            }
            register.Remove(player);
            return true;
        }

        public void Update(GameTime gameTime)
        {
            // Players must not be registered or removed during this loop, since changing a List
            // while enumerating it throws.
            foreach (var item in register)
            {
                item.Update(gameTime);
            }
        }

        public List<Player> GetRegister()
        {
            // Returns the live list, not a copy, so callers that change it change the register
            // itself.
            return register;
        }

        public void Reset()
        {
            register.Clear();
        }
    }
}
