/*
 * Keeps instances of one prefab, made inactive in Awake, and hands out the first one that is
 * inactive in the hierarchy. An object counts as free only while it is inactive, so callers
 * activate what they take and deactivate it to give it back. When none is free, willGrow decides
 * between a new instance and null.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameObjectPool : MonoBehaviour {
    private List<GameObject> pooledObjects;
    public GameObject pooledObject;
    public int amount;
    public bool willGrow;
    public GameObject holderObject;

    // Use this for initialization
    private void Awake () {
        pooledObjects = new List<GameObject>();

        for(int i = 0; i < amount; i++) {
            GameObject newObject = Instantiate(pooledObject);
            newObject.SetActive(false);
            pooledObjects.Add(newObject);
            if(holderObject) {
                newObject.transform.SetParent(holderObject.transform);
            }
        }
    }

    public GameObject GetPooledObject() {
        for(int i = 0; i < pooledObjects.Count; i++) {
            if(!pooledObjects[i].activeInHierarchy) {
                return pooledObjects[i];
            }
        }

        if(willGrow) {
            // A grown instance is not deactivated, so it keeps the prefab's active state.
            GameObject newObject = Instantiate(pooledObject);
            pooledObjects.Add(newObject);
            amount++;
            if(holderObject) {
                newObject.transform.SetParent(holderObject.transform);
            }
            return newObject;
        }

        return null;
    }
}
