// Stand-in for the Rewired input library (ReInput): players and controllers built from the game's RewiredConsts, stand-in joysticks plugged by a host or test.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Rewired
{
    public static class ReInput
    {
        #region Constants read from the game

        private const int SystemPlayerId = 9999999;
        private static readonly Dictionary<string, int> _actionIds = new Dictionary<string, int>();
        /// <summary>Action id -> map category id (-1: the action's category matches no map category).</summary>
        private static readonly Dictionary<int, int> _actionCategories = new Dictionary<int, int>();
        private static readonly List<(int id, string name)> _playerDefs = new List<(int, string)>();
        /// <summary>Every (controller type, map category, layout) the constants declare.</summary>
        internal static readonly List<(ControllerType type, int categoryId, int layoutId)> DefaultMaps = new List<(ControllerType, int, int)>();

        #endregion

        #region Construction

        /// <summary>Reads the game's constants, builds the start state and advances input at the start of every frame.</summary>
        static ReInput()
        {
            ReadConstants();
            Reset();
            EngineLoop.EarlyUpdate += Advance;
        }

        /// <summary>
        /// Reads RewiredConsts.Action (name = field name), RewiredConsts.Player, RewiredConsts.Category and
        /// RewiredConsts.Layout.&lt;ControllerType&gt;. An action category ("UIActions") goes to the map category
        /// sharing the longest name prefix of at least two letters ("UIMappings"), spaces ignored.
        /// </summary>
        private static void ReadConstants()
        {
            var categories = ConstFields(FindType("RewiredConsts.Category")).ToList();
            foreach (var field in ConstFields(FindType("RewiredConsts.Action")))
            {
                int id = (int)field.GetRawConstantValue();
                string categoryName = field.GetCustomAttribute<Dev.ActionIdFieldInfoAttribute>()?.categoryName ?? "";
                var best = categories.Select(c => (id: (int)c.GetRawConstantValue(), length: CommonPrefix(c.Name, categoryName)))
                    .OrderByDescending(c => c.length).FirstOrDefault();
                _actionIds[field.Name] = id;
                _actionCategories[id] = best.length >= 2 ? best.id : -1;
            }
            foreach (var field in ConstFields(FindType("RewiredConsts.Player")))
            {
                _playerDefs.Add(((int)field.GetRawConstantValue(), field.Name));
            }
            foreach (ControllerType type in Enum.GetValues(typeof(ControllerType)))
            {
                var layouts = ConstFields(FindType("RewiredConsts.Layout+" + type)).Select(f => (int)f.GetRawConstantValue());
                foreach (var category in categories)
                {
                    foreach (int layout in layouts.Append(0).Distinct())
                    {
                        DefaultMaps.Add((type, (int)category.GetRawConstantValue(), layout));
                    }
                }
            }
        }

        /// <summary>Finds a type in the loaded assemblies, then in the assemblies they reference.</summary>
        private static Type FindType(string fullName)
        {
            var loaded = AppDomain.CurrentDomain.GetAssemblies();
            var type = loaded.Select(a => a.GetType(fullName)).FirstOrDefault(t => t != null);
            if (type != null)
            {
                return type;
            }
            var loadedNames = new HashSet<string>(loaded.Select(a => a.GetName().Name));
            foreach (var reference in loaded.SelectMany(a => a.GetReferencedAssemblies()).Where(r => !loadedNames.Contains(r.Name)))
            {
                try
                {
                    type = Assembly.Load(reference).GetType(fullName);
                }
                catch (System.IO.FileNotFoundException)
                {
                    continue;
                }
                if (type != null)
                {
                    return type;
                }
            }
            return null;
        }

        private static IEnumerable<FieldInfo> ConstFields(Type type)
        {
            return type == null
                ? Enumerable.Empty<FieldInfo>()
                : type.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.IsLiteral && f.FieldType == typeof(int));
        }

        private static int CommonPrefix(string a, string b)
        {
            a = a.Replace(" ", "").ToLowerInvariant();
            b = b.Replace(" ", "").ToLowerInvariant();
            int n = 0;
            while (n < a.Length && n < b.Length && a[n] == b[n])
            {
                n++;
            }
            return n;
        }

        #endregion

        #region Actions

        /// <summary>The action's id, or -1 (reads as released) if no action has that name.</summary>
        internal static int ActionId(string actionName)
        {
            return actionName != null && _actionIds.TryGetValue(actionName, out int id) ? id : -1;
        }

        internal static int RequireActionId(string actionName)
        {
            int id = ActionId(actionName);
            if (id < 0)
            {
                throw new ArgumentException("No Rewired action named " + actionName, nameof(actionName));
            }
            return id;
        }

        internal static int MapCategoryOf(int actionId)
        {
            return _actionCategories.TryGetValue(actionId, out int category) ? category : -1;
        }

        #endregion

        #region Public API

        public static PlayerHelper players { get; private set; }
        public static ControllerHelper controllers { get; private set; }

        public static event Action<ControllerStatusChangedEventArgs> ControllerConnectedEvent;
        /// <summary>Raised on unplug while the joystick is still connected and assigned.</summary>
        public static event Action<ControllerStatusChangedEventArgs> ControllerPreDisconnectEvent;
        public static event Action<ControllerStatusChangedEventArgs> ControllerDisconnectedEvent;

        #endregion

        #region Stand-in only

        /// <summary>
        /// Stand-in only: back to the start state, as when the game starts: new players (ids from
        /// RewiredConsts.Player plus the System player 9999999) with default maps, the keyboard held by the
        /// System player, no joysticks, no input, no vibration log, no event subscribers.
        /// </summary>
        public static void Reset()
        {
            var all = _playerDefs.Where(p => p.id != SystemPlayerId).OrderBy(p => p.id)
                .Select(p => new Player(p.id, p.name)).ToList();
            var system = new Player(SystemPlayerId, _playerDefs.Where(p => p.id == SystemPlayerId).Select(p => p.name).FirstOrDefault() ?? "System");
            players = new PlayerHelper(all, system);
            controllers = new ControllerHelper();
            system.controllers.AddController(controllers.Keyboard, false);
            ControllerConnectedEvent = null;
            ControllerPreDisconnectEvent = null;
            ControllerDisconnectedEvent = null;
        }

        private static void Advance()
        {
            controllers.Keyboard.Advance();
            foreach (var joystick in controllers.Joysticks)
            {
                joystick.Advance();
            }
        }

        #endregion

        public sealed class PlayerHelper
        {
            private readonly List<Player> _players;
            private readonly List<Player> _allPlayers;

            internal PlayerHelper(List<Player> players, Player system)
            {
                _players = players;
                SystemPlayer = system;
                _allPlayers = new List<Player> { system };
                _allPlayers.AddRange(players);
            }

            /// <summary>The players, without the System player.</summary>
            public IList<Player> Players => _players.AsReadOnly();
            /// <summary>The System player first, then the players.</summary>
            public IList<Player> AllPlayers => _allPlayers.AsReadOnly();
            public int playerCount => _players.Count;
            public Player SystemPlayer { get; }

            /// <summary>The player with this id (the System player too), or null.</summary>
            public Player GetPlayer(int playerId)
            {
                return _allPlayers.FirstOrDefault(p => p.id == playerId);
            }
        }

        public sealed class ControllerHelper
        {
            private readonly List<Joystick> _joysticks = new List<Joystick>();

            internal ControllerHelper()
            {
            }

            #region Properties

            public Keyboard Keyboard { get; } = new Keyboard();
            public IList<Joystick> Joysticks => _joysticks.AsReadOnly();
            public int joystickCount => _joysticks.Count;

            #endregion

            #region Queries

            public Joystick GetJoystick(int joystickId)
            {
                return _joysticks.FirstOrDefault(j => j.id == joystickId);
            }

            /// <summary>The connected controller, or null.</summary>
            public Controller GetController(ControllerType controllerType, int controllerId)
            {
                return controllerType == ControllerType.Keyboard ? (controllerId == Keyboard.id ? Keyboard : null) : GetJoystick(controllerId);
            }

            /// <summary>True if any player (the System player too) holds the joystick.</summary>
            public bool IsJoystickAssigned(Joystick joystick)
            {
                return players.AllPlayers.Any(p => p.controllers.Held.Contains(joystick));
            }

            public bool IsJoystickAssignedToPlayer(int joystickId, int playerId)
            {
                var player = players.GetPlayer(playerId);
                return player != null && player.controllers.Held.Any(c => c.type == ControllerType.Joystick && c.id == joystickId);
            }

            #endregion

            #region Assignment

            public void RemoveControllerFromAllPlayers(ControllerType controllerType, int controllerId, bool includeSystemPlayer)
            {
                foreach (var player in includeSystemPlayer ? players.AllPlayers : players.Players)
                {
                    player.controllers.RemoveController(controllerType, controllerId);
                }
            }

            public void RemoveJoystickFromAllPlayers(Joystick joystick, bool includeSystemPlayer)
            {
                RemoveControllerFromAllPlayers(ControllerType.Joystick, joystick.id, includeSystemPlayer);
            }

            #endregion

            #region Stand-in only

            /// <summary>
            /// Stand-in only: connects a joystick named <paramref name="hardwareName"/> (e.g. "Xbox One Controller")
            /// with the lowest free joystick id (so a pad plugged back gets its old id), assigned to no player,
            /// and raises ControllerConnectedEvent.
            /// </summary>
            public Joystick PlugJoystick(string hardwareName)
            {
                int id = 0;
                while (_joysticks.Any(j => j.id == id))
                {
                    id++;
                }
                var joystick = new Joystick(id, hardwareName);
                _joysticks.Add(joystick);
                ControllerConnectedEvent?.Invoke(new ControllerStatusChangedEventArgs(joystick));
                return joystick;
            }

            /// <summary>
            /// Stand-in only: disconnects the joystick: raises ControllerPreDisconnectEvent, removes it from every
            /// player (the System player too) and from the joysticks, then raises ControllerDisconnectedEvent.
            /// </summary>
            public void UnplugJoystick(Joystick joystick)
            {
                var args = new ControllerStatusChangedEventArgs(joystick);
                ControllerPreDisconnectEvent?.Invoke(args);
                RemoveJoystickFromAllPlayers(joystick, true);
                _joysticks.Remove(joystick);
                ControllerDisconnectedEvent?.Invoke(args);
            }

            #endregion
        }
    }
}
