/*
 * Keeps the InputControllers of the joined pads, in the order they joined, and updates each of
 * them every frame.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace CrashCourse.Shared.InputManagement
{
	/// <summary>
	/// Joining goes through RegisterController, which refuses a controller whose ControllerIndex is
	/// already taken, so each PlayerIndex has at most one entry; lookups search the list by that
	/// index, and Reset empties it.
	/// </summary>
	class InputManager
	{
		private List<InputController> register = new List<InputController>();

		public int PlayerCount { get { return register.Count; } }

		public InputManager(Game gameInstance)
		{
		}

		public bool RegisterController(InputController controller)
		{
			if (IsControllerRegistered(controller.ControllerIndex))
			{
				return false;
			}
			register.Add(controller);
			return true;
		}

		public bool UnRegisterController(InputController controller)
		{
			return register.Remove(controller);
		}

		public bool IsControllerRegistered(PlayerIndex index)
		{
			return GetControllerByIndex(index) != null;
		}

		public InputController GetControllerByIndex(PlayerIndex index)
		{
			// Find gives null when no controller matches, which IsControllerRegistered tests for.
			return register.Find(controller => controller.ControllerIndex == index);
		}

		public List<InputController> GetRegister()
		{
			return register;
		}

		public void Reset()
		{
			register.Clear();
		}

		public void Update(GameTime gameTime)
		{
			// Walks a copy, so a controller may join or leave during its Update without breaking
			// the loop.
			foreach (InputController controller in register.ToArray())
			{
				controller.Update(gameTime);
			}
		}
	}
}
