/*
 * Attribute that marks a single field with a localization key and a category.
 */
using System;

[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
public class LocalizationFieldInfo : Attribute
{
    public string Key;
    public string Category;
}
