using UnityEngine;

public static class Options
{
    // Unity's player reads this key at launch to set its quality level.
    const string key = "UnityGraphicsQuality";

    // 0 (low) to 2 (high).
    public static int graphicsQualityLevel
    {
        get { return PlayerPrefs.GetInt(key, QualitySettings.GetQualityLevel()); }
        set
        {
            PlayerPrefs.SetInt(key, value);
            QualitySettings.SetQualityLevel(value);
        }
    }
}
