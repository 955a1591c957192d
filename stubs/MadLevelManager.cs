// Stands in for the MadLevelManager package (level loading and the player's level profile). No
// scenes exist here: loading a level makes it the current one and says so; the profile is kept in
// PlayerPrefs as "<level>/<property>" = 1 or 0.
using UnityEngine;

namespace MadLevelManager
{
    public static class MadLevel
    {
        public static string currentLevelName;

        public static void LoadLevelByName(string levelName)
        {
            currentLevelName = levelName;
            Debug.Log("Loading level " + levelName);
        }
    }

    public static class MadLevelProfile
    {
        public static void SetCompleted(string levelName, bool completed) => SetLevelBoolean(levelName, "completed", completed);

        public static void SetLevelBoolean(string levelName, string property, bool value)
        {
            PlayerPrefs.SetInt(levelName + "/" + property, value ? 1 : 0);
            PlayerPrefs.Save();
        }
    }
}
