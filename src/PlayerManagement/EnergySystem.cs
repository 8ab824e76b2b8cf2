/*
 * Tracks a player's energy in two pools: a battery that pays for actions and a condensator that
 * collects spent energy. The battery refuses any draw larger than its charge. RecirculateEnergy
 * moves energy back from the condensator into the battery at a fixed rate per second of game time.
 */
using Microsoft.Xna.Framework;

namespace CrashCourse.Shared.PlayerManagement
{
    class EnergySystem
    {
        public Player Player { get; private set; }

        public double Battery { get; private set; }

        public double Condensator { get; private set; }

        /// <summary>
        /// Read only in the constructor as the starting battery charge, so changing it affects only
        /// systems created afterwards.
        /// </summary>
        public static double energyAmount = 10;
        private static double recirculationSpeed = 1;

        public EnergySystem(Player player)
        {
            Player = player;
            Battery = energyAmount;
        }

        public bool GetEnergyFromBattery(double amount)
        {
            if (amount > Battery) { return false; }
            Battery -= amount;
            return true;
        }

        public void PutEnergyIntoCondensator(double amount)
        {
            Condensator += amount;
        }

        public void RecirculateEnergy (GameTime gameTime)
        {
            double recircAmount = recirculationSpeed * gameTime.ElapsedGameTime.TotalSeconds;
            // Caps the transfer at what the condensator holds: with 0.01 stored, rate 1 and 0.016
            // s elapsed, only 0.01 moves and the condensator ends at zero.
            recircAmount = recircAmount > Condensator ? Condensator : recircAmount;
            Condensator -= recircAmount;
            Battery += recircAmount;
        }

        public double GetCurrentBattery()
        {
            return Battery;
        }

        public double GetCurrentCondensator()
        {
            return Condensator;
        }
    }
}
