/*
 * A UI element positioned relative to its collection. Its absolute Position is the collection's
 * Position plus RelativePosition, computed at construction and again whenever RelativePosition is
 * set. Moving the collection alone does not move existing elements.
 */
using CrashCourse.Shared.Objects;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CrashCourse.Shared.UserInterface
{
    internal class UiElement : GameObject
    {
        private Vector2 _relativePosition;
        public IUiCollection UiCollection { get; private set; }

        public Vector2 RelativePosition
        {
            get { return _relativePosition; }
            set
            {
                _relativePosition = value;
                Position = UiCollection.Position + _relativePosition;
            }
        }

        public UiElement(Vector2 relativePosition, Texture2D sprite, int width, int height, IUiCollection uiCollection, GameObjectManager uiElementManager) : base(uiCollection.Position + relativePosition, width, height, sprite, uiElementManager, false)
        {
            _relativePosition = relativePosition;
            UiCollection = uiCollection;
        }
    }
}
