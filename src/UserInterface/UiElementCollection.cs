/*
 * An element that is also a collection. It holds an inner UiCollection anchored at this element's
 * absolute Position at construction time, and forwards register, unregister and lookup calls to
 * it, so children can be looked up by key and placed relative to this element.
 */
using CrashCourse.Shared.Objects;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CrashCourse.Shared.UserInterface
{
    internal class UiElementCollection : UiElement, IUiCollection
    {
        private UiCollection collection;

        public UiElementCollection(Vector2 relativePosition, Texture2D sprite, int width, int height, IUiCollection uiCollection, GameObjectManager uiElementManager) : base(relativePosition, sprite, width, height, uiCollection, uiElementManager)
        {
            collection = new UiCollection(Position, uiElementManager);
        }

        public bool RegisterUiElement(string key, UiElement element)
        {
            return collection.RegisterUiElement(key, element);
        }

        public bool UnRegisterUiElement(string key)
        {
            return collection.UnRegisterUiElement(key);
        }

        public UiElement GetUiElement(string key)
        {
            return collection.GetUiElement(key);
        }
    }
}
