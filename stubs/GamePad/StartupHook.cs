/*
 * Stand-in for four real game pads, for machines that have none. Loaded into the game through
 * .NET's startup hook (DOTNET_STARTUP_HOOKS), it waits until MonoGame has initialised SDL, attaches
 * four virtual SDL game controllers (pads one to four, in order) and then sets their controls from
 * the lines read on standard input: "<pad 1-4> <SDL control name> <value>", such as "1 a 1" or
 * "1 lefty -1". Buttons take 1 or 0, stick axes -1 to 1 (SDL's lefty is negative upwards),
 * triggers 0 to 1.
 */
using System;
using System.Threading;

internal class StartupHook
{
    public static void Initialize()
    {
        new Thread(() =>
        {
            GamePadStandIn.VirtualPads.Attach();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                GamePadStandIn.VirtualPads.Command(line);
            }
        }) { IsBackground = true }.Start();
    }
}
