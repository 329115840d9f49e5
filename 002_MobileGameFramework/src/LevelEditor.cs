using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

[System.Serializable]
public class EditorPlayMode
{
    public enum Type
    {
        Manualplay,
        Autoplay,
        SearchForErrors
    }
}

public class LevelEditor : MonoBehaviour
{
    public static List<string> allSelectedLevels;
    public static string debugSelectedLevel;
    public static bool levelSelected = false;
    public static bool autoPlay = false;
    public static bool matchAllCardsLevelBuilding;
    public static bool checkLevelErrors;

    [Space(10)]
    public EditorPlayMode.Type playMode;

    [Header("Manualplay parameter:")]
    public bool matchAllCards;

    [Header("Autoplay parameter:")]
    public int runsPerLevel = 100;

    // Use this for initialization
    void Start()
    {
        GameObject[] allGameObjects = FindObjectsOfType<GameObject>();
        allSelectedLevels = new List<string>();

        foreach (GameObject gameObject in allGameObjects)
        {
            if (gameObject.name.Contains("Level") || gameObject.name.Contains("BonusLevel"))
            {
                if (!gameObject.name.Contains("Card") && !gameObject.name.Contains("LevelPrefabs"))
                {
                    allSelectedLevels.Add(gameObject.name);
                }
            }
        }

        if (allSelectedLevels.Count > 0)
        {
            levelSelected = true;
            autoPlay = playMode == EditorPlayMode.Type.Autoplay;
            checkLevelErrors = playMode == EditorPlayMode.Type.SearchForErrors;
            // the error search plays with every card matching too
            matchAllCardsLevelBuilding = playMode == EditorPlayMode.Type.Manualplay && matchAllCards || checkLevelErrors;
            AutoPlayer.playSessionsMax = runsPerLevel;
            GameCore.autoPlayCardsLeft = 0;
            GameCore.autoPlaySessions = 0;
            debugSelectedLevel = allSelectedLevels[0];
            SceneManager.LoadSceneAsync(GameCore.GetGameSceneName());
        }
    }
}
