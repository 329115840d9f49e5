/*
 * Serializable pairing of a prefab with its integer weight for GameObjectMultiPool.
 */
using UnityEngine;
[System.Serializable]
public class GameObjectPoolPropability {
    public GameObject gameObject;
    public int propabilityRatio;
}
