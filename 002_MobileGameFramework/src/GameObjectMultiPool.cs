/*
 * Pools inactive instances of several prefabs, each chosen by integer weight, and hands out an
 * idle one on request. Each object is tagged with its prefab's 1-based index in objectsToPool,
 * found by name, so id 0 can stand for any prefab with a non-zero weight. When no idle object
 * fits, a new one is made if willGrow is set; otherwise null is returned.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameObjectMultiPool : MonoBehaviour {
    private List<KeyValuePair<int,GameObject>> pooledObjects;
    public GameObjectPoolPropability[] objectsToPool;
    private List<int> propabilityNumbers;
    public int amount;
    public bool willGrow;
    public GameObject holderObject;

    // Use this for initialization
    private void Awake () {
        pooledObjects = new List<KeyValuePair<int, GameObject>>();

        for(int i = 0; i < amount; i++) {
            GameObject selectedPrefab = SelectPrefab();
            GameObject newObject = Instantiate(selectedPrefab);
            // Removes the "(Clone)" suffix so GetObjectID can match the object against the prefab
            // names.
            newObject.name = selectedPrefab.name;
            newObject.SetActive(false);
            pooledObjects.Add(new KeyValuePair<int, GameObject>(GetObjectID(newObject), newObject));
            if(holderObject) {
                newObject.transform.SetParent(holderObject.transform);
            }
        }
    }

    private int GetObjectID(GameObject go) {
        for(int i = 0; i < objectsToPool.Length; i++) {
            // Matching is by name, so prefabs that share a name all get the first one's id.
            if(go.name == objectsToPool[i].gameObject.name) {
                return (i + 1); // so that object 0 is default value without parameter
            }
        }

        return -1;
    }

    private GameObject SelectPrefab() {
        propabilityNumbers = new List<int>();

        int i = 0;
        foreach(GameObjectPoolPropability propability in objectsToPool) {
            // Index i is added once per unit of weight. With weights 3 and 1 the list is 0,0,0,1,
            // so the first prefab is picked three times in four. A weight of zero or less adds
            // nothing, and if every weight is like that the list stays empty and the indexing
            // below throws.
            for(int j = 0; j < propability.propabilityRatio; j++) {
                if(propability.propabilityRatio != 0) {
                    propabilityNumbers.Add(i);
                }
            }
            i++;
        }

        return objectsToPool[propabilityNumbers[Random.Range(0, propabilityNumbers.Count)]].gameObject;
    }

    public GameObject GetPooledObject() {
        return GetPooledObject(0);
    }

    private int GetProbabilityNumber(int id) {
        return objectsToPool[id - 1].propabilityRatio;
    }

    public GameObject GetPooledObject(int id) {
        for(int i = 0; i < pooledObjects.Count; i++) {
            if(!pooledObjects[i].Value.activeInHierarchy) {
                // non default, skip objects that dont match the id
                // default just skips object with 0 chance of spawning
                // if id does not match or the selected id is 0 and chance is 0 then skip
                if(pooledObjects[i].Key != id && (id != 0 || (id == 0 && GetProbabilityNumber(pooledObjects[i].Key) == 0))) {
                    continue;
                }

                return pooledObjects[i].Value;
            }
        }

        if(willGrow) {
            // default state no id specified
            GameObject selectedPrefab;
            if(id == 0) {
                selectedPrefab = SelectPrefab();
            } else {
                // A specific id always gets its own prefab, even when that prefab's weight is 0.
                selectedPrefab = objectsToPool[id - 1].gameObject;
            }

            // Unlike objects made in Awake, a grown object is not deactivated, so it comes back in
            // the prefab's own active state.
            GameObject newObject = Instantiate(selectedPrefab);
            newObject.name = selectedPrefab.name;
            pooledObjects.Add(new KeyValuePair<int, GameObject>(GetObjectID(newObject), newObject));
            // Keeps amount equal to the pool's size.
            amount++;
            if(holderObject) {
                newObject.transform.SetParent(holderObject.transform);
            }
            return newObject;
        }

        return null;
    }
}
