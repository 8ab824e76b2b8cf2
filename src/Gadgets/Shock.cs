/*
 * A shock pulse costing 1.5 energy. It spawns a 300×300 circle at the vehicle that grows over 0.2
 * seconds. After a 0.1-second Debounce, it sets the velocity of every other unprotected player
 * within maxDistance to zero. The circle then fades out and is deleted. At the same moment a second
 * circle grows over 0.1 seconds, fades out over 0.05 seconds and is deleted.
 */
using CrashCourse.Shared.Animation;
using CrashCourse.Shared.ContentManagement;
using CrashCourse.Shared.PlayerManagement;
using CrashCourse.Shared.Utility;
using Microsoft.Xna.Framework;

namespace CrashCourse.Shared.Gadgets
{
    internal class Shock : Gadget
    {
        /// <summary>
        /// Compared against the straight-line distance between the two vehicles' positions.
        /// </summary>
        public static float maxDistance = 150;

        public Shock(Player player) : base(player)
        {
            EnergyCost = 1.5;
        }

        protected override void Effect()
        {
            Objects.GameObject animationCircle1 = new Objects.GameObject(Vehicle.Position, 300, 300, Image.GetTexture("gadget-circle"), Vehicle.GameObjectManager);
            Player.ObjectAnimationManager.PlayAnimation(typeof(Animation.ExpandHeight), animationCircle1, 0.2);
            Player.ObjectAnimationManager.PlayAnimation(typeof(Animation.ExpandWidth), animationCircle1, 0.2);

            // The check runs 0.1 seconds in, halfway through the circle's growth, and uses the
            // players' positions at that moment rather than at activation.
            Debounce debounce1 = new Debounce(0.1, () =>
            {
                foreach (var player in Player.PlayerManager.GetRegister())
                {
                    // Players marked IsProtected, as GhostMode does, are skipped.
                    if (player != Player && !player.IsProtected)
                    {
                        if ((player.Vehicle.Position - this.Player.Vehicle.Position).Length() <= maxDistance)
                        {
                            player.Vehicle.Velocity = Vector2.Zero;
                        }
                    }
                }

                Animation.ObjectAnimation fadeAnimation = Player.ObjectAnimationManager.PlayAnimation(typeof(Animation.FadeOut), animationCircle1, 0.1);
                // The circle is deleted only when the fade finishes, so it stays visible until it
                // has fully faded.
                fadeAnimation.TerminateEffect = () => animationCircle1.Delete();
            });

            debounce1.Start();

            Debounce debounce2 = new Debounce(0.1, () =>
            {
                Objects.GameObject animationCircle2 = new Objects.GameObject(Vehicle.Position, 300, 300, Image.GetTexture("gadget-circle"), Vehicle.GameObjectManager);
                Player.ObjectAnimationManager.PlayAnimation(typeof(Animation.ExpandHeight), animationCircle2, 0.1);
                Player.ObjectAnimationManager.PlayAnimation(typeof(Animation.ExpandWidth), animationCircle2, 0.1);

                Debounce debounce3 = new Debounce(0.05, () =>
                {
                    Animation.ObjectAnimation fadeAnimation = Player.ObjectAnimationManager.PlayAnimation(typeof(Animation.FadeOut), animationCircle2, 0.05);
                    fadeAnimation.TerminateEffect = () => animationCircle2.Delete();
                });

                debounce3.Start();
            });

            debounce2.Start();
        }
    }
}
