/*
 * Slides a streak banner into view, shows the streak length and the coins won, and slides it out
 * again after a pause. Start must run before Show, because it records the resting position and an
 * off-screen position 300 units higher, and Show moves the banner between these two points.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using TMPro;

public class StreakPanel : MonoBehaviour
{
    public TextMeshProUGUI headlineText;
    public Text coinsText;
    public GameObject sunburst;

    private Vector3 outPos;
    private Vector3 inPos;

    // Start is called before the first frame update
    void Start()
    {
        inPos = GetComponent<RectTransform>().localPosition;
        outPos = GetComponent<RectTransform>().localPosition;
        outPos.y += 300;

        GetComponent<RectTransform>().localPosition = outPos;

        sunburst.transform.localScale = new Vector3(0,0,0);
    }

    public void Show(int streakCount, int coins, bool doublerActive)
    {
        MGF.leaderboards.SubmitScore("higheststreak", streakCount);

        headlineText.text = LocalizationManager.GetTranslation("gameplay_text_xCardsInARow").Replace("$x", streakCount.ToString());
        // The bonus table is indexed by player level minus one, so level 1 reads entry 0.
        int streakPerc = (int)DailyRewardHandler.streakBonusPerc[(PlayerPrefs.GetInt(PlayerPrefsKeys.PlayerLevel)) - 1];
        string coinString = "+" + coins;
        if(streakPerc != 0)
        {
            // For example, 50 coins, a 10 percent bonus and an active doubler give "+50 (+10%)
            // (x2)"; a zero bonus leaves out the percentage part.
            coinString += (" (+" + streakPerc + "%)");
        }
        if (doublerActive)
        {
            coinString += " (x2)";
        }

        coinsText.text = coinString;

        sunburst.transform.localScale = new Vector3(0, 0, 0);
        RCTween.ScaleIn(sunburst, 0.25f, 0, "linear");
        RCTween.ScaleOut(sunburst, 0.25f, 3.25f, "linear");

        RCTweenObject inMovement = new RCTweenObject(inPos.x, inPos.y, inPos.z, 0.5f, 0f, RCTween.EaseType_easeOutBack, true);
        RCTweenObject outMovement = new RCTweenObject(outPos.x, outPos.y, outPos.z, 0.5f, 3f, RCTween.EaseType_easeInBack, true);

        RCTween.MoveTo(this.gameObject, inMovement);
        RCTween.MoveTo(this.gameObject, outMovement);
    }
}
