/*
 * Declares DownloadPopup as a MonoBehaviour with no members, so it adds no behaviour.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class DownloadPopup : MonoBehaviour
{
    
}
