/*
 * Loads the StartScreen scene as soon as this object starts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class AndroidPreStartScreen : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{
		SceneManager.LoadScene("StartScreen");
	}
}
