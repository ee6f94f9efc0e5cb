/*
 * Asset tying a level index to three quest references. The references are hidden from the default
 * inspector but still serialized.
 */
using UnityEngine;

[System.Serializable]
[CreateAssetMenu(fileName = "New Quest file", menuName = "TaldeVan/Quests/Create Quest File", order = 0)]
public class LevelQuests : ScriptableObject
{
    [SerializeField]
    [Tooltip("The level number. (0 to 19)")]
    public int LevelIndex;

    [SerializeField]
    [HideInInspector, Tooltip("This quest is set to 'Level Complete' by default in all levels, and can't be changed.")]
    public Object Quest1;

    [SerializeField]
    [HideInInspector, Tooltip("The 'normal' quest")]
    public Object Quest2;

    [SerializeField]
    [HideInInspector, Tooltip("The 'hard' quest")]
    public Object Quest3;
}
