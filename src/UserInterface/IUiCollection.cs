using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;

namespace CrashCourse.Shared.UserInterface
{
    /// <summary>
    /// The IuiCollection interface describes the Middle layer of the UI class. Containing
    /// the List of UI elements.
    /// </summary>
    internal interface IUiCollection
    {
        /// <summary>
        /// The top Left position of all buttons is determined relative
        /// to the Position of this UiCollection
        /// </summary>
        Vector2 Position { get; set; }

        /// <summary>
        /// Register a UI Element to be displayed.
        /// </summary>
        /// <param name="key">the key to use</param>
        /// <param name="element">the Element to be displayed.</param>
        /// <returns>whether or not the Element was added successfully. The key must be unique.</returns>
        bool RegisterUiElement(string key, UiElement element);

        /// <summary>
        /// Attempt to remove an Element from the list of UI elements
        /// with a key
        /// </summary>
        /// <param name="key">the key of the element to remove</param>
        /// <returns>whether the Ui Element could be Removed</returns>
        bool UnRegisterUiElement(string key);

        /// <summary>
        /// Attempt to get a UI Element by key.
        /// </summary>
        /// <param name="key">the key of the element</param>
        /// <returns>null if the key does not match</returns>
        UiElement GetUiElement(string key);
    }
}
