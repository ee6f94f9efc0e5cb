using System;
using System.Text;

/// <summary>
/// Turns the save's JSON into the text written to the save file and back: Base64 of its UTF-8
/// bytes.
/// </summary>
public static class FileSerializer
{
    #region Serialization
    public static string SerializeToString(string text)
    {
        return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
    }

    public static T DeserializeFromString<T>(string text)
    {
        object result = Encoding.UTF8.GetString(Convert.FromBase64String(text));
        return (T)result;
    }
    #endregion
}
