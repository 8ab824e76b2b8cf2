/*
 * Builds one player's race HUD. GameplayUi is the root, with a Tacho at its origin and a gadget
 * panel and two energy bars offset to one side, mirrored by the player's alignment setting. Every
 * panel reaches the player through GameplayUiCollection and recomputes its display from the
 * player's state on each Update: needle angle, gadget tints and fill heights, and energy bar
 * widths. Draw then renders those values. All elements share the GameObjectManager passed into
 * GameplayUi.
 */
using CrashCourse.Shared.ContentManagement;
using CrashCourse.Shared.Gadgets;
using CrashCourse.Shared.Objects;
using CrashCourse.Shared.PlayerManagement;
using CrashCourse.Shared.Utility;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;

namespace CrashCourse.Shared.UserInterface
{
    internal class GameplayUi : UiCollection
    {
        public Player Player { get; private set; }
        /// <summary>
        /// The white default is always replaced in the constructor by the player's configured
        /// colour.
        /// </summary>
        public Color Color { get; private set; } = Color.White;

        public GameplayUi(Vector2 position, Player player, GameObjectManager uiElementManager) : base(position, uiElementManager)
        {
            Player = player;

            Color = PlayerSettings.Settings[Player.ControllerIndex].Color;

            // Gives positive x offsets when IsUiRightAligned is true and negative ones otherwise,
            // mirroring the side panels about the tacho.
            int sign = PlayerSettings.Settings[Player.ControllerIndex].IsUiRightAligned ? 1 : -1;
            // No reference is kept; the element is attached through the collection and manager
            // given to its constructor.
            new Tacho(Vector2.Zero, this, uiElementManager);
            new Gadgets(new Vector2(250*sign, 10), this, uiElementManager);

            // The method group becomes a GetDoubleValue delegate, so the bar reads the live
            // battery value on every update.
            new EnergyBar(new Vector2(240*sign, 85), this, uiElementManager, Image.GetTexture("ui-energy-battery"), Player.EnergySystem.GetCurrentBattery);

            // A negative y places the condensator bar above the battery bar.
            new EnergyBar(new Vector2(240*sign, -60), this, uiElementManager, Image.GetTexture("ui-energy-condensator"), Player.EnergySystem.GetCurrentCondensator);

        }
    }

    /// <summary>
    /// A base for HUD panels that caches the owning GameplayUi and its Player, so subclasses read
    /// player state directly.
    /// </summary>
    internal class GameplayUiCollection : UiElementCollection
    {
        public GameplayUi GameplayUi { get; private set; }
        public Player Player { get; private set; }
        public GameplayUiCollection(Vector2 relativePosition, Texture2D sprite, int width, int height, GameplayUi gameplayUi, GameObjectManager uiElementManager) : base(relativePosition, sprite, width, height, gameplayUi, uiElementManager)
        {
            GameplayUi = gameplayUi;
            Player = gameplayUi.Player;
        }
    }

    internal class Tacho : GameplayUiCollection
    {
        private static int width = 210;
        private static int height = 200;

        private UiElement needle;
        /// <summary>
        /// Needle rotation limit in radians on each side of zero; the full sweep is twice this.
        /// </summary>
        private static float needleMaxAmplitude = 2.591814f;
        private Color color;

        /// <summary>
        /// Highest number of "ui-real-speed" overlay images drawn, numbered 1 to 10.
        /// </summary>
        private static int maxRealSpeed = 10;
        private static float realSpeedAlpha = 0.5f;

        public Tacho(Vector2 relativePosition, GameplayUi gameplayUi, GameObjectManager uiElementManager) : base(relativePosition, Image.GetTexture("ui-tacho-background"), width, height, gameplayUi, uiElementManager)
        {
            color = gameplayUi.Color;
            new UiElement(Vector2.Zero, Image.GetTexture("ui-tacho-inside"), width, height, this, uiElementManager);
            needle = new UiElement(Vector2.Zero, Image.GetTexture("ui-tacho-needle"), width, height, this, uiElementManager);
        }

        public override void Update(GameTime gameTime)
        {
            // Reduces to (speed - min) / (max - min). With min 0, max 10 and speed 5, this gives 1
            // - 5/10 = 0.5.
            float rotationPercentage = 1 - (Player.maximumSpeed - Player.Vehicle.Speed) / (Player.maximumSpeed - Player.minimumSpeed);

            // Maps 0 to -amplitude, 0.5 to 0 and 1 to +amplitude, so half speed points the needle
            // straight up.
            needle.SpriteRotation = -needleMaxAmplitude + 2*needleMaxAmplitude*rotationPercentage;

            base.Update(gameTime);
        }

