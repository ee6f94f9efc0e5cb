// Stand-in for the Rewired input library (Rewired.Dev field-info attributes, ActionIdProperty): plain attributes read by reflection.
using System;

namespace Rewired.Dev
{
    /// <summary>Marks a generated action-id constant; the field name is the action's name.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class ActionIdFieldInfoAttribute : Attribute
    {
        public string categoryName { get; set; }
        public string friendlyName { get; set; }
    }

    /// <summary>Marks a generated player-id constant; the field name is the player's name.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class PlayerIdFieldInfoAttribute : Attribute
    {
        public string friendlyName { get; set; }
    }
}

namespace Rewired
{
    /// <summary>Inspector hint: the int field holds an action id from the given constants class.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class ActionIdPropertyAttribute : Attribute
    {
        public ActionIdPropertyAttribute(Type type)
        {
            Type = type;
        }

        public Type Type { get; }
    }

    /// <summary>A controller template (only declared: the game's IFlightPedalsTemplate extends it).</summary>
    public interface IControllerTemplate
    {
    }

    /// <summary>An axis of a controller template (only declared: IFlightPedalsTemplate exposes them).</summary>
    public interface IControllerTemplateAxis
    {
    }
}
