/*
 * Lets player one browse the built-in tracks and the track files found in the game folder, pick a
 * point target, delete file-based tracks and start a race. Initialize builds the tracks list with
 * standard tracks first, then each file that TrackManager turns into a track, and filePaths
 * records the file behind each file-loaded track. Update reads the pad, keeps the UI texts in step
 * with the selection and passes the chosen track and point count to the StateManager. Draw renders
 * only the selected track by walking its tiles, and Terminate empties the list so the next
 * Initialize starts fresh.
 */
using CrashCourse.Shared.Objects;
using CrashCourse.Shared.TrackManagement;
using CrashCourse.Shared.UserInterface;
using CrashCourse.Shared.Utility;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Content;
using System;
using CrashCourse.Shared.ContentManagement;
using System.IO;

namespace CrashCourse.Shared.StateMachine.States
{
    class ChooseTrackState: State, IState
    {
        //Managers
        public GameObjectManager GameObjectManager { get; private set; }
        /// <summary>
        /// Holds the on-screen texts and arrows, which are built once in the constructor; Terminate
        /// resets only GameObjectManager, so these survive between visits.
        /// </summary>
        public GameObjectManager UiElementManager { get; private set; }

        //UIElements
        private UiCollection chooseTrackUI;

        //Track 
        private List<Track> tracks = new List<Track>();
        /// <summary>
        /// Files of the file-loaded tracks, in the same order as those tracks follow the standard
        /// entries, so entry k here belongs to tracks[k + standardTracks].
        /// </summary>
        private List<string> filePaths;
        private int currentTrackIndex;
        /// <summary>
        /// Point target handed to the race; stepped by 5 and set back to 15 on every Initialize.
        /// </summary>
        private int currentRounds = 15;
        /// <summary>
        /// Count of leading entries in tracks treated as built-in: they cannot be deleted and are
        /// subtracted when mapping a track index to filePaths.
        /// </summary>
        private int standardTracks = 3;

        //Constructor
        public ChooseTrackState(StateManager stateManager) : base (stateManager)
        {
            GameObjectManager = new GameObjectManager(this.StateManager.GameInstance);
            UiElementManager = new GameObjectManager(this.StateManager.GameInstance);

            //Create all UiTexts
            chooseTrackUI = new UiCollection(Vector2.Zero, UiElementManager);
            // Texts start with placeholders; Update overwrites TrackIndex, Rounds and Hints every
            // frame.
            chooseTrackUI.RegisterUiElement("TrackIndex", new UiTextObject("x/y", Font.GetFont("Overbyte"), new Vector2(Game1.Deathzone.Width / 2, Game1.Deathzone.Height - 100), chooseTrackUI, UiElementManager, TextAlignment.Centered));
            chooseTrackUI.RegisterUiElement("Rounds", new UiTextObject("x Points", Font.GetFont("Overbyte"), new Vector2(Game1.Deathzone.Width / 2, 100), chooseTrackUI, UiElementManager, TextAlignment.Centered));
            chooseTrackUI.RegisterUiElement("Hints", new UiTextObject("B - Return\nA - Continue", Font.GetFont("Courier"), new Vector2(50, 50), chooseTrackUI, UiElementManager, TextAlignment.Left));
            chooseTrackUI.RegisterUiElement("RightArrow", new UiElement(new Vector2(Game1.Deathzone.Right - 100, Game1.Deathzone.Height / 2), Image.GetTexture("ui-arrow"), 84, 150, chooseTrackUI, UiElementManager));
            // Uses the same arrow texture as the right arrow, rotated by pi so it points the other
            // way.
            chooseTrackUI.RegisterUiElement("LeftArrow", new UiElement(new Vector2(100, Game1.Deathzone.Height / 2), Image.GetTexture("ui-arrow"), 84, 150, chooseTrackUI, UiElementManager) { SpriteRotation = MathHelper.Pi});
        }

        public override void Initialize()
        {
            filePaths = new List<string>();
            currentTrackIndex = 0;
            currentRounds = 15;

            //Initialize standard Tracks to display
            for(int i = 0; i < TrackManager.StandardTracks.Count; i++) {
                // A fresh empty Track is filled from the stored tile list and kept only when
                // CreateTrackFromList reports success.
                Track track = new Track(Vector2.Zero, GameObjectManager, true);
                if(TrackManager.CreateTrackFromList(ref track, TrackManager.StandardTracks[i])) {
                    tracks.Add(track);
                    track.Position = Game1.Deathzone.Center.ToVector2();
                }
            }

            //initialize tracks from their File; filePaths keeps the file of each loaded track, in the order of tracks
            foreach (string filePath in Directory.GetFiles(Game1.GamePath))
            {
                // Every file in the game folder is tried; a null result is skipped, so filePaths
                // gains an entry only alongside a track.
                Track track = TrackManager.CreateTrackFromFile(filePath, GameObjectManager, true);
                if (track != null)
                {
                    tracks.Add(track);
                    filePaths.Add(filePath);
                    track.Position = Game1.Deathzone.Center.ToVector2();
                }
            }
            base.Initialize();
        }

