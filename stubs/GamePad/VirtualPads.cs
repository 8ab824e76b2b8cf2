/*
 * Stand-in for real game pads: virtual SDL game controllers, set through the same SDL library that
 * MonoGame loaded into this process.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace GamePadStandIn
{
    public static class VirtualPads
    {
        private const uint InitGameController = 0x2000;
        private const int TypeGameController = 1;
        private static readonly string[] buttons = { "a", "b", "x", "y", "back", "guide", "start", "leftstick", "rightstick", "leftshoulder", "rightshoulder", "dpup", "dpdown", "dpleft", "dpright" };
        private static readonly string[] axes = { "leftx", "lefty", "rightx", "righty", "lefttrigger", "righttrigger" };

        private delegate uint WasInit(uint flags);
        private delegate int AttachVirtual(int type, int axisCount, int buttonCount, int hatCount);
        private delegate IntPtr JoystickOpen(int deviceIndex);
        private delegate int SetVirtualButton(IntPtr joystick, int button, byte value);
        private delegate int SetVirtualAxis(IntPtr joystick, int axis, short value);
        private delegate void JoystickUpdate();

        private const int LoadNow = 2, LoadOnlyIfLoaded = 4;

        // Finds the SDL library only once MonoGame has loaded it, never a second copy.
        [DllImport("libc", EntryPoint = "dlopen")]
        private static extern IntPtr dlopen(string fileName, int flags);

        private static IntPtr sdl;
        private static readonly IntPtr[] pads = new IntPtr[4];
        private static readonly object padLock = new object();

        private static T Function<T>(string name) where T : Delegate
        {
            return Marshal.GetDelegateForFunctionPointer<T>(NativeLibrary.GetExport(sdl, name));
        }

        /// <summary>
        /// Waits until SDL is loaded and its game controllers are initialised, then attaches pads
        /// one to four.
        /// </summary>
        public static void Attach()
        {
            while ((sdl = dlopen("libSDL2-2.0.so.0", LoadNow | LoadOnlyIfLoaded)) == IntPtr.Zero)
            {
                Thread.Sleep(50);
            }
            while ((Function<WasInit>("SDL_WasInit")(InitGameController) & InitGameController) == 0)
            {
                Thread.Sleep(50);
            }
            lock (padLock)
            {
                for (int i = 0; i < pads.Length; i++)
                {
                    int deviceIndex = Function<AttachVirtual>("SDL_JoystickAttachVirtual")(TypeGameController, axes.Length, buttons.Length, 0);
                    pads[i] = Function<JoystickOpen>("SDL_JoystickOpen")(deviceIndex);
                }
            }
            for (int pad = 1; pad <= pads.Length; pad++)
            {
                Set(pad, "lefttrigger", 0);
                Set(pad, "righttrigger", 0);
            }
        }

        /// <summary>
        /// Sets one control: a button to 1 or 0, a stick axis from -1 to 1, a trigger from 0 to 1.
        /// </summary>
        public static void Set(int pad, string control, float value)
        {
            lock (padLock)
            {
                IntPtr joystick = pads[pad - 1];
                int button = Array.IndexOf(buttons, control);
                int axis = Array.IndexOf(axes, control);
                if (button >= 0)
                {
                    Function<SetVirtualButton>("SDL_JoystickSetVirtualButton")(joystick, button, (byte)(value != 0 ? 1 : 0));
                }
                else if (axis >= 0)
                {
                    // SDL reads a trigger's whole raw range, from -32768 released to 32767 full.
                    double raw = control.EndsWith("trigger") ? Math.Clamp(value, 0, 1) * 65535 - 32768 : Math.Clamp(value, -1, 1) * short.MaxValue;
                    Function<SetVirtualAxis>("SDL_JoystickSetVirtualAxis")(joystick, axis, (short)Math.Round(raw));
                }
                else
                {
                    Console.Error.WriteLine("game-pad stand-in: unknown control " + control);
                    return;
                }
                // Takes the new values over at once, also where nothing pumps SDL's events.
                Function<JoystickUpdate>("SDL_JoystickUpdate")();
            }
        }

        /// <summary>
        /// Reads one line of standard input: pad, control and value.
        /// </summary>
        public static void Command(string line)
        {
            string[] parts = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            int pad;
            float value;
            if (parts.Length == 3 && int.TryParse(parts[0], out pad) && pad >= 1 && pad <= 4 && float.TryParse(parts[2], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value))
            {
                Set(pad, parts[1], value);
            }
            else if (parts.Length > 0)
            {
                Console.Error.WriteLine("game-pad stand-in: expected \"<pad 1-4> <control> <value>\", got " + line);
            }
        }
    }
}
