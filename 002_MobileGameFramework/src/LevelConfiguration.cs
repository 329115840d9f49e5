/*
 * Per-level settings on a level prefab: leftover-card thresholds and which special cards it holds.
 */
using UnityEngine;

public class LevelConfiguration : MonoBehaviour
{
    public int bronceCardsLeft;
    public int silverCardsLeft;
    public int goldCardsLeft;
    public bool containsGoldCard;
    public bool containsWildCard;
    public bool containsSprintCard;

}
