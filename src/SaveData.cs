// The game's saved settings. Instance holds what was saved the last time, read from disk on first use.
public class SaveData
{
    static SaveData instance;

    // Setting it to null makes the next use read the saved file again, as a new start does.
    public static SaveData Instance
    {
        get { return instance ?? (instance = GSF_SaveLoad.LoadProgress()); }
        set { instance = value; }
    }

    public int qualitysetting;
    public bool Postprocessing;
}
