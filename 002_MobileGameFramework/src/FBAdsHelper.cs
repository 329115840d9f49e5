using UnityEngine;
using UnityEngine.UI;

public class FBAdsHelper : MonoBehaviour {

	void Start ()
	{
	    DontDestroyOnLoad(this.gameObject);
	}
}
