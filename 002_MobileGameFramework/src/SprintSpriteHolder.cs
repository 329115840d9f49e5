/*
 * Copies the Inspector sprite into a static field on Awake; it stays null until an instance wakes.
 */
using UnityEngine;

public class SprintSpriteHolder : MonoBehaviour
{
    public Sprite sprintIcon;

    public static Sprite sprintSprite;

    private void Awake()
    {
        sprintSprite = sprintIcon;
    }
}
