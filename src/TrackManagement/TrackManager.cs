/*
 * Builds and stores the tile tables and the built-in track layouts, and moves tracks between three
 * forms: text files with one tile name per line, lists of TrackTile values, and linked Track
 * objects. SetupTrackSettings fills the static tables that every Tile reads when it is built or
 * retyped, so it must run before any track is created. The lists and files leave out the Straight
 * start tile that every Track creates itself. This means CreateListFromTrack, ExportTrackFromList,
 * CreateTrackFromFile and CreateTrackFromList can pass a layout from one form to another and back.
 */
using System.Collections.Generic;
using System.IO;
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using CrashCourse.Shared.Objects;
using CrashCourse.Shared.ContentManagement;

namespace CrashCourse.Shared.TrackManagement {
    internal class TrackManager {
        public enum TrackTile {
            Straight,
            SlightLeft,
            HardLeft,
            SlightRight,
            HardRight
        }

        /// <summary>
        /// Turn angle of each tile type in radians, in steps of pi/3. Negative values turn left,
        /// positive values turn right, and a tile's OutDirection is its InDirection rotated by this
        /// angle.
        /// </summary>
        public static IDictionary<TrackTile, double> TileAngles = new Dictionary<TrackTile, double>();

        /* 
         * Tiles without a sprite that is compatible with this code will result
         * in sprite issues.
         *
         * Current textures:
         *  TrackStraight.png - a texture that points downward
         *  TrackSlightCurve.png - a texture that points downwards to the right
         *  TrackHardCurve.png - a texture that points downwards to the right
         *
         * If further textures are needed (for example two new textures
         * pointing left and upwards) the right-turning sprites could still
         * be used (by changing AdditionalSpriteRotation).
         *    
         */
        public static IDictionary<TrackTile, Texture2D> TileSprites = new Dictionary<TrackTile, Texture2D>();
        /// <summary>
        /// Only the left-turning tiles have an entry here, because they reuse the right-turning
        /// textures. Tile checks ContainsKey before reading, so Straight and the right turns get no
        /// extra rotation.
        /// </summary>
        public static IDictionary<TrackTile, double> AdditionalSpriteRotation = new Dictionary<TrackTile, double>();

        /// <summary>
        /// Mirrors each curve to the same curve on the other side. Straight has no entry, so
        /// SwitchDirection leaves straight tiles unchanged.
        /// </summary>
        public static IDictionary<TrackTile, TrackTile> SwitchDirectionMapping = new Dictionary<TrackTile, TrackTile>();

        /// <summary>
        /// Built-in layouts, each without the implicit Straight start tile. Their turn angles must
        /// add up to a full turn so that CloseTrack succeeds.
        /// </summary>
        public static List<List<TrackTile>> StandardTracks { private set; get; } = new List<List<TrackTile>>();

        /// <summary>
        /// Dictionaries are filled by indexer except SwitchDirectionMapping, which uses Add, and
        /// StandardTracks is appended to. A second call would therefore throw on the duplicate
        /// keys, so this runs once, before any Tile is built.
        /// </summary>
        public static void SetupTrackSettings() {
            double pi3 = Math.PI / 3;
            
            // Tracks are limited in the angle that they may turn compared to
            // the angle of their previous track tile in multiples of pi/3
            
            TileAngles[TrackTile.Straight] = 0;
            TileAngles[TrackTile.SlightLeft] = -1*pi3;
            TileAngles[TrackTile.HardLeft] = -2*pi3;
            TileAngles[TrackTile.SlightRight] = 1*pi3;
            TileAngles[TrackTile.HardRight] = 2*pi3;
            
            TileSprites[TrackTile.Straight] = Image.GetTexture("TrackStraight");
            TileSprites[TrackTile.SlightLeft] = Image.GetTexture("TrackSlightCurve");
            TileSprites[TrackTile.HardLeft] = Image.GetTexture("TrackHardCurve");
            TileSprites[TrackTile.SlightRight] = Image.GetTexture("TrackSlightCurve");
            TileSprites[TrackTile.HardRight] = Image.GetTexture("TrackHardCurve");

            AdditionalSpriteRotation[TrackTile.SlightLeft] = 2*pi3;
            AdditionalSpriteRotation[TrackTile.HardLeft] = 1*pi3;

            SwitchDirectionMapping.Add(TrackTile.SlightLeft, TrackTile.SlightRight);
            SwitchDirectionMapping.Add(TrackTile.HardLeft, TrackTile.HardRight);
            SwitchDirectionMapping.Add(TrackTile.SlightRight, TrackTile.SlightLeft);
            SwitchDirectionMapping.Add(TrackTile.HardRight, TrackTile.HardLeft);

            /* === Prefabricated Tracks === */
            
            List<TrackTile> oval = new List<TrackTile>() {
                TrackTile.Straight, 
                TrackTile.SlightRight, 
                TrackTile.SlightRight,
                TrackTile.SlightRight,
                TrackTile.Straight,
                TrackTile.SlightLeft,
                TrackTile.HardRight,
                TrackTile.Straight,
                TrackTile.SlightRight,
                TrackTile.SlightRight
            };

            // Turn sum for the oval above: three SlightRight (+3), SlightLeft (-1), HardRight (+2)
            // and two more SlightRight (+2) give 6 x pi/3 = 2pi, so the end points back along the
            // start's direction. Here the sum is -4 - 1 + 1 - 2 = -6, a full turn to the left.
            List<TrackTile> plusShape = new List<TrackTile>() {
                TrackTile.Straight,
                TrackTile.SlightLeft,
                TrackTile.SlightLeft,
                TrackTile.SlightLeft,
                TrackTile.SlightLeft,
                TrackTile.SlightRight,
                TrackTile.SlightLeft,
                TrackTile.HardLeft
            };

            // Six SlightRight tiles give 6 x pi/3 = 2pi, a full turn.
            List<TrackTile> eightShape = new List<TrackTile>() {
                TrackTile.Straight,
                TrackTile.SlightRight,
                TrackTile.Straight,
                TrackTile.SlightRight,
                TrackTile.SlightRight,
                TrackTile.Straight,
                TrackTile.Straight,
                TrackTile.SlightRight,
                TrackTile.Straight,
                TrackTile.SlightRight,
                TrackTile.SlightRight,
            };

            StandardTracks.Add(oval);
            StandardTracks.Add(plusShape);
            StandardTracks.Add(eightShape);
        }

