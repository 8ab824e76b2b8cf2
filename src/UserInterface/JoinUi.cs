/*
 * Shows one player's join slot. While unjoined, a "P1"-style label and a wrapped join hint are
 * visible; once joined, the vehicle sprite is shown. SwitchState swaps the two views by moving
 * elements 2000 pixels above the screen instead of hiding them.
 */
using CrashCourse.Shared.ContentManagement;
using CrashCourse.Shared.Objects;
using CrashCourse.Shared.PlayerManagement;
using CrashCourse.Shared.StateMachine;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CrashCourse.Shared.UserInterface
{
    internal class JoinUi : UiCollection
    {
        public PlayerIndex PlayerIndex { get; private set; }
        private Vector2 offset = new Vector2(0, -2000);

        public JoinUi(Vector2 position, PlayerIndex playerIndex, GameObjectManager uiElementManager) : base(position, uiElementManager)
        {
            PlayerIndex = playerIndex;

            // The zero-based PlayerIndex gets 1 added, so PlayerIndex.One shows "P1".
            RegisterUiElement("PlayerIndex", new UiTextObject($"P{((int)PlayerIndex) + 1}", Font.GetFont("Overbyte"), new Vector2(0, -50), this, uiElementManager, TextAlignment.Centered) { Color = PlayerSettings.Settings[PlayerIndex].Color});
            // The hint text is wrapped to 400 pixels in the Courier font.
            RegisterUiElement("ProceedHint", new UiTextObject(Text.WrapText(Font.GetFont("Courier"), Text.GetString("join-join"), 400), Font.GetFont("Courier"), new Vector2(0, 50), this, uiElementManager, TextAlignment.Centered));

            RegisterUiElement("VehicleSprite", new UiElement(offset, PlayerSettings.Settings[PlayerIndex].Sprite, 165, 219, this, uiElementManager));
        }

        public void SwitchState(bool isPlayerRegistered)
        {
            // Multiplying by 0 or 1 selects which group gets the off-screen offset. When
            // registered, the texts move to y -2050 and -1950 and the sprite moves to 0; when
            // unregistered, the reverse happens.
            int isPlayerInt = isPlayerRegistered ? 1 : 0;
            GetUiElement("PlayerIndex").RelativePosition = new Vector2(0, -50) + offset*isPlayerInt;
            GetUiElement("ProceedHint").RelativePosition = new Vector2(0, 50) + offset*isPlayerInt;
            GetUiElement("VehicleSprite").RelativePosition = offset - offset*isPlayerInt;
        }
    }
}
