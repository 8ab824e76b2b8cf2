/*
 * A static font cache. Load fills Collection under fixed keys from a ContentManager, and GetFont
 * then returns fonts by key. Load has to run before any lookup.
 */
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;

namespace CrashCourse.Shared.ContentManagement
{
    internal class Font
    {
        public static IDictionary<string, SpriteFont> Collection { get; private set; } = new Dictionary<string, SpriteFont>();

        /// <summary>
        /// A second call throws, because Dictionary.Add rejects a key that is already present.
        /// </summary>
        public static void Load(ContentManager content)
        {
            Collection.Add("Arial", content.Load<SpriteFont>("Fonts/Arial"));
            Collection.Add("IntroRust", content.Load<SpriteFont>("Fonts/IntroRust"));
            Collection.Add("Overbyte", content.Load<SpriteFont>("Fonts/Overbyte"));
            Collection.Add("Courier", content.Load<SpriteFont>("Fonts/Courier"));
            Collection.Add("Courier-small", content.Load<SpriteFont>("Fonts/Courier-small"));
            Collection.Add("Score", content.Load<SpriteFont>("Fonts/Score"));
        }

        public static SpriteFont GetFont(string key)
        {
            // An unknown key logs a warning and returns null instead of throwing, so callers have
            // to handle null.
            if (!Collection.ContainsKey(key))
            {
                Console.WriteLine("WARNING: " + key + " does not exist in the font collection");
                return null;
            }

            return Collection[key];
        }
    }
}
