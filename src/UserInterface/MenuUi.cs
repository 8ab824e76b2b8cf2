/*
 * Keeps the menu's buttons in registration order plus the currently active one. Up and down step
 * through the list and wrap at both ends, and PressActiveButton forwards to the active button. At
 * least one button must be registered before switching. ActiveButton must be set before pressing,
 * because it is called directly.
 */
using CrashCourse.Shared.Objects;
using Microsoft.Xna.Framework;
using System;
using System.Collections.Generic;

namespace CrashCourse.Shared.UserInterface
{
    internal class MenuUi : UiCollection
    {
        List<IButton> buttons = new List<IButton>();
        public IButton ActiveButton { get; set; }

        public MenuUi(Vector2 position, GameObjectManager uiElementManager) : base(position, uiElementManager)
        {
        }

        public IButton RegisterButton(IButton button)
        {
            if (buttons.Contains(button))
            {
                Console.WriteLine("WARNING: Trying to register Button that is already registered to this UiColelction!");
                // Returns null for a duplicate, so callers that chain on the returned button get
                // null.
                return null;
            }
            buttons.Add(button);
            return button;
        }

        public bool UnRegisterButton(IButton button)
        {
            if (!buttons.Contains(button))
            {
                Console.WriteLine("WARNING: Trying to unregister Button that is not registered to this UiColelction!");
                return false;
            }
            buttons.Remove(button);
            return true;
        }

        public void PressActiveButton()
        {
            ActiveButton.PressButton();
        }

        public void SwitchActiveButtonDown()
        {
            // If ActiveButton is null or unregistered, IndexOf returns -1, so stepping down
            // selects the first button.
            int activeButtonIndex = buttons.IndexOf(ActiveButton) + 1;
            if (activeButtonIndex >= buttons.Count)
                activeButtonIndex = 0;

            ActiveButton = buttons[activeButtonIndex];
        }

        public void SwitchActiveButtonUp()
        {
            // If ActiveButton is null or unregistered, this gives -2, which wraps to the last
            // button.
            int activeButtonIndex = buttons.IndexOf(ActiveButton) - 1;
            if (activeButtonIndex < 0)
                activeButtonIndex = buttons.Count - 1;

            ActiveButton = buttons[activeButtonIndex];
        }
    }
}
