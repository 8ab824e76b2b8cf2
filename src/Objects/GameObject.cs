/*
 * The base of everything that is updated and drawn through a GameObjectManager. Position is the
 * centre of Transform and stays put when the width or height change. Each object registers with
 * its manager, and with the bool constructor left at true it also gets a round hit box of half its
 * smaller side. Delete takes it and its hit boxes out of the manager again.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CrashCourse.Shared.Objects
{
    internal class GameObject
    {
        private Vector2 _position;
        private Point _size;

        /// <summary>
        /// Kept as floats, so physics moves by fractions of a pixel each frame.
        /// </summary>
        public virtual Vector2 Position { get { return _position; } set { _position = value; } }

        public Rectangle Transform
        {
            get { return new Rectangle((int)(_position.X - _size.X / 2f), (int)(_position.Y - _size.Y / 2f), _size.X, _size.Y); }
            set { _size = value.Size; _position = new Vector2(value.X + value.Width / 2f, value.Y + value.Height / 2f); }
        }
        public int TransformWidth { get { return _size.X; } set { _size.X = value; } }
        public int TransformHeight { get { return _size.Y; } set { _size.Y = value; } }

        public float SpriteRotation { get; set; }
        public Color Color { get; set; } = Color.White;
        public Texture2D Sprite { get; set; }
        public string Tag { get; set; }
        public GameObjectManager GameObjectManager { get; private set; }
        /// <summary>
        /// A trigger only reports collisions and is never pushed apart from other objects.
        /// </summary>
        public bool IsTrigger { get; set; }

        public GameObject(Vector2 position, int width, int height, Texture2D sprite, GameObjectManager manager)
            : this(position, width, height, sprite, manager, true)
        { }

        public GameObject(Vector2 position, int width, int height, Texture2D sprite, GameObjectManager manager, bool hasHitBox)
        {
            // The field is set directly: subclasses such as Tile override Position and read state
            // that is set only after this constructor.
            _position = position;
            _size = new Point(width, height);
            Sprite = sprite;
            GameObjectManager = manager;
            manager.Register(this);

            if (hasHitBox)
            {
                RegisterHitBox(Math.Min(width, height) / 2, false);
            }
        }

        public HitBox RegisterHitBox(float radius, bool isTrigger)
        {
            return new HitBox(this, radius, GameObjectManager.HitBoxManager, isTrigger);
        }

        public void Delete()
        {
            GameObjectManager.UnRegister(this);
            GameObjectManager.HitBoxManager.UnRegister(this);
        }

        public virtual void Update(GameTime gameTime)
        {
        }

        public virtual void Draw(SpriteBatch spriteBatch, GameTime gameTime)
        {
            if (Sprite == null)
            {
                return;
            }
            // Drawn around the sprite centre, so the rotation turns it in place inside Transform.
            Rectangle destinationRectangle = new Rectangle(Transform.X + Transform.Width / 2, Transform.Y + Transform.Height / 2, Transform.Width, Transform.Height);
            spriteBatch.Draw(Sprite, destinationRectangle, null, Color, SpriteRotation, new Vector2(Sprite.Width / 2, Sprite.Height / 2), SpriteEffects.None, 0f);
        }

        public virtual void OnCollision(GameObject other, Vector2 collisionDirection)
        {
        }
    }
}
