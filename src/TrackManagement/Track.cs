/*
 * A Track is a doubly linked chain of Tile objects that begins with a Straight start tile. AddTile
 * and RemoveEnd grow and shrink the chain at its end, and they keep Length and a running average
 * of tile positions in step with it. CloseTrack links the end back to the start, but only when the
 * last tile's outgoing direction matches the start. Setting Position moves the start tile, and the
 * Tile position setter moves every tile after it by the same amount.
 */
using System;
using Microsoft.Xna.Framework;
using CrashCourse.Shared.Objects;

namespace CrashCourse.Shared.TrackManagement {
    /*
     * Class that represents a list of Tiles. Each Tile has the reference to its
     * previous and next tile in order to allow easy and fast access.
     * => Collection of Tiles  
     */
    internal class Track {
        public Tile Start { get; private set; }
        public Tile End { get; private set; }

        public int Length { get; private set; }

        /// <summary>
        /// Only CloseTrack links End to Start, so this is true only after a successful close.
        /// </summary>
        public bool IsClosed { get { return End.NextTile == Start; } }

        /// <summary>
        /// Only Start is moved, and the Tile position setter passes the move down the chain. The
        /// average of the tile positions shifts by the same difference, so MiddlePosition is
        /// updated without recomputing it.
        /// </summary>
        public Vector2 Position {
            get { return MiddlePosition; }
            set {
                Vector2 posDifference = value - MiddlePosition;
                Start.Position += posDifference;
                MiddlePosition = value;
            }
        }

        /// <summary>
        /// Mean of all tile positions, updated step by step in AddTile and RemoveEnd.
        /// </summary>
        public Vector2 MiddlePosition { get; private set; }

        public Track(Vector2 position, GameObjectManager manager, bool isDescriptor = false) {
            // The start sprite begins at pi/3. Each later tile builds its SpriteRotation from the
            // one before it.
            Start = new Tile(this, position, TrackManager.TrackTile.Straight, manager, isDescriptor) { SpriteRotation = (float)(Math.PI / 3) };
            End = Start;
            MiddlePosition = position;
            Length = 1;
        }

        public void AddTile(TrackManager.TrackTile trackTile) {
            // The new Tile links itself after the old End and sets its own position from the old
            // End's OutDirection.
            End = new Tile(End, trackTile);
            
            // Example: a middle of (0,0) with Length 1 and a new tile at (301,0) gives 0 x 1/2 +
            // 301/2 = (150.5,0).
            MiddlePosition = CalculateNewMiddlePosition(MiddlePosition, Length, End.Position);
            Length++;
        }

        public void RemoveEnd() {
            // The start tile is never removed, so Length stays at 1 or more.
            if (End == Start) {
                return;
            }
            
            Tile toBeRemoved = End;
            End = End.PreviousTile;
            // The new End leads nowhere, and the start no longer has a previous tile.
            End.NextTile = null;
            Start.PreviousTile = null;
            MiddlePosition = CalculateOldMiddlePosition(MiddlePosition, Length, toBeRemoved.Position);
            Length--;
            
            toBeRemoved.Delete();
        }

        # region track closure
        // Possibilites to not close the track:
        //  - the end-point and start-point have opposing orientations
        //  - the direction of the end-point is pointing towards the start-point

        public bool CloseTrack() {
            Vector2 directionToStart = Start.Position - End.Position;
            directionToStart.Normalize();
            
            // A tolerance of 0.1 absorbs float error from the chained rotations. The first test
            // compares directions, and the second requires the start to lie ahead along the end's
            // outgoing direction. Distance is not checked.
            if ((End.OutDirection - Start.InDirection).Length() > 0.1f || (directionToStart - End.OutDirection).Length() > 0.1f) {
               return false;
            }
            
            End.NextTile = Start;
            Start.PreviousTile = End;
            return true;
        }

        public bool CloseTrack(Vector2 position) {
            Position = position;
            return CloseTrack();
        }
        #endregion

        /// <summary>
        /// Walks from Start, so the cost grows with index. An index outside 0 to Length-1 returns
        /// null.
        /// </summary>
        public Tile GetTileByIndex(int index) {
            if (index < 0 || index >= Length) {
                return null;
            }
            Tile currentTile = Start;
            for (int i = 0; i < index; i++) {
                currentTile = currentTile.NextTile;
            }
            return currentTile;
        }

        # region middle point calculations
        private static Vector2 CalculateNewMiddlePosition(Vector2 currentMiddlePosition, int currentLength, Vector2 newTilePosition) {
            float oldLength = currentLength;
            return currentMiddlePosition * (oldLength / (oldLength + 1)) + newTilePosition / (oldLength + 1);
        }

        /// <summary>
        /// Reverses CalculateNewMiddlePosition. Example: a middle of (150.5,0) with Length 2 and an
        /// end at (301,0) gives oldLength 1, so 150.5 x 2 - 301 = (0,0).
        /// </summary>
        private static Vector2 CalculateOldMiddlePosition(Vector2 currentMiddlePosition, int currentLength, Vector2 endTilePosition) {
            float oldLength = currentLength - 1;
            return currentMiddlePosition * ((oldLength + 1) / oldLength) - endTilePosition / oldLength;
        }
        #endregion
    }
}
