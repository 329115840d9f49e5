/*
 * Builds the medal bar and the star row on the result screen after race 1, 2 or 3 of a set. Show
 * creates one bar segment per race so far, placed side by side, and animates only the segment for
 * the current race. CheckStars then turns the medals into a score. Stars earned by earlier races
 * appear at once, and stars added by the current race pop in after a delay.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ResultBar : MonoBehaviour
{
    public ResultStar star1;
    public ResultStar star2;
    public ResultStar star3;

    public GameObject barBackground;
    public GameObject BarBronzeCenterPrefab;
    public GameObject BarSilverCenterPrefab;
    public GameObject BarGoldCenterPrefab;

    /// <summary>
    /// Segments created so far, in race order. Their widths decide where the next segment goes.
    /// </summary>
    private List<GameObject> barPieces;

    /// <summary>
    /// Start delay for the current segment's tween. New stars wait one second longer than this.
    /// </summary>
    private float delay;

    public void Show(int raceNum, int medalLevel1, int medalLevel2, int medalLevel3, float delay)
    {
        this.delay = delay;
        barPieces = new List<GameObject>();

        if (raceNum == 1)
        {
            CreateBar(1, medalLevel1, medalLevel2, medalLevel3, true);
        }
        else if (raceNum == 2)
        {
            CreateBar(1, medalLevel1, medalLevel2, medalLevel3, false);
            CreateBar(2, medalLevel1, medalLevel2, medalLevel3, true);
        }
        else if (raceNum == 3)
        {
            CreateBar(1, medalLevel1, medalLevel2, medalLevel3, false);
            CreateBar(2, medalLevel1, medalLevel2, medalLevel3, false);
            CreateBar(3, medalLevel1, medalLevel2, medalLevel3, true);
        }

        // Each new segment was moved behind the earlier ones. Moving the background to first
        // afterwards keeps it behind all of them.
        barBackground.transform.SetAsFirstSibling();

        CheckStars(raceNum, medalLevel1, medalLevel2, medalLevel3);
    }

    private void CreateBar(int raceNum, int medalLevel1, int medalLevel2, int medalLevel3, bool animate)
    {
        GameObject barPiecePrefab = null;
        bool perfect = false;
        int medalCenterID = 0;

        if (raceNum == 1)
        {
            medalCenterID = medalLevel1;
        }
        else if (raceNum == 2)
        {
            medalCenterID = medalLevel2;
        }
        else if (raceNum == 3)
        {
            medalCenterID = medalLevel3;

            // A perfect set is three gold medals, and only the third race's segment can get the
            // larger overshoot.
            if (medalLevel1 == 3 && medalLevel2 == 3 && medalLevel3 == 3)
            {
                perfect = true;
            }
        }
        // A race with no medal gets no segment and adds no width for later segments.
        if (medalCenterID == 0)
        {
            return;
        }

        if (medalCenterID == 1)
        {
            barPiecePrefab = BarBronzeCenterPrefab;
        }
        else if (medalCenterID == 2)
        {
            barPiecePrefab = BarSilverCenterPrefab;
        }
        else if (medalCenterID == 3)
        {
            barPiecePrefab = BarGoldCenterPrefab;
        }

        // Segments start at x 96 and follow one another. If the first segment is 100 wide, the
        // second goes at 196.
        float posX = 96f;

        foreach (GameObject piece in barPieces)
        {
            posX += piece.GetComponent<RectTransform>().rect.width;
        }

        GameObject barPiece = Instantiate(barPiecePrefab, base.gameObject.transform);
        barPiece.GetComponent<RectTransform>().anchoredPosition = new Vector3(posX, -50f, 0f);
        barPiece.transform.SetAsFirstSibling();
        barPieces.Add(barPiece);

        if (animate)
        {
            // The animated segment grows from zero width. In a perfect set the tween's first value
            // is 1.1 instead of 1.
            barPiece.transform.localScale = new Vector3(0f, 1f, 1f);

            float overshoot = 1f;
            if (perfect)
            {
                overshoot = 1.1f;
            }

            RCTweenObject tween = new RCTweenObject(overshoot, 1f, 1f, 1f, delay, RCTween.EaseType_easeOutQuad, true);
            RCTween.ScaleTo(barPiece, tween);
        }
        else
        {
            barPiece.transform.localScale = new Vector3(1f, 1f, 1f);
        }
    }

    /// <summary>
    /// Example: medals gold, silver, gold after race 3 give an old score of 10 + 5 = 15, so one
    /// star shows at once. The new score is 25, so star 2 pops in later.
    /// </summary>
    private void CheckStars(int raceNum, int medalLevel1, int medalLevel2, int medalLevel3)
    {
        // OLD STARS
        float medalSum = 0f;
        if (raceNum == 2)
        {
            medalSum = GetSumValueForMedalID(medalLevel1);
        }
        else if (raceNum == 3)
        {
            medalSum = GetSumValueForMedalID(medalLevel1) + GetSumValueForMedalID(medalLevel2);
        }
        ShowStarsFromLastRun(medalSum);


        // NEW STARS
        if (raceNum == 1)
        {
            medalSum += GetSumValueForMedalID(medalLevel1);
        }
        else if (raceNum == 2)
        {
            medalSum += GetSumValueForMedalID(medalLevel2);
        }
        else if (raceNum == 3)
        {
            medalSum += GetSumValueForMedalID(medalLevel3);
        }
        ShowNewStars(medalSum);
    }

    /// <summary>
    /// Bronze, silver and gold are worth 100/30, 100/20 and 100/10 against star thresholds of 10,
    /// 20 and 30. Three golds reach 30 for all three stars, and two silvers reach 10 for one star.
    /// Any other ID counts as 0.
    /// </summary>
    private float GetSumValueForMedalID(int medalID)
    {
        if (medalID == 1)
        {
            return 100f / 30f;
        }
        else if (medalID == 2)
        {
            return 100f / 20f;
        }
        else if (medalID == 3)
        {
            return 100f / 10f;
        }
        return 0f;
    }

    private void ShowStarsFromLastRun(float medalSum)
    {
        if (medalSum >= 30f)
        {
            star1.ShowStar();
            star2.ShowStar();
            star3.ShowStar();
        }
        else if (medalSum >= 20f)
        {
            star1.ShowStar();
            star2.ShowStar();
        }
        else if (medalSum >= 10f)
        {
            star1.ShowStar();
        }
    }

    private void ShowNewStars(float medalSum)
    {
        // Stars already lit from earlier races are skipped. New ones appear one second after the
        // bar's tween delay.
        float starDelay = 1f + delay;

        if (medalSum >= 30f)
        {
            if (!star1.isOn)
            {
                star1.ShowStar(starDelay);
            }
            if (!star2.isOn)
            {
                star2.ShowStar(starDelay);
            }
            if (!star3.isOn)
            {
                star3.ShowStar(starDelay);
            }
        }
        else if (medalSum >= 20f)
        {
            if (!star1.isOn)
            {
                star1.ShowStar(starDelay);
            }
            if (!star2.isOn)
            {
                star2.ShowStar(starDelay);
            }
        }
        else if (medalSum >= 10f)
        {
            if (!star1.isOn)
            {
                star1.ShowStar(starDelay);
            }
        }
    }
}
