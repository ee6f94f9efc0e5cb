// Stand-in for Rewired's Unity UI integration (Rewired.Integration.UnityUI.RewiredStandaloneInputModule): turns the players' UI actions into event-system move, submit and cancel events.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Rewired.Integration.UnityUI
{
    /// <summary>
    /// Reads every Rewired player, the System player included (the game's set-up: all game players plus
    /// the System player), each frame the event system runs it. A press (button-down) of UIHorizontal
    /// (positive right, negative left) or UIVertical (positive up, negative down) by any player sends one
    /// OnMove to the selected object's handlers; otherwise UISubmit down sends OnSubmit and UICancel down
    /// sends OnCancel. Nothing is sent while nothing is selected or navigation events are off.
    /// </summary>
    public class RewiredStandaloneInputModule : BaseInputModule
    {
        private const string HorizontalAction = "UIHorizontal";
        private const string VerticalAction = "UIVertical";
        private const string SubmitAction = "UISubmit";
        private const string CancelAction = "UICancel";

        public override void Process()
        {
            var system = GetComponent<EventSystem>();
            if (system == null || !system.sendNavigationEvents || system.currentSelectedGameObject == null)
            {
                return;
            }

            var players = ReInput.players.AllPlayers;
            var direction = ReadMove(players);
            if (direction != MoveDirection.None)
            {
                var data = new AxisEventData(system) { moveDir = direction, moveVector = MoveVector(direction) };
                EventSystem.Execute<IMoveHandler>(system.currentSelectedGameObject, h => h.OnMove(data));
                return;
            }

            if (Any(players, p => p.GetButtonDown(SubmitAction)))
            {
                var data = new BaseEventData(system);
                EventSystem.Execute<ISubmitHandler>(system.currentSelectedGameObject, h => h.OnSubmit(data));
            }

            if (Any(players, p => p.GetButtonDown(CancelAction)))
            {
                var data = new BaseEventData(system);
                EventSystem.Execute<ICancelHandler>(system.currentSelectedGameObject, h => h.OnCancel(data));
            }
        }

        /// <summary>The first pressed direction: horizontal before vertical, positive before negative.</summary>
        private static MoveDirection ReadMove(IList<Player> players)
        {
            if (Any(players, p => p.GetButtonDown(HorizontalAction)))
            {
                return MoveDirection.Right;
            }

            if (Any(players, p => p.GetNegativeButtonDown(HorizontalAction)))
            {
                return MoveDirection.Left;
            }

            if (Any(players, p => p.GetButtonDown(VerticalAction)))
            {
                return MoveDirection.Up;
            }

            return Any(players, p => p.GetNegativeButtonDown(VerticalAction)) ? MoveDirection.Down : MoveDirection.None;
        }

        private static Vector2 MoveVector(MoveDirection direction)
        {
            switch (direction)
            {
                case MoveDirection.Left:
                    return Vector2.left;
                case MoveDirection.Right:
                    return Vector2.right;
                case MoveDirection.Up:
                    return Vector2.up;
                default:
                    return Vector2.down;
            }
        }

        private static bool Any(IList<Player> players, Func<Player, bool> pressed)
        {
            foreach (var player in players)
            {
                if (pressed(player))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
