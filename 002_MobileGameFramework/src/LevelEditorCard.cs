/*
 * Marks a card placed in a level prefab with its type and tutorial value, which LevelBuilder
 * reads.
 */
using UnityEngine;

public class LevelEditorCard : MonoBehaviour
{
    public CardType.Type cardType;
    public int tutorialValue;

}
