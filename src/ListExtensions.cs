using System.Collections.Generic;

/// <summary>
/// This class contains extension methods for IList and IEnumerable.
/// </summary>
public static class ListExtensions
{
    //<summary>
    //Extension that copies all elements of a list to a new list.
    //https://answers.unity.com/questions/1458726/making-a-copy-fo-a-list.html
    //</summary>
    public static List<Character> Copy(this IList<Character> list)
    {
        // Capacity is preset to the source count, so the list never regrows while copying.
        List<Character> newList = new List<Character>(list.Count);
        foreach (Character src in list)
        {
            // Each element goes through Clone with its own fields. A null element throws on the
            // first field read. An empty source gives an empty list.
            newList.Add(src.Clone(
                src.Name, src.Key, src.CharacterId, src.IsUnlocked, src.CharacterAnimator,
                src.CharacterHUDAnimator, src.CharacterPortrait, src.CharacterPortraitSelected));
        }
        return newList;
    }

    //<summary>
    // Extension that copies all elements of a IEnumerable (list or array) to a new list.
    //https://answers.unity.com/questions/1458726/making-a-copy-fo-a-list.html
    //</summary>
    public static List<Character> Copy(this IEnumerable<Character> ienumerable)
    {
        // Lists and arrays bind to the IList overload, which is more specific. This one serves
        // other sequences, which have no count to preset.
        List<Character> newList = new List<Character>();
        foreach (Character character in ienumerable)
        {
            newList.Add(character.Clone(
                character.Name, character.Key, character.CharacterId, character.IsUnlocked, character.CharacterAnimator,
                character.CharacterHUDAnimator, character.CharacterPortrait, character.CharacterPortraitSelected));
        }
        return newList;
    }
}
