using UnityEngine;

public static class ProjectAssertions
{
    public static bool IsNotNull<T>(T value, string message) where T : Object
    {
#if UNITY_EDITOR || DEBUG
        return AssertionClass.IsNotNull(value, message);
#endif
        return value != null;
    }

    public static bool IsNotNull<T>(T value, string message, ref int errors) where T : Object
    {
#if UNITY_EDITOR || DEBUG
        return AssertionClass.IsNotNull(value, message, ref errors);
#endif

        if (value == null)
        {
            errors++;
            return false;
        }
        return true;
    }
}

public static class AssertionClass
{
    /// <summary>
    /// Logs the message as an error when the value is missing.
    /// </summary>
    public static bool IsNotNull<T>(T value, string message) where T : Object
    {
        if (value != null)
        {
            return true;
        }

        Debug.LogError(message);
        return false;
    }

    /// <summary>
    /// Like IsNotNull, and counts a missing value in errors.
    /// </summary>
    public static bool IsNotNull<T>(T value, string message, ref int errors) where T : Object
    {
        if (IsNotNull(value, message))
        {
            return true;
        }

        errors++;
        return false;
    }
}
