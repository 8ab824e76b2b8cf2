/*
 * A laser costing 3 energy. It spawns a 4000×100 beam at the vehicle, turned a quarter turn from
 * the vehicle's sprite, and grows its height over 0.05 seconds. When the growth ends, every other
 * player within maxDistance of the firing line gets a sideways force. The beam then shrinks over
 * 0.75 seconds and is deleted. The nested Projectile is a physics object that moves at
 * projectileSpeed in a given direction. It deletes itself outside Game1.Deathzone and stops the
 * first unprotected vehicle it hits, other than its owner's.
 */
using System;
using CrashCourse.Shared.Animation;
using CrashCourse.Shared.ContentManagement;
using CrashCourse.Shared.Objects;
using CrashCourse.Shared.PlayerManagement;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CrashCourse.Shared.Gadgets
{
    internal class ShootLazer : Gadget
    {
        private static int maxDistance = 50;
        private static float knockBackForce = 500;

        public ShootLazer(Player player) : base(player)
        {
            EnergyCost = 3;
        }

        protected override void Effect()
        {

            Objects.GameObject laser = new Objects.GameObject(Vehicle.Position, 4000, 100, Image.GetTexture("gadget-laser"), Vehicle.GameObjectManager)
            {
                SpriteRotation = Vehicle.SpriteRotation + (float)Math.PI / 2
            };

            Animation.ObjectAnimation growAnimation = Player.ObjectAnimationManager.PlayAnimation(typeof(Animation.ExpandHeight), laser, 0.05);
            // Hits are tested only when the growth animation ends, using the rivals' positions at
            // that moment.
            growAnimation.TerminateEffect = delegate ()
            {
                foreach (var player in Player.PlayerManager.GetRegister())
                {
                    if (player != Player)
                    {
                        // Turning Direction (x, y) into (-y, x) gives a perpendicular. For
                        // example, facing (1, 0) yields (0, 1).
                        Vector2 knockbackDirection = new Vector2(-Vehicle.Direction.Y, Vehicle.Direction.X);
                        float direction;
                        // The helper returns the rival's distance and reports a side through
                        // direction. A negative side flips the push, so rivals on opposite sides
                        // are pushed opposite ways.
                        if (Vehicle.GetDistancePointToStraight(knockbackDirection, Vehicle.Position, player.Vehicle.Position, out direction) <= maxDistance)
                        {
                            if(direction < 0)
                            {
                                knockbackDirection *= -1;
                            }

                            player.Vehicle.AddForce(knockbackDirection * knockBackForce);
                        }
                    }
                }

                Animation.ObjectAnimation shrinkAnimation = Player.ObjectAnimationManager.PlayAnimation(typeof(Animation.ShrinkHeight), laser, 0.75);
                // The beam is deleted only after the shrink finishes, so it stays on screen until
                // it has fully collapsed.
                shrinkAnimation.TerminateEffect = () => laser.Delete();
            };
        }

        private class Projectile : PhysicsObject
        {
            private static int width = 30;
            private static int height = 30;
            private static int radius = width / 2;
            private static float projectileSpeed = 1000;
            private Player player;

            public Projectile(Vector2 spawnPosition, Vector2 shootDirection, Player player, GameObjectManager gameObjectManager) :
                base(spawnPosition, width, height, Image.GetTexture("Projectile"), gameObjectManager, radius)
            {
                this.player = player;
                Velocity = shootDirection * projectileSpeed;
            }

            public override void Update(GameTime gameTime)
            {
                // Once the projectile is outside the deathzone it is deleted, but base.Update
                // still runs for this frame.
                if (!Game1.Deathzone.Contains(Position))
                {
                    Delete();
                }

                base.Update(gameTime);
            }

            public override void OnCollision(GameObject other, Vector2 collisionDirection)
            {
                // The shooter's own vehicle is ignored. A protected target neither stops nor
                // removes the projectile.
                if (other is Vehicle && other != player.Vehicle)
                {
                    Vehicle vehicle = (Vehicle)other;
                    if (!vehicle.Player.IsProtected)
                    {
                        vehicle.Velocity = Vector2.Zero;

                        Delete();
                    }
                }

                base.OnCollision(other, collisionDirection);
            }
        }
    }
}
