/*
 * Holds a fixed table, keyed by gamepad slot, of each player's vehicle sprite key, colour, UI
 * anchor and alignment flag. It is filled once at startup and then read through the static
 * Settings dictionary.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using CrashCourse.Shared.ContentManagement;

namespace CrashCourse.Shared.PlayerManagement
{
	static class PlayerSettings
	{
		public static int uiOffsetX = 150;
		/// <summary>
		/// Static initializers run in textual order, so this copies 150 from uiOffsetX and every UI
		/// anchor sits the same distance in from both edges.
		/// </summary>
		public static int uiOffsetY = uiOffsetX;

		public static IDictionary<PlayerIndex, SettingDescriptor> Settings = new Dictionary<PlayerIndex, SettingDescriptor>();

		/// <summary>
		/// Dictionary.Add throws on an existing key, so this must run exactly once. It must also
		/// run after Game1.Deathzone has its final size, since the right and bottom anchors are
		/// computed here once, not on every read.
		/// </summary>
		public static void SetupPlayerSettings()
		{
			Settings.Add(PlayerIndex.One, new SettingDescriptor("vehicle-turtle", new Color(0, 238, 0), new Vector2(uiOffsetX, uiOffsetY), true));
			Settings.Add(PlayerIndex.Two, new SettingDescriptor("vehicle-wale", new Color(20, 255, 255), new Vector2(Game1.Deathzone.Right - uiOffsetX, uiOffsetY), false));
			Settings.Add(PlayerIndex.Three, new SettingDescriptor("vehicle-jelly", new Color(239, 114, 189), new Vector2(uiOffsetX, Game1.Deathzone.Bottom - uiOffsetY), true));
			Settings.Add(PlayerIndex.Four, new SettingDescriptor("vehicle-ray", new Color(254, 254, 102), new Vector2(Game1.Deathzone.Right - uiOffsetX, Game1.Deathzone.Bottom - uiOffsetY), false));
		}
	}

	struct SettingDescriptor
	{
		string _spriteKey;

		public SettingDescriptor(string sprite, Color color, Vector2 uiPosition, bool isUiRightAligned)
		{
			_spriteKey = sprite;
			Color = color;
			UiPosition = uiPosition;
			IsUiRightAligned = isUiRightAligned;
		}

		public Microsoft.Xna.Framework.Graphics.Texture2D Sprite { get { return Image.GetTexture(_spriteKey); } }
		/// <summary>
		/// The leader look is found by appending -light to the base key, so each vehicle key needs
		/// a matching texture such as vehicle-turtle-light.
		/// </summary>
		public Microsoft.Xna.Framework.Graphics.Texture2D LeaderSprite { get { return Image.GetTexture(_spriteKey + "-light"); } }

		public Color Color { get; }
		public Vector2 UiPosition { get; }
		public bool IsUiRightAligned { get; }
	}
}
