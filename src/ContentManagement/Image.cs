/*
 * A static texture cache. Load reads each texture through the content pipeline into
 * textureCollection under a short key. GetTexture returns a texture by that key, as the gadgets do
 * with "gadget-circle" and "gadget-laser". Sprite sheets have their own dictionary and lookup,
 * GetSpritesheet, with the same warning-and-null behaviour. Load has to finish before any
 * GetTexture call, including those made from game-object constructors, or those calls get null.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace CrashCourse.Shared.ContentManagement
{
    internal static class Image
    {
        /// <summary>
        /// Code looks textures up by these keys, not by asset path. For example, "Projectile" maps
        /// to Sprites/projectile1, so replacing an asset file only changes the path here.
        /// </summary>
        private static IDictionary<string, Texture2D> textureCollection = new Dictionary<string, Texture2D>();
        private static IDictionary<string, SpriteSheet> spritesheetCollection = new Dictionary<string, SpriteSheet>();

        /// <summary>
        /// Each Add loads its asset right away. A missing asset makes content.Load throw and stops
        /// the remaining loads, and calling Load again throws on the first duplicate key.
        /// </summary>
        public static void Load(ContentManager content)
        {
            //IMAGE PATHS
            // Textures
            textureCollection.Add("Hex", content.Load<Texture2D>(@"Sprites/Hex"));
            textureCollection.Add("Hex2", content.Load<Texture2D>(@"Sprites/Hex2"));
            textureCollection.Add("Spaceship", content.Load<Texture2D>(@"Sprites/Spaceship"));
            textureCollection.Add("Spritesheet", content.Load<Texture2D>(@"Sprites/spritesheet"));
            textureCollection.Add("Projectile", content.Load<Texture2D>(@"Sprites/projectile1"));
            textureCollection.Add("Tutorial", content.Load<Texture2D>(@"Sprites/tutorial-wip"));
            textureCollection.Add("Tutorial2", content.Load<Texture2D>(@"Sprites/tutorial-wip2"));

            // Track piece textures, one per piece shape, share the Track key prefix.
            textureCollection.Add("TrackStraight", content.Load<Texture2D>(@"Assets/straight"));
            textureCollection.Add("TrackSlightCurve", content.Load<Texture2D>(@"Assets/slight-curve"));
            textureCollection.Add("TrackHardCurve", content.Load<Texture2D>(@"Assets/hard-curve"));

            // The background and its overlay are separate textures, so each can be drawn on its
            // own.
            textureCollection.Add("Background", content.Load<Texture2D>(@"Assets/background"));
            textureCollection.Add("Background-overlay", content.Load<Texture2D>(@"Assets/background-overlay"));

            textureCollection.Add("Goal", content.Load<Texture2D>(@"Assets/Misc/goal"));

            // Keys starting with ui- are interface graphics: energy bars, gadget slots and
            // tachometer parts.
            textureCollection.Add("ui-energy-border", content.Load<Texture2D>(@"Assets/energy-border"));
            textureCollection.Add("ui-energy-battery", content.Load<Texture2D>(@"Assets/energy-battery"));
            textureCollection.Add("ui-energy-condensator", content.Load<Texture2D>(@"Assets/energy-condensator"));
            textureCollection.Add("ui-gadget-border", content.Load<Texture2D>(@"Assets/gadget-border"));
            textureCollection.Add("ui-gadget-overlay", content.Load<Texture2D>(@"Assets/gadget-overlay"));
            textureCollection.Add("ui-gadget1", content.Load<Texture2D>(@"Assets/gadget1"));
            textureCollection.Add("ui-gadget2", content.Load<Texture2D>(@"Assets/gadget2"));
            textureCollection.Add("ui-gadget3", content.Load<Texture2D>(@"Assets/gadget3"));
            textureCollection.Add("ui-gadget4", content.Load<Texture2D>(@"Assets/gadget4"));
            textureCollection.Add("ui-tacho-background", content.Load<Texture2D>(@"Assets/tacho1"));
            textureCollection.Add("ui-tacho-inside", content.Load<Texture2D>(@"Assets/tacho2"));
            textureCollection.Add("ui-tacho-needle", content.Load<Texture2D>(@"Assets/tacho3"));
            // Here the keys differ from the file names, and lookups must use the key on the left.
            textureCollection.Add("ui-gadget-overlay1", content.Load<Texture2D>(@"Assets/UI/ausgrauen1"));
            textureCollection.Add("ui-gadget-overlay2", content.Load<Texture2D>(@"Assets/UI/ausgrauen2"));
            textureCollection.Add("ui-gadget-overlay3", content.Load<Texture2D>(@"Assets/UI/ausgrauen3"));
            textureCollection.Add("ui-gadget-overlay4", content.Load<Texture2D>(@"Assets/UI/ausgrauen4"));
            textureCollection.Add("ui-sideforce-overlay-lt", content.Load<Texture2D>(@"Assets/UI/side-force-gray/ausgrauen_LT"));
            textureCollection.Add("ui-sideforce-overlay-rt", content.Load<Texture2D>(@"Assets/UI/side-force-gray/ausgrauen_RT"));

            // Loads ten numbered frames, ui-real-speed1 to ui-real-speed10, from files with the
            // number in parentheses. For example, i = 3 loads "ui-real-speed (3)" under the key
            // "ui-real-speed3".
            for (int i = 1; i <= 10; i++)
            {
                textureCollection.Add($"ui-real-speed{i}", content.Load<Texture2D>($"Assets/UI/real-speed/ui-real-speed ({i})"));
            }

            textureCollection.Add("ui-button", content.Load<Texture2D>(@"Assets/UI/button"));
            textureCollection.Add("ui-arrow", content.Load<Texture2D>(@"Assets/UI/misc/ui-arrow"));

            // Each vehicle has a base texture, and below it a variant whose key and file name add
            // -light.
            textureCollection.Add("vehicle-turtle", content.Load<Texture2D>(@"Assets/Vehicle/vehicle-turtle"));
            textureCollection.Add("vehicle-wale", content.Load<Texture2D>(@"Assets/Vehicle/vehicle-wale"));
            textureCollection.Add("vehicle-jelly", content.Load<Texture2D>(@"Assets/Vehicle/vehicle-jelly"));
            textureCollection.Add("vehicle-ray", content.Load<Texture2D>(@"Assets/Vehicle/vehicle-ray"));

            textureCollection.Add("vehicle-turtle-light", content.Load<Texture2D>(@"Assets/Vehicle/vehicle-turtle-light"));
            textureCollection.Add("vehicle-wale-light", content.Load<Texture2D>(@"Assets/Vehicle/vehicle-wale-light"));
            textureCollection.Add("vehicle-jelly-light", content.Load<Texture2D>(@"Assets/Vehicle/vehicle-jelly-light"));
            textureCollection.Add("vehicle-ray-light", content.Load<Texture2D>(@"Assets/Vehicle/vehicle-ray-light"));

            // These are the textures that ShootLazer and Shock use for their effects.
            textureCollection.Add("gadget-laser", content.Load<Texture2D>(@"Assets/Misc/laser"));
            textureCollection.Add("gadget-circle", content.Load<Texture2D>(@"Assets/Misc/light-circle"));

            textureCollection.Add("interaction-tacho", content.Load<Texture2D>(@"Assets/UI/interaction/interaction-tacho"));
            textureCollection.Add("interaction-gadgets", content.Load<Texture2D>(@"Assets/UI/interaction/interaction-gadgets"));
            textureCollection.Add("interaction-battery", content.Load<Texture2D>(@"Assets/UI/interaction/interaction-battery"));
            textureCollection.Add("interaction-condensator", content.Load<Texture2D>(@"Assets/UI/interaction/interaction-condensator"));
        }

        /// <summary>
        /// A missing key logs a warning and returns null instead of throwing, so a mistyped key
        /// shows up as a console line, not an exception.
        /// </summary>
        public static Texture2D GetTexture(string key)
        {
            if (!textureCollection.ContainsKey(key))
            {
                Console.WriteLine("WARNING: " + key + " does not exist in the image collection");
                return null;
            }

            return textureCollection[key];
        }

        /// <summary>
        /// Same behaviour as GetTexture: an unknown key gives a warning and null.
        /// </summary>
        public static SpriteSheet GetSpritesheet(string key)
        {
            if (!spritesheetCollection.ContainsKey(key))
            {
                Console.WriteLine("WARNING: " + key + " does not exist in the spritesheet collection");
                return null;
            }

            return spritesheetCollection[key];
        }
    }
}
