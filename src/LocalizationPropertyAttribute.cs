/*
 * Unity property attribute that stores a Type, which property drawers can read.
 */
using System;
using UnityEngine;

public class LocalizationPropertyAttribute : PropertyAttribute
{
    public LocalizationPropertyAttribute(Type type)
    {
        Type = type;
    }
    public Type Type { get; }
}
