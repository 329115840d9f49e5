/*
 * Declares empty Start and Update callbacks, so the component adds no behaviour.
 */
using UnityEngine;

public class TouchBlocker : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
