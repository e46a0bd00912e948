using UnityEngine;

/// <summary>
/// Keeps each level's best stars and the highest unlocked level in PlayerPrefs, for the
/// level-selection screen to read.
/// </summary>
public class LevelManger : MonoBehaviour
{
    public static LevelManger ins;

    private void Awake()
    {
        ins = this;
    }

    /// <summary>
    /// For the level in "CurrentLevel": the best stars go to "LevelStars" plus the level number, and
    /// the next level is unlocked in "UnlockedLevel".
    /// </summary>
    public void LevelCompleted(int stars)
    {
        int level = PlayerPrefs.GetInt("CurrentLevel");
        if (stars > PlayerPrefs.GetInt("LevelStars" + level))
        {
            PlayerPrefs.SetInt("LevelStars" + level, stars);
        }
        if (level + 1 > PlayerPrefs.GetInt("UnlockedLevel"))
        {
            PlayerPrefs.SetInt("UnlockedLevel", level + 1);
        }
    }
}
