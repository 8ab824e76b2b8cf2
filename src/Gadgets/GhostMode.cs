/*
 * Ghost mode costing 2 energy. It marks the player protected, makes the vehicle a trigger and
 * halves its colour. After 1.5 seconds, the Debounce calls TerminateEffect, which undoes all three
 * and resets the colour to white.
 */
using CrashCourse.Shared.Objects;
using CrashCourse.Shared.PlayerManagement;
using CrashCourse.Shared.Utility;
using Microsoft.Xna.Framework;

namespace CrashCourse.Shared.Gadgets
{
    internal class GhostMode : Gadget
    {
        private static float duration = 1.5f;
        Debounce debounce = new Debounce(duration);

        public GhostMode(Player player) : base(player)
        {
            EnergyCost = 2;

            this.debounce.SetTerminateEffect(TerminateEffect);
        }

        protected override void Effect()
        {
            Player.IsProtected = true;
            Player.Vehicle.IsTrigger = true;
            this.debounce.Start();
            Player.Vehicle.Color = Player.Vehicle.Color * 0.5f;
        }

        private void TerminateEffect()
        {
            Player.IsProtected = false;
            Player.Vehicle.IsTrigger = false;
            Player.Vehicle.Color = Color.White;
        }
    }
}