        public override void Draw(SpriteBatch spriteBatch, GameTime gameTime)
        {
            base.Draw(spriteBatch, gameTime);

            // Both side-force overlays are drawn at half opacity only while side force is
            // inactive.
            if(!Player.IsSideForceActive)
            {
                spriteBatch.Draw(Image.GetTexture("ui-sideforce-overlay-lt"), Transform, Color.White * 0.5f);
                spriteBatch.Draw(Image.GetTexture("ui-sideforce-overlay-rt"), Transform, Color.White * 0.5f);
            }

            // Uses the velocity length instead of Vehicle.Speed. With min 0, max 10 and length
            // 7.5, floor(7.5) gives 7 points. The result is capped at 10, and a negative result
            // draws nothing.
            int realSpeedPoints = Math.Min((int)Math.Floor(maxRealSpeed*(Player.Vehicle.Velocity.Length() - Player.minimumSpeed) / (Player.maximumSpeed - Player.minimumSpeed)), maxRealSpeed);
            for (int i = 1; i <= realSpeedPoints; i++)
            {
                // Every point image fills the full tacho rectangle, centred on Position, in the
                // player colour at half opacity.
                spriteBatch.Draw(Image.GetTexture($"ui-real-speed{i}"), new Rectangle((int)Position.X - width / 2, (int)Position.Y - height / 2, width, height), color * realSpeedAlpha);
            }

            Vector2 scoreTextBounds = Font.GetFont("Score").MeasureString(Player.Score.ToString());
            // The score is centred horizontally 80 pixels below the tacho centre.
            spriteBatch.DrawString(Font.GetFont("Score"), Player.Score.ToString(), Position + new Vector2(0, 80) - scoreTextBounds / 2, color);
        }
    }

    internal class Gadgets : GameplayUiCollection
    {
        private static int width = 267;
        private static int height = 100;

        private static float overlayAlpha = 0.5f;
        private static int overlayOffset = 13;
        /// <summary>
        /// With integer division, 13 / 2 = 6, so the fill overlays are shifted down 6 pixels.
        /// </summary>
        private static Vector2 overlayPosition = new Vector2(0, overlayOffset / 2);

        /// <summary>
        /// Maps each gadget slot to its icon and to its energy fill overlay, so Update can find
        /// both by slot key.
        /// </summary>
        IDictionary<Gadget.GadgetSlots, UiElement> UiGadgetSlots = new Dictionary<Gadget.GadgetSlots, UiElement>();
        IDictionary<Gadget.GadgetSlots, UiElement> UiGadgetOverlaySlots = new Dictionary<Gadget.GadgetSlots, UiElement>();

        private int maxBarHeight;

        public Gadgets(Vector2 relativePosition, GameplayUi gameplayUi, GameObjectManager uiElementManager) : base(relativePosition, Image.GetTexture("ui-gadget-border"), width, height, gameplayUi, uiElementManager)
        {
            UiGadgetOverlaySlots.Add(Gadget.GadgetSlots.A, new UiElement(overlayPosition, Image.GetTexture("ui-gadget-overlay1"), width, height - overlayOffset, this, uiElementManager));
            UiGadgetOverlaySlots.Add(Gadget.GadgetSlots.B, new UiElement(overlayPosition, Image.GetTexture("ui-gadget-overlay2"), width, height - overlayOffset, this, uiElementManager));
            UiGadgetOverlaySlots.Add(Gadget.GadgetSlots.X, new UiElement(overlayPosition, Image.GetTexture("ui-gadget-overlay3"), width, height - overlayOffset, this, uiElementManager));
            UiGadgetOverlaySlots.Add(Gadget.GadgetSlots.Y, new UiElement(overlayPosition, Image.GetTexture("ui-gadget-overlay4"), width, height - overlayOffset, this, uiElementManager));

            UiGadgetSlots.Add(Gadget.GadgetSlots.A, new UiElement(Vector2.Zero, Image.GetTexture("ui-gadget1"), width, height, this, uiElementManager));
            UiGadgetSlots.Add(Gadget.GadgetSlots.B, new UiElement(Vector2.Zero, Image.GetTexture("ui-gadget2"), width, height, this, uiElementManager));
            UiGadgetSlots.Add(Gadget.GadgetSlots.X, new UiElement(Vector2.Zero, Image.GetTexture("ui-gadget3"), width, height, this, uiElementManager));
            UiGadgetSlots.Add(Gadget.GadgetSlots.Y, new UiElement(Vector2.Zero, Image.GetTexture("ui-gadget4"), width, height, this, uiElementManager));

            foreach (UiElement element in UiGadgetOverlaySlots.Values)
            {
                // Fill overlays take the player colour at half opacity.
                element.Color = PlayerSettings.Settings[Player.ControllerIndex].Color * overlayAlpha;
            }

            // 100 - 13 = 87 pixels, the height of a full fill.
            maxBarHeight = height - overlayOffset; 
        }

