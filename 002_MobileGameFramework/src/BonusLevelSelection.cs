/*
 * Drives the backgrounds and fast-travel buttons of the bonus level selection screen. Awake picks
 * the starting page from the highest unlocked module, or from the current bonus level, and shows
 * that page's background at once. Later page changes from the scroll view go through
 * ContentPageChanged, which waits briefly before fading to that page's background and then updates
 * the buttons. Both travel buttons scroll to the page that holds the highest unlocked module.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BonusLevelSelection : MonoBehaviour
{
    public List<Image> backgroundImages;
    public Button travelLeftButton;
    public Button travelRightButton;

    public LevelSelection levelSelection;
    public HorizontalScrollSnap scrollContent;

    private int maxUnlockedModuleID;

    private const int modulesPerPage = 6;

    void Awake()
    {
        maxUnlockedModuleID = ChallengeHandler.instance.GetMaxUnlockedModuleID();

        travelLeftButton.gameObject.SetActive(false);
        travelRightButton.gameObject.SetActive(false);

        foreach (var backgroundImage in backgroundImages)
        {
            backgroundImage.gameObject.SetActive(false);
        }

        // Pages are zero-based. With 6 modules per page, module 7 gives ceil(7/6)-1 = 1 and module
        // 6 gives 0. With nothing unlocked the result is -1, which the background methods treat as
        // page 0.
        int page = Mathf.CeilToInt(maxUnlockedModuleID / (float)modulesPerPage) - 1;
        // When the current level is a bonus level, its ID minus the bonus offset picks the page
        // instead. For example, offset+13 gives ceil(13/6)-1 = 2.
        if (GameCore.levelID != -1 && GameCore.levelID > ChallengeHandler.bonusIDOffset)
        {
            page = Mathf.CeilToInt((GameCore.levelID - ChallengeHandler.bonusIDOffset) / (float)modulesPerPage) - 1;
        }

        ChangeBackgroundImageInstant(page);
    }

    /// <summary>
    /// The pending delayed background change, kept so that a newer page change can cancel it.
    /// </summary>
    System.Collections.IEnumerator changeBackgroundImageMethod;
    /// <summary>
    /// The page whose background is currently shown. It is -1 until the first change, so that first
    /// change is never skipped.
    /// </summary>
    int currentPageID = -1;

    public void ContentPageChanged(int page)
    {
        // Coroutines cannot start on an inactive object, so page changes are ignored while the
        // screen is hidden.
        if (!this.gameObject.activeSelf) return;

        // Cancel the previous method
        if (changeBackgroundImageMethod != null)
        {
            StopCoroutine(changeBackgroundImageMethod);
        }

        // Start a new method
        changeBackgroundImageMethod = ChangeBackgroundImageWithDelay(0.15f, page);
        // Each change restarts the 0.15 s wait, so only the last page reached in a quick scroll
        // gets its background.
        StartCoroutine(changeBackgroundImageMethod);

        UpdateFastTravelButtons();
    }

    public void UpdateFastTravelButtons()
    {
        int maxUnlockedPageCal = Mathf.CeilToInt(maxUnlockedModuleID / (float)modulesPerPage) - 1;

        // The left button shows when the centered panel is past the highest unlocked page, and the
        // right button when the panel is before it. Both hide while the touch blocker is active or
        // when nothing is unlocked.
        if (maxUnlockedPageCal < scrollContent.closestCenterPanelID &&
            !levelSelection.touchBlocker.activeSelf &&
            ChallengeHandler.instance.GetMaxUnlockedModuleID() != 0)
        {
            travelLeftButton.gameObject.SetActive(true);
            travelRightButton.gameObject.SetActive(false);
        }
        else if (maxUnlockedPageCal > scrollContent.closestCenterPanelID &&
            !levelSelection.touchBlocker.activeSelf &&
            ChallengeHandler.instance.GetMaxUnlockedModuleID() != 0)
        {
            travelLeftButton.gameObject.SetActive(false);
            travelRightButton.gameObject.SetActive(true);
        }
        else
        {
            travelLeftButton.gameObject.SetActive(false);
            travelRightButton.gameObject.SetActive(false);
        }
    }

    IEnumerator ChangeBackgroundImageWithDelay(float delay, int page)
    {
        yield return new WaitForSeconds(delay);
        ChangeBackgroundImage(page);
    }

    /// <summary>
    /// The background that is fading in. Its tween is stopped and its alpha set to 1 before the
    /// next background starts.
    /// </summary>
    GameObject currBackgroundImage;

    void ChangeBackgroundImage(int page)
    {
        if (page == -1)
        {
            page = 0;
        }

        if (currentPageID == page) return;
        currentPageID = page;

        // Make the image active
        if (page != -1)
        {
            if (currBackgroundImage != null)
            {
                RCTween.Stop(currBackgroundImage);
                currBackgroundImage.SetAlpha(1f);
            }

            currBackgroundImage = null;


            // A page beyond the end of the image list leaves currBackgroundImage null, so nothing
            // fades in.
            for (int i = 0; i < backgroundImages.Count; i++)
            {
                if (i == page)
                {
                    currBackgroundImage = backgroundImages[i].gameObject;
                }
            }

            // Sibling indices are compared with list positions, so the images are expected to be
            // the only children of one parent, and the last sibling draws on top. An image already
            // on top is left as is. Otherwise it moves to the top and fades from alpha 0 to 1 over
            // 0.25 s.
            if (currBackgroundImage != null && currBackgroundImage.transform.GetSiblingIndex() != backgroundImages.Count - 1)
            {
                currBackgroundImage.transform.SetAsLastSibling();

                if (currBackgroundImage.GetComponent<Image>() != null)
                {
                    currBackgroundImage.SetActive(true);

                    RCTween.Stop(currBackgroundImage);
                    currBackgroundImage.SetAlpha(0f);

                    RCTween.FadeIn(currBackgroundImage, 0.25f, 0f);
                }
            }

        }

        // Make deactive
        foreach (var backgroundImage in backgroundImages)
        {
            // Only the top two siblings stay active: the new background and the one it fades in
            // over.
            if (backgroundImage.gameObject.transform.GetSiblingIndex() != backgroundImages.Count - 1 && backgroundImage.gameObject.transform.GetSiblingIndex() != backgroundImages.Count - 2)
            {
                backgroundImage.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Picks the image the same way as ChangeBackgroundImage but without a fade. It also cancels
    /// any pending delayed change, so that change cannot override this one.
    /// </summary>
    void ChangeBackgroundImageInstant(int page)
    {
        if (page == -1)
        {
            page = 0;
        }

        if (currentPageID == page) return;
        currentPageID = page;

        // Cancel the previous method
        if (changeBackgroundImageMethod != null)
        {
            StopCoroutine(changeBackgroundImageMethod);
        }

        // Make the image active
        GameObject pageImage = null;

        for (int i = 0; i < backgroundImages.Count; i++)
        {
            if (i == page)
            {
                pageImage = backgroundImages[i].gameObject;
            }
        }

        if (pageImage != null)
        {
            pageImage.transform.SetAsLastSibling();
            pageImage.SetActive(true);

            RCTween.Stop(pageImage);
            pageImage.SetAlpha(1f);
        }

        // Make deactive
        foreach (var backgroundImage in backgroundImages)
        {
            if (backgroundImage.gameObject.transform.GetSiblingIndex() != backgroundImages.Count - 1 && backgroundImage.gameObject.transform.GetSiblingIndex() != backgroundImages.Count - 2)
            {
                backgroundImage.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Both travel buttons move to the same page. Which direction that is depends only on which
    /// button UpdateFastTravelButtons made visible.
    /// </summary>
    public void TravelLeftButtonPressed()
    {
        SoundManager.instance.PlaySound(SoundManager.snd_button1);

        scrollContent.MoveTo(Mathf.CeilToInt(ChallengeHandler.instance.GetMaxUnlockedModuleID() / (float)modulesPerPage) - 1);
    }

    public void TravelRightButtonPressed()
    {
        SoundManager.instance.PlaySound(SoundManager.snd_button1);

        scrollContent.MoveTo(Mathf.CeilToInt(ChallengeHandler.instance.GetMaxUnlockedModuleID() / (float)modulesPerPage) - 1);
    }
}
