/*
 * Runs the track editor: player one builds a track tile by tile from three buttons, removes the
 * last tile, flips the direction of the newest tile and saves a closed track. Initialize rebuilds
 * the hint text, an empty Track and the button menu on UiElementManager, and each button's press
 * action appends its tile type and moves the track back to the center. Update maps pad input onto
 * those actions; Y saves only when the track can be closed, and Start leaves without saving.
 * Terminate drops the track and resets the manager, so Initialize must create everything again.
 */
using CrashCourse.Shared.TrackManagement;
using CrashCourse.Shared.UserInterface;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using CrashCourse.Shared.Objects;
using CrashCourse.Shared.ContentManagement;
using Microsoft.Xna.Framework.Input;

namespace CrashCourse.Shared.StateMachine.States
{
    class EditorState : State, IState
    {
        public GameObjectManager UiElementManager { get; private set; }

        //UI
        public MenuUi MenuUi { get; private set; }
        private UiCollection proceedHints;

        //Track
        public Track Track { get; private set; }
        /// <summary>
        /// Vertical gap between the tile buttons.
        /// </summary>
        private static int buttonOffset = 150;
        private static int buttonWidth = 100;
        /// <summary>
        /// Static initializers run in textual order, so buttonWidth is already 100 here and the
        /// buttons are square; declared above buttonWidth, this would read 0.
        /// </summary>
        private static int buttonheight = buttonWidth;

        private static float turn = (float)System.Math.PI / 3;

        /// <summary>
        /// Screen center captured once when the state is built; the track is moved back to it after
        /// every change.
        /// </summary>
        private Vector2 center = Game1.Deathzone.Center.ToVector2();
        public EditorState(StateManager stateManager) : base(stateManager)
        {
            UiElementManager = new GameObjectManager(stateManager.GameInstance);
        }

        public override void Initialize()
        {
            // Registered on every visit, since Terminate resets UiElementManager.
            proceedHints = new UiCollection(Vector2.Zero, UiElementManager);
            proceedHints.RegisterUiElement("Hints", new UiTextObject("Start - " + Text.GetString("proceed-back") + "\nA - " + Text.GetString("editor-add") + "\nB - " + Text.GetString("editor-remove") + "\nY - " + Text.GetString("editor-close"), Font.GetFont("Courier"), new Vector2(50, 50), proceedHints, UiElementManager, TextAlignment.Left));
            // The track is created on UiElementManager, and Draw only draws that manager, so the
            // track is drawn together with the UI.
            Track = new Track(center, UiElementManager, true);

            MenuUi = new MenuUi(Vector2.Zero, UiElementManager);
            // The pre-increment places the three buttons at y = 450, 600 and 750 (300 + 150 × 1,
            // 2, 3).
            int i = 0;

            //StraightTile
            MenuUi.ActiveButton = MenuUi.RegisterButton(new Button(new Vector2(100, 300 + buttonOffset * ++i), buttonWidth, buttonheight, Image.GetTexture("TrackStraight"), MenuUi) { OnButtonPress = () =>
            {
                Track.AddTile(TrackManager.TrackTile.Straight);
                Track.Position = center;
            }});


            //SlightCurve
            MenuUi.RegisterButton(new Button(new Vector2(100, 300 + buttonOffset * ++i), buttonWidth, buttonheight, Image.GetTexture("TrackSlightCurve"), MenuUi) { OnButtonPress = () =>
            {
                Track.AddTile(TrackManager.TrackTile.SlightRight);
                Track.Position = center;
            } });


            //HardCurve
            MenuUi.RegisterButton(new Button(new Vector2(100, 300 + buttonOffset * ++i), buttonWidth, buttonheight, Image.GetTexture("TrackHardCurve"), MenuUi) { OnButtonPress = () =>
            {
                Track.AddTile(TrackManager.TrackTile.HardRight);
                Track.Position = center;
            } });
            base.Initialize();
        }

        public override void Terminate()
        {
            base.Terminate();

            // After this Track is null and the manager is empty, so Initialize has to run before
            // Update or Draw use them again.
            Track = null;

            UiElementManager.Reset();
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            UiElementManager.Update(gameTime);

            if (IsInputLocked)
            {
                return;
            }
            else
            {
                // Because && stops at the button check, CloseTrack is called only while Y is down;
                // when it returns false nothing is saved and editing continues.
                if (Player1.IsButtonDown(Buttons.Y) && Track.CloseTrack()) //Save Track and close Editor
                {
                    TrackManager.ExportTrackFromList(TrackManager.CreateListFromTrack(Track));
                    this.StateManager.ChangeToState("MenuState", true, true);
                }

                if (Player1.IsButtonDown(Buttons.Start))//Close Editor without saving
                {
                    this.StateManager.ChangeToState("MenuState", true, true);
                }

                // Editing actions are gated by IsButtonSwitchLocked and each one sets it, so one
                // press makes one change; the Y and Start checks above are not gated.
                if (IsButtonSwitchLocked == false)
                {
                    if (Player1.IsButtonDown(Buttons.A))
                    {
                        MenuUi.ActiveButton.PressButton(); //Add Tile at end of track
                        IsButtonSwitchLocked = true;
                    }

                    if (Player1.IsButtonDown(Buttons.B))
                    {
                        Track.RemoveEnd(); //Remove last Tile
                        Track.Position = center;
                        IsButtonSwitchLocked = true;
                    }

                    if (Player1.DPad.Down == ButtonState.Pressed || Player1.ThumbSticks.Left.Y < -stickThreshold) //Switch between Buttons
                    {
                        MenuUi.SwitchActiveButtonDown();
                        IsButtonSwitchLocked = true;
                    }

                    if (Player1.DPad.Up == ButtonState.Pressed || Player1.ThumbSticks.Left.Y > stickThreshold)
                    {
                        MenuUi.SwitchActiveButtonUp();
                        IsButtonSwitchLocked = true;
                    }

                    // Left or right on the pad, X, or a sideways stick push past the threshold all
                    // flip the last tile's direction.
                    if (Player1.DPad.Right == ButtonState.Pressed || Player1.DPad.Left == ButtonState.Pressed || Player1.IsButtonDown(Buttons.X) || System.Math.Abs(Player1.ThumbSticks.Left.X) > stickThreshold) //Change Direction
                    {
                        if (Track.Length > 1) { //Can't switch Start Direction
							Track.End.SwitchDirection();
							IsButtonSwitchLocked = true;
						}
                    }
                }
            }
        }

        public override void Draw(SpriteBatch spriteBatch, GameTime gameTime)
        {
            base.Draw(spriteBatch, gameTime);
            UiElementManager.Draw(spriteBatch, gameTime);
        }
    }
}
