/// <summary>
/// Asset path strings; EnemiesSettingsPath ends with a slash and ItemsPrefabPath with an
/// underscore, so both are prefixes rather than full paths.
/// </summary>
public static class ResourcesPaths
{
    public const string CastleSettingsPath = "Settings/Castle Settings";
    public const string EnemiesSettingsPath = "Settings/Enemies/";
    public const string ProductionSettingsPath = "Settings/Production Settings";

    public const string CharactersPrefabPath = "Prefabs/Gameplay/PFAB_PlayableCharacter";
    public const string ItemsPrefabPath = "Prefabs/Gameplay/Item/PFAB_Item_";
}
