/*
 * Keeps UI elements by unique key, relative to one Position. The elements register with the
 * GameObjectManager themselves; the collection only finds them again by key.
 */
using System.Collections.Generic;
using CrashCourse.Shared.Objects;
using Microsoft.Xna.Framework;

namespace CrashCourse.Shared.UserInterface
{
    internal class UiCollection : IUiCollection
    {
        private IDictionary<string, UiElement> uiElements = new Dictionary<string, UiElement>();

        public Vector2 Position { get; set; }
        public GameObjectManager UiElementManager { get; private set; }

        public UiCollection(Vector2 position, GameObjectManager uiElementManager)
        {
            Position = position;
            UiElementManager = uiElementManager;
        }

        public bool RegisterUiElement(string key, UiElement element)
        {
            return uiElements.TryAdd(key, element);
        }

        public bool UnRegisterUiElement(string key)
        {
            return uiElements.Remove(key);
        }

        public UiElement GetUiElement(string key)
        {
            UiElement element;
            uiElements.TryGetValue(key, out element);
            return element;
        }
    }
}