        public override void Terminate()
        {
            // The tracks were created on GameObjectManager, so it is reset here; tracks is cleared
            // too because Initialize only appends to it and a second visit would otherwise list
            // each track twice.
            this.GameObjectManager.Reset();
            filePaths = null;
            tracks.Clear();
            base.Terminate();
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            //Manager Updates
            GameObjectManager.Update(gameTime);
            UiElementManager.Update(gameTime);

            //Update UiText
            ((UiTextObject)chooseTrackUI.GetUiElement("TrackIndex")).Text = string.Format("{0}/{1}", currentTrackIndex + 1, tracks.Count);
            ((UiTextObject)chooseTrackUI.GetUiElement("Rounds")).Text = string.Format("{0} {1}", currentRounds, Text.GetString("choose-points"));
            // The Y hint appears only on tracks that the delete branch below accepts.
            if(currentTrackIndex >= standardTracks)
            {
                ((UiTextObject)chooseTrackUI.GetUiElement("Hints")).Text = "B - " + Text.GetString("proceed-back") + "\nA - " + Text.GetString("proceed-forward") + "\nY - " + Text.GetString("choose-delete");
            } else
            {
                ((UiTextObject)chooseTrackUI.GetUiElement("Hints")).Text = "B - " + Text.GetString("proceed-back") + "\nA - " + Text.GetString("proceed-forward");
            }

            if (IsInputLocked)
            {
                return;
            }

            //Switch between Tracks by entering direction
            if (IsButtonSwitchLocked == false)
            {
                //Track index input
                if(Player1.DPad.Right == ButtonState.Pressed || Player1.ThumbSticks.Left.X > stickThreshold)
                {
                    // Moves to the next track, passing 0 and tracks.Count - 1 as the bounds to
                    // WrapInteger. Each input branch sets IsButtonSwitchLocked so no further
                    // switch input is read until the base state releases the lock.
                    currentTrackIndex = Utility.Utility.WrapInteger(currentTrackIndex + 1, 0, tracks.Count - 1);
                    IsButtonSwitchLocked = true;
                }

                if(Player1.DPad.Left == ButtonState.Pressed || Player1.ThumbSticks.Left.X < -stickThreshold)
                {
                    currentTrackIndex = Utility.Utility.WrapInteger(currentTrackIndex - 1, 0, tracks.Count - 1);
                    IsButtonSwitchLocked = true;
                }

                //Rounds input
                if (Player1.DPad.Up == ButtonState.Pressed || Player1.ThumbSticks.Left.Y > stickThreshold)
                {
                    // Point target moves in steps of 5 with 5 and 30 as the bounds given to
                    // WrapInteger; from the starting 15, one press up gives 20.
                    currentRounds = Utility.Utility.WrapInteger(currentRounds + 5, 5, 30);
                    IsButtonSwitchLocked = true;
                }

                if (Player1.DPad.Down == ButtonState.Pressed || Player1.ThumbSticks.Left.Y < -stickThreshold)
                {
                    currentRounds = Utility.Utility.WrapInteger(currentRounds - 5, 5, 30);
                    IsButtonSwitchLocked = true;
                }

                //Track Delete
                if (Player1.IsButtonDown(Buttons.Y) && currentTrackIndex >= standardTracks)
                {
                    Console.WriteLine("debug delete track");
                    try
                    {
                        // The file is deleted before either list changes, so if File.Delete
                        // throws, the catch leaves tracks and filePaths in step. Example: with 3
                        // standard tracks and index 4, filePaths[1] and tracks[4] are removed and
                        // the selection moves back to index 3.
                        File.Delete(filePaths[currentTrackIndex - standardTracks]);
                        filePaths.RemoveAt(currentTrackIndex - standardTracks);
                        tracks.RemoveAt(currentTrackIndex);
                        currentTrackIndex = Utility.Utility.WrapInteger(currentTrackIndex - 1, 0, tracks.Count - 1);
                    }
                    catch
                    {
                        Console.WriteLine("WARNING: Error with deleting track");
                        // On failure the frame ends here, skipping the lock and the A and B checks
                        // below.
                        return;
                    }
                    IsButtonSwitchLocked = true;
                }
            }

            //Proceed to Gameplay
            if (Player1.IsButtonDown(Buttons.A))
            {
                // The selected track is stored on the StateManager as a tile list, together with
                // the point target, before the switch to gameplay.
                this.StateManager.ChosenTrack = TrackManager.CreateListFromTrack(tracks[currentTrackIndex]);
                this.StateManager.Rounds = currentRounds;
                this.StateManager.ChangeToState("GameplayState", true, true);
            }

            //Return to Join State
            if (Player1.IsButtonDown(Buttons.B))
            {
                this.StateManager.ChangeToState("JoinState", true, true);
            }
        }

        public override void Draw(SpriteBatch spriteBatch, GameTime gameTime)
        {
            base.Draw(spriteBatch, gameTime);
            UiElementManager.Draw(spriteBatch, gameTime);

            // With no tracks loaded there is nothing to index, so only the UI is drawn.
            if(tracks.Count <= 0)
            {
                return;
            }

            Track track = tracks[currentTrackIndex];
            Tile current = track.Start;
            // Tiles form a ring through NextTile; the walk draws Start first and stops on coming
            // back round, so it relies on the selected track's chain leading back to Start.
            do
            {
                current.Draw(spriteBatch, gameTime);
                current = current.NextTile;
            } while(current != track.Start);
        }
    }
}
