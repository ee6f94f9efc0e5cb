/// <summary>
/// Abstract contract for creating, loading and saving GameData, in plain and thread variants.
/// </summary>
public abstract class FileManager
{
    abstract public void CreateFileIfNull();

    abstract public GameData LoadFile();

    abstract public void SaveFile(ref GameData gamedata);

    abstract public GameData LoadFileThread();

    abstract public void SaveFileThread(ref GameData gamedata);
}