        /// <summary>
        /// The file must exist, because FileInfo.Length throws when it does not. Any line that is
        /// not a tile name, including an empty line, makes the method return null. Names are
        /// matched without regard to case. When isDescriptor is true, the tiles are built without
        /// hitboxes.
        /// </summary>
        public static Track CreateTrackFromFile(string filePath, GameObjectManager manager, bool isDescriptor = false) {
            if (new FileInfo(filePath).Length <= 0) {
                Console.WriteLine("WARNING: Error with creating track from file: file is empty!");
                return null;
            }
            using (StreamReader readStream = new StreamReader(filePath)) {
                Track newTrack = new Track(Vector2.Zero, manager, isDescriptor);
                while (!readStream.EndOfStream) {
                    string data = readStream.ReadLine();
                    TrackTile newTrackTile;
                    bool success = Enum.TryParse(data, true, out newTrackTile) && Enum.IsDefined(newTrackTile);
                    if (success) {
                        newTrack.AddTile(newTrackTile);
                    } else {
                        Console.WriteLine("WARNING: Error with creating track from file: invalid tile " + data + "!");
                        return null;
                    }
                }
                // The track is only returned if the last tile lines up with the implicit start
                // tile. Otherwise the caller gets null.
                if (newTrack.CloseTrack()) {
                    return newTrack;
                } else {
                    Console.WriteLine("WARNING: Error with creating track from file: could not close track!");
                    return null;
                }
            }
        }

        /// <summary>
        /// Writes one enum name per line, which is the format CreateTrackFromFile reads back. The
        /// file goes into Game1.GamePath and its name comes from the current tick count.
        /// </summary>
        public static bool ExportTrackFromList(List<TrackTile> trackTileList) {
            if (trackTileList.Count <= 0) {
                Console.WriteLine("WARNING: Error with exporting track : List is empty!");
                return false;
            }
            using (StreamWriter writeStream = new StreamWriter(Path.Combine(Game1.GamePath, DateTime.Now.Ticks.ToString() + ".txt"))) {
                foreach (TrackTile tile in trackTileList) {
                    writeStream.WriteLine(tile.ToString());
                }
            }
            return true;
        }

        /// <summary>
        /// Starts after Start and stops when the walk comes back to it, so the implicit start tile
        /// is left out. That lets the list be fed back into CreateTrackFromList. The track must be
        /// closed, or the walk would reach a null NextTile.
        /// </summary>
        public static List<TrackTile> CreateListFromTrack(Track track) {
            if (!track.IsClosed) {
                Console.WriteLine("WARNING: Cannot create List from a Track that is not closed!");
                return null;
            }
            List<TrackTile> trackTileList = new List<TrackTile>();
            Tile tile = track.Start.NextTile;
            do {
                trackTileList.Add(tile.TileType);
                tile = tile.NextTile;
            } while (tile != track.Start);
            return trackTileList;
        }

        /// <summary>
        /// Expects a track that holds only its Start tile. If closing fails, the tiles that were
        /// added stay on the track and the method returns false.
        /// </summary>
        public static bool CreateTrackFromList(ref Track track, List<TrackTile> trackTileList) {
            if (track.Length > 1) {
                Console.WriteLine("WARNING: Cannot create a track that has length > 1!");
                return false;
            }
            foreach (TrackTile trackTile in trackTileList) {
                track.AddTile(trackTile);
            }
            if (!track.CloseTrack()) {
                Console.WriteLine("WARNING: Failed to close track!");
                return false;
            }
            return true;
        }
    }
}
