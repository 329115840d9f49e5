/*
 * Shows a Google Mobile Ads unified native ad in one of two prepared layouts. Show only stores the
 * ad and raises a flag, and the next Update builds the view. Update picks the big layout when the
 * ad has image textures and the small one otherwise. Each layout copies the headline, body,
 * call-to-action text, icon and AdChoices logo into its UI elements. It then registers those
 * objects with the ad and tells NativeAdHandler that the ad is displayed.
 */
using GoogleMobileAds.Api;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NativeAdContainer : MonoBehaviour
{
    /// <summary>
    /// Show sets this and Update clears it, so each Show call builds the view once.
    /// </summary>
    private bool willShow;
    private UnifiedNativeAd nativeAd;

    public GameObject bigAd;
    public GameObject smallAd;

    public Text headlineTextBig;
    public Text descriptionTextBig;
    public Text callToActionTextBig;

    public RawImage iconImageBig;
    public RawImage bigImageBig;
    public RawImage adInfoImageBig;

    public GameObject callToActionButtonBig;

    public Text headlineTextSmall;
    public Text descriptionTextSmall;
    public Text callToActionTextSmall;

    public RawImage iconImageSmall;
    public RawImage adInfoImageSmall;

    public GameObject callToActionButtonSmall;

    /// <summary>
    /// Image textures of the current ad. A non-empty list selects the big layout, which displays
    /// the first entry.
    /// </summary>
    private List<Texture2D> bigImages;

    /// <summary>
    /// If Show is called twice before the next frame, the second ad overwrites the first and only
    /// that one is built.
    /// </summary>
    public void Show(UnifiedNativeAd nativeAd)
    {
        Debug.Log("native ad show");
        this.nativeAd = nativeAd;
        willShow = true;
    }

    void Update()
    {
        if (willShow)
        {
            willShow = false;

            bigImages = null;
            // The list is fetched again for each shown ad, replacing the images of the previous
            // ad.
            bigImages = nativeAd.GetImageTextures();

            if (bigImages != null && bigImages.Count > 0)
            {
                ShowBigAd();
            }
            else
            {
                ShowSmallAd();
            }
        }
    }

    private void ShowSmallAd()
    {
        Debug.Log("native ad small");

        bigAd.SetActive(false);
        smallAd.SetActive(true);

        string headline = nativeAd.GetHeadlineText();
        string body = nativeAd.GetBodyText();
        string callToAction = nativeAd.GetCallToActionText();

        Texture2D adInfoTexture = null;
        Texture2D iconTexture = null;

        if (nativeAd.GetAdChoicesLogoTexture() != null)
        {
            adInfoTexture = nativeAd.GetAdChoicesLogoTexture();
        }

        // Reading the icon can throw. The exception is caught and treated like a missing icon, so
        // the icon element gets hidden.
        try
        {
            if (nativeAd.GetIconTexture() != null)
            {
                iconTexture = nativeAd.GetIconTexture();
            }
        }
        catch (System.Exception e)
        {
            Debug.Log("icon exception catched");
        }

        headlineTextSmall.text = headline;
        descriptionTextSmall.text = body;
        callToActionTextSmall.text = callToAction;

        // The icon element is hidden when the ad has no icon. When the ad has no logo, the
        // AdChoices image keeps whatever texture it already had.
        if (iconTexture != null)
        {
            iconImageSmall.gameObject.SetActive(true);
            iconImageSmall.texture = iconTexture;
        }
        else
        {
            iconImageSmall.gameObject.SetActive(false);
        }

        if (adInfoTexture != null)
        {
            adInfoImageSmall.texture = adInfoTexture;
        }

        // Registration failures are only logged. The layout stays visible and the handler is still
        // notified.
        if (!nativeAd.RegisterHeadlineTextGameObject(headlineTextSmall.gameObject))
        {
            Debug.LogError("Failed to register game object: " + headlineTextSmall.gameObject.name);
        }
        if (!nativeAd.RegisterBodyTextGameObject(descriptionTextSmall.gameObject))
        {
            Debug.LogError("Failed to register game object: " + descriptionTextSmall.gameObject.name);
        }
        if (!nativeAd.RegisterCallToActionGameObject(callToActionButtonSmall))
        {
            Debug.LogError("Failed to register game object: " + callToActionButtonSmall.name);
        }
        if (!nativeAd.RegisterIconImageGameObject(iconImageSmall.gameObject))
        {
            Debug.LogError("Failed to register game object: " + iconImageSmall.gameObject.name);
        }
        if (!nativeAd.RegisterAdChoicesLogoGameObject(adInfoImageSmall.gameObject))
        {
            Debug.LogError("Failed to register game object: " + adInfoImageSmall.gameObject.name);
        }

        // Called after all registrations, whether or not they succeeded.
        NativeAdHandler.instance.NativeAdDisplayed();
    }

    private void ShowBigAd()
    {
        Debug.Log("native ad big");

        bigAd.SetActive(true);
        smallAd.SetActive(false);

        string headline = nativeAd.GetHeadlineText();
        string body = nativeAd.GetBodyText();
        string callToAction = nativeAd.GetCallToActionText();

        Texture2D adInfoTexture = null;
        Texture2D iconTexture = null;

        if (nativeAd.GetAdChoicesLogoTexture() != null)
        {
            adInfoTexture = nativeAd.GetAdChoicesLogoTexture();
        }

        try
        {
            if (nativeAd.GetIconTexture() != null)
            {
                Debug.Log("native ad set icon");

                iconTexture = nativeAd.GetIconTexture();
            }
        }
        catch (System.Exception e)
        {
            Debug.Log("icon exception catched");
        }

        headlineTextBig.text = headline;
        descriptionTextBig.text = body;
        callToActionTextBig.text = callToAction;

        if (iconTexture != null)
        {
            iconImageBig.gameObject.SetActive(true);
            iconImageBig.texture = iconTexture;
        }
        else
        {
            iconImageBig.gameObject.SetActive(false);
        }

        if (adInfoTexture != null)
        {
            adInfoImageBig.texture = adInfoTexture;
        }

        // The main image is scaled to 240 units high while keeping its aspect ratio. For example,
        // a 1200x628 texture gets ratio 240/628 and a width of about 459.
        float ratio = 240f / bigImages[0].height;
        bigImageBig.texture = bigImages[0];
        bigImageBig.GetComponent<RectTransform>().sizeDelta = new Vector2(bigImages[0].width * ratio, 240f);
        // The BoxCollider is resized to the same size, so the clickable area of the registered
        // image matches what is shown.
        bigImageBig.GetComponent<BoxCollider>().size = bigImageBig.GetComponent<RectTransform>().sizeDelta;

        if (!nativeAd.RegisterHeadlineTextGameObject(headlineTextBig.gameObject))
        {
            Debug.Log("Failed to register game object: " + headlineTextBig.gameObject.name);
        }
        if (!nativeAd.RegisterBodyTextGameObject(descriptionTextBig.gameObject))
        {
            Debug.Log("Failed to register game object: " + descriptionTextBig.gameObject.name);
        }
        if (!nativeAd.RegisterCallToActionGameObject(callToActionButtonBig))
        {
            Debug.Log("Failed to register game object: " + callToActionButtonBig.name);
        }
        if (!nativeAd.RegisterIconImageGameObject(iconImageBig.gameObject))
        {
            Debug.Log("Failed to register game object: " + iconImageBig.gameObject.name);
        }

        // The big image is registered as the ad's image asset. The small layout has no matching
        // element.
        List<GameObject> gameObjectsWithWhichViewGroupClicks = new List<GameObject>();
        gameObjectsWithWhichViewGroupClicks.Add(bigImageBig.gameObject);
        nativeAd.RegisterImageGameObjects(gameObjectsWithWhichViewGroupClicks);

        if (!nativeAd.RegisterAdChoicesLogoGameObject(adInfoImageBig.gameObject))
        {
            Debug.Log("Failed to register game object: " + adInfoImageBig.gameObject.name);
        }

        NativeAdHandler.instance.NativeAdDisplayed();
    }

}
