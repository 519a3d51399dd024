/*
 * Seeds first-run save data only when "UmbraCoin" is missing: 1000 coins, and chapter 1 and level
 * 1 unlocked with value 0.
 */
using UnityEngine;

public class Helper {

    public static void InitSaveData()
    {
        if(!PlayerPrefs.HasKey("UmbraCoin")) {
            PlayerPrefs.SetInt("UmbraCoin", 1000);
            PlayerPrefs.SetInt("Chapter01", 0);
            PlayerPrefs.SetInt("Level0101", 0);
            PlayerPrefs.SetInt("CinematicPlay", 0);
            PlayerPrefs.SetInt("LevelCompleted", 0);
            PlayerPrefs.Save();
        }
    }
	
}
