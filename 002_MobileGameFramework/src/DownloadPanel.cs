/*
 * Holds references for a download progress panel, but deactivates its own object in Start, so it
 * begins hidden.
 */
using MoreMountains.NiceVibrations;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DownloadPanel : MonoBehaviour
{
    public GameObject holder;
    public GameObject barFill;

    public int mapID;

    AssetLoaderODR assetLoader;

    void Start()
    {
        gameObject.SetActive(false);
    }

    void Update()
    {

    }
}
