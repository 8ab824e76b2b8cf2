/*
 * Base class for every power-up. Activate draws EnergyCost from the player's battery, stores it as
 * CurrentEnergy, and then runs the subclass's Effect. While CurrentEnergy is above zero the gadget
 * counts as on cooldown. ApplyCooldown drains that charge and moves it into the condensator.
 * Subclasses set EnergyCost in their constructor and override Effect.
 */
using CrashCourse.Shared.Objects;
using CrashCourse.Shared.PlayerManagement;

namespace CrashCourse.Shared.Gadgets
{
    internal class Gadget
    {
        public enum GadgetSlots
        {
            A,
            B,
            X,
            Y
        }

        public Player Player { get; private set; }
        public EnergySystem EnergySystem { get; private set; }
        public Vehicle Vehicle { get; private set; }
        public double EnergyCost { get; protected set; }
        public double CurrentEnergy { get; private set; }

        /// <summary>
        /// Stays true until ApplyCooldown has drained CurrentEnergy to exactly zero.
        /// </summary>
        public bool IsOnCooldown
        {
            get
            {
                if (CurrentEnergy > 0)
                {
                    return true;
                }

                return false;
            }
        }

        public bool EnoughEnergyAvailable
        {
            get
            {
                if (EnergySystem.Battery < EnergyCost)
                {
                    return false;
                }

                return true;
            }
        }

        public Gadget(Player player)
        {
            this.Player = player;
            EnergySystem = Player.EnergySystem;
            Vehicle = this.Player.Vehicle;
        }

        public bool Activate()
        {
            if (!IsOnCooldown)
            {
                // If the battery withdrawal fails, CurrentEnergy stays zero and Effect does not
                // run.
                if (EnergySystem.GetEnergyFromBattery(EnergyCost))
                {
                    CurrentEnergy = EnergyCost;

                    Effect();

                    return true;
                }
            }

            return false;
        }

        protected virtual void Effect()
        {
        }

        public void ApplyCooldown(double energyAmount)
        {

            // Clamps the drain so CurrentEnergy never drops below zero. With 0.4 left and 1
            // offered, only 0.4 is removed and passed on to the condensator.
            double drainedEnergy = energyAmount > CurrentEnergy ? CurrentEnergy : energyAmount;
            CurrentEnergy -= drainedEnergy;

            EnergySystem.PutEnergyIntoCondensator(drainedEnergy);
        }
    }
}
