/*
 * Starts editor test play. In Start it collects the names of scene objects that look like levels.
 * If any are found, it sets the static flags that AutoPlayer reads and loads the game scene with
 * the first level. The static fields keep these settings across scene loads. EditorPlayMode names
 * three modes: manual play, repeated autoplay of one level, and a single pass over all levels
 * searching for errors.
 */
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

        foreach (GameObject sceneObject in allGameObjects)
        {
            // Level prefabs are picked by name: it must contain "Level" but not "Card" or
            // "LevelPrefabs".
            if (sceneObject.name.Contains("Level") || sceneObject.name.Contains("BonusLevel"))
            {
                if (!sceneObject.name.Contains("Card") && !sceneObject.name.Contains("LevelPrefabs"))
                {
                    allSelectedLevels.Add(sceneObject.name);
                }
            }
        }

        // With no level in the scene, nothing is set and no scene is loaded.
        if (allSelectedLevels.Count > 0)
        {
            levelSelected = true;
            autoPlay = playMode == EditorPlayMode.Type.Autoplay;
            checkLevelErrors = playMode == EditorPlayMode.Type.SearchForErrors;
            // the error search plays with every card matching too
            matchAllCardsLevelBuilding = playMode == EditorPlayMode.Type.Manualplay && matchAllCards || checkLevelErrors;
            AutoPlayer.playSessionsMax = runsPerLevel;
            // Zeroed so the averages AutoPlayer logs cover only this session.
            GameCore.autoPlayCardsLeft = 0;
            GameCore.autoPlaySessions = 0;
            debugSelectedLevel = allSelectedLevels[0];
            SceneManager.LoadSceneAsync(GameCore.GetGameSceneName());
        }
    }
}
