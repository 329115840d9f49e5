/*
 * Shows the active icon object when isActive is true and the inactive one otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class PowerUpIcon : MonoBehaviour
{
    public GameObject activeIcon;
    public GameObject inactiveIcon;

    public void Init(bool isActive)
    {
        activeIcon.SetActive(isActive);
        inactiveIcon.SetActive(!isActive);
    }
    
}
