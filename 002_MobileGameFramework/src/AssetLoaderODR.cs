/*
 * The on-demand loader of the map art that LevelSelection and DownloadPanel hold a reference to;
 * neither calls it, so it has no members.
 */
using UnityEngine;

public class AssetLoaderODR : MonoBehaviour
{
}
