/*
 * Empty component with no behavior: Start and Update do nothing.
 */
using UnityEngine;

public class Shop : MonoBehaviour
{
    // Start is called before the first frame update
	void Start()
    {
	}

	// Update is called once per frame
	void Update()
    {
    }
}
