/*
 * A Tile is one game object on the track. It holds links to its neighbours, its type, its incoming
 * and outgoing directions and an optional track-point hitbox. When a tile is appended, the chained
 * constructor places it one offset along the previous tile's OutDirection and takes that direction
 * as its own InDirection. It then sets TileType, which recomputes OutDirection and the sprite
 * rotation from the previous tile. Setting Position moves every following tile up to the track's
 * End. Vehicles move from tile to tile when they hit the track point they are targeting.
 */
using Microsoft.Xna.Framework;
using CrashCourse.Shared.ContentManagement;
using CrashCourse.Shared.Utility;
using CrashCourse.Shared.Objects;

namespace CrashCourse.Shared.TrackManagement {
    internal class Tile : GameObject {
        # region dimensions
        // The calculations in SetupTile(TrackTile) are not generic. It assumes same values for width and height.
        protected static int width = 350;
        protected static int height = 350;

        // The length of a track tile depends on the angle. Straight tiles have the longest length which is given in
        // the variable offset because that's the offset that is required for the second tile. offset depends on the angle used.
        // It gets shorter for tiles that are more slightly or harshly turned!
        protected static int offset = 301;
        
        # endregion
        /// <summary>
        /// Direction (1,0). Every tile starts with it, and the start tile keeps it as its
        /// InDirection.
        /// </summary>
        protected static Vector2 standardOrientation = new Vector2(1, 0);

        # region track point
        /// <summary>
        /// (int)(301 x 0.625) = 188, so trackPointRadius is 94.
        /// </summary>
        public static int trackWidth = (int) (Tile.offset * 0.625);
        public static int trackPointRadius = trackWidth / 2; // assuming the hitboxes are round, meaning they have the same width as height
        /// <summary>
        /// Stays null on descriptor tiles, which have no hitboxes.
        /// </summary>
        public HitBox TrackPoint { get; protected set; }
        # endregion
        
        public Tile PreviousTile { get; set; }
        public Tile NextTile { get; set; }

        # region tile type
        private TrackManager.TrackTile _tileType;
        /// <summary>
        /// The setter runs SetupTile, which reads PreviousTile. It needs a previous tile, so it
        /// cannot be used on the start tile of an unclosed track.
        /// </summary>
        public TrackManager.TrackTile TileType {
            get {
                return _tileType;
            }
            set {
                _tileType = value;
                SetupTile(_tileType);
            }
        }
        # endregion
        
        public Track Track { get; private set; }
        
        public bool IsEnd { get { return (Track.End == this); } }
        public bool IsDescriptor { get; private set; }

        #region position and orientation
        /// <summary>
        /// The move is passed on recursively and stops at the track's End. On a closed track, where
        /// End.NextTile is Start, this keeps the recursion from looping forever.
        /// </summary>
        public override Vector2 Position {
            get {
                return base.Position;
            }
            set {
                base.Position = value;
                if (!IsEnd) {
                    NextTile.Position = Position + OutDirection * offset;
                }
            }
        }
        public Vector2 InDirection { get; protected set; } = standardOrientation;
        public Vector2 OutDirection { get; protected set; } = standardOrientation;
        # endregion

        /// <summary>
        /// OutDirection is computed here from the default InDirection. For appended tiles, the
        /// chained constructor recomputes it once the real InDirection is known. Descriptor tiles
        /// skip both hitboxes, so they can be drawn as a preview without taking part in collisions.
        /// </summary>
        public Tile(Track track, Vector2 position, TrackManager.TrackTile trackTile, GameObjectManager manager, bool isDescriptor = false) : base(position, width, height, TrackManager.TileSprites[trackTile], manager, false) {
            Track = track;
            IsDescriptor = isDescriptor;
            Tag = "Tile";
            
            OutDirection = Vector2.Transform(InDirection, Matrix.CreateRotationZ((float) TrackManager.TileAngles[trackTile]));

            // descriptor also used to generate a preview of the track
            if (!IsDescriptor) {
                RegisterHitBox(offset / 2, true);
                TrackPoint = new HitBox(this, trackPointRadius, manager.HitBoxManager, true) { CollisionFunction = OnTrackPointCollision };
            }
        }

        /// <summary>
        /// Example: a previous tile at (0,0) with OutDirection (1,0) puts this tile at (301,0).
        /// </summary>
        public Tile(Tile previousTile, TrackManager.TrackTile trackTile) : this(
            previousTile.Track,
            previousTile.Position + previousTile.OutDirection * offset,
            trackTile,
            previousTile.GameObjectManager,
            previousTile.IsDescriptor) {
            
            IsDescriptor = previousTile.IsDescriptor;
            previousTile.NextTile = this;
            PreviousTile = previousTile;
            InDirection = previousTile.OutDirection;
            // This has to come after PreviousTile and InDirection are set, because SetupTile reads
            // both of them.
            TileType = trackTile;
        }

        # region setup
        /// <summary>
        /// The OutDirection of the following tiles and their positions are not touched here.
        /// </summary>
        private void SetupTile(TrackManager.TrackTile tileType) {
            OutDirection = Vector2.Transform(InDirection, Matrix.CreateRotationZ((float) TrackManager.TileAngles[tileType]));

            // The sprite turns by the previous tile's angle. The previous tile's extra sprite
            // rotation is taken off and this tile's own extra rotation is added. Example: a start
            // at pi/3 followed by SlightRight and then Straight gives pi/3, then pi/3 + pi/3 =
            // 2pi/3.
            SpriteRotation = PreviousTile.SpriteRotation + (float) TrackManager.TileAngles[PreviousTile.TileType];

            // NOTE: to be able to work with the additional rotations of the track sprites, the values in the standard arrays are accessed
            // instead of the ones in the individual classes!
            if (TrackManager.AdditionalSpriteRotation.ContainsKey(PreviousTile.TileType)) {
                SpriteRotation -= (float) TrackManager.AdditionalSpriteRotation[PreviousTile.TileType];
            }
            if (TrackManager.AdditionalSpriteRotation.ContainsKey(tileType)) {
                SpriteRotation += (float) TrackManager.AdditionalSpriteRotation[tileType];
            }
        }
        # endregion

        # region collision functions
        public override void OnCollision(GameObject other, Vector2 collisionDirection) {
            base.OnCollision(other, collisionDirection);
        }

        // to be able to deal with collisions with the track point, a custom collision function is used
        public void OnTrackPointCollision(GameObject other, Vector2 collisionDirection) {
            if (other is Vehicle) {
                Vehicle vehicle = (Vehicle) other;
                if (vehicle.CurrentTrackPoint == TrackPoint) {
                    vehicle.CurrentTrackPoint = NextTile.TrackPoint;
                }
            }
        }
        # endregion

        /// <summary>
        /// Straight tiles are not in the mapping and stay unchanged.
        /// </summary>
        public void SwitchDirection() {
            if (TrackManager.SwitchDirectionMapping.ContainsKey(TileType)) {
                TileType = TrackManager.SwitchDirectionMapping[TileType];
            }
        }
    }
}
