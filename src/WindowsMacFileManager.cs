/*
 * Stores GameData in one save file beside the application's data folder on desktop.
 * CreateFileIfNull makes the folder and, when no file exists, writes a default GameData built from
 * the character database and quest data. Saving turns GameData into indented JSON, passes it
 * through FileSerializer and overwrites the file. LoadFile first makes sure the file exists, then
 * reverses those steps. The two threaded variants are marked obsolete by their attribute.
 */
using System.IO;

using UnityEngine;

public class WindowsMacFileManager : FileManager
{
    private const string FolderName = "SaveData";
    private const string FileName = "game";
    private const string FileExtension = ".sav";

    public WindowsMacFileManager() { }
    char Separator => Path.AltDirectorySeparatorChar;

    /// <summary>
    /// Parent of Application.dataPath, so the save folder sits next to the data folder rather than
    /// inside it.
    /// </summary>
    public string RootPath => Directory.GetParent(Application.dataPath).FullName;

    public string SavePath()
    {
        return RootPath + Separator + FolderName;
    }

    /// <summary>
    /// Joined with '/' from Path.AltDirectorySeparatorChar; for a root of R this gives
    /// R/SaveData/game.sav.
    /// </summary>
    public string FilePath => SavePath() + Separator + $"{FileName}{FileExtension}";

    public override void CreateFileIfNull()
    {
        // The folder is created before the file check because File.WriteAllText does not create
        // missing directories.
        if (!Directory.Exists(SavePath()))
            Directory.CreateDirectory(SavePath());

        if (!File.Exists(FilePath))
        {
            Character[] characters = DataHelper.CreateCharacterData(GameManager.Instance.CharacterDatabase);
            GameData gameData = new GameData(characters);
            // Passed by ref so the helper can fill or replace this gameData before it is written.
            DataHelper.CreateQuestsData(ref gameData);

            //Convert it to json
            string jsonOutput = JsonUtility.ToJson(gameData, true);

            //Serialize it
            string serializeOutput = FileSerializer.SerializeToString(jsonOutput);

            //Save the data to a file
            Debug.LogWarning("[WinMacFM]: No save file found. Creating a new one !");
            File.WriteAllText(FilePath, serializeOutput);
        }
    }

    public override GameData LoadFile()
    {
        // Makes sure a file exists, so a first load returns the default data instead of failing on
        // a missing file.
        CreateFileIfNull();

        //Open file
        string encryptedOutput = File.ReadAllText(FilePath);

        //Decrypt data
        string deserializeOutput = FileSerializer.DeserializeFromString<string>(encryptedOutput);

        //Convert Json To data
        GameData result = JsonUtility.FromJson<GameData>(deserializeOutput);

        // Reading reverses saving: FileSerializer output is turned back into JSON before FromJson
        // builds the data.
        return result;
    }

    /// <summary>
    /// Overwrites the whole file on each save; there is no partial update.
    /// </summary>
    public override void SaveFile(ref GameData gamedata)
    {
        //Convert it to json
        string jsonOutput = JsonUtility.ToJson(gamedata, true);

        //Serialize it
        string serializeOutput = FileSerializer.SerializeToString(jsonOutput);

        //Save the data to a file
        File.WriteAllText(FilePath, serializeOutput);
    }

    [System.Obsolete("Didn't work initially. Don't use.")]
    public override GameData LoadFileThread()
    {
        CreateFileIfNull();
        string path = FilePath;

        bool done = false;
        GameData newData = new GameData();
        Debug.LogWarning("[WinMacFM]: Begin loading file...");
        System.Threading.Thread thread = new System.Threading.Thread(() =>
        {
            //Open file
            string encryptedOutput = File.ReadAllText(path);

            //Decrypt data
            string deserializeOutput = FileSerializer.DeserializeFromString<string>(encryptedOutput);

            //Convert Json To data
            newData = JsonUtility.FromJson<GameData>(deserializeOutput);

            done = true;
        });
        thread.Start();

        while (!done)
        {
            Debug.LogWarning($"[WinMacFM]: Loading file... {thread.ThreadState}");
        }
        Debug.Log($"[WinMacFM]: File loaded ! {thread.ThreadState}");

        return newData;
    }

    [System.Obsolete("Didn't work initially. Don't use.")]
    public override void SaveFileThread(ref GameData gamedata)
    {
        bool done = false;

        //Convert it to json
        string jsonOutput = JsonUtility.ToJson(gamedata, true);

        //Serialize it
        string serializeOutput = FileSerializer.SerializeToString(jsonOutput);

        Debug.LogWarning("[WinMacFM]: Begin saving file...");
        System.Threading.Thread thread = new System.Threading.Thread(() =>
        {
            //Save the data to a file
            File.WriteAllText(FilePath, serializeOutput);
            done = true;
        });
        thread.Start();

        while (!done)
        {
            Debug.LogWarning($"[WinMacFM]: Saving file... {thread.ThreadState}");
        }
        Debug.Log($"[WinMacFM]: File saved ! {thread.ThreadState}");
    }
}
