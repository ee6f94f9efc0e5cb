// Stand-in for the Rewired input library (Controller, Joystick, Keyboard): controllers holding action values fed by a host or test.
using System.Collections.Generic;

namespace Rewired
{
    public enum ControllerType
    {
        Keyboard = 0,
        Joystick = 2
    }

    /// <summary>
    /// A keyboard or joystick. Instead of physical buttons it holds action values set by a host or test
    /// (<see cref="SetActionValue(int, float, int)"/>); every player holding the controller reads them.
    /// </summary>
    public abstract class Controller
    {
        #region State

        /// <summary>Values as last set, keyed by (action id, layout id or -1); they become current at the next frame.</summary>
        private readonly Dictionary<(int actionId, int layoutId), float> _next = new Dictionary<(int, int), float>();
        internal Dictionary<(int actionId, int layoutId), float> Current = new Dictionary<(int, int), float>();
        internal Dictionary<(int actionId, int layoutId), float> Previous = new Dictionary<(int, int), float>();

        #endregion

        #region Construction

        internal Controller(int id, string name, ControllerType type)
        {
            this.id = id;
            this.name = name;
            hardwareName = name;
            this.type = type;
        }

        #endregion

        #region Properties

        public int id { get; }
        public string name { get; }
        public string hardwareName { get; }
        public ControllerType type { get; }

        #endregion

        #region Input feed

        /// <summary>
        /// Stand-in only: sets the action's value on this controller: 1 pressed, -1 negative direction
        /// pressed (e.g. left on UIHorizontal), 0 released; any value in between for an axis. It becomes
        /// current at the next frame's start (EngineLoop.EarlyUpdate) and stays until set again.
        /// <paramref name="layoutId"/> is the map layout whose binding is pressed (e.g.
        /// RewiredConsts.Layout.Keyboard.SplitRight for the second keyboard half): only players with that
        /// layout's map enabled for the action's category read it; -1 = any enabled layout.
        /// </summary>
        public void SetActionValue(int actionId, float value, int layoutId = -1)
        {
            _next[(actionId, layoutId)] = value;
        }

        /// <summary>Stand-in only: <see cref="SetActionValue(int, float, int)"/> by action name (RewiredConsts.Action field name).</summary>
        public void SetActionValue(string actionName, float value, int layoutId = -1)
        {
            SetActionValue(ReInput.RequireActionId(actionName), value, layoutId);
        }

        /// <summary>Start of a frame: the last frame's values become previous, the values set since become current.</summary>
        internal void Advance()
        {
            Previous = Current;
            Current = new Dictionary<(int, int), float>(_next);
        }

        #endregion
    }

    public sealed class Joystick : Controller
    {
        internal Joystick(int id, string name) : base(id, name, ControllerType.Joystick)
        {
        }
    }

    public sealed class Keyboard : Controller
    {
        internal Keyboard() : base(0, "Keyboard", ControllerType.Keyboard)
        {
        }
    }

    /// <summary>Arguments of ReInput's controller connection events.</summary>
    public sealed class ControllerStatusChangedEventArgs
    {
        internal ControllerStatusChangedEventArgs(Controller controller)
        {
            controllerId = controller.id;
            controllerType = controller.type;
            name = controller.name;
        }

        public int controllerId { get; }
        public ControllerType controllerType { get; }
        public string name { get; }
    }
}
