/*
 * Builds display names and scene names. Arcs map to fixed labels, with null for any other ArcId,
 * and both arc helpers return the same strings.
 */
using System;

public static class NameHelper
{
    public static string GetArcName(ArcId id)
    {
        switch (id)
        {
            case ArcId.Arc1:
                return "ARC1";
            case ArcId.Arc2:
                return "ARC2";
            case ArcId.Arc3:
                return "ARC3";
            case ArcId.Arc4:
                return "ARC4";
            default:
                return null;
        }
    }

    public static string GetArcNameInitials(ArcId id)
    {
        switch (id)
        {
            case ArcId.Arc1:
                return "ARC1";
            case ArcId.Arc2:
                return "ARC2";
            case ArcId.Arc3:
                return "ARC3";
            case ArcId.Arc4:
                return "ARC4";
            default:
                return null;
        }
    }

    public static string GetSceneName(int index, LevelId id, ArcId arc)
    {
        // Enum.GetName returns null for an undefined value, and ToUpper then throws.
        var levelId = System.Enum.GetName(typeof(LevelId), id);

        // Index 3 gives L03 and index 12 gives L12, followed by the LevelId name in upper case.
        // Any index up to 9, negatives included, gets a leading zero, so -1 gives L0-1.
        return $"SCN_{GetLevelNumber(index)}_{levelId.ToUpper()}";
    }

    private static string GetLevelNumber(int index)
    {
        var levelNumber = "L";
        if(index <= 9)
        {
            return levelNumber + "0" + index;
        }
        return levelNumber + index;
    }

    public static string GetLevelName(int index, ArcId arc)
    {
        var arcName = GetArcName(arc);

        // The index is zero-based, so 0 with Arc2 gives "ARC2 Level 1". An unmapped arc leaves the
        // prefix empty.
        return $"{arcName} Level {(index + 1)}";
    }
}
