// Stand-in for Rewired's ReInput (Rewired is not available here), written from the game's calls: the two
// players, the connected joysticks and their connect/disconnect events. No device is read: InputScript
// drives it, and EngineHost calls Reset at a new start and EndFrame at the end of every frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rewired
{
    public static class ReInput
    {
        private static Player[] _players;
        internal static readonly List<Joystick> _joysticks = new List<Joystick>();
        internal static Controller _keyboard;

        public static PlayerHelper players { get; } = new PlayerHelper();
        public static ControllerHelper controllers { get; } = new ControllerHelper();

        public static event Action<ControllerStatusChangedEventArgs> ControllerConnectedEvent;
        public static event Action<ControllerStatusChangedEventArgs> ControllerDisconnectedEvent;

        static ReInput()
        {
            Reset();
        }

        // A new start: two players on the keyboard, no joystick, no input, no event handlers. The EventSystem
        // stand-in, which reads these players, forgets its state too.
        public static void Reset()
        {
            _keyboard = new Controller(ControllerType.Keyboard);
            _players = new[] { new Player(0), new Player(1) };
            _joysticks.Clear();
            ControllerConnectedEvent = null;
            ControllerDisconnectedEvent = null;
            UnityEngine.EventSystems.EventSystem.Reset();
        }

        // Ends one frame: downs and ups expire, one-frame presses are released.
        public static void EndFrame()
        {
            foreach (Player p in _players) p.EndFrame();
        }

        internal static Player Get(int playerId)
        {
            if (playerId < 0 || playerId >= _players.Length) throw new ArgumentOutOfRangeException(nameof(playerId), "Rewired stand-in: players are 0 and 1");
            return _players[playerId];
        }

        // A joystick takes the lowest free id and goes to the first player without one.
        internal static void Connect()
        {
            int id = 0;
            while (_joysticks.Exists(j => j._id == id)) id++;
            Joystick joystick = new Joystick(id);
            _joysticks.Add(joystick);
            foreach (Player p in _players)
            {
                if (p.controllers._joysticks.Count > 0) continue;
                p.controllers.AddController(joystick, true);
                break;
            }
            Raise(ControllerConnectedEvent, "ControllerConnectedEvent");
        }

        // The last connected joystick goes away.
        internal static void Disconnect()
        {
            if (_joysticks.Count == 0) return;
            Joystick joystick = _joysticks[_joysticks.Count - 1];
            _joysticks.Remove(joystick);
            foreach (Player p in _players) p.controllers.Remove(joystick);
            Raise(ControllerDisconnectedEvent, "ControllerDisconnectedEvent");
        }

        // Each handler runs on its own; an exception is logged as the engine logs a script's, or thrown in tests.
        private static void Raise(Action<ControllerStatusChangedEventArgs> handlers, string name)
        {
            if (handlers == null) return;
            ControllerStatusChangedEventArgs args = new ControllerStatusChangedEventArgs();
            foreach (Action<ControllerStatusChangedEventArgs> handler in handlers.GetInvocationList())
            {
                try
                {
                    handler(args);
                }
                catch (Exception e)
                {
                    Debug.LogError(e.GetType().Name + " in " + name + " handler " + handler.Method.DeclaringType?.Name + "." + handler.Method.Name + ": " + e.Message + "\n" + e.StackTrace);
                    if (EngineHost.ThrowErrors) throw;
                }
            }
        }

        public sealed class PlayerHelper
        {
            internal PlayerHelper()
            {
            }

            public Player GetPlayer(int playerId)
            {
                return playerId >= 0 && playerId < _players.Length ? _players[playerId] : null;
            }
        }

        public sealed class ControllerHelper
        {
            internal ControllerHelper()
            {
            }

            public int GetControllerCount(ControllerType controllerType)
            {
                return controllerType == ControllerType.Keyboard ? 1 : _joysticks.Count;
            }

            public Joystick GetJoystick(int joystickId)
            {
                return _joysticks.Find(j => j._id == joystickId);
            }
        }
    }
}
