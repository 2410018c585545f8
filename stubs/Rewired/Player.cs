// Stand-in for Rewired's Player (Rewired is not available here), written from the game's calls: the buttons
// and axes of the actions the game names, as InputScript sets them, the rumble asked of it and the controllers
// it has.
using System.Collections.Generic;

namespace Rewired
{
    public sealed class Player
    {
        internal readonly int _id;
        private readonly HashSet<string> _held = new HashSet<string>();
        private readonly HashSet<string> _pressed = new HashSet<string>();
        private readonly HashSet<string> _down = new HashSet<string>();
        private readonly HashSet<string> _up = new HashSet<string>();
        private readonly Dictionary<string, float> _axes = new Dictionary<string, float>();
        internal readonly Dictionary<int, (float level, float seconds)> _vibration = new Dictionary<int, (float, float)>();

        public ControllerHelper controllers { get; }

        internal Player(int id)
        {
            _id = id;
            controllers = new ControllerHelper();
        }

        public bool GetButton(string actionName)
        {
            return _held.Contains(actionName) || _pressed.Contains(actionName);
        }

        public bool GetButtonDown(string actionName)
        {
            return _down.Contains(actionName);
        }

        public bool GetButtonUp(string actionName)
        {
            return _up.Contains(actionName);
        }

        public bool GetAnyButton()
        {
            return _held.Count > 0 || _pressed.Count > 0;
        }

        public float GetAxis(string actionName)
        {
            float value;
            return _axes.TryGetValue(actionName, out value) ? value : 0f;
        }

        public float GetAxisRaw(string actionName)
        {
            return GetAxis(actionName);
        }

        // Nothing shakes here: the last level and duration per motor are kept for InputScript.Vibration.
        public void SetVibration(int motorIndex, float motorLevel, float duration)
        {
            _vibration[motorIndex] = (motorLevel, duration);
        }

        // ---- scripted input (InputScript)

        internal void Press(string action)
        {
            _pressed.Add(action);
            _down.Add(action);
            _up.Remove(action);
            controllers.Touch();
        }

        internal void Hold(string action)
        {
            if (!GetButton(action))
            {
                _down.Add(action);
                _up.Remove(action);
            }
            _held.Add(action);
            controllers.Touch();
        }

        // Released after a frame held: up on the next frame. Released in the same frame it went down: a press.
        internal void Release(string action)
        {
            if (_held.Remove(action))
            {
                if (_down.Contains(action)) _pressed.Add(action);
                else if (!_pressed.Contains(action)) _up.Add(action);
            }
            controllers.Touch();
        }

        internal void Axis(string action, float value)
        {
            _axes[action] = value;
            controllers.Touch();
        }

        internal void EndFrame()
        {
            _down.Clear();
            _up.Clear();
            foreach (string action in _pressed)
            {
                if (!_held.Contains(action)) _up.Add(action);
            }
            _pressed.Clear();
        }

        public sealed class ControllerHelper
        {
            internal readonly List<Joystick> _joysticks = new List<Joystick>();
            private Controller _lastActive;

            internal ControllerHelper()
            {
            }

            public bool hasKeyboard { get; set; } = true;
            public int joystickCount => _joysticks.Count;
            public IList<Joystick> Joysticks => _joysticks.AsReadOnly();

            public IEnumerable<Controller> Controllers => All();

            // An iterator, so that GetEnumerator().Current before MoveNext is null, as the game reads it.
            private IEnumerable<Controller> All()
            {
                if (hasKeyboard) yield return ReInput._keyboard;
                foreach (Joystick joystick in _joysticks.ToArray()) yield return joystick;
            }

            // Only connected joysticks are taken; null or anything else is ignored.
            public void AddController(Controller controller, bool removeFromOtherPlayers)
            {
                Joystick joystick = controller as Joystick;
                if (joystick == null || !ReInput._joysticks.Contains(joystick)) return;
                if (removeFromOtherPlayers)
                {
                    foreach (Player p in new[] { ReInput.players.GetPlayer(0), ReInput.players.GetPlayer(1) })
                    {
                        if (p.controllers != this) p.controllers.Remove(joystick);
                    }
                }
                if (!_joysticks.Contains(joystick)) _joysticks.Add(joystick);
            }

            // Null until the player's first scripted input.
            public Controller GetLastActiveController()
            {
                return _lastActive;
            }

            // Scripted input comes from the player's joystick if it has one, else from the keyboard.
            internal void Touch()
            {
                _lastActive = _joysticks.Count > 0 ? _joysticks[0] : ReInput._keyboard;
            }

            internal void Remove(Joystick joystick)
            {
                if (!_joysticks.Remove(joystick)) return;
                if (_lastActive == joystick) Touch();
            }
        }
    }
}
