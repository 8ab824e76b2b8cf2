/*
 * Shows a multi-page tutorial. The constructor builds every page once, each with its own
 * GameObjectManager and a UiCollection centered on the screen, plus one shared manager for the
 * control hints. Initialize returns to page 0. Update advances a page on A and returns to the main
 * menu on B, on Start, or on A from the last page. Draw shows only the current page's manager,
 * followed by the shared hints. All texts are fetched and wrapped at construction, so they keep
 * the language active at that time.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using CrashCourse.Shared.Objects;
using CrashCourse.Shared.UserInterface;
using CrashCourse.Shared.ContentManagement;

namespace CrashCourse.Shared.StateMachine.States
{
    class TutorialState : State, IState
    {
        /// <summary>
        /// Number of pages; it sizes both per-page arrays and sets the last index, 3, that Update
        /// checks.
        /// </summary>
        private static int stateQuantity = 4;
        /// <summary>
        /// Wrap width passed to Text.WrapText for most text boxes; the energy texts on page 2 use
        /// twice this value.
        /// </summary>
        private static int textBoxWidth  = 400;
        private GameObjectManager uiElementManager;
        /// <summary>
        /// Both arrays are indexed by page number, so entry i of uiManagers and entry i of
        /// uiCollections belong to the same page.
        /// </summary>
        private GameObjectManager[] uiManagers = new GameObjectManager[stateQuantity];
        private UiCollection[] uiCollections = new UiCollection[stateQuantity];
        private UiCollection proceedHints;
        /// <summary>
        /// Index of the page being shown, from 0 to stateQuantity - 1.
        /// </summary>
        private int stateCounter;
        private int animationCounter;
        private SpriteFont font;

        public TutorialState(StateManager stateManager) : base(stateManager)
        {
            // Load all calculated positions and sizes for UI Objects.
            /// Objects that are used the whole time:
            uiElementManager = new GameObjectManager (
                stateManager.GameInstance, 
                false, 
                false);
            // The hint collection sits at the origin, so its text lands at (50, 50) from the
            // corner rather than from the screen center.
            proceedHints = new UiCollection (
                Vector2.Zero,
                uiElementManager);
            // Builds the shared hint text, which is drawn on every page after the current page.
            proceedHints.RegisterUiElement (
                "Hints",
                new UiTextObject (
                    "B - " + 
                    Text.GetString ("proceed-back") + 
                    "\nA - " +
                    Text.GetString ("proceed-forward"),
                    Font.GetFont ("Courier"),
                    new Vector2 (50f, 50f),
                    proceedHints,
                    uiElementManager,
                    TextAlignment.Left));
            /// Loop to initialize managers and collections.
            for (int i = 0; i < stateQuantity; i++)
            {
                // Each page gets its own manager, so Draw can show a single page by drawing only
                // that manager.
                uiManagers [i] = new GameObjectManager (stateManager.GameInstance, false, false);
                // Page collections are anchored at the screen center, so every page offset below
                // is measured from there.
                uiCollections[i] = new UiCollection(Game1.Deathzone.Center.ToVector2(), uiManagers[i]);
            }
            /// Initialize state 0.
            font = Font.GetFont ("Courier-small");
            // --- State 0 ---
            int state = 0;
            // Page texts use the small font loaded above. The general texts form three columns 500
            // apart: i = 1, 2 and 3 give x offsets -500, 0 and 500.
            for (int i = 1; i <= 3; i++)
            {
                uiCollections[state].RegisterUiElement(
                    String.Format ("text-box-{0}", i),
                    new UiTextObject(
                        Text.WrapText (
                            font,
                            Text.GetString (String.Format ("tutorial-general-{0}", i)),
                            textBoxWidth),
                        font,
                        new Vector2 (-500 + (500 * (i - 1)), 0f),
                        uiCollections [state],
                        uiManagers [state],
                        TextAlignment.Centered));
            }
            // --- State 1 ---
            state++;
            // Page 1 pairs a 650 by 650 speedometer image with a sample "7" and four control texts
            // placed around it.
            uiCollections[state].RegisterUiElement(
                "image",
                new UiElement(
                    Vector2.Zero,
                    Image.GetTexture("interaction-tacho"),
                    650,
                    650,
                    uiCollections[state],
                    uiManagers[state]));
            // The sample value uses the Overbyte font at offset (0, 300) from the image.
            uiCollections[state].RegisterUiElement(
                "points",
                new UiTextObject(
                    "7",
                    Font.GetFont("Overbyte"),
                    new Vector2(0, 300),
                    uiCollections[state],
                    uiManagers[state],
                    TextAlignment.Centered));
            uiCollections[state].RegisterUiElement(
                "text-box-1",
                new UiTextObject(
                    Text.WrapText (
                        font, 
                        Text.GetString ("tutorial-controls-1"), 
                        textBoxWidth),
                    font,
                    new Vector2 (-800, -200),
                    uiCollections [state],
                    uiManagers [state],
                    TextAlignment.Centered){
                    // The initializer runs after the constructor, so this left alignment replaces
                    // the Centered argument.
                    Alignment = TextAlignment.Left});

            uiCollections[state].RegisterUiElement(
                "text-box-3",
                new UiTextObject(
                    Text.WrapText (
                        font, 
                        Text.GetString ("tutorial-controls-2"), 
                        textBoxWidth),
                    font,
                    new Vector2 ( 0, 400),
                    uiCollections [state],
                    uiManagers [state],
                    TextAlignment.Centered));

            // The keys only name the entries: text-box-2 holds the third control text and sits at
            // (-800, 50), under text-box-1 on the left.
            uiCollections[state].RegisterUiElement(
                "text-box-2",
                new UiTextObject(
                    Text.WrapText (
                        font, 
                        Text.GetString ("tutorial-controls-3"), 
                        textBoxWidth),
                    font,
                    new Vector2 ( -800, 50),
                    uiCollections [state],
                    uiManagers [state],
                    TextAlignment.Centered){
                Alignment = TextAlignment.Left});
            
            uiCollections[state].RegisterUiElement(
                "text-box-4",
                new UiTextObject(
                    Text.WrapText (
                        font, 
                        Text.GetString ("tutorial-controls-4"), 
                        textBoxWidth),
                    font,
                    new Vector2 ( 550, -300),
                    uiCollections [state],
                    uiManagers [state],
                    TextAlignment.Centered));
            // --- State 2 ---
            state++;
            // Page 2 places the gadget image at the center, with the battery bar at y offset 230
            // and the condensator bar at -230.
            uiCollections[state].RegisterUiElement(
                "image-gadget",
                new UiElement(
                    Vector2.Zero,
                    Image.GetTexture("interaction-gadgets"),
                    750,
                    300,
                    uiCollections[state],
                    uiManagers[state]));
            uiCollections[state].RegisterUiElement(
                "image-battery",
                new UiElement(
                    new Vector2(0, 230),
                    Image.GetTexture("interaction-battery"),
                    750,
                    75,
                    uiCollections[state],
                    uiManagers[state]));
            uiCollections[state].RegisterUiElement(
                "image-condensator",
                new UiElement(
                    new Vector2(0, -230),
                    Image.GetTexture("interaction-condensator"),
                    750,
                    75,
                    uiCollections[state],
                    uiManagers[state]));

            
            // The gadget control text sits at x -650 on the left, and the third energy text sits
            // at x 700 on the right.
            uiCollections[state].RegisterUiElement(
                "text-box-1",
                new UiTextObject(
                    Text.WrapText (
                        font, 
                        Text.GetString ("tutorial-controls-5"), 
                        textBoxWidth),
                    font,
                    new Vector2 (-650, 0),
                    uiCollections [state],
                    uiManagers [state],
                    TextAlignment.Centered));

            // The two energy texts at y 400 and -400 wrap at twice the usual width.
            uiCollections[state].RegisterUiElement(
                "text-box-2",
                new UiTextObject(
                    Text.WrapText (
                        font, 
                        Text.GetString ("tutorial-energy-1"),
                        textBoxWidth * 2),
                    font,
                    new Vector2 ( 0, 400),
                    uiCollections [state],
                    uiManagers [state],
                    TextAlignment.Centered));

            uiCollections[state].RegisterUiElement(
                "text-box-3",
                new UiTextObject(
                    Text.WrapText (
                        font, 
                        Text.GetString ("tutorial-energy-2"),
                        textBoxWidth * 2),
                    font,
                    new Vector2 ( 0, -400),
                    uiCollections [state],
                    uiManagers [state],
                    TextAlignment.Centered));
            
            uiCollections[state].RegisterUiElement(
                "text-box-4",
                new UiTextObject(
                    Text.WrapText (
                        font, 
                        Text.GetString ("tutorial-energy-3"),
                        textBoxWidth),
                    font,
                    new Vector2 ( 700, 0),
                    uiCollections [state],
                    uiManagers [state],
                    TextAlignment.Centered));

            // --- State 3 ---
            state++;
            // The order boost, laser, shock, ghost matches the A, B, X and Y slots the player
            // fills.
            string[] gadgets = new string[] { "boost", "laser", "shock", "ghost" };
            // Builds four columns 490 apart, at x -720, -230, 260 and 750, with names at y -200
            // and descriptions at y 0. Column i uses the keys text-box-(1 + 2i) and text-box-(2 +
            // 2i), so column 3 gets 7 and 8.
            for (int i = 0; i < 4; i++)
            {
                uiCollections[state].RegisterUiElement(
                    String.Format ("text-box-{0}", 1 + i * 2),
                    new UiTextObject (
                        Text.WrapText (
                            font,
                            Text.GetString ("tutorial-gadgets-name-" + gadgets[i]),
                            textBoxWidth),
                        font,
                        new Vector2 (-720 + (i * 490), -200f),
                        uiCollections [state],
                        uiManagers [state],
                        TextAlignment.Centered));
                uiCollections[state].RegisterUiElement(
                    String.Format ("text-box-{0}", 2 + i * 2),
                    new UiTextObject (
                        Text.WrapText (
                            font,
                            Text.GetString ("tutorial-gadgets-desc-" + gadgets[i]),
                            textBoxWidth),
                        font,
                        new Vector2 (-720 + (i * 490), 0f),
                        uiCollections [state],
                        uiManagers [state],
                        TextAlignment.Centered));
            }
        }

        public override void Initialize()
        {
            base.Initialize();
            // Every entry into the tutorial starts again at page 0.
            stateCounter = 0;
            animationCounter = 0;
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            // While input is locked nothing below runs, so page changes wait until the lock is
            // released.
            if (IsInputLocked) { return; }

            if (Player1.IsButtonDown (Buttons.A)) {
                // On page 3, the last one, A leaves for the menu instead of advancing.
                if (stateCounter >= uiManagers.Length - 1) {
                    StateManager.ChangeToState ("MenuState", true, true);
                } else {
                    stateCounter++;
                    // Locking input keeps a held A from skipping further pages while the lock is
                    // set.
                    IsInputLocked = true;
                }
            }
            // B and Start leave from any page.
            if (Player1.IsButtonDown (Buttons.B) || Player1.IsButtonDown (Buttons.Start)) {
                StateManager.ChangeToState ("MenuState", true, true);
            }
        }

        public override void Draw(SpriteBatch spriteBatch, GameTime gameTime)
        {
            base.Draw(spriteBatch, gameTime);
            // Only the current page is drawn, then the shared hints on top.
            uiManagers [stateCounter].Draw(spriteBatch, gameTime);
            uiElementManager.Draw(spriteBatch, gameTime);
        }
    }
}
