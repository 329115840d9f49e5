/*
 * Holds an inspector-assigned array of sprites and has no behaviour of its own.
 */
using UnityEngine;

public class BackgroundImages : MonoBehaviour {

	public Sprite[] images;
}
