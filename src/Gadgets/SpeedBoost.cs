/*
 * A speed boost costing 1 energy: it adds speedBoost (300) to the velocity, along the track
 * direction when the vehicle is on the track and along its facing otherwise.
 */
using CrashCourse.Shared.PlayerManagement;
using Microsoft.Xna.Framework;

namespace CrashCourse.Shared.Gadgets
{
    internal class SpeedBoost : Gadget
    {
        public static float speedBoost = 300;
        public SpeedBoost(Player player) : base(player)
        {
            EnergyCost = 1;
        }

        protected override void Effect()
        {
            Vector2 direction = Vehicle.IsOnTrack ? Vehicle.CurrentTrackDirection : Vehicle.Direction;
            Vehicle.Velocity += (direction * speedBoost);
        }
    }
}
