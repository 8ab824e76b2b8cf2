/*
 * Binds one gamepad slot to at most one player. Each update polls that pad and passes the new
 * state to the player's input handling. A controller with no player does nothing.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using CrashCourse.Shared.PlayerManagement;

namespace CrashCourse.Shared.InputManagement
{
	class InputController
	{
		public static float analogueStickDeadzone = .1f;

		public PlayerIndex ControllerIndex { get; private set; }
		/// <summary>
		/// Each read polls the gamepad again, so two reads in the same frame may differ.
		/// </summary>
		public GamePadState State { get { return GamePad.GetState(ControllerIndex); } }
		public Player Player { get; private set; }

		public InputController(PlayerIndex controllerIndex)
		{
			ControllerIndex = controllerIndex;
		}

		public InputController(PlayerIndex controllerIndex, Player player) : this(controllerIndex)
		{
			Player = player;
		}

		public bool RegisterPlayer(Player player)
		{
			// The first registration wins. Later ones are refused, returning false with a console
			// warning.
			if (Player != null)
			{
				Console.WriteLine("WARNING: Trying to overwrite registered player on InputController");
				return false;
			}
			Player = player;
			return true;
		}
		public void Update(GameTime gameTime)
		{
			if (Player == null)
			{
				return;
			}
			Player.ProcessInput(State, gameTime);
		}
	}
}
