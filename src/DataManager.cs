using UnityEngine;

/// <summary>
/// The player's settings and progress, loaded from PlayerPrefs on first use. The fields named in
/// SAVED are kept under their own names by SaveParams; their initial values are the defaults.
/// </summary>
public class DataManager
{
    private static readonly string[] SAVED = { "isSoundOn", "activeLevel", "itemCount", "theme", "isRandomStyle", "isFirstStart", "bestScore", "levelsPlayed", "wasRateUsClosed", "wasRateUsDelayed" };

    private static DataManager instance;

    public static DataManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new DataManager();
                foreach (string name in SAVED)
                {
                    var saved = typeof(DataManager).GetField(name);
                    saved.SetValue(instance, PlayerPrefs.GetInt(name, (int)saved.GetValue(instance)));
                }
            }
            return instance;
        }
    }

    public int isSoundOn = 1;
    public int activeLevel = 0;
    public int itemCount = 0;
    public int theme = 0;
    public int isRandomStyle = 1;
    public int isFirstStart = 1;
    public int bestScore = 0;
    public int levelsPlayed = 0;
    public int wasRateUsClosed = 0;
    public int wasRateUsDelayed = 0;
    public int levelsPlayedThisSession = 0;

    public int difficulty1rooms = 10;
    public int difficulty2rooms = 20;
    public int difficulty3rooms = 30;
    public int mazeColCountMin = 9;
    public float controlTolerance = 0.3f;

    public void SaveParams()
    {
        foreach (string name in SAVED)
        {
            PlayerPrefs.SetInt(name, (int)typeof(DataManager).GetField(name).GetValue(this));
        }
        PlayerPrefs.Save();
    }
}
