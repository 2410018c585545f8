// Stand-in for Rewired's devices (Rewired is not available here, and no device is read): scripted input for the
// host program's input script and the tests, in place of gamepads and keyboards. Call it between frames;
// players are 0 and 1.
namespace Rewired
{
    public static class InputScript
    {
        // Down for exactly the next frame: GetButtonDown and GetButton true during it, GetButtonUp the frame after.
        public static void Press(int player, string action)
        {
            ReInput.Get(player).Press(action);
        }

        // Held until released: GetButtonDown on the first frame, GetButton until Release.
        public static void Hold(int player, string action)
        {
            ReInput.Get(player).Hold(action);
        }

        // GetButtonUp on the next frame.
        public static void Release(int player, string action)
        {
            ReInput.Get(player).Release(action);
        }

        // The value stays until set again.
        public static void Axis(int player, string action, float value)
        {
            ReInput.Get(player).Axis(action, value);
        }

        // Connects one more joystick (given to the first player without one: player 0, then player 1) or
        // disconnects the last connected one, and raises the connect or disconnect event.
        public static void Joystick(bool connected)
        {
            if (connected) ReInput.Connect();
            else ReInput.Disconnect();
        }

        // The last rumble the game asked of a player's motor: (0, 0) if none.
        public static (float level, float seconds) Vibration(int player, int motor)
        {
            (float level, float seconds) last;
            return ReInput.Get(player)._vibration.TryGetValue(motor, out last) ? last : (0f, 0f);
        }
    }
}
