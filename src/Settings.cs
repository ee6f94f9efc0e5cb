/*
 * Shared serializable types and assets. They include groups of four numbers keyed by Players1 to
 * Players4, a character database with eleven unlock values, and cheat code lists that pair Rewired
 * action ids with UnityEvents. The settings assets elsewhere embed the number groups as fields.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class FloatByPlayers
{
	public float Players1;
	public float Players2;
	public float Players3;
	public float Players4;
}

[System.Serializable]
public class IntByPlayers
{
	public int Players1;
	public int Players2;
	public int Players3;
	public int Players4;
}

[CreateAssetMenu(fileName = "Character Database", menuName = "TaldeVan/Create Character Database",  order = 0)]
public class CharacterSettings : ScriptableObject
{
	[Header("Characters Information")]
	public List<Character> Characters;

	[Header("Unlock values")]
	public CharacterUnlockValues UnlockValues;
}

[System.Serializable]
public class CharacterUnlockValues
{
    [Range(0f, 100f)]
    public int FirstCharacterValue;
    [Range(0f, 100f)]
    public int SecondCharacterValue;
    [Range(0f, 100f)]
    public int ThirdCharacterValue;
    [Range(0f, 100f)]
    public int FourthCharacterValue;
    [Range(0f, 100f)]
    public int FifthCharacterValue;
    [Range(0f, 100f)]
    public int SixthCharacterValue;
    [Range(0f, 100f)]
    public int SeventhCharacterValue;    
	[Range(0f, 100f)]
    public int EighthCharacterValue;    
	[Range(0f, 100f)]
    public int NinthCharacterValue;    
	[Range(0f, 100f)]
    public int TenthCharacterValue;    
	[Range(0f, 100f)]
    public int EleventhCharacterValue;
}

[CreateAssetMenu(fileName = "Cheat Settings", menuName = "TaldeVan/Create Cheat Code Settings", order = 5)]
public class CheatCodeSettings : ScriptableObject
{
    [SerializeField]
    public List<CheatCode> MainMenuCheatCodes;

    [SerializeField]
    public List<CheatCode> GameplayCheatCodes;
}

[System.Serializable]
public class CheatCode
{
    public string Name;
    public JoystickCheatCombination JoystickInputs;
    public KeyboardCheatCombination KeyboardInputs;
    public UnityEngine.Events.UnityEvent OnCheatActivated;
}

[System.Serializable]
public class JoystickCheatCombination
{
    /// <summary>
    /// Stored as an int action id. The attribute ties it to the RewiredConsts.Action list for
    /// inspector selection.
    /// </summary>
    [Rewired.ActionIdProperty(typeof(RewiredConsts.Action))]
    public int Input1;

    [Rewired.ActionIdProperty(typeof(RewiredConsts.Action))]
    public int Input2;

    [Rewired.ActionIdProperty(typeof(RewiredConsts.Action))]
    public int Input3;
}

[System.Serializable]
public class KeyboardCheatCombination
{
    [Rewired.ActionIdProperty(typeof(RewiredConsts.Action))]
    public int Input1;
}
