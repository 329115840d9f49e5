/*
 * Deactivates every listed object, then activates only the one at index PlayerLevel minus one;
 * this runs on Start and on request.
 */
using UnityEngine;

public class GameObjectSwitcher : MonoBehaviour {

	public GameObject[] gameObjects;

	void Start() {
		UpdateGameObject ();
	}

	public void UpdateGameObject() {
		foreach (GameObject go in gameObjects) {
			go.SetActive (false);
		}
		// Level 1 selects element 0, so the array needs one entry per level.
		gameObjects [PlayerPrefs.GetInt (PlayerPrefsKeys.PlayerLevel) - 1].SetActive (true);
	}
}
