// Stand-in for Rewired's controllers (Rewired is not available here), written from the game's calls: the
// keyboard, which is always there, and joysticks, which InputScript connects and disconnects.
namespace Rewired
{
    public enum ControllerType
    {
        Keyboard,
        Joystick
    }

    public class Controller
    {
        public ControllerType type { get; }

        internal Controller(ControllerType type)
        {
            this.type = type;
        }
    }

    public sealed class Joystick : Controller
    {
        internal readonly int _id;

        internal Joystick(int id) : base(ControllerType.Joystick)
        {
            _id = id;
        }
    }

    public sealed class ControllerStatusChangedEventArgs
    {
    }
}
