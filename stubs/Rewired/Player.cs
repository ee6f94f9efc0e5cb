// Stand-in for the Rewired input library (Player): reads the action values of the controllers it holds, with Unity's one-frame "down" rule.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Rewired
{
    public sealed class Player
    {
        #region Construction

        internal Player(int id, string name)
        {
            this.id = id;
            this.name = name;
            controllers = new ControllerHelper(this);
        }

        #endregion

        #region Properties

        public int id { get; }
        public string name { get; }
        public ControllerHelper controllers { get; }

        /// <summary>Stand-in only: every SetVibration call on this player, in order.</summary>
        public List<(int motorIndex, float motorLevel, float duration)> VibrationLog { get; } = new List<(int, float, float)>();

        #endregion

        #region Buttons and axes

        public bool GetButton(int actionId) => Read(actionId, false).positive > 0f;
        public bool GetButton(string actionName) => GetButton(ReInput.ActionId(actionName));

        public bool GetButtonDown(int actionId) => Read(actionId, false).positive > 0f && !(Read(actionId, true).positive > 0f);
        public bool GetButtonDown(string actionName) => GetButtonDown(ReInput.ActionId(actionName));

        public bool GetButtonUp(int actionId) => !(Read(actionId, false).positive > 0f) && Read(actionId, true).positive > 0f;
        public bool GetButtonUp(string actionName) => GetButtonUp(ReInput.ActionId(actionName));

        public bool GetNegativeButton(int actionId) => Read(actionId, false).negative < 0f;

        public bool GetNegativeButtonDown(int actionId) => Read(actionId, false).negative < 0f && !(Read(actionId, true).negative < 0f);
        public bool GetNegativeButtonDown(string actionName) => GetNegativeButtonDown(ReInput.ActionId(actionName));

        /// <summary>The value of largest magnitude among the held controllers.</summary>
        public float GetAxis(int actionId)
        {
            var (positive, negative) = Read(actionId, false);
            return positive >= -negative ? positive : negative;
        }

        public float GetAxis(string actionName) => GetAxis(ReInput.ActionId(actionName));

        public float GetAxisRaw(int actionId) => GetAxis(actionId);

        /// <summary>True if any action (either direction) went down this frame.</summary>
        public bool GetAnyButtonDown()
        {
            return controllers.Held.SelectMany(c => c.Current.Keys).Select(k => k.actionId).Distinct()
                .Any(a => GetButtonDown(a) || GetNegativeButtonDown(a));
        }

        /// <summary>
        /// The strongest positive and negative values of the action this frame (or the previous one) over the
        /// held controllers, counting only values whose layout the player's maps let through.
        /// </summary>
        private (float positive, float negative) Read(int actionId, bool previous)
        {
            float positive = 0f, negative = 0f;
            int category = ReInput.MapCategoryOf(actionId);
            foreach (var controller in controllers.Held)
            {
                foreach (var entry in previous ? controller.Previous : controller.Current)
                {
                    if (entry.Key.actionId != actionId || entry.Value == 0f
                        || !controllers.maps.Reads(controller.type, category, entry.Key.layoutId))
                    {
                        continue;
                    }
                    positive = Math.Max(positive, entry.Value);
                    negative = Math.Min(negative, entry.Value);
                }
            }
            return (positive, negative);
        }

        #endregion

        #region Vibration

        /// <summary>Recorded in <see cref="VibrationLog"/>; nothing shakes.</summary>
        public void SetVibration(int motorIndex, float motorLevel, float duration)
        {
            VibrationLog.Add((motorIndex, motorLevel, duration));
        }

        #endregion

        /// <summary>The controllers a player holds, and its controller maps.</summary>
        public sealed class ControllerHelper
        {
            private readonly Player _player;
            internal readonly List<Controller> Held = new List<Controller>();

            internal ControllerHelper(Player player)
            {
                _player = player;
                maps = new MapHelper();
            }

            #region Properties

            public MapHelper maps { get; }
            public int joystickCount => Held.Count(c => c.type == ControllerType.Joystick);
            public IList<Joystick> Joysticks => new ReadOnlyCollection<Joystick>(Held.OfType<Joystick>().ToList());

            #endregion

            #region Assignment

            public void AddController(Controller controller, bool removeFromOtherPlayers)
            {
                if (removeFromOtherPlayers)
                {
                    foreach (var other in ReInput.players.AllPlayers.Where(p => p != _player))
                    {
                        other.controllers.Held.Remove(controller);
                    }
                }
                if (!Held.Contains(controller))
                {
                    Held.Add(controller);
                    maps.LoadDefaults(controller.type);
                }
            }

            /// <summary>Does nothing if no such controller is connected.</summary>
            public void AddController(ControllerType controllerType, int controllerId, bool removeFromOtherPlayers)
            {
                var controller = ReInput.controllers.GetController(controllerType, controllerId);
                if (controller != null)
                {
                    AddController(controller, removeFromOtherPlayers);
                }
            }

            public void RemoveController(ControllerType controllerType, int controllerId)
            {
                Held.RemoveAll(c => c.type == controllerType && c.id == controllerId);
            }

            public void ClearControllersOfType(ControllerType controllerType)
            {
                Held.RemoveAll(c => c.type == controllerType);
            }

            public void ClearAllControllers()
            {
                Held.Clear();
            }

            #endregion

            /// <summary>
            /// Enabled state of the player's controller maps per controller type, map category and layout
            /// (RewiredConsts.Category / RewiredConsts.Layout). At start, and for a type whenever the player is
            /// given a controller of it that it did not hold, every layout-0 map is enabled, the others disabled.
            /// Kept per controller type, not per controller.
            /// </summary>
            public sealed class MapHelper
            {
                private readonly Dictionary<(ControllerType type, int categoryId, int layoutId), bool> _enabled;

                internal MapHelper()
                {
                    _enabled = ReInput.DefaultMaps.ToDictionary(k => k, k => k.layoutId == 0);
                }

                /// <summary>The player's default maps for a controller of the type: layout 0 of each category on.</summary>
                internal void LoadDefaults(ControllerType controllerType)
                {
                    foreach (var key in ReInput.DefaultMaps.Where(k => k.type == controllerType))
                    {
                        _enabled[key] = key.layoutId == 0;
                    }
                }

                public void SetMapsEnabled(bool state, ControllerType controllerType, int categoryId, int layoutId)
                {
                    _enabled[(controllerType, categoryId, layoutId)] = state;
                }

                public void SetAllMapsEnabled(bool state)
                {
                    foreach (var key in _enabled.Keys.ToList())
                    {
                        _enabled[key] = state;
                    }
                }

                /// <summary>Stand-in only: whether the player's map of this type, category and layout is enabled.</summary>
                public bool IsMapEnabled(ControllerType controllerType, int categoryId, int layoutId)
                {
                    return _enabled.TryGetValue((controllerType, categoryId, layoutId), out bool on) && on;
                }

                /// <summary>
                /// Whether a value fed for <paramref name="layoutId"/> (-1 = any) reaches the player: its map for
                /// that layout (or any layout) of the action's category is enabled. An action whose category
                /// matches no map category (-1) always reaches it.
                /// </summary>
                internal bool Reads(ControllerType controllerType, int categoryId, int layoutId)
                {
                    if (categoryId < 0)
                    {
                        return true;
                    }
                    if (layoutId >= 0)
                    {
                        return IsMapEnabled(controllerType, categoryId, layoutId);
                    }
                    return _enabled.Any(e => e.Value && e.Key.type == controllerType && e.Key.categoryId == categoryId);
                }
            }
        }
    }
}
