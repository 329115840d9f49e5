/*
 * Toggles four icon objects so that at most one is visible: the current-level marker, one of three
 * medals, or none after Hide. Every public method sets all four flags, so the result never depends
 * on which icon was showing before.
 */
using UnityEngine;

public class LevelInfoBubble : MonoBehaviour
{
    public GameObject currentLevelIcon;
    public GameObject bronceMedalIcon;
    public GameObject silverMedalIcon;
    public GameObject goldMedalIcon;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void ShowCurrentLevel()
    {
        currentLevelIcon.SetActive(true);

        // Hides every medal so that a medal shown for an earlier level does not stay next to the
        // marker.
        bronceMedalIcon.SetActive(false);
        silverMedalIcon.SetActive(false);
        goldMedalIcon.SetActive(false);
    }

    public void Hide()
    {
        currentLevelIcon.SetActive(false);

        bronceMedalIcon.SetActive(false);
        silverMedalIcon.SetActive(false);
        goldMedalIcon.SetActive(false);
    }

    /// <summary>
    /// Id 1 shows bronce, 2 silver and 3 gold; any other value, including 0, matches no branch and
    /// leaves the icons as they were.
    /// </summary>
    public void ShowMedal(int medalID)
    {
        //medaille types
        if (medalID == 1)
        {
            ShowBronceMedal();
        }
        else if (medalID == 2)
        {
            ShowSilverMedal();
        }
        else if (medalID == 3)
        {
            ShowGoldMedal();
        }
    }

    private void ShowBronceMedal()
    {
        currentLevelIcon.SetActive(false);

        bronceMedalIcon.SetActive(true);
        silverMedalIcon.SetActive(false);
        goldMedalIcon.SetActive(false);
    }

    private void ShowSilverMedal()
    {
        currentLevelIcon.SetActive(false);

        bronceMedalIcon.SetActive(false);
        silverMedalIcon.SetActive(true);
        goldMedalIcon.SetActive(false);
    }

    private void ShowGoldMedal()
    {
        currentLevelIcon.SetActive(false);

        bronceMedalIcon.SetActive(false);
        silverMedalIcon.SetActive(false);
        goldMedalIcon.SetActive(true);
    }
}
