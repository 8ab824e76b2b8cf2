/*
 * The goal object sits on one track tile, and its hitbox reacts only to vehicles. The first
 * vehicle to reach it becomes the leader. After that, only the leader's arrivals count, and each
 * arrival is passed to GameplayState.LeaderReachedGoal. Every lock is lifted in Update once the
 * leader targets the track point two tiles past the goal. GameplayState.OvertakeLeader moves and
 * relocks the goal when the leader changes.
 */
using Microsoft.Xna.Framework;
using CrashCourse.Shared.Objects;
using CrashCourse.Shared.PlayerManagement;
using CrashCourse.Shared.TrackManagement;
using CrashCourse.Shared.ContentManagement;

namespace CrashCourse.Shared.StateMachine {
    /*
     * Class that represents the goal.
     * As a GameObject, it is placed on a certain tile of the track. It can be
     * locked and unlocked. While the inital goal is being reached, it cannot
     * be locked.
     * When the leader of the race is the index of the goal, an event is triggered.
     */
    internal class Goal : GameObject {
        private static int width = 100;
        private static int height = 100;
        private static int radius = 50;

        public GameplayState GameplayState { get; private set; }
        private Tile _trackTile;
        /// <summary>
        /// Setting the tile also moves the goal to that tile's position.
        /// </summary>
        public Tile TrackTile {
            get { 
                return _trackTile;
            }
            set {
                _trackTile = value;
                Position = _trackTile.Position;
            }
        }

        /// <summary>
        /// Cleared by the first vehicle that reaches the goal, and never set back to true.
        /// </summary>
        public bool IsInitialGoal { get; private set; } = true;
        public bool IsLocked { get; set; }

        /// <summary>
        /// The hitbox radius of 50 is half the 100 x 100 sprite size.
        /// </summary>
        public Goal(Tile trackTile, GameplayState gameplayState, GameObjectManager manager) : base(trackTile.Position, width, height, Image.GetTexture("Goal"), manager, false) {
            TrackTile = trackTile;
            RegisterHitBox(radius, true);
            GameplayState = gameplayState;
        }

        /// <summary>
        /// Locked goals ignore every vehicle, and once there is a leader, only the leader triggers
        /// anything.
        /// </summary>
        public override void OnCollision(GameObject other, Vector2 collisionDirection) {
            if (other is Vehicle && !IsLocked) {
                Player player = ((Vehicle) other).Player;
                
                // while the initial goal is not reached, the first vehicle entering it will not count
                // as a point and will be the race leader
                if (IsInitialGoal) {
                    // On the first contact the player's score is lowered by one, they become the
                    // leader and the goal takes their colour.
                    player.Score--;
                    GameplayState.Leader = player;
                    IsInitialGoal = false;
                    IsLocked = true;
                    Color = PlayerSettings.Settings[player.ControllerIndex].Color;
                } else if (player == GameplayState.Leader) {
                    GameplayState.LeaderReachedGoal(player);
                    IsLocked = true;
                }
            }
            base.OnCollision(other, collisionDirection);
        }

        /*
         * In late game, running over the finish line will neither count for a point in
         * deciding the winner nor be the leader for the one vehicle capeable of setting
         * it's location. Thus, it is required that the goal gets unlocked after the leader
         * passes it. This is realized by locking the goal on the second next tile track point.
         */
        public override void Update(GameTime gameTime) {
            // Every locking path sets Leader first, so Leader is never null while the goal is
            // locked. Example: with the goal on tile T, it unlocks when the leader targets
            // T.NextTile.NextTile.TrackPoint.
            if (IsLocked && GameplayState.Leader.Vehicle.CurrentTrackPoint == TrackTile.NextTile.NextTile.TrackPoint) {
                IsLocked = false;
            }
            base.Update(gameTime);
        }
    }
}