        public override void Update(GameTime gameTime)
        {
            foreach (KeyValuePair<Gadget.GadgetSlots, Gadget> slot in Player.GadgetSlots)
            {
                // An icon is greyed while its gadget lacks energy or is cooling down.
                if (!slot.Value.EnoughEnergyAvailable || slot.Value.IsOnCooldown)
                    UiGadgetSlots[slot.Key].Color = Color.Gray;
                else
                    UiGadgetSlots[slot.Key].Color = Color.White;

                // Reduces to CurrentEnergy / EnergyCost. With a cost of 50 and 25 stored, this
                // gives 0.5, so the height is (int)(87 * 0.5) = 43.
                float energyPercentage = 1 - (float)((slot.Value.EnergyCost - slot.Value.CurrentEnergy)/slot.Value.EnergyCost);
                // Keeps the overlay's X and Y and takes the panel's width, changing only the fill
                // height.
                UiGadgetOverlaySlots[slot.Key].Transform = new Rectangle(UiGadgetOverlaySlots[slot.Key].Transform.X, UiGadgetOverlaySlots[slot.Key].Transform.Y, Transform.Width, (int)(maxBarHeight*energyPercentage));
            }

            base.Update(gameTime);
        }
    }

    internal class EnergyBar : GameplayUiCollection
    {
        private static int width = 318;
        private static int height = 300;
        /// <summary>
        /// (int)(318 * 0.75) = 238, used as both the width and height of the inner bar.
        /// </summary>
        private static int barWidth = (int)(width * 0.75);
        /// <summary>
        /// A fill bar whose drawn width follows an energy value, cropping its texture instead of
        /// squashing it.
        /// </summary>
        private class Bar : UiElement
        {
            private Rectangle sourceRectangleIntexture;
            
            private int maxTransformWidth;
            private int maxSpriteWidth;

            /// <summary>
            /// A fraction from 0 to 1 of the full bar, recomputed on every Update before Draw uses
            /// it.
            /// </summary>
            private float currentWidthMultiplier;

            private GetDoubleValue GetEnergyValue;

            public Bar(Vector2 relativePosition, Texture2D sprite, int width, int height, GameplayUi gameplayUi, GameObjectManager uiElementManager, GetDoubleValue GetEnergyValue) : base(relativePosition, sprite, width, height, gameplayUi, uiElementManager)
            {
                maxTransformWidth = width;
                maxSpriteWidth = sprite.Width;

                sourceRectangleIntexture = new Rectangle(0, 0, sprite.Width, sprite.Height);

                Color = gameplayUi.Color;

                this.GetEnergyValue = GetEnergyValue;
            }

            public override void Draw(SpriteBatch spriteBatch, GameTime gameTime)
            {
                // X and Y move to the transform centre because the draw origin below is the sprite
                // centre; only the width scales with the energy fraction.
                Rectangle destinationRectangle = new Rectangle(Transform.X + Transform.Width / 2, Transform.Y + Transform.Height / 2, (int)(maxTransformWidth * currentWidthMultiplier), Transform.Height);

                // Crops the texture by the same fraction, so a partly filled bar shows the left
                // part of the image at its natural scale.
                sourceRectangleIntexture.Width = (int) (maxSpriteWidth * currentWidthMultiplier);

                spriteBatch.Draw(Sprite, destinationRectangle, sourceRectangleIntexture, Color, SpriteRotation, new Vector2(Sprite.Width / 2, Sprite.Height / 2), SpriteEffects.None, 1f);
            }

            public override void Update(GameTime gameTime)
            {
                // Reduces to value / energyAmount. With energyAmount 100 and a value of 40, this
                // gives 0.4, a width of (int)(238 * 0.4) = 95.
                currentWidthMultiplier = 1 - (float)((EnergySystem.energyAmount - GetEnergyValue()) / EnergySystem.energyAmount);

                base.Update(gameTime);
            }
        }

        public EnergyBar(Vector2 relativePosition, GameplayUi gameplayUi, GameObjectManager uiElementManager, Texture2D barImage, GetDoubleValue GetEnergyValue) : base(relativePosition, Image.GetTexture("ui-energy-border"), width, height, gameplayUi, uiElementManager)
        {
            // The bar's parent is gameplayUi, not this border, so it reuses the border's relative
            // position nudged by (-7, -3) to sit inside it.
            new Bar(relativePosition + new Vector2(-7, -3), barImage, barWidth, barWidth, gameplayUi, uiElementManager, GetEnergyValue);
        }
    }
}
