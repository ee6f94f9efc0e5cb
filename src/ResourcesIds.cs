using System;

/// <summary>
/// Forty level ids, I00 to I39; the numeric value of each equals the number in its name, so casting
/// an int in the range 0 to 39 gives the matching level.
/// </summary>
public enum LevelId { I00, I01, I02, I03, I04, I05, I06, I07, I08, I09, I10, I11, I12, I13, I14, I15, I16, I17, I18, I19, I20, I21, I22, I23, I24, I25, I26, I27, I28, I29, I30, I31, I32, I33, I34, I35, I36, I37, I38, I39 }

[Serializable]
public enum WorldLocation
{
    Surface,
    Underground
}

[Serializable]
public enum LookDirection
{
    Left,
    Right
}

[Serializable]
public enum CartesianLocation
{
    Left,
    Right
}

/// <summary>
/// Physics layers compared by number; the numbers match the project's layer table.
/// </summary>
public enum Layers
{
    Scales = 14
}

/// <summary>
/// Values are list indexes and are stored as ints, so the order must not change.
/// </summary>
public enum ArcId
{
    Arc1,
    Arc2,
    Arc3,
    Arc4
}

public enum Difficulty
{
    Easy,
    Normal,
    Hard
}

/// <summary>
/// Same order as the character keys in LocalizationConsts.Keys.
/// </summary>
public enum CharacterId
{
    Monica,
    Cebolinha,
    Cascao,
    Magali,
    ChicoBento,
    Bidu,
    Franjinha,
    Floquinho,
    DoContra,
    Nimbus,
    Jeremias,
    Marina,
    Piteco,
    Astronauta,
    Jotalhao,
    Fennotro
}

[Serializable]
public enum LayoutType
{
    None,
    Split,
    SplitJoy,
    Keyboard
}

/// <summary>
/// Order matches the enemy keys in Keys and the bit order of the bounty enemy enums, but the values
/// here are plain 0 to 6, not flags.
/// </summary>
public enum EnemyType
{
    BasicMelee,
    BasicRanged,
    AdvancedMelee,
    AdvancedRanged,
    SpecialistBuffer,
    SpecialistTransmuter,
    SpecialistDisabler
}

public enum SpawnerId
{
    A0,
    B0
}

/// <summary>
/// ItemId and QuestResourceType share their first seven members in the same order, so a cast
/// between them holds only for those; Power has no resource counterpart.
/// </summary>
public enum ItemId
{
    RawFuel,
    Fuel,
    RawAmmo,
    BaseAmmo,
    DamageAmmo,
    SlowAmmo,
    StunAmmo,
    Power
}

public enum Language
{
    Português,
    English,
    Español,
    Developer
}

/// <summary>
/// Serialized data for a target area: an id, a display name and its world position.
/// </summary>
[Serializable] public struct TargetAreaData
{
    public int id;

    public string name;

    public UnityEngine.Vector3 position;
}
