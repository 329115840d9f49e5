/*
 * Declares an empty component with no members.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;


public class LevelEditorConfigSetup : MonoBehaviour
{

}
