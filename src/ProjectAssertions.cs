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
